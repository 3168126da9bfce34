// Stand-in for the vendor framework's TouchOption: the options of a touch area (flags, scroll values, drag range,
// extended value, margins), kept as fields for the surface that registers the area.
namespace bririlin.unity.surface
{
	public class TouchOption
	{
		public int flag;
		public int[] values;
		public int[] drag;
		public int extendValue;
		public int marginLeft;
		public int marginRight;
		public int marginTop;
		public int marginBottom;

		public static TouchOption Create() {
			return new TouchOption();
		}

		public static TouchOption Create(int flag) {
			TouchOption option = new TouchOption();
			option.flag = flag;
			return option;
		}

		public static TouchOption Create(int[] values) {
			TouchOption option = new TouchOption();
			option.values = values;
			return option;
		}

		public static TouchOption Drag(int dragX, int dragY) {
			TouchOption option = new TouchOption();
			option.drag = new int[] { dragX, dragY };
			return option;
		}

		public static TouchOption Drag(int x, int y, int width, int height, int stepsX, int stepsY) {
			TouchOption option = new TouchOption();
			option.drag = new int[] { x, y, width, height, stepsX, stepsY };
			return option;
		}

		public TouchOption ExtendValues(int value) {
			extendValue = value;
			return this;
		}

		public TouchOption Flag(int flag) {
			this.flag |= flag;
			return this;
		}

		public TouchOption Margin(int left, int right, int top, int bottom) {
			marginLeft = left;
			marginRight = right;
			marginTop = top;
			marginBottom = bottom;
			return this;
		}
	}
}
