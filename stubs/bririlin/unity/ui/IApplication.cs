// Stand-in for the vendor framework's application base: the current app, its screen (equal to the viewport), the
// Unity entry points Start and Update that drive the On* hooks and the game's service (BririlinBase.instance_: its
// Update every frame, SaveAll on suspend, Finish at the end), and termination, which the host reads.
using System;
using bririlin.unity.form;
using bririlin.unity.surface;
using bririlin.unity.system;

namespace bririlin.unity.ui
{
	public class IApplication : UnityEngine.MonoBehaviour
	{
		// the Lite edition's package: the full version's name with one more letter, which the store links drop
		private const string PACKAGE_NAME = "jp.example.horsefarml";
		private static IApplication current_;
		private int[] viewport_ = new int[2];
		private int orientation_ = -1;
		private bool created_;
		private bool terminated_;

		public static IApplication GetCurrentApp() {
			return current_;
		}

		public void Init(IApplication app) {
			current_ = app;
		}

		// host hook (Unity's start): OnCreate once; a new process has opened no browser yet
		public void Start() {
			if (created_) {
				return;
			}
			created_ = true;
			Canvas.OpenBrowser(null);
			OnCreate();
		}

		// host hook (one Unity frame): lays out the surfaces when the screen changed, runs the service, then OnUpdate
		// and OnDraw; when no form is left the app terminates
		public void Update() {
			if (terminated_) {
				return;
			}
			SurfaceManagerBase surfaces = Canvas.GetInstance().GetSurfaceManager();
			if (surfaces != null) {
				surfaces.CheckScreenRotation(false);
			}
			if (BririlinBase.instance_ != null) {
				BririlinBase.instance_.Update();
			}
			OnUpdate();
			OnDraw();
			FormManagerBase manager = GetFormManager();
			if (manager != null && manager.GetFormsNum() == 0) {
				Terminate();
			}
		}

		// host hook (Unity's pause message): suspends or resumes the app and its form manager
		public void OnApplicationPause(bool pause) {
			FormManagerBase manager = GetFormManager();
			if (pause) {
				if (manager != null) {
					manager.Pause();
				}
				if (BririlinBase.instance_ != null) {
					BririlinBase.instance_.SaveAll();
				}
				OnSuspend();
			} else {
				if (manager != null) {
					manager.Resume();
				}
				OnResume();
			}
		}

		public void Terminate() {
			if (terminated_) {
				return;
			}
			terminated_ = true;
			if (BririlinBase.instance_ != null) {
				BririlinBase.instance_.Finish();
			}
			OnDestroy();
		}

		// host hook: the app has ended
		public bool IsTerminated() {
			return terminated_;
		}

		protected virtual void OnCreate() {
		}

		protected virtual void OnUpdate() {
		}

		protected virtual void OnDraw() {
		}

		protected virtual void OnSuspend() {
		}

		protected virtual void OnResume() {
		}

		protected virtual void OnDestroy() {
		}

		public virtual FormManagerBase GetFormManager() {
			return null;
		}

		public void SetViewport(int width, int height) {
			viewport_ = new int[] { width, height };
		}

		public int[] GetViewport() {
			return viewport_;
		}

		public int GetWidth() {
			return viewport_[0];
		}

		public int GetHeight() {
			return viewport_[1];
		}

		// screen pixels per 100 game pixels: by the width alone, or (fitWidth false) the largest ratio that fits both sides
		public float GetScaleRatio(bool fitWidth) {
			float byWidth = GetWidth() * 100.0f / viewport_[0];
			if (fitWidth) {
				return byWidth;
			}
			return Math.Min(byWidth, GetHeight() * 100.0f / viewport_[1]);
		}

		// the stand-in screen is a portrait device
		public bool IsSide() {
			return false;
		}

		// -1 follows the device; 0 portrait, 1 landscape. The stand-in screen does not rotate.
		public int GetOrientation() {
			if (orientation_ != -1) {
				return orientation_;
			}
			return GetWidth() > GetHeight() ? 1 : 0;
		}

		public void SetOrientation(int orientation) {
			orientation_ = orientation;
		}

		public void ResetOrientation() {
			orientation_ = -1;
		}

		public string GetPackageName() {
			return PACKAGE_NAME;
		}
	}
}
