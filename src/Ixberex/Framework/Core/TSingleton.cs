namespace Ixberex
{
    /// <summary>
    /// Plain singleton: S is created on first use, then OnSingletonInit runs once.
    /// </summary>
    public abstract class TSingleton<T> where T : TSingleton<T>, new()
    {
        private static T m_Instance;
        private static readonly object m_Lock = new object();

        public static T S
        {
            get
            {
                if (m_Instance == null)
                {
                    lock (m_Lock)
                    {
                        if (m_Instance == null)
                        {
                            m_Instance = new T();
                            m_Instance.OnSingletonInit();
                        }
                    }
                }

                return m_Instance;
            }
        }

        public virtual void OnSingletonInit()
        {
        }
    }
}
