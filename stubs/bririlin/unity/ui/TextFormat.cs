// Stand-in for the vendor framework's TextFormat: a text spec "size,dx,dy" (e.g. "10,,+1"); an empty field leaves the default.
using System.Globalization;

namespace bririlin.unity.ui
{
	public class TextFormat
	{
		internal int size_;
		internal int offsetX_;
		internal int offsetY_;

		public static TextFormat Create(string spec) {
			TextFormat format = new TextFormat();
			string[] fields = spec.Split(',');
			format.size_ = Field(fields, 0);
			format.offsetX_ = Field(fields, 1);
			format.offsetY_ = Field(fields, 2);
			return format;
		}

		private static int Field(string[] fields, int index) {
			if (index >= fields.Length || fields[index].Trim().Length == 0) {
				return 0;
			}
			return int.Parse(fields[index].Trim(), NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture);
		}
	}
}
