// Stand-in for Unity's engine: the host's player loop. Each frame runs Start, Update, due Invokes,
// coroutines and LateUpdate on active, enabled behaviours; Unload destroys the whole scene.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Drives frames by hand. Frame runs Start, Update, due invokes, coroutines and LateUpdate, in
	/// that order, on the behaviours listed when the frame begins, and Unload destroys every root
	/// object. A coroutine whose behaviour is disabled, or whose object is inactive, is skipped but
	/// kept, so it resumes later. Unity instead keeps running it on a disabled behaviour and stops
	/// it for good when the object is deactivated.
	/// </summary>
	public static class SceneHost
	{
		internal class Invocation
		{
			internal MonoBehaviour target;
			internal string method;
			internal float at;

			internal Invocation(MonoBehaviour target, string method, float at)
			{
				this.target = target;
				this.method = method;
				this.at = at;
			}
		}

		internal static List<Invocation> invokes = new List<Invocation>();
		private static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		public static void Run(int frames, float deltaTime)
		{
			for (int i = 0; i < frames; ++i)
				Frame(deltaTime);
		}

		public static void Frame(float deltaTime)
		{
			Application.isPlaying = true;
			Time.deltaTime = deltaTime;
			Time.unscaledDeltaTime = deltaTime;
			Time.time += deltaTime;
			Time.frameCount++;
			Input.BeginFrame();

			List<MonoBehaviour> live = Live();
			foreach (MonoBehaviour mb in live)
			{
				if (Runs(mb) && !mb.started)
				{
					mb.started = true;
					Call(mb, "Start");
				}
			}
			foreach (MonoBehaviour mb in live)
			{
				if (Runs(mb) && mb.started)
					Call(mb, "Update");
			}
			foreach (Invocation invocation in invokes.ToArray())
			{
				if (invocation.at <= Time.time)
				{
					invokes.Remove(invocation);
					if (invocation.target)
						Call(invocation.target, invocation.method);
				}
			}
			foreach (MonoBehaviour mb in live)
			{
				foreach (Coroutine coroutine in mb.coroutines.ToArray())
				{
					if (!Runs(mb) || !coroutine.Due)
						continue;
					try
					{
						coroutine.Step();
					}
					catch (Exception e)
					{
						coroutine.done = true;
						Debug.LogError(e);
					}
					if (coroutine.done)
						mb.coroutines.Remove(coroutine);
				}
			}
			foreach (MonoBehaviour mb in live)
			{
				if (Runs(mb) && mb.started)
					Call(mb, "LateUpdate");
			}
			Input.EndFrame();
		}

		/// <summary>
		/// Destroys every object, so that the next scene starts afresh; PlayerPrefs are kept.
		/// </summary>
		public static void Unload()
		{
			foreach (GameObject go in GameObject.all.ToArray())
			{
				if (go.transform.parent == null)
					go.DestroyNow();
			}
			invokes.Clear();
			Time.time = 0f;
			Input.Clear();
			Social.Active = new LocalPlatform();
		}

		private static List<MonoBehaviour> Live()
		{
			List<MonoBehaviour> live = new List<MonoBehaviour>();
			foreach (GameObject go in GameObject.all)
			{
				foreach (Component c in go.components)
				{
					if (c is MonoBehaviour)
						live.Add((MonoBehaviour)c);
				}
			}
			return live;
		}

		private static bool Runs(MonoBehaviour mb)
		{
			return mb && mb.enabled && mb.awoken && mb.gameObject.activeInHierarchy;
		}

		internal static void Awaken(MonoBehaviour mb)
		{
			if (!mb.awoken)
			{
				mb.awoken = true;
				Call(mb, "Awake");
			}
			if (mb && mb.enabled && mb.gameObject.activeInHierarchy)
				Call(mb, "OnEnable");
		}

		/// <summary>
		/// Calls a parameterless method by name, at any visibility, the most derived first; an
		/// exception is logged, as Unity does.
		/// </summary>
		public static void Call(MonoBehaviour mb, string name)
		{
			MethodInfo method = Find(mb.GetType(), name);
			if (method == null)
				return;
			try
			{
				method.Invoke(mb, null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
			}
		}

		private static MethodInfo Find(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo method;
			if (methods.TryGetValue(key, out method))
				return method;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (method != null)
					break;
			}
			methods[key] = method;
			return method;
		}
	}
}
