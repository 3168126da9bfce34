// Stand-in for the vendor framework's Color32: only named in a type alias, no members are used.
using System;

namespace bririlin.unity.graph
{
	public class Color32
	{
	}
}
