/*
 * Makes this object track a target's world position each frame.
 */
using UnityEngine;

namespace Ixberex
{
    public class WorldUIBindPos : MonoBehaviour
    {
        [SerializeField]
        protected Transform m_Target;

        /// <summary>
        /// LateUpdate follows every Update, catching this frame's target moves.
        /// </summary>
        protected virtual void LateUpdate()
        {
            if (m_Target != null)
            {
                transform.position = m_Target.position;
            }
        }
    }
}
