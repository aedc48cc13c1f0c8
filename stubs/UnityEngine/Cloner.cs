// Stand-in for UnityEngine (Unity engine): Object.Instantiate's deep copy of a GameObject tree, and the serialized-field rules it shares.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        private const BindingFlags DeclaredFields = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if ((object)original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            if (!(original is GameObject) && !(original is Component))
            {
                Object asset = original.ShallowCopy();
                asset.name = original.name + "(Clone)";
                return asset;
            }
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = CopyTree(source, null, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component from)
                {
                    CopyFields(from, pair.Value, from.GetType(), map, 0);
                }
            }
            root.name = source.name + "(Clone)";
            if (position.HasValue)
            {
                root.transform.m_LocalPosition = position.Value;
                root.transform.m_LocalRotation = rotation.Value;
            }
            if (parent != null)
            {
                root.transform.SetParent(parent, worldPositionStays);
            }
            if (parent == null || parent.gameObject.m_InScene)
            {
                Scene.Register(root);
            }
            return map[original];
        }

        // New objects and freshly constructed components (so field initializers run); values come later.
        private static GameObject CopyTree(GameObject source, GameObject parent, Dictionary<Object, Object> map)
        {
            Transform from = source.transform;
            var go = new GameObject(source.name, false, from is RectTransform);
            go.m_ActiveSelf = source.m_ActiveSelf;
            go.tag = source.tag;
            go.layer = source.layer;
            Transform to = go.transform;
            to.m_LocalPosition = from.m_LocalPosition;
            to.m_LocalRotation = from.m_LocalRotation;
            to.m_LocalScale = from.m_LocalScale;
            if (from is RectTransform fromRect)
            {
                var toRect = (RectTransform)to;
                toRect.m_AnchorMin = fromRect.m_AnchorMin;
                toRect.m_AnchorMax = fromRect.m_AnchorMax;
                toRect.m_Pivot = fromRect.m_Pivot;
                toRect.m_SizeDelta = fromRect.m_SizeDelta;
            }
            if (parent != null)
            {
                to.m_Parent = parent.transform;
                parent.transform.m_Children.Add(to);
            }
            map[source] = go;
            map[from] = to;
            foreach (Component c in source.m_Components)
            {
                if (c is Transform || c.m_Destroyed)
                {
                    continue;
                }
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.m_GameObject = go;
                go.m_Components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in from.m_Children)
            {
                CopyTree(child.gameObject, go, map);
            }
            return go;
        }

        // Engine classes (namespace UnityEngine*) copy every field but [NonSerialized] ones; other classes copy their serialized fields.
        // The engine's own bookkeeping (Object, Component, MonoBehaviour, Transform) is not copied; Behaviour keeps enabled.
        private static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map, int depth)
        {
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
            {
                if (t == typeof(Behaviour))
                {
                    ((Behaviour)to).m_Enabled = ((Behaviour)from).m_Enabled;
                    continue;
                }
                if (t == typeof(Component) || t == typeof(MonoBehaviour) || t == typeof(Transform) || t == typeof(RectTransform))
                {
                    continue;
                }
                bool engine = IsEngineType(t);
                foreach (FieldInfo field in t.GetFields(DeclaredFields))
                {
                    if (engine ? !field.IsDefined(typeof(NonSerializedAttribute), false) : IsSerializedField(field) && IsSerializableType(field.FieldType))
                    {
                        field.SetValue(to, CopyValue(field.GetValue(from), map, depth));
                    }
                }
            }
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            // A null field of a [Serializable] class type stays null in the clone here, whereas
            // Unity's serializer, which has no null for such fields (without
            // [SerializeReference]), gives the clone a new default instance.
            if (value == null)
            {
                return null;
            }
            if (value is Object obj)
            {
                return map.TryGetValue(obj, out Object copy) ? copy : obj;
            }
            Type type = value.GetType();
            if (type.IsValueType || value is string || value is Delegate)
            {
                return value;
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map, depth), i);
                }
                return copy;
            }
            if (IsList(type))
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    copy.Add(CopyValue(item, map, depth));
                }
                return copy;
            }
            if (depth < 10 && (IsSerializableClass(type) || IsEngineType(type)))
            {
                object copy = CreateInstance(type);
                CopyFields(value, copy, type, map, depth + 1);
                return copy;
            }
            return value;
        }

        // ---- the serialization rules shared with the view loader and JsonUtility ----

        internal static bool IsEngineType(Type type)
        {
            return type.Namespace != null && type.Namespace.StartsWith("UnityEngine", StringComparison.Ordinal);
        }

        // Public (and not [NonSerialized]) or [SerializeField], not static, not readonly.
        internal static bool IsSerializedField(FieldInfo field)
        {
            return !field.IsStatic && !field.IsInitOnly && !field.IsDefined(typeof(NonSerializedAttribute), false)
                && (field.IsPublic || field.IsDefined(typeof(SerializeField), false));
        }

        internal static bool IsSerializableType(Type type)
        {
            if (type.IsArray)
            {
                return type.GetArrayRank() == 1 && IsSerializableElement(type.GetElementType());
            }
            if (IsList(type))
            {
                return IsSerializableElement(type.GetGenericArguments()[0]);
            }
            return IsSerializableElement(type);
        }

        private static bool IsSerializableElement(Type type)
        {
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type)
                || (IsEngineType(type) && !typeof(Delegate).IsAssignableFrom(type)) || IsSerializableClass(type);
        }

        // A [Serializable] class or struct of the game's own (not a System collection).
        internal static bool IsSerializableClass(Type type)
        {
            return type.IsDefined(typeof(SerializableAttribute), false) && !type.IsPrimitive && !type.IsEnum && !type.IsInterface
                && !typeof(Delegate).IsAssignableFrom(type) && !typeof(Object).IsAssignableFrom(type)
                && (type.Namespace == null || !type.Namespace.StartsWith("System", StringComparison.Ordinal));
        }

        internal static bool IsList(Type type)
        {
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
        }

        internal static object CreateInstance(Type type)
        {
            return type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true)
                : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
        }

        // The serialized fields of a plain class or a component, base classes first, down to (not into) MonoBehaviour.
        internal static List<FieldInfo> SerializedFields(Type type)
        {
            var levels = new List<Type>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component)
                && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                levels.Insert(0, t);
            }
            var fields = new List<FieldInfo>();
            foreach (Type t in levels)
            {
                foreach (FieldInfo field in t.GetFields(DeclaredFields))
                {
                    if (IsSerializedField(field) && IsSerializableType(field.FieldType))
                    {
                        fields.Add(field);
                    }
                }
            }
            return fields;
        }
    }
}
