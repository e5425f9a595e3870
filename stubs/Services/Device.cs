// Stands in for the device id plug-in (DeviceID) and Unity's Android Java bridge; not rebuilt.
using System;

namespace Ixberex
{
    public static class DeviceID
    {
        private const string KEY = "DeviceID";

        // A stable id kept in PlayerPrefs, made once from a new Guid.
        public static string Get()
        {
            string id = UnityEngine.PlayerPrefs.GetString(KEY, "");
            if (string.IsNullOrEmpty(id))
            {
                id = Guid.NewGuid().ToString("N");
                UnityEngine.PlayerPrefs.SetString(KEY, id);
            }
            return id;
        }
    }
}

namespace UnityEngine
{
    // No Java here: object results are new AndroidJavaObjects, "versionCode" is 1, anything else the default value;
    // Dispose has no Java reference to free.
    public class AndroidJavaObject : IDisposable
    {
        private const int VERSION_CODE = 1;

        public AndroidJavaObject(string className, params object[] args)
        {
        }

        public void Dispose()
        {
        }

        public T GetStatic<T>(string fieldName)
        {
            return Answer<T>(fieldName);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return Answer<T>(methodName);
        }

        public T Get<T>(string fieldName)
        {
            return Answer<T>(fieldName);
        }

        private static T Answer<T>(string name)
        {
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject("java.lang.Object");
            }
            if (name == "versionCode")
            {
                return (T)Convert.ChangeType(VERSION_CODE, typeof(T));
            }
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
