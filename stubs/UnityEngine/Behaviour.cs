// Stand-in for Unity's engine: a component that can be switched on and off.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		private bool _enabled = true;

		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value)
					return;
				_enabled = value;
				MonoBehaviour mb = this as MonoBehaviour;
				if (mb != null && mb.awoken && owner.activeInHierarchy)
					SceneHost.Call(mb, value ? "OnEnable" : "OnDisable");
			}
		}
	}
}
