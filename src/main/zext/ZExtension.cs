using java.util;

namespace main.zext
{
	/// <summary>
	/// Zソートの拡張: 奥行きの線分を持つ物(建物など)を、点ではなく線分で前後判定するための登録簿.
	/// </summary>
	public class ZExtension
	{
		private static bool enable_;
		/// <summary>Zリスト毎の登録 {x, y(100倍), 線分, Zオブジェクトの番号}</summary>
		private static Vector[] lists_ = {new Vector(), new Vector(), new Vector(), new Vector(), new Vector()};

		public static bool IsEnable()
		{
			return enable_;
		}

		public static void SetEnable(bool enable)
		{
			enable_ = enable;
		}

		/// <summary>
		/// Zリスト list の Zオブジェクト zobj に奥行きの線分 line(x1, y1, x2, y2, ...; Yは100倍)を登録します.
		/// </summary>
		public static void Add(int list, int x, int y, int[] line, int zobj)
		{
			if (!enable_) {
				return;
			}
			lists_[list].AddElement(new object[] {x, y, line.Clone(), zobj});
		}

		public static Vector GetList(int list)
		{
			return lists_[list];
		}

		public static void Clear(int list)
		{
			lists_[list].RemoveAllElements();
		}
	}
}
