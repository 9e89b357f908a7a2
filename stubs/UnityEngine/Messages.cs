// Stand-in for Unity's message dispatch: finds Awake/Update/... and SendMessage targets by name, any access level.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        const BindingFlags Flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

        // argc: the parameter count wanted, or -1 for any. The most derived declaration wins.
        internal static MethodInfo Find(Type type, string name, int argc)
        {
            var key = (type, name, argc);
            if (cache.TryGetValue(key, out var found)) return found;
            for (Type k = type; k != null && k != typeof(MonoBehaviour) && k != typeof(Behaviour) && k != typeof(Component) && k != typeof(Object) && k != typeof(object); k = k.BaseType)
            {
                foreach (var m in k.GetMethods(Flags))
                    if (m.Name == name && !m.IsGenericMethodDefinition && (argc < 0 || m.GetParameters().Length == argc)) { found = m; break; }
                if (found != null) break;
            }
            cache[key] = found;
            return found;
        }

        internal static object Invoke(Component target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, m.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (ArgumentException e) { Debug.LogError($"Failed to call function {m.Name} of class {target.GetType().Name}: {e.Message}"); }
            return null;
        }

        // A Unity message: the overload with the given arguments, else the parameterless one.
        internal static bool Call(Component c, string name, params object[] args)
        {
            var m = Find(c.GetType(), name, args.Length) ?? (args.Length > 0 ? Find(c.GetType(), name, 0) : null);
            if (m == null) return false;
            var r = Invoke(c, m, args);
            if (name == "Start" && r is System.Collections.IEnumerator en && c is MonoBehaviour mb && !mb.destroyed)
                Coroutines.Start(mb, en, "Start");
            return true;
        }

        internal static bool Has(Component c, string name) => Find(c.GetType(), name, 0) != null;

        // SendMessage: every MonoBehaviour on the object with a method of that name (one argument or none).
        internal static bool SendToObject(GameObject go, string name, object value)
        {
            if (go == null || !go.activeInHierarchy) return false;
            bool got = false;
            foreach (var c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour) || c.destroyed) continue;
                var t = c.GetType();
                var m = value != null ? (Find(t, name, 1) ?? Find(t, name, 0)) : (Find(t, name, 0) ?? Find(t, name, 1));
                if (m == null) continue;
                got = true;
                object arg = value;
                var ps = m.GetParameters();
                if (ps.Length == 1)
                {
                    var pt = ps[0].ParameterType;
                    if (arg == null) arg = pt.IsValueType ? Activator.CreateInstance(pt) : null;
                    else if (!pt.IsInstanceOfType(arg) && arg is IConvertible && typeof(IConvertible).IsAssignableFrom(pt))
                        try { arg = Convert.ChangeType(arg, pt); } catch (Exception) { }
                }
                // A coroutine method runs as a coroutine, as in Unity.
                if (Invoke(c, m, new[] { arg }) is System.Collections.IEnumerator en && !c.destroyed)
                    Coroutines.Start((MonoBehaviour)c, en, name);
            }
            // Returns false silently when no component has the method, while Unity's SendMessage
            // logs an error by default in that case.
            return got;
        }
    }
}
