// Stand-in for what Unity's serializer does to components: fills null serializable fields with
// empty values, and copies fields (remapping references inside the copied hierarchy) on Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Serializer
    {
        static readonly Assembly stubs = typeof(Object).Assembly;
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>Game types: public fields of serializable types. Stand-in types: all their own state.</summary>
        static IEnumerable<FieldInfo> Fields(Type type)
        {
            // For game types only public fields count here, while Unity also serializes private
            // fields marked with SerializeField, so such fields are neither filled nor copied on
            // Instantiate in this stub.
            bool game = type.Assembly != stubs;
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Declared))
                    if (!f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && (!game || (f.IsPublic && Serializable(f.FieldType))))
                        yield return f;
        }

        static bool SerializableClass(Type t) =>
            t.IsClass && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
            && t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract;

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (t.IsValueType) return t.Assembly == stubs || t.IsDefined(typeof(SerializableAttribute), false);
            return SerializableClass(t);
        }

        static object New(Type t) =>
            t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);

        internal static void FillEmpty(object target, int depth = 0)
        {
            if (depth > 7 || target.GetType().Assembly == stubs && target is Component) return;
            IEnumerable<FieldInfo> fields = target is Component ? Fields(target.GetType())
                : target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public).Where(f => Serializable(f.FieldType));
            foreach (FieldInfo f in fields)
            {
                if (f.GetValue(target) != null) continue;
                Type t = f.FieldType;
                if (t == typeof(string)) f.SetValue(target, "");
                else if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(t));
                else if (SerializableClass(t))
                {
                    object value = New(t);
                    FillEmpty(value, depth + 1);
                    f.SetValue(target, value);
                }
            }
        }

        static object Copy(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null || v is string || v.GetType().IsValueType || depth > 10) return v;
            if (v is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            Type t = v.GetType();
            if (v is Array a)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(Copy(a.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (v is IList list && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in list) copy.Add(Copy(item, map, depth + 1));
                return copy;
            }
            if (SerializableClass(t))
            {
                object copy = New(t);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public))
                    f.SetValue(copy, Copy(f.GetValue(v), map, depth + 1));
                return copy;
            }
            return v;
        }

        /// <summary>Copies original's hierarchy as a new root object; callbacks follow through Engine.Added.</summary>
        internal static GameObject CloneHierarchy(GameObject original)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<(Component from, Component to)> pairs = new List<(Component, Component)>();
            GameObject root = CopyObject(original, null, map, pairs);
            root.name = original.name + "(Clone)";
            root.transform.localPosition = original.transform.position;
            root.transform.localRotation = original.transform.rotation;
            foreach (var (from, to) in pairs)
                foreach (FieldInfo f in Fields(from.GetType()))
                    f.SetValue(to, Copy(f.GetValue(from), map, 0));
            foreach (var (_, to) in pairs) Engine.Added(to);
            return root;
        }

        static GameObject CopyObject(GameObject src, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            GameObject dst = new GameObject(src.name) { tag = src.tag };
            dst.m_active = src.m_active;
            map[src] = dst;
            map[src.transform] = dst.transform;
            dst.transform.localPosition = src.transform.localPosition;
            dst.transform.localRotation = src.transform.localRotation;
            dst.transform.localScale = src.transform.localScale;
            if (parent != null) dst.transform.Attach(parent);
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType());
                copy.go = dst;
                dst.components.Add(copy);
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (Transform child in src.transform.children) CopyObject(child.gameObject, dst.transform, map, pairs);
            return dst;
        }
    }
}
