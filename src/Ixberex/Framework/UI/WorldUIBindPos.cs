using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Keeps a UI object on a world object: each LateUpdate copies the target's position.
    /// </summary>
    public class WorldUIBindPos : MonoBehaviour
    {
        [SerializeField]
        protected Transform m_Target;

        public Transform target
        {
            get { return m_Target; }
            set { m_Target = value; }
        }

        protected virtual void LateUpdate()
        {
            if (m_Target != null)
            {
                transform.position = m_Target.position;
            }
        }
    }
}
