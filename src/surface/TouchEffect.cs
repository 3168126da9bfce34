/*
 * A pooled, short-lived visual reaction to a touch. Init stamps the start time, position and
 * kind-specific argument; Frame moves it and reports expiry; Draw renders a fading, growing
 * highlight over the surface it belongs to. Age is counted in 50 ms steps from time_, and Frame
 * reports expiry at step 8 (400 ms). Each Draw branch fades alpha linearly and returns early once
 * alpha reaches zero. Positions are in unscaled surface units and are multiplied by the surface
 * scale ratio / 100 when drawn. arg_ holds data whose shape depends on id_, and each branch casts
 * it accordingly.
 */
using System;
using java.lang;
using bririlin.unity.util;
using bririlin.unity.ui;
using bririlin.unity.surface;
using game;
using game.farm;
using data;
using form;
using main;

namespace surface
{
	public class TouchEffect
	{
		public const int ID_BUTTON = 0;
		public const int ID_BUILDTAB = 1;
		public const int ID_HUMAN = 2;
		public const int ID_MAPCHIP = 3;
		public const int TYPE_BUILD_FINISH = 4;
		public const int TYPE_TRACKING_MODE = 5;
		public SurfaceBase surface_;
		public float x_, y_;
		public float vx_, vy_;
		public float ax_, ay_;
		/// <summary>
		/// time_ is the start time in milliseconds; key_ is the touched component's key, or 0 when
		/// none was given.
		/// </summary>
		public long time_;
		public long key_;
		public int id_;
		public object arg_;
		/// <summary>
		/// Time of the previous Frame call, so motion advances by real elapsed time.
		/// </summary>
		internal long lastFrameTime_;

		public void Init(SurfaceBase surface, int id, float x, float y, TouchComponent component)
		{
			Init(surface, id, x, y, component, null);
		}

		public void Init(SurfaceBase surface, int id, float x, float y, TouchComponent component, object arg)
		{
			surface_ = surface;
			id_ = id;
			x_ = x;
			y_ = y;
			// Both stamps share one reading, so the first Frame measures from Init.
			time_ = lastFrameTime_ = JSystem.CurrentTimeMillis();
			arg_ = arg;
			key_ = 0;
			if (component != null) {
				key_ = component.GetKey();
			}
			// Objects are reused by the manager's pool, so motion must be reset or a new effect
			// would inherit the old one's drift.
			vx_ = vy_ = 0.0f;
			ax_ = ay_ = 0.0f;
		}

		public bool Frame()
		{
			int maxTime = 8;
			// Integer age in 50 ms steps; 8 steps means 400 ms, after which the caller removes the
			// effect.
			int t = (int)(JSystem.CurrentTimeMillis() - time_) / 50;
			if (t >= maxTime) {
				return true;
			}
			double preVX = vx_;
			double preVY = vy_;
			// Seconds since the last frame. The position moves by the old velocity and the
			// velocity then moves by the acceleration.
			double frameTime = (JSystem.CurrentTimeMillis() - lastFrameTime_) / 1000.0;
			x_ += (float)(vx_ * frameTime);
			y_ += (float)(vy_ * frameTime);
			vx_ += (float)(ax_ * frameTime);
			vy_ += (float)(ay_ * frameTime);
			// A velocity that changes sign is zeroed so deceleration stops the effect instead of
			// reversing it. For example, vx 10, ax -100 over 0.2 s gives -10, which becomes 0.
			if ((preVX >= 0 && vx_ < 0) || (vx_ >= 0 && preVX < 0)) {
				vx_ = 0.0f;
			}
			if ((preVY >= 0 && vy_ < 0) || (vy_ >= 0 && preVY < 0)) {
				vy_ = 0.0f;
			}
			lastFrameTime_ = JSystem.CurrentTimeMillis();
			return false;
		}

