// Stand-in for the friend service's registration screen: friends are registered on a server that is not here, so it
// only says that the registration is refused, and closes with select or back. The service waits while it is open.
using bririlin.unity.ui;
using form;

namespace system.friend.ui
{
	public class FriendForm : MyFormBase
	{
		public FriendForm(int mode) : base(9) {
		}

		public override bool Init() {
			base.Init();
			SetSoftLabel(0, 2);
			return true;
		}

		public override bool Update() {
			base.Update();
			if (canvas_.CheckKeyPulse(0x100000) || apdat_.IsPushSoftLabel(2)) {
				return Pop();
			}
			return true;
		}

		public override void Draw(Graphics g) {
			base.Draw(g);
			apdat_.DrawWindow(g, 200, 80, 0, BririlinText.LT("フレンド登録"));
			g.SetColor(30, 30, 30);
			g.DrawString(BririlinText.LT("登録できませんでした"), 120f, 110f, 2);
		}
	}
}
