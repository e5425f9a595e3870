/*
 * Assorted helpers: day-change tracking in PlayerPrefs, Unix timestamps, creating handlers by type
 * name through reflection, GameObject and Transform utilities, enum parsing, finding the active
 * toggle of a ToggleGroup, an MD5 hex digest, and a random range that tolerates empty ranges.
 */
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Ixberex
{
    public static class CustomExtensions
    {
        private const string DATE_FORMAT = "yyyy-MM-dd";

        // Days since the date stored under key (a first call counts 1) and stores today; 0 when it is today.
        public static int CheckIsNewDay(string key)
        {
            // Uses local calendar dates, so the day changes at local midnight. A stored date three
            // days back returns 3. A stored date later than today, after the clock was set back,
            // returns 1 and overwrites it.
            DateTime today = DateTime.Now.Date;
            DateTime last;
            int days = 1;
            // A missing or unreadable stored value counts as a first call.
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

        public static string GetTimeStamp()
        {
            // Milliseconds since the Unix epoch; GetTimeStampUni below gives seconds.
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString(CultureInfo.InvariantCulture);
        }

        public static string GetTimeStampUni()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString(CultureInfo.InvariantCulture);
        }

        public static string GetSDKChannel()
        {
            return "default";
        }

        /// <summary>
        /// Searches every loaded assembly and keeps the first type found with that full name. It
        /// logs and returns null when the name is empty, no such type exists, the type is not
        /// assignable to T, or construction throws, for example when there is no parameterless
        /// constructor.
        /// </summary>
        public static T CreateHandler<T>(this string fullTypeName) where T : class
        {
            Type type = null;
            if (!string.IsNullOrEmpty(fullTypeName))
            {
                foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    type = type ?? assembly.GetType(fullTypeName);
                }
            }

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

        public static T AddMissingComponent<T>(this GameObject go) where T : Component
        {
            T com = go.GetComponent<T>();
            // Unity's overloaded == also treats a destroyed component as null, so a destroyed
            // component is replaced by a new one.
            if (com == null)
            {
                com = go.AddComponent<T>();
            }

            return com;
        }

        /// <summary>
        /// Recurses depth-first, so every descendant gets the layer, not only the direct children.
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
            // Enum.Parse is case-sensitive and throws on an unknown name or on a null value,
            // rather than returning a default.
            return (T)Enum.Parse(typeof(T), value.Trim());
        }

        public static Toggle GetActive(this ToggleGroup group)
        {
            // Returns the first active toggle, or null when none is on.
            foreach (Toggle toggle in group.ActiveToggles())
            {
                return toggle;
            }

            return null;
        }
    }

    public static class EncryptUtil
    {
        public static string Md532(string source)
        {
            // Null is hashed as an empty string. The result is always 32 lowercase hex characters.
            return Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(source ?? "")));
        }
    }

    public static class RandomHelper
    {
        public static int Range(int min, int max)
        {
            // An empty or reversed range returns min, so Range(3, 3) gives 3. Otherwise max is
            // exclusive for ints, while the float overload includes max.
            if (max <= min)
            {
                return min;
            }

            return UnityEngine.Random.Range(min, max);
        }

        public static float Range(float min, float max)
        {
            return UnityEngine.Random.Range(min, max);
        }
    }
}
