// Stand-in for Unity's engine: input set by the host. Touches and axes are held until cleared; a
// key pressed is down for the next frame only.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		private static Touch[] _touches = new Touch[0];
		private static Dictionary<string, float> axes = new Dictionary<string, float>();
		private static List<KeyCode> pressed = new List<KeyCode>();
		private static List<KeyCode> down = new List<KeyCode>();

		public static Touch[] touches
		{
			get { return (Touch[])_touches.Clone(); }
		}

		public static int touchCount
		{
			get { return _touches.Length; }
		}

		public static Touch GetTouch(int index)
		{
			return _touches[index];
		}

		public static float GetAxis(string axisName)
		{
			float value;
			// An axis that was never set gives 0 in this stub, unlike Unity, which throws an
			// ArgumentException for an axis it does not define.
			return axes.TryGetValue(axisName, out value) ? value : 0f;
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return down.Contains(key);
		}

		public static void SetTouches(params Touch[] held)
		{
			_touches = held;
		}

		public static void SetAxis(string axisName, float value)
		{
			axes[axisName] = value;
		}

		public static void PressKey(KeyCode key)
		{
			pressed.Add(key);
		}

		public static void Clear()
		{
			_touches = new Touch[0];
			axes.Clear();
			pressed.Clear();
			down.Clear();
		}

		internal static void BeginFrame()
		{
			down.AddRange(pressed);
			pressed.Clear();
		}

		internal static void EndFrame()
		{
			down.Clear();
		}
	}
}
