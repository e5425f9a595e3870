using System;
using System.IO;
using LitJson;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Keeps one save of type T in Application.persistentDataPath/&lt;typeof(T).Name&gt;.json (LitJson,
    /// public fields and readable public properties).
    /// </summary>
    public class DataClassHandler<T> where T : IDataClass, new()
    {
        protected static T m_Data;

        private static int m_AutoSaveTimer = -1;

        private const float AUTO_SAVE_SECONDS = 5f;

        public static T data
        {
            get { return m_Data; }
        }

        public static string GetSavePath()
        {
            return Path.Combine(Application.persistentDataPath, typeof(T).Name + ".json");
        }

        /// <summary>
        /// Reads the file; a missing or unreadable file gives a new T with InitWithEmptyData.
        /// OnDataLoadFinish runs in both cases.
        /// </summary>
        public static void Load()
        {
            DataJsonTypes.Register();

            T loaded = null;
            string path = GetSavePath();
            if (File.Exists(path))
            {
                try
                {
                    string json = File.ReadAllText(path);
                    if (!string.IsNullOrWhiteSpace(json))
                    {
                        loaded = JsonMapper.ToObject<T>(json);
                    }
                }
                catch (Exception e)
                {
                    Log.e("Load " + path + " failed, starting empty: " + e.Message);
                    loaded = null;
                }
            }

            bool isNew = loaded == null;
            if (isNew)
            {
                loaded = new T();
            }

            if (loaded.GetDirtyRecorder() == null)
            {
                loaded.SetDirtyRecorder(new DataDirtyRecorder());
            }

            m_Data = loaded;
            if (isNew)
            {
                m_Data.InitWithEmptyData();
            }

            m_Data.OnDataLoadFinish();

            if (isNew)
            {
                m_Data.SetDataDirty();
            }
        }

        /// <summary>
        /// Writes the file when the data is dirty or force is true, then clears the dirty flag.
        /// </summary>
        public static void Save(bool force = true)
        {
            if (m_Data == null)
            {
                return;
            }

            DataDirtyRecorder recorder = m_Data.GetDirtyRecorder();
            bool dirty = recorder != null && recorder.isDirty;
            if (!dirty && !force)
            {
                return;
            }

            DataJsonTypes.Register();
            string path = GetSavePath();
            try
            {
                JsonWriter writer = new JsonWriter();
                writer.PrettyPrint = true;
                JsonMapper.ToJson(m_Data, writer);

                Directory.CreateDirectory(Path.GetDirectoryName(path));
                string tmp = path + ".tmp";
                File.WriteAllText(tmp, writer.ToString().TrimStart());
                File.Move(tmp, path, true);

                if (recorder != null)
                {
                    recorder.ClearDirty();
                }
            }
            catch (Exception e)
            {
                Log.e("Save " + path + " failed: " + e);
            }
        }

        /// <summary>
        /// Saves dirty data every 5 s of game time and when the application quits.
        /// </summary>
        public static void EnableAutoSave()
        {
            if (m_AutoSaveTimer > 0)
            {
                TMonoSingleton<Timer>.S.Cancel(m_AutoSaveTimer);
            }

            m_AutoSaveTimer = TMonoSingleton<Timer>.S.Post2Really(OnAutoSave, AUTO_SAVE_SECONDS, -1);
            TSingleton<EventSystem>.S.Register(EngineEventID.OnApplicationQuit, OnApplicationQuit);
        }

        static void OnAutoSave(int count)
        {
            Save(false);
        }

        static void OnApplicationQuit(int key, params object[] args)
        {
            Save(false);
        }
    }
}
