// Stand-in for the vendor framework's MyColor: only named in a using alias.
namespace bririlin.unity.graphics
{
	public class MyColor
	{
	}
}
