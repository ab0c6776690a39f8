// Stand-in for UnityEngine's SerializeField attribute (engine not available here): a marker, no inspector.
using System;

namespace UnityEngine
{
	public sealed class SerializeField : Attribute { }
}
