// Stand-in for UnityEngine (Unity engine): builds a prefab from a JSON view file and auto-fills unset serialized object fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using UnityEngine.UI;

namespace UnityEngine
{
    internal static class ViewLoader
    {
        private const BindingFlags DeclaredFields = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        private const int AutoFillDepth = 6;

        private static Dictionary<string, Type> s_Types;
        private static int s_AssemblyCount;
        private static readonly Dictionary<(Type, string), Object> s_Assets = new Dictionary<(Type, string), Object>();

        // Abstract (or not addable) field types and the component auto-fill adds for them.
        private static readonly Dictionary<Type, Type> s_Concrete = new Dictionary<Type, Type>
        {
            { typeof(Renderer), typeof(MeshRenderer) },
            { typeof(Collider), typeof(BoxCollider) },
            { typeof(Graphic), typeof(Image) },
            { typeof(MaskableGraphic), typeof(Image) },
            { typeof(Selectable), typeof(Button) },
        };

        private sealed class Context
        {
            internal string File;
            internal GameObject Root;
            internal readonly List<(Component, JsonElement)> Values = new List<(Component, JsonElement)>();
        }

        // Fields the file set (even to null) are not auto-filled.
        private static readonly HashSet<(Component, string)> s_Given = new HashSet<(Component, string)>();

