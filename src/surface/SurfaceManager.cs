/*
 * Lays out the game's three screen surfaces (the square game view, the on-screen gamepad and the
 * ad banner) inside the app window, and draws them with touch effects on top. Setup must run first
 * and only once. It creates the singleton, records whether the starting window is wide, registers
 * with the canvas, loads saved view and pad state from a stored data file, and adds the three
 * surfaces to the base list. AdjustSurfaceLayout then uses that recorded orientation to normalize
 * the current window size. It picks a pad mode from the room left under the view, sizes and places
 * the pad and view, and toggles fullscreen. It also drops touch effects for any surface whose size
 * changed.
 */
using System;
using java.lang;
using bririlin.common.cfg;
using bririlin.unity.form;
using bririlin.unity.ui;
using bririlin.unity.io;
using bririlin.unity.surface;
using bririlin.unity.util;
using game;
using game.farm;
using game.race;
using data;
using form;
using main;
using system;

namespace surface
{
	public class SurfaceManager : SurfaceManagerBase
	{
		/// <summary>
		/// Set once by Setup; view_, gpad_ and gban_ stay null until then, and AdjustSurfaceLayout,
		/// Draw and DrawComponents dereference them.
		/// </summary>
		internal static SurfaceManager instance_ = null;
		public static GameView view_;
		public static GamePad gpad_;
		public static system.surface.GameBanner gban_;
		/// <summary>
		/// wide_ is the orientation seen at Setup and is the reference for every later layout;
		/// layoutMode_ turns on the viewport cap on view height.
		/// </summary>
		internal bool wide_, layoutMode_;

		private SurfaceManager()
		{
		}

		public static void Setup()
		{
			// A second call returns here, so the surfaces are added to surfaceList_ only once.
			if (SurfaceManager.instance_ != null) {
				return;
			}
			SurfaceManager.instance_ = new SurfaceManager();
			IApplication app = IApplication.GetCurrentApp();
			// When IsSide is true the comparison is inverted, so wide_ is true for a window that
			// is taller than wide.
			if (!app.IsSide()) {
				SurfaceManager.instance_.wide_ = app.GetWidth() > app.GetHeight();
			} else {
				SurfaceManager.instance_.wide_ = app.GetWidth() < app.GetHeight();
			}
			Canvas canvas = Canvas.GetInstance();
			canvas.SetSurfaceManager(SurfaceManager.instance_);
			JarInflater e = null;
			// A missing or unreadable file is swallowed here; the surfaces are still created below
			// with whatever defaults they have.
			try {
				e = new JarInflater(Storage.Read(3, false, "system.dat"));
				GameView.Load(e);
				GamePad.Load(e);
			}
			catch (Exception) {
			}
			finally {
				if (e != null) {
					e.Close();
				}
				e = null;
			}
			SurfaceManager.instance_.surfaceList_.Add(SurfaceManager.view_ = GameView.GetInstance());
			SurfaceManager.instance_.surfaceList_.Add(SurfaceManager.gpad_ = GamePad.GetInstance());
			SurfaceManager.instance_.surfaceList_.Add(SurfaceManager.gban_ = system.surface.GameBanner.GetInstance());
		}

