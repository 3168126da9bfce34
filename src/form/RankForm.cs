using System;

namespace form
{
	public class RankForm : MyFormBase
	{
		public RankForm() : base(4) {
		}

		public override bool Init() {
			throw new NotImplementedException("other forms and services");
		}
	}
}
