/*
 * Lazily loads one CreditHttpConfig asset from a Resources folder and exposes its serialized base
 * URL through static accessors.
 */
using UnityEngine;

namespace Ixberex
{
    [System.Serializable]
    public class CreditHttpConfig : ScriptableObject
    {
        const string CREDIT_HTTP_CONFIG_PATH = "Resources/Config/CreditHttpConfig";

        static CreditHttpConfig s_Instance;

        /// <summary>
        /// Drops the 10-character "Resources/" prefix, which turns the constant into
        /// "Config/CreditHttpConfig", the form Resources.Load takes. A path shorter than 10
        /// characters throws.
        /// </summary>
        static string ResourcesPath2Path(string path)
        {
            return path.Substring(10);
        }

        static CreditHttpConfig LoadInstance()
        {
            var res = Resources.Load(ResourcesPath2Path(CREDIT_HTTP_CONFIG_PATH));
            if (res == null)
            {
                Log.e("Not Find Mail Config File.");
                return null;
            }

            s_Instance = res as CreditHttpConfig;
            return s_Instance;
        }

        public static CreditHttpConfig S
        {
            get
            {
                // While the asset cannot be loaded, every access tries the load again and returns
                // null.
                if (s_Instance == null)
                {
                    s_Instance = LoadInstance();
                }
                return s_Instance;
            }
        }

        public static string baseUrl
        {
            get { return S.m_BaseUrl; }
        }

        /// <summary>
        /// When the asset loads, its saved value replaces this initializer.
        /// </summary>
        [SerializeField]
        private string m_BaseUrl = "http://203.0.113.10:8080";
    }
}
