/*
 * Persists one static IDataClass instance per type T as pretty-printed JSON, named after the type,
 * in Unity's persistent data folder. Load must run before data is used: it reads or creates the
 * instance, attaches a dirty recorder and runs the init hooks. Save writes through a temporary
 * file and clears the dirty flag. EnableAutoSave saves only dirty data from a Timer callback and
 * on application quit. DataJsonTypes teaches LitJson to read and write EInt, EFloat and
 * BigInteger.
 */
using System;
using System.Globalization;
using System.IO;
using LitJson;
using UnityEngine;

namespace Ixberex
{
    public class DataClassHandler<T> where T : IDataClass, new()
    {
        /// <summary>
        /// Null until Load. Being static in a generic class, each closed type T has its own
        /// instance and timer.
        /// </summary>
        protected static T m_Data;

        /// <summary>
        /// -1 means no auto-save timer has been posted yet.
        /// </summary>
        private static int m_AutoSaveTimer = -1;

        public static T data
        {
            get { return m_Data; }
        }

        static string GetSavePath()
        {
            return Path.Combine(Application.persistentDataPath, typeof(T).Name + ".json");
        }

        // A missing or unreadable file gives a new T with InitWithEmptyData; OnDataLoadFinish runs in both cases.
        public static void Load()
        {
            // Converters must be registered before JsonMapper runs, or EInt, EFloat and BigInteger
            // fields cannot be imported.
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

            // An empty file, JSON that maps to null, or a read failure all count as new data.
            bool isNew = loaded == null;
            if (isNew)
            {
                loaded = new T();
            }

            // A non-public recorder is never saved, so loaded data usually comes back without one.
            // A recorder that T's constructor set is kept.
            if (loaded.GetDirtyRecorder() == null)
            {
                loaded.SetDirtyRecorder(new DataDirtyRecorder());
            }

            // The recorder is attached before the hooks run, so SetDataDirty calls inside
            // InitWithEmptyData or OnDataLoadFinish are recorded.
            m_Data = loaded;
            if (isNew)
            {
                m_Data.InitWithEmptyData();
            }

            m_Data.OnDataLoadFinish();

            if (isNew)
            {
                // Marks new data dirty after the hooks, so the first non-forced save writes the
                // file.
                m_Data.SetDataDirty();
            }
        }

        /// <summary>
        /// The default force = true writes even clean data; auto-save passes false and skips clean
        /// data.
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
                // Writing to a temporary file and then moving it over the target means a failed
                // write leaves the previous save file in place.
                string tmp = path + ".tmp";
                // Drops any leading whitespace that the pretty-printing writer puts before the
                // JSON.
                File.WriteAllText(tmp, writer.ToString().TrimStart());
                File.Move(tmp, path, true);

                if (recorder != null)
                {
                    // Cleared only after a successful move. On failure the data stays dirty, so
                    // the next auto-save tries again.
                    recorder.ClearDirty();
                }
            }
            catch (Exception e)
            {
                Log.e("Save " + path + " failed: " + e);
            }
        }

        public static void EnableAutoSave()
        {
            if (m_AutoSaveTimer > 0)
            {
                TMonoSingleton<Timer>.S.Cancel(m_AutoSaveTimer);
            }

            // The timer id is kept so that a second call cancels the earlier timer before posting
            // a new one. The quit listener is not added twice, because Register rejects a handler
            // already on that key.
            m_AutoSaveTimer = TMonoSingleton<Timer>.S.Post2Really(OnAutoSave, 5f, -1);
            TSingleton<EventSystem>.S.Register(EngineEventID.OnApplicationQuit, OnApplicationQuit);
        }

        static void OnAutoSave(int count)
        {
            // Non-forced, so clean data is not rewritten.
            Save(false);
        }

        static void OnApplicationQuit(int key, params object[] args)
        {
            Save(false);
        }
    }

    static class DataJsonTypes
    {
        private static bool m_Registered = false;

        public static void Register()
        {
            if (m_Registered)
            {
                return;
            }

            // Set before registering, so the converters are added once per process however many
            // types call Load or Save.
            m_Registered = true;

            JsonMapper.RegisterExporter<EInt>((v, w) => w.Write((int)v));
            JsonMapper.RegisterImporter<int, EInt>(v => (EInt)v);
            // Whole-number and fractional JSON values are cast to int, so 3.7 loads as 3.
            JsonMapper.RegisterImporter<long, EInt>(v => (EInt)(int)v);
            JsonMapper.RegisterImporter<double, EInt>(v => (EInt)(int)v);

            // Written as a double because that is the floating type the writer takes; on load, the
            // value is narrowed back to float.
            JsonMapper.RegisterExporter<EFloat>((v, w) => w.Write((double)(float)v));
            JsonMapper.RegisterImporter<int, EFloat>(v => (EFloat)(float)v);
            JsonMapper.RegisterImporter<long, EFloat>(v => (EFloat)(float)v);
            JsonMapper.RegisterImporter<double, EFloat>(v => (EFloat)(float)v);

            // Saved as a string so digits beyond the long and double range survive. The numeric
            // importers still accept files where the value was written as a number.
            JsonMapper.RegisterExporter<BigInteger>((v, w) => w.Write(v.ToString()));
            JsonMapper.RegisterImporter<string, BigInteger>(v => new BigInteger(v));
            JsonMapper.RegisterImporter<int, BigInteger>(v => new BigInteger(v));
            JsonMapper.RegisterImporter<long, BigInteger>(v => new BigInteger(v));
            // "R" gives round-trip text, which BigInteger's parser then truncates, so 1E+20 loads
            // as 100000000000000000000.
            JsonMapper.RegisterImporter<double, BigInteger>(v => new BigInteger(v.ToString("R", CultureInfo.InvariantCulture)));
        }
    }
}
