// Stand-in for Unity's serialization side: Instantiate's deep copy and the defaults a new component's serialized fields get.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        internal static Object Clone(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject g) return CloneGameObject(g, parent, worldStays, pos, rot, out _);
            if (original is Component c)
            {
                var clone = CloneGameObject(c.gameObject, parent, worldStays, pos, rot, out var map);
                return (Object)map[c];
            }
            // Unity's Instantiate copies such an asset through serialization; here it only gets
            // ShallowCopy, and no references in it are remapped.
            var o = original.ShallowCopy();
            o.instanceId = Object.NewId();
            o.objName = original.name + "(Clone)";
            return o;
        }

        static GameObject CloneGameObject(GameObject src, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot, out Dictionary<object, object> map)
        {
            map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var root = CopyTree(src, null, map);
            root.objName = src.name + "(Clone)";
            foreach (var kv in new List<KeyValuePair<object, object>>(map))
                if (kv.Value is Component cc)
                {
                    for (Type k = cc.GetType(); k != null && k != typeof(Component); k = k.BaseType)
                    {
                        if (k == typeof(Transform) || k == typeof(RectTransform)) continue;
                        foreach (var f in k.GetFields(Fields))
                        {
                            // Every declared reference field is remapped here, private and
                            // [NonSerialized] ones too, where Unity's clone deals only in
                            // serialized fields. Value-type fields are skipped, so object
                            // references inside a struct are not re-pointed into the copy as Unity
                            // would.
                            if (f.IsLiteral || f.FieldType.IsValueType) continue;
                            var v = f.GetValue(cc);
                            var nv = Remap(v, map, 0);
                            if (!ReferenceEquals(v, nv)) f.SetValue(cc, nv);
                        }
                    }
                    cc.AfterClone(map);
                }
            var rt = root.transform;
            if (parent != null) { rt.parentT = parent; parent.children.Add(rt); }
            else Engine.roots.Add(root);
            if (pos.HasValue) { rt.position = pos.Value; rt.rotation = rot ?? Quaternion.identity; }
            else if (parent != null && worldStays) { rt.position = src.transform.position; rt.eulerAngles = src.transform.eulerAngles; }
            Engine.Reconcile(root);
            return root;
        }

        static GameObject CopyTree(GameObject src, Transform parentClone, Dictionary<object, object> map)
        {
            var g = new GameObject(src.objName, true) { activeSelfFlag = src.activeSelfFlag, layer = src.layer, tag = src.tag };
            map[src] = g;
            foreach (var c in src.components)
            {
                if (c.destroyed) continue;
                var cc = (Component)c.ShallowCopy();
                cc.instanceId = Object.NewId();
                cc.go = g; cc.destroyed = false; cc.awoken = cc.isLive = cc.started = false;
                g.components.Add(cc);
                map[c] = cc;
            }
            var t = g.transform;
            t.parentT = parentClone;
            t.children = new List<Transform>();
            foreach (var ch in src.transform.children)
                if (!ch.destroyed) t.children.Add(CopyTree(ch.go, t, map).transform);
            return g;
        }

        // Re-points references into the copied tree; arrays, lists and [Serializable] plain objects are copied.
        internal static object Remap(object v, Dictionary<object, object> map, int depth)
        {
            switch (v)
            {
                case null: return null;
                case string _: return v;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                // Unity does not serialize delegates; here each delegate is kept, and any target
                // inside the copied tree is re-pointed to its copy.
                case Delegate d: return RemapDelegate(d, map);
                case Array a:
                    {
                        if (a.Rank != 1) return a.Clone();
                        var copy = (Array)a.Clone();
                        var et = a.GetType().GetElementType();
                        if (et.IsPrimitive || et.IsEnum || et == typeof(string) || et.IsValueType) return copy;
                        for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map, depth + 1), i);
                        return copy;
                    }
            }
            var t = v.GetType();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)v) list.Add(Remap(e, map, depth + 1));
                return list;
            }
            if (IsPlainSerializable(t) && depth < 8)
            {
                if (map.TryGetValue(v, out var done)) return done;
                var copy = memberwiseClone.Invoke(v, null);
                map[v] = copy;
                for (Type k = t; k != null && k != typeof(object); k = k.BaseType)
                    foreach (var f in k.GetFields(Fields))
                        if (!f.IsLiteral && !f.FieldType.IsPrimitive && !f.FieldType.IsEnum && !f.FieldType.IsValueType)
                            f.SetValue(copy, Remap(f.GetValue(copy), map, depth + 1));
                return copy;
            }
            return v;
        }

        static Delegate RemapDelegate(Delegate d, Dictionary<object, object> map)
        {
            Delegate result = null;
            foreach (var part in d.GetInvocationList())
            {
                var p = part;
                if (part.Target is Object o && map.TryGetValue(o, out var nt))
                    p = Delegate.CreateDelegate(part.GetType(), nt, part.Method);
                result = Delegate.Combine(result, p);
            }
            return result;
        }

        internal static bool IsPlainSerializable(Type t) =>
            t.IsClass && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
            && t.IsDefined(typeof(SerializableAttribute), false)
            && !(t.Namespace ?? "").StartsWith("System") && t.Assembly != typeof(object).Assembly;
    }

    internal static class Serialization
    {
        const BindingFlags Fields = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal static void ApplyDefaults(Component c)
        {
            for (Type k = c.GetType(); k != null && !(k.Namespace ?? "").StartsWith("UnityEngine"); k = k.BaseType)
                InitFields(c, k, 0);
        }

        static void InitFields(object o, Type k, int depth)
        {
            foreach (var f in k.GetFields(Fields))
            {
                if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                if (f.GetValue(o) != null) continue;
                var v = DefaultFor(f.FieldType, depth);
                if (v != null) f.SetValue(o, v);
            }
        }

        static object DefaultFor(Type ft, int depth)
        {
            if (ft == typeof(string)) return "";
            if (ft.IsArray && ft.GetArrayRank() == 1) return Array.CreateInstance(ft.GetElementType(), 0);
            if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(ft);
            if (depth < 7 && Cloner.IsPlainSerializable(ft) && ft.GetConstructor(Type.EmptyTypes) != null)
            {
                var inst = Activator.CreateInstance(ft);
                for (Type k = ft; k != null && k != typeof(object); k = k.BaseType) InitFields(inst, k, depth + 1);
                return inst;
            }
            return null;
        }
    }
}
