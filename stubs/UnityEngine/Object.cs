// Stand-in for Unity's engine (host program): the base of every scene object. A destroyed object
// compares equal to null and converts to false, as in Unity.
using System;

namespace UnityEngine
{
	public class Object
	{
		private string _name = string.Empty;
		internal bool destroyed;

		public virtual string name
		{
			get { return _name; }
			set { _name = value; }
		}

		public static implicit operator bool(Object o)
		{
			return !ReferenceEquals(o, null) && !o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = !a;
			bool bNull = !b;
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// Destruction happens at once in this stub, unlike Unity, which waits until the end of the
		/// current frame.
		/// </summary>
		public static void Destroy(Object o)
		{
			if (!o)
				return;
			GameObject go = o as GameObject;
			if (go != null)
				go.DestroyNow();
			else if (o is Component)
				((Component)o).gameObject.RemoveComponent((Component)o);
			else
				o.destroyed = true;
		}

		/// <summary>
		/// Does nothing in this stub, unlike Unity, which keeps the object when a new scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object o)
		{
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (GameObject go in GameObject.all.ToArray())
			{
				if (!go.activeInHierarchy)
					continue;
				if (go is T)
					return go as T;
				foreach (Component c in go.components)
				{
					if (c is T)
						return c as T;
				}
			}
			return null;
		}
	}
}
