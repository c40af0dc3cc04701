// Plain stand-in for Unity's Object.Instantiate, written for this project. It deep-copies a
// GameObject tree and copies component fields by Unity's serialization rule:
//  - fields that are public or marked [SerializeField], not [NonSerialized], static, const or readonly,
//    declared in the component's class or any base class;
//  - of serializable kinds: primitives, enums, strings, UnityEngine structs (Vector3, Color, ...),
//    UnityEngine.Object references, [Serializable] structs/classes (copied field by field, by the
//    same rule), and one-dimensional arrays and List<T> of those;
//  - references to GameObjects/Components inside the copied tree point to their copies; all other
//    Object references (scene objects outside the tree, materials, clips, prefabs) are kept.
// Fields of other kinds keep whatever the new instance's constructor/field initializers gave them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        /// <summary>
        /// This stub stops copying nested values at 7 levels and leaves deeper fields with their
        /// initializer values, while Unity's serializer goes down to 10 levels.
        /// </summary>
        const int cMaxDepth = 7;

        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            if (Object.IsDead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.mGameObject;
            if (src == null)
            {
                var copy = original.CloneShallow();
                copy.mName = original.mName + "(Clone)";
                return copy;
            }

            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component from, Component to)>();
            GameObject dst = Build(src, null, map, pairs);
            foreach (var (from, to) in pairs) CopyFields(from, to, map, 0);

            dst.mName = src.mName + "(Clone)";
            var st = src.mTransform;
            var dt = dst.mTransform;
            dt.mLocalPosition = position ?? st.position;
            dt.mLocalRotation = rotation ?? st.rotation;
            dt.mLocalScale = st.LossyScale;

            Engine.Refresh(dst);
            return original is Component ? map[original] : dst;
        }

        static GameObject Build(GameObject src, GameObject parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(src.mName) { mTag = src.mTag, mLayer = src.mLayer, mActiveSelf = src.mActiveSelf };
            map[src] = go;
            foreach (var c in src.mComponents)
            {
                if (c.mDestroyed) continue;
                var copy = c is Transform ? go.mTransform : go.AddRaw(c.GetType());
                map[c] = copy;
                pairs.Add((c, copy));
            }
            if (parent != null)
            {
                go.mTransform.mParent = parent.mTransform;
                parent.mTransform.mChildren.Add(go.mTransform);
            }
            foreach (var child in src.mTransform.mChildren)
                if (!child.mGameObject.mDestroyed) Build(child.mGameObject, go, map, pairs);
            return go;
        }

        static readonly Dictionary<Type, FieldInfo[]> sFields = new Dictionary<Type, FieldInfo[]>();

        internal static FieldInfo[] SerializedFields(Type type)
        {
            if (sFields.TryGetValue(type, out var result)) return result;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsLiteral && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
                        list.Add(f);
            return sFields[type] = list.ToArray();
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
        {
            foreach (var f in SerializedFields(from.GetType()))
                if (TryCopy(f.FieldType, f.GetValue(from), map, depth, out var v)) f.SetValue(to, v);
        }

        static bool IsCustomSerializable(Type t)
            => t.IsSerializable && !t.IsAbstract && !t.IsInterface && !t.IsGenericType && !t.IsPrimitive && !t.IsEnum
               && !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly
               && (t.Namespace == null || !t.Namespace.StartsWith("System"));

        static bool TryCopy(Type type, object value, Dictionary<Object, Object> map, int depth, out object result)
        {
            result = value;
            if (type.IsPrimitive || type.IsEnum || type == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (value is Object o && map.TryGetValue(o, out var copy)) result = copy;
                return true;
            }
            if (type.IsValueType && type.Assembly == typeof(Object).Assembly) return true;
            if (depth >= cMaxDepth) return false;
            if (type.IsArray)
            {
                var et = type.GetElementType();
                if (type.GetArrayRank() != 1 || et.IsArray) return false;
                var src = value as Array;
                var arr = Array.CreateInstance(et, src?.Length ?? 0);
                for (int i = 0; i < arr.Length; i++)
                {
                    if (!TryCopy(et, src.GetValue(i), map, depth + 1, out var e)) return false;
                    arr.SetValue(e, i);
                }
                result = arr;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var et = type.GetGenericArguments()[0];
                if (et.IsArray || (et.IsGenericType && et.GetGenericTypeDefinition() == typeof(List<>))) return false;
                var list = (IList)Activator.CreateInstance(type);
                if (value is IList src)
                    foreach (var item in src)
                    {
                        if (!TryCopy(et, item, map, depth + 1, out var e)) return false;
                        list.Add(e);
                    }
                result = list;
                return true;
            }
            if (IsCustomSerializable(type))
            {
                var obj = Engine.Create(type);
                if (value != null) CopyFields(value, obj, map, depth + 1);
                result = obj;
                return true;
            }
            return false;
        }
    }
}
