// Stand-in for Unity's engine: an editor menu entry.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName)
		{
		}
	}
}
