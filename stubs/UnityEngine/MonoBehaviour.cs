// Stand-in for Unity's engine library, written for this project from the calls its scripts make; it is
// not Unity's code. MonoBehaviour with Invoke and coroutines, and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class YieldInstruction { }
    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public class WaitForEndOfFrame : YieldInstruction { }

    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string methodName;
        internal bool done;
        readonly IEnumerator routine;
        object waiting;
        float resumeAt;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner; this.routine = routine; this.methodName = methodName;
        }

        bool Ready()
        {
            switch (waiting)
            {
                case null: return true;
                case WaitForSeconds _: return Time.time >= resumeAt;
                case Coroutine c: return c.done;
                case WWW w: w.WaitForAnswer(); return true;
                // WaitForEndOfFrame falls here, so it resumes in the next frame's coroutine pass,
                // before that frame's LateUpdate, whereas Unity resumes it at the end of the same
                // frame.
                default: return true;
            }
        }

        internal void Step()
        {
            if (done || !Ready()) return;
            try
            {
                if (!routine.MoveNext()) { done = true; return; }
            }
            catch (Exception e) { done = true; Debug.LogException(e); return; }
            waiting = routine.Current;
            if (waiting is WaitForSeconds ws) resumeAt = Time.time + ws.seconds;
            else if (waiting is IEnumerator nested) waiting = owner.StartCoroutine(nested);
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) { return StartCoroutine(routine, null); }
        public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var e = (IEnumerator)Host.Call(this, methodName, value == null ? new object[0] : new[] { value });
            return StartCoroutine(e, methodName);
        }
        Coroutine StartCoroutine(IEnumerator routine, string name)
        {
            var c = new Coroutine(this, routine, name);
            Host.coroutines.Add(c);
            c.Step();
            return c;
        }
        public void StopCoroutine(string methodName)
        {
            foreach (var c in Host.coroutines.Where(c => c.owner == this && c.methodName == methodName)) c.done = true;
        }

        public void Invoke(string methodName, float time) { Host.invokes.Add(new Host.Invocation(this, methodName, Time.time + time, -1)); }
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Host.invokes.Add(new Host.Invocation(this, methodName, Time.time + time, repeatRate));
        }
        public void CancelInvoke() { Host.invokes.RemoveAll(i => i.owner == this); }
        public void CancelInvoke(string methodName) { Host.invokes.RemoveAll(i => i.owner == this && i.method == methodName); }
        public bool IsInvoking() { return Host.invokes.Any(i => i.owner == this); }
        public bool IsInvoking(string methodName) { return Host.invokes.Any(i => i.owner == this && i.method == methodName); }
    }
}
