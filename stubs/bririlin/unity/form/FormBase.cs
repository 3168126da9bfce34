// Stand-in for the vendor framework's FormBase: a screen on the form stack with its lifecycle hooks
// (Init when it first becomes active, Update and Draw each frame, Resume when it is top again, Finish when it leaves)
// and its own soft labels, which come back on the Canvas whenever it becomes top again.
using bririlin.unity.ui;

namespace bririlin.unity.form
{
	public class FormBase
	{
		private int id_;
		private string[] softLabels_;
		internal bool initialized_;

		public FormBase(int id) {
			id_ = id;
		}

		public int GetId() {
			return id_;
		}

		public virtual bool Init() {
			return true;
		}

		// true: the frame has something new to draw
		public virtual bool Update() {
			return true;
		}

		public virtual void Draw(Graphics g) {
		}

		public virtual bool Resume() {
			return true;
		}

		public virtual bool Finish() {
			return true;
		}

		public virtual int GetTouchValue(int type, int index) {
			return 0;
		}

		public virtual void SetTouchValue(int type, int value) {
		}

		public virtual bool CheckMainWindow() {
			return true;
		}

		// false when the form is already on the stack
		public bool Push(FormBase form) {
			return Manager().Push(form);
		}

		// takes this form off the stack; false when it was not on it
		public bool Pop() {
			return Manager().Remove(this);
		}

		public void SetSoftLabel(string label1, string label2, string label3, string label4) {
			softLabels_ = new string[] { label1, label2, label3, label4 };
			if (Manager().GetTopForm() == this) {
				ShowSoftLabel();
			}
		}

		internal void ShowSoftLabel() {
			if (softLabels_ != null) {
				Canvas.GetInstance().SetSoftLabel(softLabels_[0], softLabels_[1], softLabels_[2], softLabels_[3]);
			}
		}

		// whether the form is still on the stack
		public bool CheckUsable() {
			return Manager().GetFormIndex(this) != -1;
		}

		private static FormManagerBase Manager() {
			return IApplication.GetCurrentApp().GetFormManager();
		}
	}
}
