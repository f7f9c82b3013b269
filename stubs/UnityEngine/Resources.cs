// Stand-in for the Unity engine (not Unity): Resources reads prefabs shipped as JSON files under
// the game's Resources folder (the path passed plus ".json"). A prefab is a template outside the
// scene until Instantiate clones it in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");
        static readonly Dictionary<string, GameObject> loaded = new Dictionary<string, GameObject>();
        static readonly Dictionary<(Type, string), Object> assets = new Dictionary<(Type, string), Object>();

        /// <summary>
        /// Only a JSON prefab is read, so the result is a GameObject or null. Unity's Load also
        /// returns textures, audio, text and other assets; in this stub, Load&lt;T&gt; with such a
        /// type gives null.
        /// </summary>
        public static Object Load(string path)
        {
            if (loaded.TryGetValue(path, out var g)) return g;
            var file = Path.Combine(Root, path + ".json");
            if (!File.Exists(file)) return null;
            using (var doc = JsonDocument.Parse(File.ReadAllText(file))) g = Build(doc.RootElement);
            return loaded[path] = g;
        }
        public static T Load<T>(string path) where T : Object => Load(path) as T;
        public static T[] LoadAll<T>(string folder) where T : Object
        {
            var dir = Path.Combine(Root, folder);
            if (!Directory.Exists(dir)) return new T[0];
            return Directory.GetFiles(dir, "*.json").OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => Load(folder + "/" + Path.GetFileNameWithoutExtension(f)) as T).Where(o => o != null).ToArray();
        }

        /// <summary>{"name", "tag", "active", "components": {type: {field: value}}, "children": [...]}</summary>
        static GameObject Build(JsonElement e)
        {
            var g = new GameObject(e.TryGetProperty("name", out var n) ? n.GetString() : "GameObject", false);
            if (e.TryGetProperty("tag", out var tag)) g.tag = tag.GetString();
            if (e.TryGetProperty("active", out var a)) g.active = a.GetBoolean();
            if (e.TryGetProperty("components", out var comps))
                foreach (var c in comps.EnumerateObject())
                {
                    var type = FindType(c.Name) ?? throw new InvalidDataException("no component type " + c.Name);
                    var comp = type == typeof(Transform) ? g.transform : g.AddComponent(type);
                    foreach (var f in c.Value.EnumerateObject()) Set(comp, f.Name, f.Value);
                }
            if (e.TryGetProperty("children", out var children))
                foreach (var ch in children.EnumerateArray()) Build(ch).transform.SetParent(g.transform, false);
            return g;
        }
        static Type FindType(string name) =>
            AppDomain.CurrentDomain.GetAssemblies().SelectMany(SafeTypes)
                .FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
        static IEnumerable<Type> SafeTypes(Assembly a)
        {
            try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
        }
        static void Set(object target, string member, JsonElement v)
        {
            var t = target.GetType();
            var f = t.GetField(member, Engine.Flags);
            if (f != null) { f.SetValue(target, Convert(v, f.FieldType)); return; }
            var p = t.GetProperty(member, Engine.Flags) ?? throw new InvalidDataException($"no member {t.Name}.{member}");
            p.SetValue(target, Convert(v, p.PropertyType));
        }
        static object Convert(JsonElement v, Type t)
        {
            if (v.ValueKind == JsonValueKind.Null) return null;
            if (t == typeof(int)) return v.GetInt32();
            if (t == typeof(float)) return v.GetSingle();
            if (t == typeof(bool)) return v.GetBoolean();
            if (t == typeof(string)) return v.GetString();
            if (t == typeof(Vector2) || t == typeof(Vector3))
            {
                var xs = v.ValueKind == JsonValueKind.Array ? v.EnumerateArray().Select(x => x.GetSingle()).ToArray()
                    : new[] { "x", "y", "z" }.Select(k => v.TryGetProperty(k, out var c) ? c.GetSingle() : 0).ToArray();
                return t == typeof(Vector2) ? (object)new Vector2(xs[0], xs[1]) : new Vector3(xs[0], xs[1], xs.Length > 2 ? xs[2] : 0);
            }
            if (t.IsArray)
            {
                var items = v.EnumerateArray().Select(x => Convert(x, t.GetElementType())).ToArray();
                var arr = Array.CreateInstance(t.GetElementType(), items.Length);
                for (int i = 0; i < items.Length; i++) arr.SetValue(items[i], i);
                return arr;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (var x in v.EnumerateArray()) list.Add(Convert(x, t.GetGenericArguments()[0]));
                return list;
            }
            if (typeof(Object).IsAssignableFrom(t))
            {
                // An asset (mesh, material, clip) is named; the same name gives the same asset.
                var name = v.GetString();
                if (!assets.TryGetValue((t, name), out var asset))
                {
                    asset = (Object)Activator.CreateInstance(t, true);
                    asset.name = name;
                    assets[(t, name)] = asset;
                }
                return asset;
            }
            throw new InvalidDataException("cannot read a " + t.Name);
        }
    }
}
