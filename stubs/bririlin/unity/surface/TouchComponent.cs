// Stand-in for the vendor framework's TouchComponent: a touch area's id and value and where it was painted;
// its key joins id (high 32 bits) and value (low 32 bits).
namespace bririlin.unity.surface
{
	public class TouchComponent
	{
		public int id;
		public int value;
		public int paintX;
		public int paintY;

		public TouchComponent(int id, int value, int paintX, int paintY) {
			this.id = id;
			this.value = value;
			this.paintX = paintX;
			this.paintY = paintY;
		}

		public long GetKey() {
			return ((long)id << 32) | (uint)value;
		}

		public static int GetId(long key) {
			return (int)(key >> 32);
		}
	}
}
