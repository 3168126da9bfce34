// Stand-in for the vendor framework's Canvas: the per-frame key state (DoJa key bits), soft labels, browser
// requests and the surface manager. Key repeat: SetKeyRepeatInterval = frames a key is held before it repeats,
// SetKeyDoubleInterval = frames between repeats after that (0 = no repeat).
using bririlin.unity.surface;

namespace bririlin.unity.ui
{
	public class Canvas
	{
		public const int VKEY_UP = 1 << 17;
		public const int VKEY_DOWN = 1 << 19;
		public const int VKEY_ACCEPT = 1 << 20;

		private static Canvas instance_;
		private static string browserUrl_;
		private int hostKeys_;
		private int clicks_;
		private int held_;
		private int pulse_;
		private int repeat_;
		private int locked_;
		private int[] holdFrames_ = new int[32];
		private int repeatInterval_;
		private int doubleInterval_;
		private string[] softLabels_ = new string[4];
		private string[] shownLabels_ = new string[4];
		private SurfaceManagerBase surfaceManager_;
		private IApplication display_;
		private int background_;
		private bool fullscreen_;
		private bool linearFilter_;

		private Canvas() {
		}

		public static Canvas GetInstance() {
			if (instance_ == null) {
				instance_ = new Canvas();
			}
			return instance_;
		}

		// records the address; nothing is opened
		public static void OpenBrowser(string url) {
			browserUrl_ = url;
		}

		// host hook: the last address passed to OpenBrowser
		public static string GetOpenedUrl() {
			return browserUrl_;
		}

		// host hook: the keys held during the coming frame
		public void SetHeldKeys(int keys) {
			hostKeys_ = keys;
		}

		// one frame of key state: called by the form manager at the start of each frame
		internal void NextFrame() {
			int previous = held_;
			held_ = hostKeys_ | clicks_;
			locked_ &= held_;
			pulse_ = ((held_ & ~previous) | clicks_) & ~locked_;
			clicks_ = 0;
			repeat_ = 0;
			for (int bit = 0; bit < 32; bit++) {
				int mask = 1 << bit;
				if ((held_ & mask) == 0) {
					holdFrames_[bit] = 0;
					continue;
				}
				if ((pulse_ & mask) != 0) {
					holdFrames_[bit] = 0;
					repeat_ |= mask;
					continue;
				}
				holdFrames_[bit]++;
				int frames = holdFrames_[bit] - repeatInterval_;
				if ((locked_ & mask) == 0 && doubleInterval_ > 0 && frames >= 0 && frames % doubleInterval_ == 0) {
					repeat_ |= mask;
				}
			}
		}

		public bool CheckKeyState(int mask) {
			return (held_ & mask) != 0;
		}

		public bool CheckKeyPulse(int mask) {
			return (pulse_ & mask) != 0;
		}

		public bool CheckKeyRepeat(int mask) {
			return (repeat_ & mask) != 0;
		}

		public int GetKeypadState() {
			return held_;
		}

		// a synthetic press that shows as state and pulse in the next frame
		public void KeyClick(int mask) {
			clicks_ |= mask;
		}

		// keys held now are no longer new: no pulse or repeat until they are released and pressed again
		public void DecideKeyState() {
			locked_ |= held_;
			pulse_ = 0;
			repeat_ = 0;
		}

		public void ClearKeyBuffer() {
			clicks_ = 0;
			pulse_ = 0;
			repeat_ = 0;
		}

		public void SetKeyRepeatInterval(int frames) {
			repeatInterval_ = frames;
		}

		public void SetKeyDoubleInterval(int frames) {
			doubleInterval_ = frames;
		}

		// the labels take effect on UpdateSoftLabel, which every presented frame also does
		public void SetSoftLabel(string label1, string label2, string label3, string label4) {
			softLabels_ = new string[] { label1, label2, label3, label4 };
		}

		public void UpdateSoftLabel() {
			shownLabels_ = softLabels_;
		}

		// host hook: the four soft labels on show
		public string[] GetSoftLabels() {
			return (string[])shownLabels_.Clone();
		}

		public void SetSurfaceManager(SurfaceManagerBase manager) {
			surfaceManager_ = manager;
		}

		public SurfaceManagerBase GetSurfaceManager() {
			return surfaceManager_;
		}

		public void SetDisplayCurrent(IApplication app) {
			display_ = app;
		}

		public void SetBackground(int color) {
			background_ = color;
		}

		public void SetLinearFilterEnable(bool enable) {
			linearFilter_ = enable;
		}

		// the drawing area: the whole screen, as there is no status bar
		public int GetWidth2() {
			return IApplication.GetCurrentApp().GetWidth();
		}

		public int GetHeight2() {
			return IApplication.GetCurrentApp().GetHeight();
		}

		public void Fullscreen(bool enable) {
			fullscreen_ = enable;
		}

		public bool IsFullscreen() {
			return fullscreen_;
		}

		// there is no status bar: its metrics are known at once and are zero
		public bool IsGetStatusBarHeight() {
			return true;
		}

		public int GetStatusBarHeight() {
			return 0;
		}

		public bool IsGetStatusBarPosition() {
			return true;
		}

		public int GetStatusBarPosition() {
			return 0;
		}

		// there are no ads
		public void UpdateAdMobView() {
		}
	}
}
