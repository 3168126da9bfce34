using System;
using form;

namespace system.friend.ui
{
	public class FriendForm : MyFormBase
	{
		public FriendForm(int mode) : base(9) {
		}

		public override bool Init() {
			throw new NotImplementedException("other forms and services");
		}
	}
}
