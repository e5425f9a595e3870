using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Base of the behaviour singletons; remembers that the application is quitting.
    /// </summary>
    public abstract class MonoSingleton : MonoBehaviour
    {
        public static bool isApplicationQuit = false;

        public virtual void OnSingletonInit()
        {
        }

        protected virtual void OnApplicationQuit()
        {
            isApplicationQuit = true;
        }
    }
}
