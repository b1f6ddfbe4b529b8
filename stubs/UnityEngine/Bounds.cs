// Stand-in for Unity's engine: an axis-aligned box.
namespace UnityEngine
{
	/// <summary>
	/// Only these members exist in this stub; Unity's Bounds also has size, Contains, Expand and
	/// more.
	/// </summary>
	public struct Bounds
	{
		public Vector3 center;
		public Vector3 extents;

		public Bounds(Vector3 center, Vector3 size)
		{
			this.center = center;
			extents = size * 0.5f;
		}

		public Vector3 min
		{
			get { return center - extents; }
		}

		public Vector3 max
		{
			get { return center + extents; }
		}

		public void Encapsulate(Bounds bounds)
		{
			Vector3 lo = min;
			Vector3 hi = max;
			Vector3 otherLo = bounds.min;
			Vector3 otherHi = bounds.max;
			lo = new Vector3(Mathf.Min(lo.x, otherLo.x), Mathf.Min(lo.y, otherLo.y), Mathf.Min(lo.z, otherLo.z));
			hi = new Vector3(Mathf.Max(hi.x, otherHi.x), Mathf.Max(hi.y, otherHi.y), Mathf.Max(hi.z, otherHi.z));
			center = (lo + hi) * 0.5f;
			extents = (hi - lo) * 0.5f;
		}
	}
}