		public override void AdjustSurfaceLayout()
		{
			AppData apdat = AppData.GetInstance();
			Canvas canvas = Canvas.GetInstance();
			TouchEffectManager teMgr = TouchEffectManager.GetInstance();
			FormManager fmgr_ = FormManager.GetInstance();
			// With no form pushed yet there is nothing to lay out, and the method leaves all sizes
			// untouched.
			if (fmgr_.GetFormsNum() == 0) {
				return;
			}
			FormBase form = fmgr_.GetForm(0);
			// A pad height of zero marks the first layout pass; it later decides whether to wait
			// after a fullscreen toggle.
			bool initPad = gpad_.GetHeight() == 0;
			this.UpdateAdMobView();
			if (!canvas.IsGetStatusBarHeight()) {
				canvas.GetStatusBarHeight();
			}
			if (!canvas.IsGetStatusBarPosition()) {
				canvas.GetStatusBarPosition();
			}
			IApplication app = IApplication.GetCurrentApp();
			int curWidth = app.GetWidth();
			int curHeight = app.GetHeight();
			int viewWidth = canvas.GetWidth2();
			int viewHeight = canvas.GetHeight2();
			// If the current orientation differs from the one recorded at Setup, width and height
			// are swapped so the math below always works in the Setup orientation. For example,
			// with wide_ false, no side flag and a 1280x720 window, curWidth > curHeight holds,
			// and the sizes become 720x1280.
			if (
				!SurfaceManager.instance_.wide_ && (
					(app.IsSide() ? curWidth < curHeight : curWidth > curHeight)
				) || SurfaceManager.instance_.wide_ && (
					(app.IsSide() ? curWidth > curHeight : curWidth < curHeight)
				)
			) {
				int swap = curWidth;
				curWidth = curHeight;
				curHeight = swap;
				swap = viewWidth;
				viewWidth = viewHeight;
				viewHeight = swap;
			}
			// Ad height is taken off only when AD_SIZE is 4 or the normalized window is portrait,
			// and only if ads are enabled.
			if (Config.AD_SIZE == 4 || curHeight > curWidth) {
				if (GameDefines.ADMOB_ENABLE) {
					curHeight -= GameDefines.GetAdHeight();
					viewHeight -= GameDefines.GetAdHeight();
				}
			}
			// The pad scale is 240 units of the default ratio, mapped onto a 320 base. With
			// defRatio 200, gameRatio is 480 and the pad ratio becomes 480*100/320 = 150.
			float defRatio = (float)app.GetScaleRatio(true);
			float gameRatio = (float)((240 * defRatio) / 100.0f);
			float defaultRatio = (float)320.0f;
			SurfaceManager.view_.SetScaleRatio(app.GetScaleRatio(false));
			SurfaceManager.gpad_.SetScaleRatio((gameRatio * 100.0f) / (float)defaultRatio);
			// Old sizes are captured so the end of the method can tell which surfaces changed
			// size.
			int curViewWidth = SurfaceManager.view_.GetWidth();
			int curViewHeight = SurfaceManager.view_.GetHeight();
			int curPadWidth = SurfaceManager.gpad_.GetWidth();
			int curPadHeight = SurfaceManager.gpad_.GetHeight();
			float viewRatio = SurfaceManager.view_.GetScaleRatio();
			float padRatio = SurfaceManager.gpad_.GetScaleRatio();
			// The view is a square of 240 scaled units; the +0.01 keeps float error from
			// truncating one pixel off. At ratio 150 it is 360x360.
			SurfaceManager.view_.SetSize((int)((240 * viewRatio) / 100.0f + 0.01f), (int)((240 * viewRatio) / 100.0f + 0.01f));
			SurfaceManager.gpad_.SetSize(SurfaceManager.view_.GetWidth(), viewHeight);
			// Three pad height thresholds are scaled by the pad ratio: the full pad height, the
			// plain pad height and the smallest plain height still shown.
			int padHeightLimit = (int)((GamePad.SIZE_FULL * padRatio) / 100.0f + 0.01f);
			int padHeightLimit2 = (int)((GamePad.SIZE_PLAIN * padRatio) / 100.0f + 0.01f);
			int padHeightLimit3 = (int)((GamePad.SIZE_PLAIN_MIN * padRatio) / 100.0f + 0.01f);
			// The space left below the square view decides how much pad fits.
			int gradMgnBottom = curHeight - SurfaceManager.view_.GetHeight();
			int gamePadMode = SurfaceManager.gpad_.GetMode();
			// Less room than the smallest plain pad gives mode 2 (no pad, fullscreen). Less than
			// the full pad gives mode 1. Otherwise the saved choice in ints[18] is used, or 1 when
			// there is no system save.
			if (gradMgnBottom < padHeightLimit3) {
				gamePadMode = 2;
			} else if (gradMgnBottom < padHeightLimit) {
				gamePadMode = 1;
			} else {
				gamePadMode = (apdat.sysSave_ == null || apdat.sysSave_.ints == null) ? 1 : apdat.sysSave_.ints[18];
			}
			if (gamePadMode != SurfaceManager.gpad_.GetMode()) {
				SurfaceManager.gpad_.SetMode(gamePadMode);
			}
			int padHeight = 0;
			// Mode 0 takes the full pad height. Mode 1 takes the room minus the status bar, capped
			// at the plain height; for example, room 300, status bar 50 and plain 200 give 200.
			// Mode 2 leaves the pad height at 0.
			if (gamePadMode == 0) {
				padHeight = padHeightLimit;
			} else if (gamePadMode == 1) {
				gradMgnBottom -= (int)canvas.GetStatusBarHeight();
				padHeight = gradMgnBottom >= padHeightLimit2 ? padHeightLimit2 : gradMgnBottom;
			}
			SurfaceManager.gpad_.SetHeight(padHeight);
			bool fullScreen = false;
			if (gamePadMode == 2) {
				fullScreen = true;
			}
			// Fullscreen is switched only on a change; on the first pass the thread waits 100 ms
			// after switching.
			if (fullScreen != canvas.IsFullscreen()) {
				canvas.Fullscreen(fullScreen);
				if (initPad) {
					try {
						JThread.Sleep(100);
					}
					catch (Exception exception) {
					}
				}
			}
			// Canvas size is read again because the fullscreen switch can change it, and the ad
			// height is taken off under the same condition as before.
			viewWidth = canvas.GetWidth2();
			viewHeight = canvas.GetHeight2();
			if (Config.AD_SIZE == 4 || curHeight > curWidth) {
				if (GameDefines.ADMOB_ENABLE) {
					viewHeight -= GameDefines.GetAdHeight();
				}
			}
			// Without a pad, the view stretches to the whole canvas at the origin instead of
			// staying square.
			if (gamePadMode == 2) {
				SurfaceManager.view_.SetSize(viewWidth, viewHeight);
				SurfaceManager.view_.SetLocation(0, 0);
			} else {
				int viewHeightLimit = 0;
				// In layout mode, the view height is capped at the second viewport value scaled by
				// the view ratio.
				if (layoutMode_) {
					int[] viewport = app.GetViewport();
					viewHeightLimit = (int)((viewport[1] * viewRatio) / 100.0f + 0.01f);
				}
				SurfaceManager.view_.SetHeight(viewHeight - padHeight);
				if (viewHeightLimit > 0 && SurfaceManager.view_.GetHeight() > viewHeightLimit) {
					SurfaceManager.view_.SetHeight(viewHeightLimit);
				}
				// The view is centred horizontally and sits directly above the pad at the bottom;
				// a 720-wide canvas with a 360-wide view gives x 180.
				SurfaceManager.view_.SetLocation((viewWidth - SurfaceManager.view_.GetWidth()) / 2, viewHeight - (SurfaceManager.view_.GetHeight() + padHeight));
			}
			SurfaceManager.gpad_.SetSize(viewWidth, viewHeight);
			SurfaceManager.gpad_.SetLocation((viewWidth - SurfaceManager.gpad_.GetWidth()) / 2, 0);
			// A pad taller than the canvas would push the view above the top, so y is clamped to
			// 0.
			if (SurfaceManager.view_.GetY() < 0) {
				SurfaceManager.view_.SetLocation(SurfaceManager.view_.GetX(), 0);
			}
			// Effects hold positions in the old layout, so a resized surface has its touch effects
			// removed.
			if (curPadWidth != SurfaceManager.gpad_.GetWidth() || curPadHeight != SurfaceManager.gpad_.GetHeight()) {
				teMgr.RemoveSurface(SurfaceManager.gpad_);
			}
			if (curViewWidth != SurfaceManager.view_.GetWidth() || curViewHeight != SurfaceManager.view_.GetHeight()) {
				teMgr.RemoveSurface(SurfaceManager.view_);
			}
			
			// The banner sits just below the view area and spans the normalized window width.
			SurfaceManager.gban_.SetLocation(0, viewHeight);
			SurfaceManager.gban_.SetSize(curWidth, GameDefines.GetAdHeight());
			
		}

