using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// A start-up module: added to a GameObject, it runs OnComAwake from Awake.
    /// </summary>
    public abstract class AbstractModule : MonoBehaviour
    {
        protected void Awake()
        {
            OnComAwake();
        }

        protected virtual void OnComAwake()
        {
        }
    }
}