        internal static GameObject Load(string file)
        {
            var ctx = new Context { File = file };
            var options = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(System.IO.File.ReadAllText(file), options))
                {
                    ctx.Root = Build(doc.RootElement, null, Path.GetFileNameWithoutExtension(file), ctx);
                    foreach ((Component component, JsonElement values) in ctx.Values)
                    {
                        foreach (JsonProperty property in values.EnumerateObject())
                        {
                            SetMember(component, property.Name, property.Value, ctx);
                        }
                    }
                }
            }
            catch (JsonException e)
            {
                Error(ctx, e.Message);
                return null;
            }
            foreach (Component c in ctx.Root.GetComponentsInChildren<Component>(true))
            {
                AutoFill(c, 0);
            }
            s_Given.Clear();
            return ctx.Root;
        }

        private static GameObject Build(JsonElement e, Transform parent, string defaultName, Context ctx)
        {
            string name = e.TryGetProperty("name", out JsonElement n) ? n.GetString() : defaultName;
            bool rect = e.TryGetProperty("rect", out JsonElement r) ? r.GetBoolean() : parent is RectTransform;
            var go = new GameObject(name, false, rect);
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
            }
            if (e.TryGetProperty("active", out JsonElement active))
            {
                go.m_ActiveSelf = active.GetBoolean();
            }
            if (e.TryGetProperty("tag", out JsonElement tag))
            {
                go.tag = tag.GetString();
            }
            if (e.TryGetProperty("layer", out JsonElement layer))
            {
                go.layer = layer.ValueKind == JsonValueKind.Number ? layer.GetInt32() : LayerMask.NameToLayer(layer.GetString());
                if (go.layer < 0)
                {
                    Error(ctx, "unknown layer " + layer.GetString());
                    go.layer = 0;
                }
            }
            if (e.TryGetProperty("position", out JsonElement position))
            {
                go.transform.m_LocalPosition = (Vector3)Convert(position, typeof(Vector3), ctx);
            }
            if (e.TryGetProperty("rotation", out JsonElement rotation))
            {
                go.transform.m_LocalRotation = Quaternion.Euler((Vector3)Convert(rotation, typeof(Vector3), ctx));
            }
            if (e.TryGetProperty("scale", out JsonElement scale))
            {
                go.transform.m_LocalScale = (Vector3)Convert(scale, typeof(Vector3), ctx);
            }
            if (e.TryGetProperty("components", out JsonElement components))
            {
                foreach (JsonProperty property in components.EnumerateObject())
                {
                    Type type = FindType(property.Name);
                    if (type == null)
                    {
                        Error(ctx, "unknown component type " + property.Name);
                        continue;
                    }
                    // A component type already on the object is reused rather than added again, so
                    // two entries naming one type configure the same component; Unity itself
                    // allows several components of one type on an object.
                    Component component = type == typeof(Transform) ? go.transform
                        : go.m_Components.Find(c => c.GetType() == type) ?? go.AddComponent(type);
                    if (property.Value.ValueKind == JsonValueKind.Object)
                    {
                        ctx.Values.Add((component, property.Value));
                    }
                }
            }
            if (e.TryGetProperty("children", out JsonElement children))
            {
                foreach (JsonElement child in children.EnumerateArray())
                {
                    Build(child, go.transform, "GameObject", ctx);
                }
            }
            return go;
        }

        private static void SetMember(object target, string name, JsonElement value, Context ctx)
        {
            Type type = target.GetType();
            try
            {
                FieldInfo field = FindField(type, name);
                if (field != null)
                {
                    if (target is Component component)
                    {
                        s_Given.Add((component, field.Name));
                        if (value.ValueKind == JsonValueKind.Number && IsObjectCollection(field.FieldType))
                        {
                            field.SetValue(target, FillCollection(component, name, field.FieldType, value.GetInt32()));
                            return;
                        }
                    }
                    field.SetValue(target, Convert(value, field.FieldType, ctx));
                    return;
                }
                foreach (PropertyInfo property in type.GetProperties(BindingFlags.Instance | BindingFlags.Public))
                {
                    if (property.Name == name && property.SetMethod != null && property.SetMethod.IsPublic)
                    {
                        property.SetValue(target, Convert(value, property.PropertyType, ctx));
                        return;
                    }
                }
                Error(ctx, type.Name + " has no field " + name);
            }
            catch (Exception e)
            {
                Error(ctx, type.Name + "." + name + ": " + (e is TargetInvocationException ? e.InnerException.Message : e.Message));
            }
        }

        private static FieldInfo FindField(Type type, string name)
        {
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                FieldInfo field = t.GetField(name, DeclaredFields);
                if (field != null && !field.IsStatic && (field.IsPublic || field.IsDefined(typeof(SerializeField), false)))
                {
                    return field;
                }
            }
            return null;
        }

        private static object Convert(JsonElement v, Type type, Context ctx)
        {
            if (v.ValueKind == JsonValueKind.Null)
            {
                return null;
            }
            object scalar = JsonUtility.ReadScalar(v, type);
            if (scalar != null)
            {
                return scalar;
            }
            if (type == typeof(Vector2) || type == typeof(Vector3) || type == typeof(Vector4) || type == typeof(Quaternion)
                || type == typeof(Color) || type == typeof(Rect))
            {
                var f = new float[] { 0f, 0f, 0f, type == typeof(Color) ? 1f : 0f };
                int i = 0;
                foreach (JsonElement item in v.EnumerateArray())
                {
                    f[i++] = (float)item.GetDouble();
                }
                if (type == typeof(Vector2))
                {
                    return new Vector2(f[0], f[1]);
                }
                if (type == typeof(Vector3))
                {
                    return new Vector3(f[0], f[1], f[2]);
                }
                if (type == typeof(Vector4))
                {
                    return new Vector4(f[0], f[1], f[2], f[3]);
                }
                if (type == typeof(Quaternion))
                {
                    return new Quaternion(f[0], f[1], f[2], f[3]);
                }
                return type == typeof(Color) ? (object)new Color(f[0], f[1], f[2], f[3]) : new Rect(f[0], f[1], f[2], f[3]);
            }
            if ((type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)) && v.GetString().StartsWith("@"))
            {
                // "@path": another view, a prefab asset under Resources.
                var prefab = Resources.Load(v.GetString().Substring(1)) as GameObject ?? throw new FormatException("no view " + v.GetString());
                return type == typeof(GameObject) ? prefab : prefab.GetComponent(type);
            }
            if (type == typeof(GameObject))
            {
                return AtPath(v.GetString(), ctx).gameObject;
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                Transform t = AtPath(v.GetString(), ctx);
                return ComponentOn(t, type) ?? throw new FormatException("no " + type.Name + " can be put on '" + v.GetString() + "'");
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                return Asset(type, v.GetString());
            }
            if (type.IsArray || Cloner.IsList(type))
            {
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var items = new List<object>();
                foreach (JsonElement item in v.EnumerateArray())
                {
                    items.Add(Convert(item, element, ctx));
                }
                return MakeCollection(type, element, items);
            }
            if (v.ValueKind == JsonValueKind.Object)
            {
                object instance = Cloner.CreateInstance(type);
                foreach (JsonProperty property in v.EnumerateObject())
                {
                    SetMember(instance, property.Name, property.Value, ctx);
                }
                return instance;
            }
            throw new FormatException("cannot read " + v.GetRawText() + " as " + type.Name);
        }

        private static Transform AtPath(string path, Context ctx)
        {
            Transform t = path.Length == 0 ? ctx.Root.transform : ctx.Root.transform.Find(path);
            return t ?? throw new FormatException("no object at path '" + path + "'");
        }

        // The component of that type on the object, added (concrete) when missing; null for MonoBehaviour and the like.
        private static Component ComponentOn(Transform t, Type type)
        {
            if (type == typeof(RectTransform))
            {
                return t.gameObject.AddComponent(typeof(RectTransform));
            }
            Component existing = t.gameObject.GetComponent(type);
            if (existing != null)
            {
                return existing;
            }
            Type concrete = Concrete(type);
            return concrete == null ? null : t.gameObject.AddComponent(concrete);
        }

        private static Type Concrete(Type type)
        {
            if (s_Concrete.TryGetValue(type, out Type concrete))
            {
                return concrete;
            }
            return type.IsAbstract || type == typeof(MonoBehaviour) || type == typeof(Behaviour) || type == typeof(Component) ? null : type;
        }

        // A blank asset carrying the name; the same name gives the same asset.
        private static Object Asset(Type type, string name)
        {
            if (!s_Assets.TryGetValue((type, name), out Object asset))
            {
                // Unity loads an asset's stored data; here the asset is a blank instance, made
                // through a non-public constructor if need be, with only its name set. It is kept
                // until Reset, so every later lookup with that type and name gets the same object.
                asset = (Object)Activator.CreateInstance(type, true);
                asset.name = name;
                s_Assets[(type, name)] = asset;
            }
            return asset;
        }

        private static bool IsObjectCollection(Type type)
        {
            Type element = type.IsArray ? type.GetElementType() : Cloner.IsList(type) ? type.GetGenericArguments()[0] : null;
            return element != null && (element == typeof(GameObject) || typeof(Component).IsAssignableFrom(element));
        }

        internal static object MakeCollection(Type type, Type element, List<object> items)
        {
            if (type.IsArray)
            {
                Array array = Array.CreateInstance(element, items.Count);
                for (int i = 0; i < items.Count; i++)
                {
                    array.SetValue(items[i], i);
                }
                return array;
            }
            var list = (IList)Activator.CreateInstance(type);
            foreach (object item in items)
            {
                list.Add(item);
            }
            return list;
        }

        // A bare number N: N elements found or made as children named <field>0 .. <field>N-1.
        private static object FillCollection(Component owner, string field, Type type, int count)
        {
            Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
            var items = new List<object>();
            for (int i = 0; i < count; i++)
            {
                items.Add(FindOrCreate(owner.gameObject, field + i, element, 0));
            }
            return MakeCollection(type, element, items);
        }

        // ---- auto-fill ----

        // Fills the unset serialized GameObject/Component fields of a component (game and framework classes, not the
        // engine's own) with a descendant named like the field, made when missing; other null serialized values
        // (strings, arrays, lists, [Serializable] classes) become empty, as Unity never leaves them null.
        private static void AutoFill(Component component, int depth)
        {
            for (Type t = component.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                if (Cloner.IsEngineType(t))
                {
                    continue;
                }
                foreach (FieldInfo field in t.GetFields(DeclaredFields))
                {
                    if (!Cloner.IsSerializedField(field) || s_Given.Contains((component, field.Name)))
                    {
                        continue;
                    }
                    Type type = field.FieldType;
                    object current = field.GetValue(component);
                    if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
                    {
                        if (!(current is Object o && o))
                        {
                            // Unity leaves an unassigned object reference null after loading; here
                            // a descendant named like the field is reused, or a child with that
                            // name is made and given the component. That new component is then
                            // auto-filled in turn, down to AutoFillDepth levels.
                            field.SetValue(component, FindOrCreate(component.gameObject, field.Name, type, depth));
                        }
                    }
                    else if (current == null && Cloner.IsSerializableType(type))
                    {
                        field.SetValue(component, Empty(type));
                    }
                }
            }
        }

        private static object Empty(Type type)
        {
            if (type == typeof(string))
            {
                return "";
            }
            if (type.IsArray)
            {
                return Array.CreateInstance(type.GetElementType(), 0);
            }
            return typeof(Object).IsAssignableFrom(type) ? null : Cloner.CreateInstance(type);
        }

        private static object FindOrCreate(GameObject owner, string name, Type type, int depth)
        {
            Transform found = FindBelow(owner.transform, name);
            if (found != null && type != typeof(GameObject) && !typeof(Transform).IsAssignableFrom(type))
            {
                Component existing = found.gameObject.GetComponent(type);
                if (existing != null)
                {
                    return existing;
                }
            }
            Type concrete = type == typeof(GameObject) ? type : Concrete(type);
            if (concrete == null)
            {
                return null;
            }
            if (found == null)
            {
                var child = new GameObject(name, owner.m_InScene, type == typeof(RectTransform) || owner.transform is RectTransform);
                child.transform.SetParent(owner.transform, false);
                found = child.transform;
            }
            if (type == typeof(GameObject))
            {
                return found.gameObject;
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return type == typeof(RectTransform) ? found.gameObject.AddComponent(typeof(RectTransform)) : found;
            }
            Component added = found.gameObject.AddComponent(concrete);
            if (depth < AutoFillDepth)
            {
                AutoFill(added, depth + 1);
            }
            return added;
        }

        // Breadth-first, below the object itself.
        private static Transform FindBelow(Transform root, string name)
        {
            var queue = new Queue<Transform>(root.m_Children);
            while (queue.Count > 0)
            {
                Transform t = queue.Dequeue();
                if (t.gameObject.name == name)
                {
                    return t;
                }
                foreach (Transform child in t.m_Children)
                {
                    queue.Enqueue(child);
                }
            }
            return null;
        }

        // ---- component types by simple or full name, over all loaded assemblies ----

        internal static Type FindType(string name)
        {
            if (s_Types == null || (!s_Types.ContainsKey(name) && AppDomain.CurrentDomain.GetAssemblies().Length != s_AssemblyCount))
            {
                BuildTypes();
            }
            return s_Types.TryGetValue(name, out Type type) ? type : null;
        }

        // The engine's types first, so a game class with the same simple name wins.
        private static void BuildTypes()
        {
            var seen = new HashSet<string>();
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                LoadReferences(assembly, seen);
            }
            Assembly stubs = typeof(Component).Assembly;
            var assemblies = new List<Assembly> { stubs };
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (assembly != stubs && Array.Exists(assembly.GetReferencedAssemblies(), a => a.Name == stubs.GetName().Name))
                {
                    assemblies.Add(assembly);
                }
            }
            s_Types = new Dictionary<string, Type>();
            foreach (Assembly assembly in assemblies)
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types;
                }
                foreach (Type type in types)
                {
                    if (type != null && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !type.ContainsGenericParameters)
                    {
                        s_Types[type.FullName] = type;
                        s_Types[type.Name] = type;
                    }
                }
            }
            s_AssemblyCount = AppDomain.CurrentDomain.GetAssemblies().Length;
        }

        private static void LoadReferences(Assembly assembly, HashSet<string> seen)
        {
            foreach (AssemblyName reference in assembly.GetReferencedAssemblies())
            {
                string name = reference.Name;
                if (name.StartsWith("System", StringComparison.Ordinal) || name.StartsWith("Microsoft", StringComparison.Ordinal)
                    || name == "netstandard" || name == "mscorlib" || !seen.Add(name))
                {
                    continue;
                }
                try
                {
                    LoadReferences(Assembly.Load(reference), seen);
                }
                catch (IOException)
                {
                }
            }
        }

        private static void Error(Context ctx, string message)
        {
            Debug.LogError("View " + Path.GetRelativePath(Application.dataPath, ctx.File) + ": " + message);
        }

        internal static void Reset()
        {
            s_Assets.Clear();
            s_Types = null;
        }
    }
}
