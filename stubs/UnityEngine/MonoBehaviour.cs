// Stand-in for Unity's engine: a scripted component with coroutines and delayed calls.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;
		internal List<Coroutine> coroutines = new List<Coroutine>();

		/// <summary>
		/// Runs the routine to its first yield at once; on an inactive object it starts nothing and
		/// logs, as Unity does.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogWarning("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine coroutine = new Coroutine(routine);
			coroutines.Add(coroutine);
			coroutine.Step();
			if (coroutine.done)
				coroutines.Remove(coroutine);
			return coroutine;
		}

		public void StopCoroutine(Coroutine coroutine)
		{
			if (coroutine == null)
				return;
			coroutine.done = true;
			coroutines.Remove(coroutine);
		}

		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine coroutine in coroutines.ToArray())
			{
				if (coroutine.routine == routine)
					StopCoroutine(coroutine);
			}
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine coroutine in coroutines.ToArray())
				StopCoroutine(coroutine);
		}

		public void Invoke(string methodName, float time)
		{
			SceneHost.invokes.Add(new SceneHost.Invocation(this, methodName, Time.time + time));
		}
	}
}
