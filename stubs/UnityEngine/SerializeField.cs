// Stand-in for Unity's engine: marks a field the scene fills.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}
}
