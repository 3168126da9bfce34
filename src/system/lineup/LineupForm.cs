// Stand-in for the line-up screen (the maker's other apps): there is nothing to show here, so it closes at once.
// The service waits while it is open.
using form;

namespace system.lineup
{
	public class LineupForm : MyFormBase
	{
		public LineupForm(int mode) : base(10) {
		}

		public override bool Update() {
			base.Update();
			return Pop();
		}
	}
}
