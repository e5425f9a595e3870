// Stand-in for the Unity engine: Resources.Load of JSON prefabs (.prefab), assets (.asset) and text (.txt/.bytes).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    // A prefab loads as a template GameObject that is not in the scene (no lifecycle until instantiated).
    // Loaded objects are cached per file until EngineLoop.Reset. A missing file gives null.
    public static class Resources
    {
        static string s_Root;
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

        // The first folder holding Resources/Table, walking up from the app's folder.
        static string root
        {
            get
            {
                for (var dir = new DirectoryInfo(AppContext.BaseDirectory); s_Root == null && dir != null; dir = dir.Parent)
                    if (Directory.Exists(Path.Combine(dir.FullName, "Resources", "Table")))
                        s_Root = dir.FullName;
                return s_Root ?? Directory.GetCurrentDirectory();
            }
        }

        internal static void ClearCache() => s_Cache.Clear();

        public static Object Load(string path) => Load(path, typeof(Object));

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        static Object Load(string path, Type type)
        {
            if (string.IsNullOrEmpty(path))
                return null;
            // Only these four extensions are tried, in this order, so the first existing file of a
            // matching type wins; Unity also loads other text files, such as .json, as TextAsset,
            // and loads textures, audio and other imported assets, none of which load here.
            foreach (string ext in new[] { ".prefab", ".asset", ".txt", ".bytes" })
            {
                // Only the Resources folder under root is searched, unlike Unity, which merges
                // every folder named Resources in the project into one set of loadable paths.
                string file = Path.Combine(root, "Resources", path) + ext;
                if (!File.Exists(file))
                    continue;
                Object obj;
                if (!s_Cache.TryGetValue(file, out obj) || obj == null)
                {
                    try
                    {
                        obj = ext == ".prefab" ? LoadPrefab(file) : ext == ".asset" ? LoadAsset(file) : new TextAsset(File.ReadAllBytes(file));
                    }
                    catch (Exception e)
                    {
                        Debug.LogError("Resources.Load " + file + ": " + e.Message);
                        return null;
                    }
                    obj.name = obj.name ?? Path.GetFileNameWithoutExtension(file);
                    s_Cache[file] = obj;
                }
                if (type.IsInstanceOfType(obj))
                    return obj;
            }
            return null;
        }

        static JsonDocument Parse(string file)
        {
            var options = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
            return JsonDocument.Parse(File.ReadAllText(file), options);
        }

        // { "type": "Full.Name", "fields": { ... } }
        static Object LoadAsset(string file)
        {
            using (JsonDocument doc = Parse(file))
            {
                JsonElement e = doc.RootElement;
                Type t = FindType(e.GetProperty("type").GetString());
                if (t == null || !typeof(ScriptableObject).IsAssignableFrom(t))
                    throw new Exception("no ScriptableObject type " + e.GetProperty("type").GetString());
                var so = (ScriptableObject)Activator.CreateInstance(t, true);
                JsonElement fields;
                if (e.TryGetProperty("fields", out fields))
                    ApplyFields(so, fields, null);
                return so;
            }
        }

        // Fields are applied once the whole tree is built, so that they can point at any object of the file.
        static GameObject LoadPrefab(string file)
        {
            using (JsonDocument doc = Parse(file))
            {
                var pending = new List<KeyValuePair<Component, JsonElement>>();
                GameObject rootGo = Build(doc.RootElement, null, pending);
                foreach (var p in pending)
                    ApplyFields(p.Key, p.Value, rootGo);
                return rootGo;
            }
        }

        static GameObject Build(JsonElement e, Transform parent, List<KeyValuePair<Component, JsonElement>> pending)
        {
            JsonElement v;
            var go = new GameObject(e.TryGetProperty("name", out v) ? v.GetString() : (object)parent == null ? null : "GameObject", false);
            go.m_ActiveSelf = !e.TryGetProperty("active", out v) || v.GetBoolean();
            if ((object)parent != null)
                go.transform.AttachRaw(parent);
            if (e.TryGetProperty("components", out v))
            {
                foreach (JsonElement ce in v.EnumerateArray())
                {
                    string typeName = ce.GetProperty("type").GetString();
                    Type t = FindType(typeName);
                    if (t == null || !typeof(Component).IsAssignableFrom(t))
                    {
                        Debug.LogError("Prefab " + go.name + ": unknown component type " + typeName);
                        continue;
                    }
                    Component c = go.AddComponent(t);
                    JsonElement fields;
                    if (ce.TryGetProperty("fields", out fields))
                        pending.Add(new KeyValuePair<Component, JsonElement>(c, fields));
                }
            }
            if (e.TryGetProperty("children", out v))
                foreach (JsonElement child in v.EnumerateArray())
                    Build(child, go.transform, pending);
            return go;
        }

        // By full name, searched in every loaded assembly.
        static Type FindType(string fullName)
        {
            Type t;
            if (!s_Types.TryGetValue(fullName, out t))
            {
                foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
                    t = t ?? asm.GetType(fullName);
                s_Types[fullName] = t;
            }
            return t;
        }

        // Each field is set on a field (public or private, base types too) of that name, else on a settable property.
        static void ApplyFields(object target, JsonElement fields, GameObject rootGo)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            foreach (JsonProperty p in fields.EnumerateObject())
            {
                try
                {
                    bool done = false;
                    for (Type t = target.GetType(); !done && t != null; t = t.BaseType)
                    {
                        FieldInfo f = t.GetField(p.Name, flags);
                        PropertyInfo prop = f == null ? t.GetProperty(p.Name, flags) : null;
                        if (f != null)
                            f.SetValue(target, Convert(p.Value, f.FieldType, rootGo));
                        else if (prop != null && prop.CanWrite)
                            prop.SetValue(target, Convert(p.Value, prop.PropertyType, rootGo));
                        done = f != null || prop != null && prop.CanWrite;
                    }
                    if (!done)
                        Debug.LogWarning("Prefab: no field " + p.Name + " on " + target.GetType().FullName);
                }
                catch (Exception e)
                {
                    Debug.LogWarning("Prefab: field " + p.Name + " on " + target.GetType().FullName + ": " + e.Message);
                }
            }
        }

        // JSON string/number/bool for strings, numbers, bools and enums (by name); Color [r,g,b,a]; for a GameObject
        // or Component the path of an object of the same file ("" = the root); arrays and lists of these.
        static object Convert(JsonElement v, Type t, GameObject rootGo)
        {
            if (t == typeof(string))
                return v.GetString();
            if (t.IsEnum)
                return Enum.Parse(t, v.GetString(), true);
            if (t == typeof(bool))
                return v.GetBoolean();
            if (t.IsPrimitive)
                return System.Convert.ChangeType(v.GetDouble(), t);
            if (t == typeof(Color))
            {
                var f = new List<float>();
                foreach (JsonElement n in v.EnumerateArray())
                    f.Add(n.GetSingle());
                return new Color(f[0], f[1], f[2], f.Count > 3 ? f[3] : 1f);
            }
            if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
            {
                string path = v.GetString();
                Transform found = path == "" ? rootGo.transform : rootGo.transform.Find(path);
                if ((object)found == null)
                {
                    Debug.LogWarning("Prefab " + rootGo.name + ": no object at path '" + path + "'");
                    return null;
                }
                if (t == typeof(GameObject))
                    return found.gameObject;
                object c = found.gameObject.GetComponent(t);
                if (c == null)
                    Debug.LogWarning("Prefab " + rootGo.name + ": no " + t.Name + " at path '" + path + "'");
                return c;
            }
            if (t.IsArray)
            {
                Type et = t.GetElementType();
                Array arr = Array.CreateInstance(et, v.GetArrayLength());
                int i = 0;
                foreach (JsonElement item in v.EnumerateArray())
                    arr.SetValue(Convert(item, et, rootGo), i++);
                return arr;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (JsonElement item in v.EnumerateArray())
                    list.Add(Convert(item, t.GetGenericArguments()[0], rootGo));
                return list;
            }
            throw new Exception("cannot read " + v.GetRawText() + " as " + t.Name);
        }
    }
}
