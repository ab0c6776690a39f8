// Stand-in for UnityEngine.MonoBehaviour (engine not available here): coroutines, Invoke timers, print; lifecycle state for the frame driver.
using System.Collections;
using System.Linq;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, enabledState;

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = Engine.FindMethod(GetType(), methodName, value != null ? 1 : 0);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            var e = m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null) as IEnumerator;
            return e == null ? null : Engine.StartCoroutine(this, e, methodName);
        }
        public void StopCoroutine(IEnumerator routine) { foreach (var c in Engine.coroutines.Where(c => c.owner == (object)this && c.root == routine).ToList()) c.Stop(); }
        public void StopCoroutine(Coroutine routine) { if ((object)routine != null && routine.owner == (object)this) routine.Stop(); }
        public void StopCoroutine(string methodName) { foreach (var c in Engine.coroutines.Where(c => c.owner == (object)this && c.method == methodName).ToList()) c.Stop(); }
        public void StopAllCoroutines() { Engine.StopCoroutines(this); }

        public void Invoke(string methodName, float time) { Engine.invokes.Add(new Engine.Invoker { owner = this, method = methodName, at = Time.time + time, rate = -1f }); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.invokes.Add(new Engine.Invoker { owner = this, method = methodName, at = Time.time + time, rate = repeatRate }); }
        public void CancelInvoke() { Engine.invokes.RemoveAll(i => i.owner == (object)this); }
        public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => i.owner == (object)this && i.method == methodName); }
        public bool IsInvoking() { return Engine.invokes.Any(i => i.owner == (object)this); }
        public bool IsInvoking(string methodName) { return Engine.invokes.Any(i => i.owner == (object)this && i.method == methodName); }

        public static void print(object message) { Debug.Log(message); }
    }
}