		/// <summary>
		/// The base draws the surfaces; touch effects are drawn on top, then advanced one step,
		/// which removes expired ones.
		/// </summary>
		public override void Draw(Graphics g)
		{
			Canvas canvas = Canvas.GetInstance();
			TouchEffectManager teMgr = TouchEffectManager.GetInstance();
			base.Draw(g);
			teMgr.Draw(g);
			teMgr.Frame();
		}

		/// <summary>
		/// Component overlays are drawn only when the pad's touch-range display is on and either
		/// the pad or the view is being touched.
		/// </summary>
		public override void DrawComponents(Graphics g)
		{
			if (SurfaceManager.gpad_.visibleTouchRange_) {
				if (SurfaceManager.gpad_.IsTouch() || SurfaceManager.view_.IsTouch()) {
					base.DrawComponents(g);
				}
			}
		}

		/// <summary>
		/// Does nothing unless the ads flag is set; otherwise it refreshes the canvas ad view and
		/// sets the plain pad height used by the layout that calls it.
		/// </summary>
		public void UpdateAdMobView()
		{
			Canvas canvas = Canvas.GetInstance();
			BririlinService service = BririlinService.GetInstance();
			system.billing.MyBilling billing = system.billing.MyBilling.GetInstance();
			if (!GameDefines.ADMOBGOOLE_ENABLE) {
				return;
			}
			canvas.UpdateAdMobView();
			// Runs before the thresholds are computed in AdjustSurfaceLayout, so the value applies
			// in the same pass.
			GamePad.SIZE_PLAIN = 65;
		}

		/// <summary>
		/// Read only by AdjustSurfaceLayout, so a change takes effect on the next layout.
		/// </summary>
		public void SetLayoutMode(bool enable)
		{
			layoutMode_ = enable;
		}

		public bool IsLayoutMode()
		{
			return layoutMode_;
		}
	}
}
