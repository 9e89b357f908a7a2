// Stand-in for Unity's coroutine scheduler, yield instructions (WaitForSeconds & co.), AsyncOperation and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForSecondsRealtime : YieldInstruction
    {
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>
    /// Yielding this instance has no case of its own in Step, so it falls to the default one-frame
    /// wait and resumes after the next Update, unlike Unity, which resumes it after the next
    /// FixedUpdate.
    /// </summary>
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        /// <summary>
        /// Progress is only ever 0 or 1 in this stub, and Engine.DoLoad completes a load whatever
        /// allowSceneActivation holds, unlike Unity, which reports fractional progress and holds a
        /// scene short of activation while that flag is false.
        /// </summary>
        public float progress => isDone ? 1f : 0f;
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { Frame, ScaledTime, RealTime, EndOfFrame, Other, Until }
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal string methodName;
        internal bool done;
        internal Wait wait;
        internal float until;
        internal int afterFrame;
        internal Coroutine waitOn;
        internal Func<bool> condition;
        internal Coroutine() { }
    }

    internal static class Coroutines
    {
        internal static readonly List<Coroutine> all = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
            if (!owner) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{owner.name}' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, root = routine, methodName = name };
            all.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            if (co.done) return;
            if (!co.owner) { co.done = true; all.Remove(co); return; }
            object cur;
            try
            {
                if (!co.root.MoveNext()) { Finish(co); return; }
                cur = co.root.Current;
            }
            catch (Exception e) { Debug.LogException(e); co.done = true; all.Remove(co); return; }
            if (co.done) return; // stopped from inside its own step
            co.afterFrame = Time.frameCount;
            co.waitOn = null; co.condition = null;
            switch (cur)
            {
                case WaitForSeconds w: co.wait = Coroutine.Wait.ScaledTime; co.until = Time.time + w.seconds; break;
                case WaitForSecondsRealtime r: co.wait = Coroutine.Wait.RealTime; co.until = Time.unscaledTime + r.waitTime; break;
                case WaitForEndOfFrame _: co.wait = Coroutine.Wait.EndOfFrame; co.afterFrame = Engine.inFrame && !Engine.inEndOfFrame ? Time.frameCount - 1 : Time.frameCount; break;
                case Coroutine inner: WaitOn(co, inner); break;
                case IEnumerator en: WaitOn(co, Start(co.owner, en, null)); break;
                case AsyncOperation op: co.wait = Coroutine.Wait.Until; co.condition = () => op.isDone; break;
                case WWW www: co.wait = Coroutine.Wait.Until; co.condition = () => www.isDone; break;
                default: co.wait = Coroutine.Wait.Frame; break;
            }
        }

        static void WaitOn(Coroutine co, Coroutine inner)
        {
            if (inner == null || inner.done) { co.wait = Coroutine.Wait.Frame; return; }
            co.wait = Coroutine.Wait.Other;
            co.waitOn = inner;
        }

        static void Finish(Coroutine co)
        {
            co.done = true;
            all.Remove(co);
            foreach (var w in all.ToArray())
                if (!w.done && w.waitOn == co) { w.waitOn = null; Step(w); }
        }

        // The per-frame resume after Update: frame, time, condition waits.
        internal static void RunFrame()
        {
            foreach (var co in all.ToArray())
            {
                if (co.done) continue;
                if (!co.owner) { co.done = true; all.Remove(co); continue; }
                if (Time.frameCount <= co.afterFrame) continue;
                bool ready = co.wait switch
                {
                    Coroutine.Wait.Frame => true,
                    Coroutine.Wait.ScaledTime => Time.time >= co.until,
                    Coroutine.Wait.RealTime => Time.unscaledTime >= co.until,
                    Coroutine.Wait.Until => SafeCheck(co.condition),
                    _ => false
                };
                if (ready) Step(co);
            }
        }

        internal static void RunEndOfFrame()
        {
            foreach (var co in all.ToArray())
                if (!co.done && co.wait == Coroutine.Wait.EndOfFrame && Time.frameCount > co.afterFrame) Step(co);
        }

        static bool SafeCheck(Func<bool> f) { try { return f(); } catch (Exception e) { Debug.LogException(e); return true; } }

        internal static void Stop(Predicate<Coroutine> which)
        {
            foreach (var co in all.ToArray()) if (which(co)) co.done = true;
            all.RemoveAll(c => c.done);
        }

        internal static void StopOwner(MonoBehaviour mb)
        {
            foreach (var co in all) if (co.owner == (object)mb) { Stop(c => c.owner == (object)mb); return; }
        }
    }

    internal static class Invokes
    {
        class Entry { public MonoBehaviour owner; public string name; public float at, rate; public bool repeat, cancelled; }
        static readonly List<Entry> all = new List<Entry>();

        internal static void Add(MonoBehaviour owner, string name, float delay, float rate, bool repeat)
        {
            // Only zero and negative rates are refused here, whereas Unity also refuses positive
            // rates up to 0.00001.
            if (repeat && rate <= 0f) { Debug.LogError("Invoke repeat rate has to be larger than 0.00001F"); return; }
            all.Add(new Entry { owner = owner, name = name, at = Time.time + delay, rate = rate, repeat = repeat });
        }
        internal static void Cancel(MonoBehaviour owner, string name)
        {
            foreach (var e in all) if (e.owner == (object)owner && (name == null || e.name == name)) e.cancelled = true;
            all.RemoveAll(e => e.cancelled);
        }
        internal static bool Any(MonoBehaviour owner, string name) => all.Exists(e => !e.cancelled && e.owner == (object)owner && (name == null || e.name == name));
        internal static void Clear() => all.Clear();

        internal static void Run()
        {
            foreach (var e in all.ToArray())
            {
                int guard = 0;
                while (!e.cancelled && e.at <= Time.time && guard++ < 1000)
                {
                    if (!e.owner) { e.cancelled = true; break; }
                    if (e.repeat) e.at += e.rate; else e.cancelled = true;
                    var m = Messages.Find(e.owner.GetType(), e.name, 0);
                    if (m == null) { Debug.LogError($"Trying to Invoke method: {e.owner.GetType().Name}.{e.name} couldn't be called."); e.cancelled = true; break; }
                    Messages.Invoke(e.owner, m, null);
                }
            }
            all.RemoveAll(e => e.cancelled);
        }
    }
}
