// Stand-in for the billing service's connecting screen: it shows that the store is being reached while the purchases
// are provided on the service's thread, and closes when that thread sets close_. There is no store here, so nothing
// ever waits to be provided and the service never opens it.
using bririlin.unity.ui;
using form;

namespace system.form
{
	public class ConnectForm : MyFormBase
	{
		public static bool close_;

		public ConnectForm() : base(8) {
		}

		public override bool Init() {
			base.Init();
			SetSoftLabel(0, 0);
			return true;
		}

		public override bool Update() {
			base.Update();
			if (close_) {
				close_ = false;
				return Pop();
			}
			return true;
		}

		public override void Draw(Graphics g) {
			base.Draw(g);
			apdat_.DrawWindow(g, 160, 60, 0, BririlinText.LT("通信中"));
		}
	}
}
