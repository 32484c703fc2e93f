// Stand-in for the Unity engine host: MonoBehaviour with Invoke and coroutines, run by the frame loop in Engine.cs.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal readonly List<Engine.Invocation> invokes = new List<Engine.Invocation>();
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();

		public void Invoke(string methodName, float time) { invokes.Add(new Engine.Invocation { method = methodName, due = Time.time + time, rate = -1 }); }
		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			invokes.Add(new Engine.Invocation { method = methodName, due = Time.time + time, rate = repeatRate });
		}
		public void CancelInvoke() { invokes.Clear(); }
		public void CancelInvoke(string methodName) { invokes.RemoveAll(i => i.method == methodName); }

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var co = new Coroutine(routine);
			coroutines.Add(co);
			co.MoveNext();
			return co;
		}
		public void StopAllCoroutines()
		{
			foreach (Coroutine co in coroutines) co.done = true;
			coroutines.Clear();
		}

		public static void print(object message) { Debug.Log(message); }
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>A running routine; the frame loop resumes it when what it waits on is over.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		float waitUntil = -1f;
		Coroutine waitFor;
		internal bool done;

		internal Coroutine(IEnumerator routine) { stack.Push(routine); }

		internal bool Waiting
		{
			get
			{
				return (waitUntil >= 0 && Time.time < waitUntil) || (waitFor != null && !waitFor.done);
			}
		}

		/// <summary>Runs the routine up to its next yield.</summary>
		internal void MoveNext()
		{
			waitUntil = -1f;
			waitFor = null;
			while (!done && stack.Count > 0)
			{
				IEnumerator top = stack.Peek();
				if (!top.MoveNext()) { stack.Pop(); continue; }
				object current = top.Current;
				if (current is IEnumerator nested) { stack.Push(nested); continue; }
				if (current is WaitForSeconds w) waitUntil = Time.time + w.seconds;
				else if (current is Coroutine c) waitFor = c;
				return;
			}
			done = true;
		}
	}
}
