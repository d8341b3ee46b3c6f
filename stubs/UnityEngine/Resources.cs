// Stand-in for UnityEngine (Unity's engine API): Resources.Load over the files shipped under Resources/ (text assets, JSON prefabs, blank art assets). Written for this project from its callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public sealed class TextAsset : Object
    {
        readonly byte[] m_Bytes;

        internal TextAsset(string name, byte[] bytes)
        {
            this.name = name;
            m_Bytes = bytes;
        }

        public string text { get { return Encoding.UTF8.GetString(m_Bytes); } }

        // As in Unity, a text asset prints as its text.
        public override string ToString() { return text; }
    }

    public static class Resources
    {
        static readonly string[] s_TextExtensions = { ".txt", ".json", ".bytes", ".csv", ".xml" };
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        // The folder that plays the part of the game's Resources folders.
        static readonly string s_RootFolder = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            bool wantsComponent = typeof(Component).IsAssignableFrom(systemTypeInstance);
            var asset = Find(path, wantsComponent ? typeof(GameObject) : systemTypeInstance);
            if (wantsComponent && asset != null) asset = ((GameObject)asset).GetComponent(systemTypeInstance);
            if (asset == null) Debug.LogWarning("Resources.Load: no asset at '" + path + "'");
            return asset;
        }

        public static void UnloadUnusedAssets() { }

        internal static void Reset() { s_Cache.Clear(); }

        static Object Find(string path, Type type)
        {
            var key = type.FullName + ":" + path;
            Object asset;
            if (s_Cache.TryGetValue(key, out asset)) return asset;
            var full = Path.Combine(s_RootFolder, path);
            var dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            foreach (var file in Directory.GetFiles(dir, Path.GetFileName(full) + ".*"))
            {
                asset = Read(file, type);
                if (asset != null) break;
            }
            if (asset != null) s_Cache[key] = asset;
            return asset;
        }

        static Object Read(string file, Type type)
        {
            var ext = Path.GetExtension(file).ToLowerInvariant();
            var name = Path.GetFileNameWithoutExtension(file);
            if (ext == ".prefab") return type.IsAssignableFrom(typeof(GameObject)) ? PrefabLoader.Load(file) : null;
            if (Array.IndexOf(s_TextExtensions, ext) >= 0) return type.IsAssignableFrom(typeof(TextAsset)) ? new TextAsset(name, File.ReadAllBytes(file)) : null;
            if (type == typeof(Object)) type = ext == ".wav" || ext == ".mp3" || ext == ".ogg" ? typeof(AudioClip) : ext == ".png" || ext == ".jpg" ? typeof(Texture2D) : null;
            if (type == null || type == typeof(GameObject) || type == typeof(TextAsset)) return null;
            var blank = (Object)Cloner.CreateInstance(type);
            blank.name = name;
            return blank;
        }
    }

    // Builds a prefab asset from its JSON file: {"name", "active", "components":[{"type", "fields"}], "children":[...]}.
    // A field's value {"ref":"child/path:Type"} points at a component (or, without ":Type", a GameObject) of the prefab.
    static class PrefabLoader
    {
        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

        internal static GameObject Load(string file)
        {
            var pending = new List<KeyValuePair<Component, JsonElement>>();
            GameObject root;
            Engine.s_BuildingAsset = true;
            try
            {
                root = Build(JsonDocument.Parse(File.ReadAllText(file)).RootElement, pending);
            }
            finally
            {
                Engine.s_BuildingAsset = false;
            }
            foreach (var p in pending)
            {
                foreach (var field in p.Value.EnumerateObject()) SetMember(p.Key, field.Name, field.Value, root);
            }
            return root;
        }

        static GameObject Build(JsonElement e, List<KeyValuePair<Component, JsonElement>> pending)
        {
            JsonElement v;
            var go = new GameObject(e.TryGetProperty("name", out v) ? v.GetString() : "GameObject");
            if (e.TryGetProperty("active", out v)) go.m_ActiveSelf = v.GetBoolean();
            if (e.TryGetProperty("components", out v))
            {
                foreach (var c in v.EnumerateArray())
                {
                    var component = go.AddComponent(ResolveType(c.GetProperty("type").GetString()));
                    JsonElement fields;
                    if (c.TryGetProperty("fields", out fields)) pending.Add(new KeyValuePair<Component, JsonElement>(component, fields));
                }
            }
            if (e.TryGetProperty("children", out v))
            {
                foreach (var child in v.EnumerateArray()) Build(child, pending).transform.SetParent(go.transform, false);
            }
            return go;
        }

        static Type ResolveType(string name)
        {
            Type found;
            if (s_Types.TryGetValue(name, out found)) return found;
            LoadReferencedAssemblies();
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = asm.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types; }
                foreach (var t in types)
                {
                    if (t != null && (t.FullName == name || t.Name == name) && typeof(Component).IsAssignableFrom(t)) found = t;
                }
                if (found != null) break;
            }
            if (found == null) throw new ArgumentException("Prefab: no component type '" + name + "'");
            return s_Types[name] = found;
        }

        // As in Unity, where every script assembly is loaded, a prefab can name a type of an assembly no code has touched yet.
        static bool s_AssembliesLoaded;

        static void LoadReferencedAssemblies()
        {
            if (s_AssembliesLoaded) return;
            s_AssembliesLoaded = true;
            var pending = new Queue<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
            var seen = new HashSet<string>();
            foreach (var asm in pending) seen.Add(asm.FullName);
            while (pending.Count > 0)
            {
                foreach (var name in pending.Dequeue().GetReferencedAssemblies())
                {
                    if (!seen.Add(name.FullName)) continue;
                    try { pending.Enqueue(Assembly.Load(name)); }
                    catch (IOException) { }
                }
            }
        }

        // Without a prefab root (JsonUtility) only serialized fields are set and other keys are skipped.
        static void SetMember(object target, string name, JsonElement json, GameObject root)
        {
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (root == null)
                {
                    if (f != null && Cloner.IsSerialized(f)) f.SetValue(target, Convert(json, f.FieldType, null));
                    if (f != null) return;
                    continue;
                }
                if (f != null)
                {
                    f.SetValue(target, Convert(json, f.FieldType, root));
                    return;
                }
                var p = t.GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (p != null && p.CanWrite)
                {
                    p.SetValue(target, Convert(json, p.PropertyType, root));
                    return;
                }
            }
            if (root != null) throw new ArgumentException("Prefab: " + target.GetType().Name + " has no field '" + name + "'");
        }

        internal static object Convert(JsonElement json, Type type, GameObject root)
        {
            switch (json.ValueKind)
            {
                case JsonValueKind.Null:
                    return null;
                case JsonValueKind.True:
                case JsonValueKind.False:
                    return json.GetBoolean();
                case JsonValueKind.String:
                    return type.IsEnum ? Enum.Parse(type, json.GetString()) : json.GetString();
                case JsonValueKind.Number:
                    return type.IsEnum ? Enum.ToObject(type, json.GetInt64()) : System.Convert.ChangeType(json.GetDouble(), type);
                case JsonValueKind.Array:
                    var element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                    var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                    foreach (var item in json.EnumerateArray()) list.Add(Convert(item, element, root));
                    if (!type.IsArray) return list;
                    var array = Array.CreateInstance(element, list.Count);
                    list.CopyTo(array, 0);
                    return array;
            }
            JsonElement r;
            if (json.TryGetProperty("ref", out r)) return Reference(r.GetString(), type, root);
            object value = Cloner.CreateInstance(type);
            foreach (var field in json.EnumerateObject()) SetMember(value, field.Name, field.Value, root);
            return value;
        }

        // "path/to/child:TypeName" inside the prefab; "" or "." is the root. Without ":TypeName" it is the
        // GameObject, or the field's own component type when the field holds a component.
        static Object Reference(string reference, Type fieldType, GameObject root)
        {
            var parts = reference.Split(':');
            var path = parts[0];
            var t = path == "" || path == "." ? root.transform : root.transform.Find(path);
            if (t == null) throw new ArgumentException("Prefab: no child '" + path + "'");
            if (parts.Length == 1 && !typeof(Component).IsAssignableFrom(fieldType)) return t.gameObject;
            var component = t.gameObject.GetComponent(parts.Length == 1 ? fieldType : ResolveType(parts[1]));
            if (component == null) throw new ArgumentException("Prefab: no " + (parts.Length == 1 ? fieldType.Name : parts[1]) + " on '" + path + "'");
            return component;
        }
    }
}
