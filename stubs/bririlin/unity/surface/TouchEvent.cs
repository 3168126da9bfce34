// Stand-in for the vendor framework's TouchEvent: one step of a touch gesture. A tap is DOWN, UP, END; a drag is
// DOWN, DRAG..., UP, END.
namespace bririlin.unity.surface
{
	public class TouchEvent
	{
		public const int TOUCH_DOWN = 0;
		public const int TOUCH_END = 1;
		public const int TOUCH_UP = 5;
		public const int TOUCH_DRAG = 8;
		public const int TOUCH_PINCH = 12;

		public int type;
		public int x;
		public int y;
		public int dx;
		public int dy;
		public int pinch;
		public TouchComponent component;
	}
}
