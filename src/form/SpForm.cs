using System;

namespace form
{
	public class SpForm : MyFormBase
	{
		public SpForm() : base(7) {
		}

		public SpForm(Exception e) : base(7) {
		}

		public override bool Init() {
			throw new NotImplementedException("other forms and services");
		}
	}
}
