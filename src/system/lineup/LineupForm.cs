using System;
using form;

namespace system.lineup
{
	public class LineupForm : MyFormBase
	{
		public LineupForm(int mode) : base(10) {
		}

		public override bool Init() {
			throw new NotImplementedException("other forms and services");
		}
	}
}
