// Reads the stand-in's resource files, plain text that names its types:
//   <name>.asset  JSON {"$type": "Full.Type.Name", "field": value, ...}: an asset (ScriptableObject...)
//   <name>.prefab JSON {"name", "tag", "layer", "active", "position", "rotation" (Euler), "scale",
//                 "components": [{"$type": "Type", "enabled": bool, "field": value}], "children": [...]}:
//                 a GameObject template, outside the scene until instantiated
//   <name>.txt/.json/.bytes: a TextAsset; <name>.png: a blank Texture2D of the image's size;
//   <name>.mat: a blank Material.
// Values: numbers, bools, strings, enum names, [x,y(,z(,w))] for vectors, [r,g,b(,a)] for Color,
// [x,y,w,h] for Rect, Euler [x,y,z] for Quaternion, arrays and lists, objects for serializable
// classes. "@name" is another resource; in a prefab, "#a/b" is the object at that path from the
// root ("#" the root) and "#a/b:Type" a component of it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Turns one resource file into an engine object, chosen by its extension. For .asset and
    /// .prefab, every object is created first and its field filling is queued. The queued fills run
    /// only after the result is registered and the prefab root is set, so "#" paths resolve within
    /// the finished tree. Value types are filled at once, since a later fill would change a boxed
    /// copy that is no longer used.
    /// </summary>
    internal class ResourceReader
    {
        GameObject root;
        readonly List<Action> fill = new List<Action>();

        internal static Object Read(string file, string name, Action<Object> register)
        {
            switch (Path.GetExtension(file))
            {
                case ".asset":
                case ".prefab":
                    var reader = new ResourceReader();
                    JsonElement json = JsonDocument.Parse(File.ReadAllText(file)).RootElement;
                    Object result = file.EndsWith(".asset") ? (Object)reader.NewObject(json, typeof(Object)) : reader.NewTree(json, name);
                    result.name = name;
                    register(result);
                    reader.root = result as GameObject;
                    for (int i = 0; i < reader.fill.Count; i++) reader.fill[i]();
                    return result;
                case ".png":
                    byte[] png = File.ReadAllBytes(file);
                    Object texture = new Texture2D(BigEndian(png, 16), BigEndian(png, 20)) { name = name };
                    register(texture);
                    return texture;
                case ".mat":
                    var material = (Object)Activator.CreateInstance(typeof(Material), true);
                    material.name = name;
                    register(material);
                    return material;
                default:
                    Object text = new TextAsset { name = name, text = File.ReadAllText(file) };
                    register(text);
                    return text;
            }
        }

        static int BigEndian(byte[] b, int at) { return b.Length < at + 4 ? 1 : b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3]; }

        // Creates the object now and queues its fields, so references inside the file can be resolved.
        object NewObject(JsonElement json, Type type)
        {
            if (json.TryGetProperty("$type", out var typeName)) type = FindType(typeName.GetString());
            object target = Activator.CreateInstance(type, true);
            if (type.IsValueType) Fill(target, json); else fill.Add(() => Fill(target, json));
            return target;
        }

        GameObject NewTree(JsonElement json, string name)
        {
            var go = new GameObject(Text(json, "name") ?? name, false);
            if (json.TryGetProperty("tag", out var tag)) go.tag = tag.GetString();
            if (json.TryGetProperty("layer", out var layer)) go.layer = layer.GetInt32();
            if (json.TryGetProperty("active", out var active)) go.SetActiveSilently(active.GetBoolean());
            Transform t = go.transform;
            if (json.TryGetProperty("position", out var p)) t.localPosition = (Vector3)Convert(p, typeof(Vector3));
            if (json.TryGetProperty("rotation", out var r)) t.localRotation = (Quaternion)Convert(r, typeof(Quaternion));
            if (json.TryGetProperty("scale", out var s)) t.localScale = (Vector3)Convert(s, typeof(Vector3));
            if (json.TryGetProperty("components", out var components))
                foreach (var c in components.EnumerateArray())
                {
                    var component = (Component)NewObject(c, typeof(Component));
                    go.Attach(component);
                    if (component is Behaviour b && c.TryGetProperty("enabled", out var enabled)) b.SetEnabledSilently(enabled.GetBoolean());
                }
            if (json.TryGetProperty("children", out var children))
                foreach (var c in children.EnumerateArray()) NewTree(c, null).transform.SetParentSilently(t);
            return go;
        }

        static string Text(JsonElement json, string key) { return json.TryGetProperty(key, out var v) ? v.GetString() : null; }

        void Fill(object target, JsonElement json)
        {
            foreach (var p in json.EnumerateObject())
            {
                if (p.Name == "$type" || (p.Name == "enabled" && target is Behaviour)) continue;
                for (Type t = target.GetType(); t != null; t = t.BaseType)
                {
                    const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                    var field = t.GetField(p.Name, flags);
                    if (field != null) { field.SetValue(target, Convert(p.Value, field.FieldType)); break; }
                    var property = t.GetProperty(p.Name, flags);
                    // Properties with setters are filled too, which Unity's serialization never
                    // does.
                    if (property?.SetMethod != null) { property.SetValue(target, Convert(p.Value, property.PropertyType)); break; }
                    // Unity drops stored data for fields a type no longer has; here an unknown key
                    // stops the load.
                    if (t.BaseType == null) throw new InvalidDataException(target.GetType() + " has no field " + p.Name);
                }
            }
        }

        object Convert(JsonElement v, Type type)
        {
            if (v.ValueKind == JsonValueKind.Null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type == typeof(string)) return v.GetString();
            if (type == typeof(bool)) return v.GetBoolean();
            if (type.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(type, v.GetString()) : Enum.ToObject(type, v.GetInt32());
            if (type.IsPrimitive) return System.Convert.ChangeType(v.GetDouble(), type);
            if (typeof(Object).IsAssignableFrom(type) && v.ValueKind == JsonValueKind.String) return Reference(v.GetString(), type);
            if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var items = v.EnumerateArray().Select(e => Convert(e, element)).ToArray();
                if (!type.IsArray) { var list = (IList)Activator.CreateInstance(type); foreach (var i in items) list.Add(i); return list; }
                var array = Array.CreateInstance(element, items.Length);
                Array.Copy(items, array, items.Length);
                return array;
            }
            if (v.ValueKind == JsonValueKind.Array)
            {
                float[] f = v.EnumerateArray().Select(e => e.GetSingle()).ToArray();
                if (type == typeof(Quaternion)) return Quaternion.Euler(f[0], f[1], f[2]);
                return type.GetConstructor(Enumerable.Repeat(typeof(float), f.Length).ToArray()).Invoke(f.Cast<object>().ToArray());
            }
            return NewObject(v, type);
        }

        Object Reference(string text, Type type)
        {
            GameObject go;
            string componentType = null;
            if (text.StartsWith("@"))
            {
                Object found = Resources.Load(text.Substring(1));
                if (!(found is GameObject) || type.IsInstanceOfType(found)) return found;
                go = (GameObject)found;
            }
            else if (text.StartsWith("#"))
            {
                string[] parts = text.Substring(1).Split(':');
                componentType = parts.Length > 1 ? parts[1] : null;
                go = parts[0] == "" ? root : root.transform.Find(parts[0])?.gameObject;
                if (go == null) throw new InvalidDataException("No object at " + text + " in " + root.name);
            }
            else throw new InvalidDataException("A reference starts with @ or #: " + text);
            if (type == typeof(GameObject) && componentType == null) return go;
            return go.GetComponent(componentType != null ? FindType(componentType) : type);
        }

        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        internal static Type FindType(string name)
        {
            if (types.TryGetValue(name, out var type)) return type;
            type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(t => t != null);
            return types[name] = type ?? throw new InvalidDataException("Unknown type " + name);
        }
    }
}
