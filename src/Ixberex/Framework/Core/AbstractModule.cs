/*
 * A MonoBehaviour base whose Awake forwards to the overridable OnComAwake hook.
 */
using UnityEngine;

namespace Ixberex
{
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
