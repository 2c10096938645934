// Stands in for the Unity engine's assets: Resources.Load (prefabs from JSON, other files as
// TextAsset), PlayerPrefs kept in a plain file, Debug, WaitForSeconds and SceneManager.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Debug
    {
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>
        /// Reads the file from a Resources folder beside the running program, taking the first file
        /// whose name matches with any extension, and caches the result, a miss included. Unity
        /// instead loads from assets built into the player.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            if (!assets.TryGetValue(path, out var asset))
            {
                var dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
                var file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
                if (file == null) asset = null;
                else if (file.EndsWith(".json")) asset = Prefab.Load(file, Path.GetFileName(path));
                else asset = new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
                assets[path] = asset;
            }
            if (asset is GameObject go && typeof(Component).IsAssignableFrom(typeof(T))) return (T)(object)go.GetComponent(typeof(T));
            return asset as T;
        }
    }

    /// <summary>
    /// A prefab file: an object has a name (the file's for the root), optional active, tag, position
    /// [x, y], rect [width, height], components (type plus field values) and children. A field that
    /// holds an object of the scene is given as a path inside the prefab ("" is the root).
    /// </summary>
    static class Prefab
    {
        internal static GameObject Load(string file, string name)
        {
            var json = JsonDocument.Parse(File.ReadAllText(file)).RootElement;
            var fields = new List<(Component, JsonElement)>();
            var root = Build(json, name, null, fields);
            foreach (var (c, e) in fields)
            {
                foreach (var p in e.EnumerateObject().Where(p => p.Name != "type")) Set(c, p.Name, p.Value, root.transform);
            }
            return root;
        }

        static GameObject Build(JsonElement e, string name, Transform parent, List<(Component, JsonElement)> fields)
        {
            var go = new GameObject(name, e.TryGetProperty("rect", out var rect), true);
            if (go.transform is RectTransform r) r.rect = new Rect { width = rect[0].GetSingle(), height = rect[1].GetSingle() };
            if (e.TryGetProperty("active", out var active) && !active.GetBoolean()) go.SetActive(false);
            if (e.TryGetProperty("tag", out var tag)) go.tag = tag.GetString();
            if (e.TryGetProperty("position", out var pos)) go.transform.localPosition = new Vector3(pos[0].GetSingle(), pos[1].GetSingle(), 0);
            go.transform.Attach(parent, false);
            if (e.TryGetProperty("components", out var list))
            {
                foreach (var c in list.EnumerateArray()) fields.Add((go.Add(FindType(c.GetProperty("type").GetString())), c));
            }
            if (e.TryGetProperty("children", out var children))
            {
                foreach (var child in children.EnumerateArray()) Build(child, child.GetProperty("name").GetString(), go.transform, fields);
            }
            return go;
        }

        static Type FindType(string name)
        {
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                var type = assembly.GetType(name) ?? assembly.GetType("UnityEngine." + name) ?? assembly.GetType("UnityEngine.UI." + name);
                if (type != null) return type;
            }
            throw new TypeLoadException("no component type " + name);
        }

        static MemberInfo Member(Type type, string name)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                var member = (MemberInfo)t.GetField(name, flags) ?? t.GetProperty(name, flags);
                if (member != null) return member;
            }
            throw new MissingMemberException(type.Name, name);
        }

        static void Set(object target, string name, JsonElement value, Transform root)
        {
            var member = Member(target.GetType(), name);
            if (member is FieldInfo f) f.SetValue(target, Value(f.FieldType, value, root));
            else ((PropertyInfo)member).SetValue(target, Value(((PropertyInfo)member).PropertyType, value, root));
        }

        static object Value(Type type, JsonElement e, Transform root)
        {
            if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                var itemType = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var items = e.EnumerateArray().Select(i => Value(itemType, i, root)).ToArray();
                var array = Array.CreateInstance(itemType, items.Length);
                Array.Copy(items, array, items.Length);
                return type.IsArray ? array : Activator.CreateInstance(type, array);
            }
            if (type == typeof(Vector2)) return new Vector2(e[0].GetSingle(), e[1].GetSingle());
            if (e.ValueKind == JsonValueKind.Object)
            {
                var obj = Activator.CreateInstance(type, true);
                foreach (var p in e.EnumerateObject()) Set(obj, p.Name, p.Value, root);
                return obj;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                var go = root.Find(e.GetString())?.gameObject ?? throw new ArgumentException("no object " + e.GetString() + " in " + root.name);
                return type == typeof(GameObject) ? go : go.GetComponent(type);
            }
            if (e.ValueKind == JsonValueKind.String) return type.IsEnum ? Enum.Parse(type, e.GetString()) : e.GetString();
            if (e.ValueKind == JsonValueKind.Number) return Convert.ChangeType(e.GetDouble(), type, CultureInfo.InvariantCulture);
            return e.GetBoolean();
        }

        /// <summary>
        /// Counts only the types listed below. Unity also serializes structs such as Quaternion and
        /// classes marked Serializable, which are skipped here.
        /// </summary>
        static bool Serialized(FieldInfo f)
        {
            if (f.IsStatic || !(f.IsPublic || f.IsDefined(typeof(SerializeField)))) return false;
            var type = f.FieldType.IsArray ? f.FieldType.GetElementType()
                : f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>) ? f.FieldType.GetGenericArguments()[0]
                : f.FieldType;
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type)
                || type == typeof(Vector2) || type == typeof(Vector3) || type == typeof(Color) || type == typeof(Rect);
        }

        /// <summary>Copies the serialized fields of a component, pointing references inside the copied tree at the copies.</summary>
        internal static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            Object Remap(object o) => o is Object obj && map.TryGetValue(obj, out var copy) ? copy : (Object)o;
            for (var t = from.GetType(); t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(Serialized))
                {
                    var value = f.GetValue(from);
                    if (value is Array array)
                    {
                        var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                        for (int i = 0; i < array.Length; i++) copy.SetValue(array.GetValue(i) is Object o ? Remap(o) : array.GetValue(i), i);
                        value = copy;
                    }
                    else if (value is IList list)
                    {
                        var copy = (IList)Activator.CreateInstance(f.FieldType);
                        foreach (var item in list) copy.Add(item is Object o ? Remap(o) : item);
                        value = copy;
                    }
                    else if (value is Object o) value = Remap(o);
                    f.SetValue(to, value);
                }
            }
        }
    }

    /// <summary>
    /// Holds only ints, kept as key=value lines in a file in the current working directory and read
    /// once on first use. Unity's PlayerPrefs also holds floats and strings and keeps them in a
    /// store of the platform.
    /// </summary>
    public static class PlayerPrefs
    {
        const string file = "PlayerPrefs.txt";
        internal static Dictionary<string, int> values;

        static Dictionary<string, int> Values => values ??= File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out var v) ? v : defaultValue;

        public static void SetInt(string key, int value) => Values[key] = value;

        public static void Save() => File.WriteAllLines(file, Values.Select(p => p.Key + "=" + p.Value));
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>At the start of the next frame every object not kept by DontDestroyOnLoad is destroyed.</summary>
        public static void LoadScene(string sceneName) => StandIn.pendingScene = sceneName;
    }
}
