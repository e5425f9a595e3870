/*
 * Gives each MonoBehaviour subclass one lazily obtained instance through TMonoSingleton<T>.S. The
 * first read searches EngineLoop.Roots for an existing T. If none is found, it creates a
 * GameObject named after the type and marks it to survive scene loads. In both cases
 * OnSingletonInit runs once for that instance before S returns it.
 */
using UnityEngine;

namespace Ixberex
{
    public abstract class MonoSingleton : MonoBehaviour
    {
        /// <summary>
        /// Static on the base class, so one flag serves every singleton type; it is set to true on
        /// quit and not reset here.
        /// </summary>
        public static bool isApplicationQuit = false;

        public virtual void OnSingletonInit()
        {
        }

        protected virtual void OnApplicationQuit()
        {
            isApplicationQuit = true;
        }
    }

    public abstract class TMonoSingleton<T> : MonoSingleton where T : TMonoSingleton<T>
    {
        private static T m_Instance;
        private bool m_SingletonInited = false;

        public static T S
        {
            get
            {
                // A component found in the scene is cached as it is, without the DontDestroyOnLoad
                // call that a newly created one gets.
                if (m_Instance == null)
                {
                    T instance = FindInScene();
                    if (instance == null)
                    {
                        GameObject go = new GameObject(typeof(T).Name);
                        Object.DontDestroyOnLoad(go);
                        instance = go.AddComponent<T>();
                    }

                    m_Instance = instance;
                    if (!instance.m_SingletonInited)
                    {
                        instance.m_SingletonInited = true;
                        instance.OnSingletonInit();
                    }
                }

                return m_Instance;
            }
        }

        static T FindInScene()
        {
            foreach (GameObject root in EngineLoop.Roots)
            {
                T com = root == null ? null : root.GetComponentInChildren<T>();
                if (com != null)
                {
                    return com;
                }
            }

            return null;
        }
    }
}
