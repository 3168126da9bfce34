// Stand-in for the vendor framework's form manager: the form stack (index 0 at the bottom) and the frame.
// Only the top form is updated; every initialised form is drawn, bottom up. A frame is drawn when the top form's
// Update returned true, the stack changed or a redraw was requested (DrawAllForms); otherwise the last picture stays.
// Forms pushed during one frame show in the order pushed: the first is on top, each later one beneath them.
using System.Collections.Generic;
using bririlin.unity.graphics;
using bririlin.unity.surface;
using bririlin.unity.ui;

namespace bririlin.unity.form
{
	public class FormManagerBase
	{
		private List<FormBase> forms_ = new List<FormBase>();
		private Graphics graphics_ = new Graphics();
		private int targetFps_ = 30;
		private bool pause_;
		private bool redraw_;
		private bool drawn_;
		private bool inFrame_;
		private List<FormBase> framePushed_ = new List<FormBase>();

		// every form on the stack leaves it (top first, after the new form is in) and this one is left alone;
		// the flag, false at every call site, changes nothing here
		public bool ChangeCurrentForm(FormBase form, bool flag) {
			List<FormBase> leaving;
			lock (forms_) {
				forms_.Remove(form);
				leaving = new List<FormBase>(forms_);
				forms_.Clear();
				forms_.Add(form);
			}
			redraw_ = true;
			for (int i = leaving.Count - 1; i >= 0; i--) {
				Leave(leaving[i]);
			}
			if (GetTopForm() == form) {
				ResumeTop();
			}
			return true;
		}

		// false when the form is already on the stack
		public bool Push(FormBase form) {
			lock (forms_) {
				if (forms_.Contains(form)) {
					return false;
				}
				int index = forms_.Count;
				if (inFrame_) {
					foreach (FormBase pushed in framePushed_) {
						int at = forms_.IndexOf(pushed);
						if (at != -1 && at < index) {
							index = at;
						}
					}
					framePushed_.Add(form);
				}
				forms_.Insert(index, form);
			}
			redraw_ = true;
			return true;
		}

		public bool Pop() {
			FormBase top = GetTopForm();
			return top != null && Remove(top);
		}

		internal bool Remove(FormBase form) {
			bool top;
			lock (forms_) {
				int index = forms_.IndexOf(form);
				if (index == -1) {
					return false;
				}
				top = index == forms_.Count - 1;
				forms_.RemoveAt(index);
			}
			redraw_ = true;
			Leave(form);
			if (top) {
				ResumeTop();
			}
			return true;
		}

		public bool RemoveAllForms() {
			List<FormBase> leaving;
			lock (forms_) {
				leaving = new List<FormBase>(forms_);
				forms_.Clear();
			}
			redraw_ = true;
			for (int i = leaving.Count - 1; i >= 0; i--) {
				Leave(leaving[i]);
			}
			return true;
		}

		private void Leave(FormBase form) {
			if (form.initialized_) {
				form.initialized_ = false;
				form.Finish();
			}
		}

		private void ResumeTop() {
			FormBase top = GetTopForm();
			if (top != null && top.initialized_) {
				top.ShowSoftLabel();
				top.Resume();
			}
		}

		public FormBase GetTopForm() {
			lock (forms_) {
				return forms_.Count == 0 ? null : forms_[forms_.Count - 1];
			}
		}

		public FormBase GetCurrentForm() {
			lock (forms_) {
				return forms_.Count == 0 ? null : forms_[0];
			}
		}

		public FormBase GetForm(int index) {
			lock (forms_) {
				return forms_[index];
			}
		}

		public int GetFormIndex(FormBase form) {
			lock (forms_) {
				return forms_.IndexOf(form);
			}
		}

		public int GetFormsNum() {
			lock (forms_) {
				return forms_.Count;
			}
		}

		public void MoveToTop(FormBase form) {
			lock (forms_) {
				if (forms_.Remove(form)) {
					forms_.Add(form);
				}
			}
			redraw_ = true;
		}

		public void MoveToDown(FormBase form) {
			lock (forms_) {
				if (forms_.Remove(form)) {
					forms_.Insert(0, form);
				}
			}
			redraw_ = true;
		}

		public void DrawAllForms() {
			redraw_ = true;
		}

		public bool IsPause() {
			return pause_;
		}

		internal void Pause() {
			pause_ = true;
		}

		public virtual void Resume() {
			pause_ = false;
			redraw_ = true;
		}

		public int GetTargetFps() {
			return targetFps_;
		}

		public void SetTargetFps(int fps) {
			targetFps_ = fps;
		}

		// frames run in simulated time, at exactly the target rate
		public int GetFps() {
			return targetFps_;
		}

		// one frame: key state, update of the top form (Init first if it has not run), then drawing
		public void Execute() {
			lock (forms_) {
				framePushed_.Clear();
				inFrame_ = true;
			}
			Frame();
			inFrame_ = false;
		}

		private void Frame() {
			java.lang.JSystem.Advance(1000 / targetFps_);
			Canvas.GetInstance().NextFrame();
			if (GetFormsNum() == 0) {
				return;
			}
			PreUpdate();
			FormBase form = GetTopForm();
			while (form != null && !form.initialized_) {
				form.initialized_ = true;
				redraw_ = true;
				form.ShowSoftLabel();
				form.Init();
				form = GetTopForm();
			}
			bool changed = form != null && form.Update();
			if (GetFormsNum() == 0) {
				return;
			}
			Updated();
			if (!changed && !redraw_) {
				return;
			}
			redraw_ = false;
			PreDraw();
			graphics_.Begin();
			Offscreen.RenderAll();
			List<FormBase> forms;
			lock (forms_) {
				forms = new List<FormBase>(forms_);
			}
			foreach (FormBase drawn in forms) {
				if (drawn.initialized_) {
					drawn.Draw(graphics_);
				}
			}
			SurfaceManagerBase surfaces = Canvas.GetInstance().GetSurfaceManager();
			if (surfaces != null) {
				graphics_.ResetState();
				surfaces.Draw(graphics_);
			}
			Drawn();
			drawn_ = true;
		}

		// presents the frame: what was drawn becomes the shown screen, and so do the soft labels
		public void OnDraw() {
			if (drawn_) {
				graphics_.Present();
				drawn_ = false;
			}
			Canvas.GetInstance().UpdateSoftLabel();
		}

		// host hook: the frame's Graphics, whose GetShownStrings() is the presented screen
		public Graphics GetGraphics() {
			return graphics_;
		}

		protected virtual void PreUpdate() {
		}

		protected virtual void Updated() {
		}

		protected virtual void PreDraw() {
		}

		protected virtual void Drawn() {
		}

		// asked before the app ends on the platform's back key (the stand-in has none); true lets it end
		protected virtual bool DoTerminationDialog() {
			return true;
		}
	}
}
