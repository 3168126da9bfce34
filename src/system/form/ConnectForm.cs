using System;
using form;

namespace system.form
{
	public class ConnectForm : MyFormBase
	{
		public static bool close_;

		public ConnectForm() : base(8) {
		}

		public override bool Init() {
			throw new NotImplementedException("other forms and services");
		}
	}
}
