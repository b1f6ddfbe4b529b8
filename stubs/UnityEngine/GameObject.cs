// Stand-in for Unity's engine: a scene object holding components. Activation runs the life cycle
// as Unity does: Awake when first active, then OnEnable; deactivation stops its coroutines.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class GameObject : Object
	{
		internal static List<GameObject> all = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		private Transform _transform;
		private bool _active = true;

		public GameObject(string name)
		{
			this.name = name;
			_transform = new Transform();
			_transform.owner = this;
			components.Add(_transform);
			all.Add(this);
		}

		public Transform transform
		{
			get { return _transform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return _active; }
		}

		public bool activeInHierarchy
		{
			get { return _active && !destroyed && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (_active == value || destroyed)
				return;
			bool before = activeInHierarchy;
			_active = value;
			if (before != activeInHierarchy)
				Activated(value);
		}

		private void Activated(bool active)
		{
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || destroyed || mb.destroyed)
					continue;
				if (active)
					SceneHost.Awaken(mb);
				else
				{
					mb.StopAllCoroutines();
					if (mb.awoken && mb.enabled)
						SceneHost.Call(mb, "OnDisable");
				}
			}
			foreach (Transform child in _transform.children.ToArray())
			{
				if (child.gameObject._active)
					child.gameObject.Activated(active);
			}
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (GetComponent(require.type) == null)
					AddComponent(require.type);
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			c.owner = this;
			components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && activeInHierarchy)
				SceneHost.Awaken(mb);
			return c;
		}

		internal void RemoveComponent(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				mb.StopAllCoroutines();
				// Only OnDestroy runs in this stub, unlike Unity, which calls OnDisable first for
				// an enabled behaviour on an active object.
				if (mb.awoken)
					SceneHost.Call(mb, "OnDestroy");
			}
			c.destroyed = true;
			components.Remove(c);
		}

		internal void DestroyNow()
		{
			foreach (Transform child in _transform.children.ToArray())
				child.gameObject.DestroyNow();
			foreach (Component c in components.ToArray())
			{
				if (!(c is Transform))
					RemoveComponent(c);
			}
			destroyed = true;
			_transform.destroyed = true;
			_transform.parent = null;
			all.Remove(this);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (type.IsInstanceOfType(c))
					return c;
			}
			return null;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
			{
				if (c is T)
					return (T)(object)c;
			}
			return default(T);
		}

		public T GetComponentInChildren<T>()
		{
			T[] found = GetComponentsInChildren<T>(false);
			return found.Length > 0 ? found[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> found = new List<T>();
			Collect(found, includeInactive);
			return found.ToArray();
		}

		private void Collect<T>(List<T> found, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy)
				return;
			foreach (Component c in components)
			{
				if (c is T)
					found.Add((T)(object)c);
			}
			foreach (Transform child in _transform.children)
				child.gameObject.Collect(found, includeInactive);
		}

		/// <summary>
		/// Only a whole name matches in this stub, unlike Unity, whose Find also takes a
		/// slash-separated path through parents.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in all)
			{
				if (go.name == name && go.activeInHierarchy)
					return go;
			}
			return null;
		}
	}
}
