using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Behaviour singleton: S finds the component in the scene or creates a GameObject named after T
    /// holding it; OnSingletonInit runs once per instance.
    /// </summary>
    public abstract class TMonoSingleton<T> : MonoSingleton where T : TMonoSingleton<T>
    {
        private static T m_Instance;
        private bool m_SingletonInited = false;

        public static T S
        {
            get
            {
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
                    instance.InitSingleton();
                }

                return m_Instance;
            }
        }

        static T FindInScene()
        {
            foreach (GameObject root in EngineLoop.Roots)
            {
                if (root == null)
                {
                    continue;
                }

                T com = root.GetComponentInChildren<T>();
                if (com != null)
                {
                    return com;
                }
            }

            return null;
        }

        void InitSingleton()
        {
            if (m_SingletonInited)
            {
                return;
            }

            m_SingletonInited = true;
            OnSingletonInit();
        }
    }
}
