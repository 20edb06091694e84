// Stand-in for what Unity's serializer does: default values of serialized fields, the blank
// placeholders a scene would have set, field copies for Instantiate, and JsonUtility.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    internal static class Serialization
    {
        static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

        internal static List<FieldInfo> Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out List<FieldInfo> list)) return list;
            list = new List<FieldInfo>();
            // A field's type is not checked here beyond leaving out delegates. Public fields of
            // types that Unity's serializer skips, such as Dictionary, are still copied and read
            // from JSON.
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                        list.Add(f);
            return fieldCache[type] = list;
        }

        static bool IsSerializableClass(Type t)
        {
            return t.IsClass && !t.IsAbstract && t.IsSerializable && !typeof(Object).IsAssignableFrom(t) && t != typeof(string)
                && !t.IsArray && !(t.IsGenericType && t.GetGenericTypeDefinition() != typeof(List<>)) && t.GetConstructor(Type.EmptyTypes) != null;
        }

        // Null strings, arrays, lists and serializable classes become empty values, as Unity's serializer leaves them.
        internal static void FillDefaults(object target, bool placeholders, int depth = 0)
        {
            // Nesting stops below depth 6 here, while Unity's serializer goes down to a limit of
            // 10 levels.
            if (target == null || depth > 6) return;
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                object value = f.GetValue(target);
                Type t = f.FieldType;
                if (value == null)
                {
                    if (t == typeof(string)) value = "";
                    else if (t.IsArray) value = Array.CreateInstance(t.GetElementType(), 0);
                    else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) value = Activator.CreateInstance(t);
                    else if (IsSerializableClass(t)) value = Activator.CreateInstance(t, true);
                    else if (placeholders && typeof(Object).IsAssignableFrom(t)) value = Placeholder(t);
                    if (value != null) f.SetValue(target, value);
                }
                if (value != null && IsSerializableClass(t)) FillDefaults(value, placeholders, depth + 1);
                else if (placeholders && value is IList items && !(t.GetElementTypeOrArg() is Type e && (e.IsPrimitive || e == typeof(string))))
                    for (int i = 0; i < items.Count; i++)
                        if (items[i] != null && IsSerializableClass(items[i].GetType())) FillDefaults(items[i], true, depth + 1);
            }
        }

        static Type GetElementTypeOrArg(this Type t) { return t.IsArray ? t.GetElementType() : t.IsGenericType ? t.GetGenericArguments()[0] : null; }

        // A blank asset of its type: art that has no file, or a prefab that is not in any scene.
        internal static Object Placeholder(Type t)
        {
            if (t.IsAbstract) return null;
            bool was = Host.creatingAssets;
            Host.creatingAssets = true;
            try
            {
                if (t == typeof(GameObject)) return new GameObject(t.Name);
                if (typeof(Component).IsAssignableFrom(t)) return new GameObject(t.Name).AddComponent(t);
                if (typeof(ScriptableObject).IsAssignableFrom(t)) return ScriptableObject.CreateInstance(t);
                if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return null;
                return (Object)Activator.CreateInstance(t, true);
            }
            finally { Host.creatingAssets = was; }
        }

        // The scene's part: each unset reference gets an object of its own on a child of the object
        // holding it, as a scene file gives it. Only the scene's roots, the objects a part belongs to
        // and the scripts reached through a static instance of their own type are shared.
        internal static void FillReferences(Component target, Dictionary<Type, Object> shared, List<Component> created, Dictionary<Component, Component> owners)
        {
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                Type t = f.FieldType;
                if (!typeof(Object).IsAssignableFrom(t) || (f.GetValue(target) as Object) != null) continue;
                Object value = null;
                for (Component c = target; c != null && value == null; c = owners.TryGetValue(c, out Component owner) ? owner : null)
                    if (t.IsInstanceOfType(c)) value = c;
                if (value == null && !shared.TryGetValue(t, out value) && !t.IsAbstract)
                {
                    if (t == typeof(GameObject) || t == typeof(Transform) || t == typeof(RectTransform) || typeof(Component).IsAssignableFrom(t))
                    {
                        var go = new GameObject(f.Name);
                        go.transform.SetParent(target.transform, false);
                        value = t == typeof(GameObject) ? go : (Object)go.AddComponent(t);
                        if (value is Component c && !(value is Transform))
                        {
                            created.Add(c);
                            owners[c] = target;
                            if (Singleton(t)) shared[t] = c;
                        }
                    }
                    else value = Placeholder(t);
                }
                if (value != null) f.SetValue(target, value);
            }
        }

        static bool Singleton(Type t)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy))
                if (f.FieldType.IsAssignableFrom(t) && f.FieldType != typeof(object)) return true;
            foreach (PropertyInfo p in t.GetProperties(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy))
                if (p.PropertyType.IsAssignableFrom(t) && p.PropertyType != typeof(object)) return true;
            return false;
        }

        internal static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Fields(from.GetType())) f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            if (v is Array a)
            {
                Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
                return copy;
            }
            if (v is IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(v.GetType());
                foreach (object item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            // Instances of serializable classes come back as the same object here. A clone's
            // nested class fields, and such items in its arrays and lists, therefore stay shared
            // with the original, while Unity gives the clone its own copies.
            return v;
        }

        internal static object FromJson(JsonNode node, Type t, object existing)
        {
            if (node == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t == typeof(string)) return node.GetValueKind() == System.Text.Json.JsonValueKind.String ? node.GetValue<string>() : node.ToJsonString();
            if (t.IsEnum) return Enum.ToObject(t, Convert.ToInt64(Number(node), CultureInfo.InvariantCulture));
            if (t == typeof(bool)) return node.GetValueKind() == System.Text.Json.JsonValueKind.True || (node.GetValueKind() == System.Text.Json.JsonValueKind.Number && Number(node) != 0);
            if (t.IsPrimitive || t == typeof(decimal)) return Convert.ChangeType(Number(node), t, CultureInfo.InvariantCulture);
            if (typeof(Object).IsAssignableFrom(t)) return existing;
            if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type e = t.GetElementTypeOrArg();
                var items = new List<object>();
                if (node is JsonArray arr) foreach (JsonNode n in arr) items.Add(FromJson(n, e, null));
                if (t.IsArray)
                {
                    Array a = Array.CreateInstance(e, items.Count);
                    for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
                    return a;
                }
                var list = (IList)Activator.CreateInstance(t);
                foreach (object item in items) list.Add(item);
                return list;
            }
            if (!(node is JsonObject obj)) return existing;
            return Fill(obj, t, existing ?? Activator.CreateInstance(t, true));
        }

        internal static object Fill(JsonObject obj, Type t, object target)
        {
            foreach (FieldInfo f in Fields(t))
                if (obj.TryGetPropertyValue(f.Name, out JsonNode child))
                    f.SetValue(target, FromJson(child, f.FieldType, f.GetValue(target)));
            (target as ISerializationCallbackReceiver)?.OnAfterDeserialize();
            return target;
        }

        static double Number(JsonNode node)
        {
            if (node.GetValueKind() == System.Text.Json.JsonValueKind.String) return double.Parse(node.GetValue<string>(), CultureInfo.InvariantCulture);
            return node.GetValue<double>();
        }
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
        public static object FromJson(string json, Type type)
        {
            // For a type derived from Object this returns null, since Serialization.FromJson hands
            // back the null it was given as the existing value. Unity's JsonUtility.FromJson
            // throws an ArgumentException for such types.
            return Serialization.FromJson(JsonNode.Parse(json), type, null);
        }
    }
}
