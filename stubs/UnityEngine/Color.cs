// Stand-in for Unity's Color: only named in a using alias.
namespace UnityEngine
{
	public struct Color
	{
	}
}
