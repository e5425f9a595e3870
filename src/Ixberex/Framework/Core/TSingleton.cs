/*
 * Gives plain classes with a parameterless constructor one lazily created instance through S; the
 * lock makes concurrent first reads create a single instance, and every read takes the lock.
 */
namespace Ixberex
{
    public abstract class TSingleton<T> where T : TSingleton<T>, new()
    {
        private static T m_Instance;
        private static readonly object m_Lock = new object();

        public static T S
        {
            get
            {
                lock (m_Lock)
                {
                    if (m_Instance == null)
                    {
                        m_Instance = new T();
                    }
                }

                return m_Instance;
            }
        }
    }
}