		public void Draw(Graphics g)
		{
			float scale = surface_.GetScaleRatio() / 100.0f;
			int t = (int)(JSystem.CurrentTimeMillis() - time_) / 50;
			FormManager fmgr_ = FormManager.GetInstance();
			// arg_ is an object array of an image and a float array: the draw width and height,
			// then the source x, y, width and height, rounded to whole pixels.
			if (this.id_ == TouchEffect.ID_BUTTON) {
				object[] como = (object[])this.arg_;
				Image img = (Image)como[0];
				float[] point = (float[])como[1];
				// Starts at 160 and loses 18 per step; at step 4 alpha is 88 and the image has
				// grown by 10 units times scale.
				int alpha = 160 - 18 * t;
				if (alpha <= 0) {
					return;
				}
				float dw = 2.5f * t * scale;
				float dh = 2.5f * t * scale;
				// Half the growth is subtracted so the image expands around its original place
				// rather than to the lower right.
				float sx = surface_.GetX() + x_ * scale - dw / 2.0f;
				float sy = surface_.GetY() + y_ * scale - dh / 2.0f;
				float sw = point[0] * scale;
				float sh = point[1] * scale;
				// Blends at the fading alpha, then restores normal rendering so later drawing is
				// unaffected.
				g.SetRenderMode(1, alpha, 255 - alpha);
				g.DrawScaledImage(
					img,
					sx, sy, sw + dw, sh + dh,
					(int)(point[2] + 0.5f), (int)(point[3] + 0.5f),
					(int)(point[4] + 0.5f), (int)(point[5] + 0.5f)
				);
				g.SetRenderMode(0, 255, 0);
			}
			else if (this.id_ == TouchEffect.ID_BUILDTAB) {
				AppData apdat = AppData.GetInstance();
				// Frame 1 of sprite set 70: entry 1 picks the image, entries 2 to 5 are the source
				// rectangle and entries 6 and 7 offset it from the touch point.
				int[] rect = apdat.resCom_.seb[70].GetSprite(1, 0);
				// Fades faster from a higher start, reaching 0 at step 9.
				int alpha = 180 - 20 * t;
				if (alpha <= 0) {
					return;
				}
				float dw = 3 * t * scale;
				float dh = 3 * t * scale;
				float sx = surface_.GetX() + (x_ + rect[6]) * scale - dw / 2.0f;
				float sy = surface_.GetY() + (y_ + rect[7]) * scale - dh / 2.0f;
				float sw = rect[4] * scale;
				float sh = rect[5] * scale;
				g.SetRenderMode(1, alpha, 255 - alpha);
				g.DrawScaledImage(
					apdat.resCom_.img[rect[1]],
					sx, sy, sw + dw, sh + dh,
					rect[2], rect[3],
					rect[4], rect[5]
				);
				g.SetRenderMode(0, 255, 0);
			}
			else if (this.id_ == TouchEffect.ID_HUMAN) {
				// arg_ is the touched Human; nothing is drawn if it is hidden, no longer among
				// allHumans_, or has no paint entries.
				AppData apdat = AppData.GetInstance();
				Human human = (Human)this.arg_;
				if (!human.Visible() || apdat.allHumans_.IndexOf(human) == -1 || human.paintNum_ <= 0) {
					return;
				}
				// The first paint entry whose type is not 1 or 11 stops all further drawing for
				// this effect.
				for (int f = 0; f < human.paintNum_; f++) {
					int[] info = null;
					if (human.paintInfo_[f][0] == 1 || human.paintInfo_[f][0] == 11) {
						info = human.paintInfo_[f];
					}
					if (info == null) {
						return;
					}
					int alpha = 128 - 15 * t;
					if (alpha <= 0) {
						return;
					}
					int[] rect = human.GetBoundingRect();
					if (rect == null) {
						return;
					}
					// For type 11 entries rect[3] is lowered by 45 (pose 7 or 8) or 30, which
					// moves the pivot of the zoom below.
					if (info[0] == 11) {
						if (info[3] == 8 || info[3] == 7) {
							rect[3] -= 45;
						}
						else {
							rect[3] -= 30;
						}
					}
					// The current matrix and filter are saved and restored in finally, so an
					// exception while drawing cannot leave the graphics transformed.
					Matrix matrix = g.GetMatrix(null);
					bool old = g.IsLinearFilter();
					try {
						// Zoom grows from 2x by 0.3 per step, so step 5 gives 3.5x.
						float scale2 = 2 + 2 * (t * 0.15f);
						float defRatio = apdat.frmFarm_.scale_ / 100.0f;
						// The race form's zoom replaces the farm's while the race form is current.
						if (fmgr_.GetCurrentForm() == apdat.frmRace_) {
							defRatio = apdat.frmRace_.scale_ / 100.0f;
						}
						// The transforms are applied in order: surface scale, move to the surface
						// origin, zoom around the human's point, the form zoom about the origin,
						// then a vertical shift by VIEW_Y times (1 - zoom) that keeps the farm
						// view offset.
						Matrix matrix2 = new Matrix();
						matrix2.PostScale(scale, scale, 0, 0);
						matrix2.PostTranslate(surface_.GetX(), surface_.GetY());
						matrix2.PostScale(scale2, scale2, surface_.GetX() + (int)(info[5] * scale), surface_.GetY() + (int)((info[6] - rect[3] / 2) * scale));
						matrix2.PostScale(defRatio, defRatio, surface_.GetX(), surface_.GetY());
						matrix2.PostTranslate(0, FarmForm.VIEW_Y * (1.0f - defRatio) * scale);
						g.SetMatrix(matrix2);
						g.SetRenderMode(1, alpha, 255 - alpha);
						g.LinearFilter(true);
						apdat.DrawHuman(g, info[5], info[6], info[3], info[4], human);
						g.SetRenderMode(0, 255, 0);
					}
					finally {
						g.LinearFilter(old);
						g.SetMatrix(matrix);
					}
				}
			}
			else if (this.id_ == TouchEffect.ID_MAPCHIP) {
				AppData apdat = AppData.GetInstance();
				// arg_ is an int array: tile x, tile y, chip model index and the model's variant
				// index.
				int[] info = (int[])this.arg_;
				int x = info[0];
				int y = info[1];
				ChipModel chipModel = apdat.chipModels_[info[2]];
				int index = info[3];
				int drawX = apdat.GetIsometricX(x, y) + apdat.frmFarm_.GetViewOffsetX();
				int drawY = apdat.GetIsometricY(x, y) + apdat.frmFarm_.GetViewOffsetY();
				// Finds the centre of the model's footprint on 30x15 isometric tiles. A 1x1 model
				// gives drawX+30 and drawY+15-height_; a 2x1 model gives drawX+15 and
				// drawY+8-height_, after integer division of -15 by 2 gives -7.
				int x2 = drawX + 30 + (-(chipModel.GetWidthNum(index) - 1) + (chipModel.GetHeightNum(index) - 1)) * 30 / 2;
				int y2 = drawY + 15 + (-(chipModel.GetWidthNum(index) - 1) - (chipModel.GetHeightNum(index) - 1)) * 15 / 2 - chipModel.height_;
				int alpha = 128 - 15 * t;
				if (alpha <= 0) {
					return;
				}
				Matrix matrix = g.GetMatrix(null);
				bool old = g.IsLinearFilter();
				try {
					// This zoom is gentler, growing from 1x by 0.05 per step.
					float scale2 = 1 + 1 * (t * 0.05f);
					float defRatio = apdat.frmFarm_.scale_ / 100.0f;
					Matrix matrix2 = new Matrix();
					matrix2.PostScale(scale, scale, 0, 0);
					matrix2.PostTranslate(surface_.GetX(), surface_.GetY());
					matrix2.PostScale(scale2, scale2, surface_.GetX() + (int)(x2 * scale), surface_.GetY() + (int)(y2 * scale));
					matrix2.PostScale(defRatio, defRatio, surface_.GetX(), surface_.GetY());
					matrix2.PostTranslate(0, FarmForm.VIEW_Y * (1.0f - defRatio) * scale);
					g.SetMatrix(matrix2);
					g.SetRenderMode(1, alpha, 255 - alpha);
					g.LinearFilter(true);
					// The model is lifted by the chip's own height, then frame 0 of sprite 43 is
					// drawn at the chip's stored draw position.
					apdat.DrawChipModel(g, chipModel, drawX, drawY - apdat.stockFarm_.mapchips_[y][x].GetHeight(), false, false);
					FarmMapChip mapChip = apdat.stockFarm_.mapchips_[y][x];
					apdat.resFarm_.DrawSeb(
						g,
						mapChip.drawX_ + apdat.frmFarm_.GetViewOffsetX(),
						mapChip.drawY_ + apdat.frmFarm_.GetViewOffsetY() - chipModel.height_,
						43, 0
					);
					g.SetRenderMode(0, 255, 0);
				}
				finally {
					g.LinearFilter(old);
					g.SetMatrix(matrix);
				}
			}
		}
	}
}
