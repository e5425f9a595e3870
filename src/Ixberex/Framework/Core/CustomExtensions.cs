using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

namespace Ixberex
{
    public static class CustomExtensions
    {
        private const string DATE_FORMAT = "yyyy-MM-dd";

        /// <summary>
        /// Days since the date stored under key (at least 1) when today is another day, and stores
        /// today; 0 when the stored date is today. A first call counts as a new day.
        /// </summary>
        public static int CheckIsNewDay(string key)
        {
            DateTime today = DateTime.Now.Date;
            DateTime last;
            int days = 1;
            if (DateTime.TryParseExact(PlayerPrefs.GetString(key), DATE_FORMAT, CultureInfo.InvariantCulture, DateTimeStyles.None, out last))
            {
                if (last == today)
                {
                    return 0;
                }

                if (today > last)
                {
                    days = (today - last).Days;
                }
            }

            PlayerPrefs.SetString(key, today.ToString(DATE_FORMAT, CultureInfo.InvariantCulture));
            PlayerPrefs.Save();
            return days;
        }

        /// <summary>
        /// Milliseconds since 1970-01-01 UTC.
        /// </summary>
        public static string GetTimeStamp()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Seconds since 1970-01-01 UTC.
        /// </summary>
        public static string GetTimeStampUni()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString(CultureInfo.InvariantCulture);
        }

        public static string GetSDKChannel()
        {
            return "default";
        }

        /// <summary>
        /// A new instance of the type with that full name (any loaded assembly), or null with an error
        /// log when there is no such type or it is not a T.
        /// </summary>
        public static T CreateHandler<T>(this string fullTypeName) where T : class
        {
            Type type = FindType(fullTypeName);
            if (type == null || !typeof(T).IsAssignableFrom(type))
            {
                Log.e("CreateHandler: no type " + fullTypeName + " of " + typeof(T).Name);
                return null;
            }

            try
            {
                return Activator.CreateInstance(type) as T;
            }
            catch (Exception e)
            {
                Log.e("CreateHandler: cannot create " + fullTypeName + ": " + e.Message);
                return null;
            }
        }

        static Type FindType(string fullTypeName)
        {
            if (string.IsNullOrEmpty(fullTypeName))
            {
                return null;
            }

            Type type = Type.GetType(fullTypeName);
            if (type != null)
            {
                return type;
            }

            foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                type = assembly.GetType(fullTypeName);
                if (type != null)
                {
                    return type;
                }
            }

            return null;
        }

        public static T AddMissingComponent<T>(this GameObject go) where T : Component
        {
            T com = go.GetComponent<T>();
            if (com == null)
            {
                com = go.AddComponent<T>();
            }

            return com;
        }

        /// <summary>
        /// Sets the layer of the object and of everything under it.
        /// </summary>
        public static void SetAllLayer(this GameObject go, int layer)
        {
            go.layer = layer;
            Transform trans = go.transform;
            for (int i = 0; i < trans.childCount; i++)
            {
                trans.GetChild(i).gameObject.SetAllLayer(layer);
            }
        }

        public static void ResetTrans(this Transform trans, float scale = 1f)
        {
            trans.localPosition = Vector3.zero;
            trans.localRotation = Quaternion.identity;
            trans.localScale = new Vector3(scale, scale, scale);
        }

        public static T GetStringEnum<T>(this string value) where T : struct
        {
            return (T)Enum.Parse(typeof(T), value.Trim());
        }

        /// <summary>
        /// The toggle of the group that is on, or null.
        /// </summary>
        public static Toggle GetActive(this ToggleGroup group)
        {
            foreach (Toggle toggle in group.ActiveToggles())
            {
                return toggle;
            }

            return null;
        }
    }
}
