// Stand-in for Unity's engine: position, rotation and scale in a parent hierarchy.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		private Transform _parent;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return _parent; }
			// Only relinks the hierarchy and keeps the local values, so the world position can
			// change; Unity's parent setter keeps the world position, rotation and scale instead.
			set
			{
				if (_parent != null)
					_parent.children.Remove(this);
				_parent = value;
				if (_parent != null)
					_parent.children.Add(this);
			}
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		private Vector3 lossyScale
		{
			get
			{
				Vector3 scale = localScale;
				if (_parent != null)
				{
					Vector3 p = _parent.lossyScale;
					scale = new Vector3(scale.x * p.x, scale.y * p.y, scale.z * p.z);
				}
				return scale;
			}
		}

		public Vector3 position
		{
			get
			{
				if (_parent == null)
					return localPosition;
				Vector3 s = _parent.lossyScale;
				return _parent.position + _parent.rotation * new Vector3(localPosition.x * s.x, localPosition.y * s.y, localPosition.z * s.z);
			}
			set
			{
				if (_parent == null)
				{
					localPosition = value;
					return;
				}
				Vector3 s = _parent.lossyScale;
				Vector3 local = Quaternion.Inverse(_parent.rotation) * (value - _parent.position);
				localPosition = new Vector3(local.x / s.x, local.y / s.y, local.z / s.z);
			}
		}

		public Quaternion rotation
		{
			get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public void Rotate(Vector3 eulers)
		{
			localRotation = localRotation * Quaternion.Euler(eulers);
		}
	}
}
