// Stands in for the engine's coroutine scheduler: Coroutine, YieldInstruction, WaitForSeconds (scaled time),
// WaitForEndOfFrame, WaitForFixedUpdate; a coroutine runs at once to its first yield.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { Frame, Seconds, EndOfFrame, Fixed, Routine }
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal string m_Method;
        internal bool m_Done;
        internal Wait m_Wait;
        internal int m_Frame;
        internal float m_ResumeAt;
        internal Coroutine m_On;
    }

    internal static class Coroutines
    {
        internal static List<Coroutine> s_Running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{owner.name}' is inactive!");
                return null;
            }
            var c = new Coroutine { m_Owner = owner, m_Routine = routine, m_Method = method };
            s_Running.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            if (c.m_Done) return;
            bool more;
            // A coroutine that throws is logged and ends; whoever waits on it waits on, as in the engine.
            try { more = c.m_Routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); c.m_Done = true; s_Running.Remove(c); return; }
            if (c.m_Done) return;
            if (!more) { Finish(c); return; }
            c.m_Frame = Time.frameCount;
            switch (c.m_Routine.Current)
            {
                case WaitForSeconds w: c.m_Wait = Coroutine.Wait.Seconds; c.m_ResumeAt = Time.time + w.m_Seconds; break;
                case WaitForEndOfFrame _: c.m_Wait = Coroutine.Wait.EndOfFrame; break;
                case WaitForFixedUpdate _: c.m_Wait = Coroutine.Wait.Fixed; break;
                case Coroutine other when !other.m_Done: c.m_Wait = Coroutine.Wait.Routine; c.m_On = other; break;
                case IEnumerator nested:
                    Coroutine n = Start(c.m_Owner, nested, null);
                    if (n != null && !n.m_Done) { c.m_Wait = Coroutine.Wait.Routine; c.m_On = n; }
                    else c.m_Wait = Coroutine.Wait.Frame;
                    break;
                // Any other yielded value waits exactly one frame, a WWW among them, while Unity
                // holds a coroutine that yields a WWW until its download is done.
                default: c.m_Wait = Coroutine.Wait.Frame; break;
            }
        }

        static void Finish(Coroutine c)
        {
            c.m_Done = true;
            s_Running.Remove(c);
            foreach (Coroutine w in s_Running.ToArray())
                if (w.m_Wait == Coroutine.Wait.Routine && w.m_On == c) Step(w);
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (Coroutine c in s_Running.ToArray())
                if (c.m_Owner == (object)owner && which(c)) { c.m_Done = true; s_Running.Remove(c); }
        }

        // Resumes the coroutines whose wait of the given kind is over (one frame at least after they yielded).
        internal static void Resume(Coroutine.Wait kind)
        {
            foreach (Coroutine c in s_Running.ToArray())
            {
                if (c.m_Done || c.m_Wait != kind) continue;
                if (kind == Coroutine.Wait.Frame && c.m_Frame >= Time.frameCount) continue;
                if (kind == Coroutine.Wait.Seconds && (c.m_Frame >= Time.frameCount || Time.time < c.m_ResumeAt)) continue;
                Step(c);
            }
        }
    }
}
