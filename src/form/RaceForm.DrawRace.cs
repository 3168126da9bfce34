/*
 * Draws each frame of the race screen and releases its resources when the screen closes. _draw
 * renders the game view first, cross-fading from the offCrossFade_ image while flipBuffer_ is set,
 * and registers touch areas. It then layers overlays chosen by state_ and mode_: up to two player
 * info bars during gate-in or events, the candidacy table, a bordered result window listing
 * racers, notability, class or fatigue rows, and full-screen black fades. Frame counters such as
 * modeFrame_, frame_, loopCounter_, focusChange_ and candidacyTableFrame_ drive the animations
 * through Graph.Easing. Finish stops sounds, disposes race resources and restores the characters,
 * horse list, humans and cursor values kept in backup fields.
 */
namespace form {
	public partial class RaceForm : MyFormBase {
		/// <summary>
		/// レース状態
		/// </summary>
		public const int STATE_RACE = 1;
		/// <summary>
		/// イベント状態
		/// </summary>
		public const int STATE_EVENT = 2;
		/// <summary>
		/// レース結果状態
		/// </summary>
		public const int STATE_RACE_RESULT = 3;

		/// <summary>
		/// Values compared against mode_. MODE_CANDIDACY makes the result window grow open. The
		/// MODE_RESULT_* values pick the result window's title, column header, row list and end
		/// condition.
		/// </summary>
		private const int MODE_INIT = 0;
		private const int MODE_FADEOUT = 1;
		private const int MODE_FADEIN = 2;
		private const int MODE_CANDIDACY = 3;
		private const int MODE_RESULT_RACE = 5;
		private const int MODE_RESULT_TIME = 6;
		private const int MODE_RESULT_PRIZE = 7;
		private const int MODE_RESULT_EXP = 8;
		private const int MODE_RESULT_NOTABILITY = 9;
		private const int MODE_RESULT_CLASS = 10;

		/// <summary>
		/// 描画を実行する。
		/// </summary>
		/// <param name="g"> Graphicsオブジェクト</param>
		public void _draw(bririlin.unity.ui.Graphics g) {
			// The zoom is kept within GetScaleMin() to GetScaleMax() + 40, and SetScale runs only
			// when clamping changed the value. For example, a scale_ of GetScaleMax() + 50 is
			// pulled back to GetScaleMax() + 40.
			int level = main.AppData.Clamp(scale_, GetScaleMin(), GetScaleMax() + 40);
			if(level != scale_) {
				SetScale(level);
			}
			if(flipBuffer_ == null) {
				_drawGame(g, true);
			} else {
				_drawGame(g, false);
				// Alpha eases from 255 to 0 over 20 steps, with flipBuffer_[0] as the step. The
				// captured offCrossFade_ image therefore fades out over the freshly drawn frame.
				// SetRenderMode() then resets blending so later drawing is opaque.
				int alpha = bririlin.unity.graph.Graph.Easing(255, 0, 20, flipBuffer_[0], 0);
				g.SetRenderMode(bririlin.unity.ui.Graphics.BLEND, alpha, 255 - alpha);
				g.DrawScaledImage(offCrossFade_.Image, VIEW_X, VIEW_Y, VIEW_W, VIEW_H, VIEW_X, VIEW_Y, GetGameWidth(), GetGameHeight());
				g.SetRenderMode();
			}

			// While CheckFirstTouch(17) holds, touch 17 covers a 2000×2000 area starting at
			// -1000,-1000 and gets drag flag 40. Otherwise it covers only the view rectangle.
			if(view_.CheckFirstTouch(17)) {
				surface.GameView.AddTouch(g, 17, -1000, -1000, 2000, 2000, 0, bririlin.unity.surface.TouchOption.Drag(1, 1).Flag(40));
			} else {
				surface.GameView.AddTouch(g, 17, VIEW_X, VIEW_Y, VIEW_W, VIEW_H, 0, bririlin.unity.surface.TouchOption.Drag(1, 1));
			}

			// focusChange_ is a four-step animation counter where -1 means idle. Once started it
			// counts up, wraps to 0 after 3 and is then set back to -1.
			if(focusChange_ != -1) {
				focusChange_ = (focusChange_ + 1) % 4;
				if(focusChange_ == 0) {
					focusChange_ = -1;
				}
			}
			// The player info bars appear only during gate-in or gate-ready in a race, or during
			// an event.
			if((state_ == STATE_RACE && (mode_ == MODE_GATEIN || mode_ == MODE_GATEREADY)) || state_ == STATE_EVENT) {
				int softWidth = view_.GetSideSoftWidth();
				int barX = softWidth;
				int w = view_.GetGameWidth() - softWidth;
				int width = w - barX;
				int x = barX;
				int y = view_.GetGameHeight() - BOTTOM_INFO_BAR;
				int barSize = 183;
				// Each bar is 183 wide and the bars overlap by one pixel, so the pair needs 365
				// pixels. testSize is how far the row slides left so the second bar fits in the
				// visible width. For example, a width of 300 gives 182 + 183 - 300 = 65.
				int testSize = barSize - 1 + barSize - width;
				if(focusChange_ != -1) {
					// フォーカス移動中。
					int fromX = x - ((focusIndex_ + 1) % 2) * testSize;
					int toX = x - focusIndex_ * testSize;
					x = bririlin.unity.graph.Graph.Easing(fromX, toX, 4, focusChange_, 0);
				} else {
					x -= focusIndex_ * testSize;
				}
				// leftEnd keeps the first bar's x for placing the focus arrow after the loop,
				// because x advances per bar.
				int leftEnd = x;
				// Two slots are always drawn. A slot with no player gets frame 0 at half alpha,
				// and alpha is restored once that frame is drawn.
				for(int i = 0; i < 2; i++) {
					int index = i;

					if(state_ == STATE_RACE) {
						if(mode_ == MODE_GATEIN || mode_ == MODE_GATEREADY) {
							// During gate-in and gate-ready, ClampMin ties the bar's y to the game
							// height minus twice carInfoFrame_.
							y = main.AppData.ClampMin(view_.GetGameHeight() - carInfoFrame_ * 2, y);
						}
					}

					if(players_.Length <= i) {
						g.SetRenderMode(bririlin.unity.ui.Graphics.NORMAL, 128, 0);
					}
					apdat_.resRace_.DrawSeb(g, x, y, 3, (i >= players_.Length ? 0 : 1));

					if(players_.Length <= i) {
						g.SetRenderMode(bririlin.unity.ui.Graphics.NORMAL, 255, 0);
					} else {
						// Touch 24 is registered per bar only with two or more players. The
						// unfocused left bar gets mode 18, the unfocused right bar gets 16, and
						// the focused bar gets 0.
						if(players_.Length >= 2) {
							int modeTouch = 0;
							if(focusIndex_ != index) {
								if(i == 0) {
									modeTouch = 18;
								} else {
									modeTouch = 16;
								}
							}
							surface.GameView.AddTouch(g, 24, x, y, barSize, BOTTOM_INFO_BAR, modeTouch);
						}

						game.Human human = players_[index];
						data.Character cal = apdat_.characters_[human.jockey_];

						// The clip limits the horse sprite to a 34×31 portrait box inside the bar,
						// and PopClip removes it afterwards.
						g.ClipRect(x + 1, y + 1, 34, 31, true);
						apdat_.DrawHorse(g, x + 19, y + 32, human.horse_, 4, apdat_.GetHorseFrame(4, 0, 3), cal.id_);
						g.PopClip();

						// The rank badge never moves left of barX + 5, so it stays visible when
						// the bars slide left.
						int rankX = x + 1 + 5;
						if(rankX < barX + 5) {
							rankX = barX + 5;
						}

						int nowKph = human.GetKPH();
						int maxKph = human.GetMaxKPH();
						// Gauges are in thousandths of the reference speed GetKPH(20), clamped to
						// 0..1000. For example, a max speed of 60 against a reference of 80 fills
						// 750 of 1000.
						int maxKph100P = game.Human.GetKPH(20);
						DrawNumImage(g, 45, human.spiritValue_, x + 81 + 1, y + 5, 4);
						DrawNumImage(g, 49, nowKph, x + 55 + 3, y + 29, 4);

						// The max-speed gauge (frame 1) is drawn first, and the current-speed
						// gauge (frame 0) is drawn over it at the same spot.
						apdat_.DrawSeb(g, x + 78 + 3, y + 30, apdat_.resRace_.seb[2], apdat_.resRace_.img, 1, main.AppData.Clamp(maxKph * 1000 / maxKph100P, 0, 1000), 1000);
						apdat_.DrawSeb(g, x + 78 + 3, y + 30, apdat_.resRace_.seb[2], apdat_.resRace_.img, 0, main.AppData.Clamp(nowKph * 1000 / maxKph100P, 0, 1000), 1000);

						// Stamina is shown as a fraction of status_[2], in thousandths clamped to
						// 0..1000.
						apdat_.DrawSeb(g, x + 84 + 3, y + 19, apdat_.resRace_.seb[44], apdat_.resRace_.img, 0, main.AppData.Clamp(human.stamina_ * 1000 / human.status_[2], 0, 1000), 1000);

						// While a spirit mode is active, its icon bobs one pixel every two
						// spiritFrame_ steps, using frame 1 for mode 4. Otherwise the horse's
						// tactics icon is shown.
						if(human.spiritMode_ != 0) {
							int iconFrame = 0;
							if(human.spiritMode_ == 4) {
								iconFrame = 1;
							}
							apdat_.resRace_.DrawSeb(g, x + 49, y + 16 - (human.spiritFrame_ / 2) % 2, 46, iconFrame);
						} else {
							apdat_.resRace_.DrawSeb(g, x + 49, y + 17, 43, human.horse_.tactics_);
						}
						if(human.spiritValue_ > 0) {
							apdat_.resRace_.DrawSeb(g, x + 84 + 3, y + 4, 48, (human.spiritMode_ == 0 ? 0 : 1));
							// When idle, the pip frame alternates every 4 loopCounter_ frames
							// between 0 and 1. An active spirit mode uses frames 2 and 3 instead.
							int tmp = (loopCounter_ / 4) % 2;
							if(human.spiritMode_ != 0) {
								tmp = 2 + (human.spiritFrame_ / 2) % 2;
							}
							int c = 0;
							// One pip is drawn per started 100 spirit points, rounding up, with
							// pips 9 pixels apart. For example, 250 gives (250 + 99) / 100 = 3
							// pips.
							int max = (human.spiritValue_ + 99) / 100;
							for (c = 0; c < max; c++) {
								apdat_.resRace_.DrawSeb(g, x + 84 + 3 + c * 9, y + 14, 47, tmp);
							}
						}
						apdat_.resRace_.DrawSeb(g, rankX, y + 7, 7, 0);
						apdat_.resRace_.DrawSeb(g, rankX, y + 7, 8, human.rank_);
						// The next bar starts one pixel inside this one, matching the overlap
						// built into testSize.
						x += barSize - 1;
					}
				}
				// The arrow between the bars picks frame 1 at leftEnd + 183 when the left bar has
				// focus, and frame 0 at leftEnd + 182 otherwise.
				if(players_.Length >= 2) {
					if(focusIndex_ == 0) {
						apdat_.resRace_.DrawSeb(g, leftEnd + 183, y + 14, 18, 1);
					} else {
						apdat_.resRace_.DrawSeb(g, leftEnd + 182, y + 14, 18, 0);
					}
				}
			}
			// The candidacy table shows while candidacyTableFrame_ is nonzero. The overall alpha
			// eases 0 to 255 and the row backing eases 0 to 128, both over 20 steps.
			if(candidacyTableFrame_ != 0) {
				int width = 226;
				int racerSize = 22;
				int candidacyTableLeft = view_.GetGameWidth() / 2 - width / 2;
				int candidacyTableRight = candidacyTableLeft + width - 77;
				int alpha = bririlin.unity.graph.Graph.Easing(0, 255, 20, candidacyTableFrame_, 0);
				int rowAlpha = bririlin.unity.graph.Graph.Easing(0, 128, 20, candidacyTableFrame_, 0);
				// The table is centered vertically for a 24-pixel header plus 8 rows of 22, which
				// is 200 pixels.
				int candidacyTableTop = (view_.GetGameHeight() / 2 - (24 + racerSize * 8) / 2);
				g.SetRenderMode(bririlin.unity.ui.Graphics.BLEND, alpha, 255 - alpha);
				apdat_.resRace_.DrawSeb(g, view_.GetGameWidth() / 2, candidacyTableTop, 13);
				g.SetColor(0, 0, 0);
				g.DrawString(entry_.name_, view_.GetGameWidth() / 2, candidacyTableTop + 5, bririlin.unity.ui.TextLayout.CENTER);
				candidacyTableTop += 24;
				for (int i = 0; i < horseInfo_.Length; i++) {
					// Each horseInfo_ entry holds a horseData_ index in [1] and a character index
					// in [2]. The row index i also selects the gate number frame.
					int[] info = horseInfo_[i];
					data.HorseData horseData = (data.HorseData)apdat_.horseData_.ElementAt(info[1]);
					data.Character jockey = apdat_.characters_[info[2]];
					// The row backing is drawn at the weaker rowAlpha, then the frame, number and
					// text are drawn at full alpha.
					g.SetRenderMode(bririlin.unity.ui.Graphics.BLEND, rowAlpha, 255 - rowAlpha);
					apdat_.resRace_.DrawSeb(g, candidacyTableLeft, candidacyTableTop, 36, 2);
					g.SetRenderMode(bririlin.unity.ui.Graphics.BLEND, alpha, 255 - alpha);
					g.SetColor(255, 255, 255);
					apdat_.resRace_.DrawSeb(g, candidacyTableLeft, candidacyTableTop, 36, 0);
					apdat_.resRace_.DrawSeb(g, candidacyTableLeft + 4, candidacyTableTop + 3, 37, i);
					g.SetColor(255, 255, 255);
					bririlin.unity.ui.TextLayout.Draw(LF("10,,+1"), g, horseData.name_, candidacyTableLeft + 32, candidacyTableTop + 5, 72, 12, g.GetColor(), 0, 32);
					g.DrawString(LF("10,-5,+1"), jockey.name_, candidacyTableRight, candidacyTableTop + 5);
					g.SetRenderMode();
					candidacyTableTop += racerSize;
				}
				g.SetRenderMode();
			}
			if(state_ == STATE_RACE || state_ == STATE_RACE_RESULT) {
				// Bit 1 of MODEFLAG[mode_] marks the modes that show the result window.
				if((MODEFLAG[mode_] & 1) != 0) {
					g.SetRenderMode(bririlin.unity.ui.Graphics.BLEND, 100 + 65, 100 - 10);
					int calc = 0;
					bool done = false;
					// In candidacy mode the window starts opening after modeFrame_ 10, with calc =
					// modeFrame_ - 10. Headers and rows appear only once modeFrame_ reaches 33.
					// Other modes open fully at once with calc 100.
					if(mode_ == MODE_CANDIDACY) {
						if(modeFrame_ > 10) {
							calc = modeFrame_ - 10;
						}
						if(modeFrame_ >= 33) {
							done = true;
						}
					} else {
						calc = 100;
						done = true;
					}
					// The full height is 54 plus 21 per windowSize_ row, and the opening height 30
					// + 10·calc is capped at that. y1 is taken from the full height, so the window
					// grows downward from a fixed top. For example, windowSize_ 8 gives 222, and
					// calc 10 gives 130.
					int window_height = 54 + windowSize_ * 21;
					int window_height_calc = 30 + (calc * 10);
					int width = 234;
					int x1 = (view_.GetGameWidth() - width) / 2;
					int y1 = (view_.GetGameHeight() - window_height) / 2;
					window_height = main.AppData.ClampMax(window_height_calc, window_height);
					int x2 = x1 + 8 + 10;
					int y2 = y1 + 40;
					int x2Add = width - 16 - 10;

					// Because y2 is y1 + 40, this equals 10·calc - 24. It gives the revealed depth
					// below y2 and is used to open the row stripes as the window grows.
					int height_calc2 = y1 + 24 + calc * 10 - y2 - 8;
					g.SetColor(bririlin.unity.ui.Graphics.GetColorOfRGB(108, 108, 108));
					// Three nested outlines and a fill make the frame. Each is guarded so nothing
					// is drawn with a negative size while the window is still short.
					if(window_height - 1 >= 0) {
						g.DrawRect(x1, y1, width - 1, window_height - 1);
					}
					g.SetColor(bririlin.unity.ui.Graphics.GetColorOfRGB(0, 204, 204));
					if(window_height - 2 - 1 >= 0) {
						g.DrawRect(x1 + 1, y1 + 1, width - 2 - 1, window_height - 2 - 1);
					}
					g.SetColor(bririlin.unity.ui.Graphics.GetColorOfRGB(0, 153, 204));
					if(window_height - 4 - 1 >= 0) {
						g.DrawRect(x1 + 2, y1 + 2, width - 4 - 1, window_height - 4 - 1);
					}
					g.SetColor(bririlin.unity.ui.Graphics.GetColorOfRGB(51, 102, 153));
					if(window_height - 6 > 0) {
						g.FillRect(x1 + 3, y1 + 3, width - 6, window_height - 6);
					}
					g.SetRenderMode(bririlin.unity.ui.Graphics.NORMAL, 255, 0);
					apdat_.resRace_.DrawSeb(g, view_.GetGameWidth() / 2, y1 + 4, 13);
					if(mode_ == MODE_RESULT_NOTABILITY) {
						g.SetColor(bririlin.unity.ui.Graphics.GetColorOfRGB(0, 0, 0));
						g.DrawString("知名度の向上", view_.GetGameWidth() / 2, y1 + 24 - 15, bririlin.unity.ui.TextLayout.CENTER);
						if(done) {
							g.SetColor(bririlin.unity.ui.Graphics.GetColorOfRGB(255, 255, 255));
							g.DrawStringBold("名前", x2 + 20, y2 - 9, bririlin.unity.ui.Graphics.GetColorOfRGB(0, 51, 51));
							g.DrawStringBold("知名度", x2 + x2Add - 10, y2 - 9, bririlin.unity.ui.Graphics.GetColorOfRGB(0, 51, 51), bririlin.unity.ui.TextLayout.RIGHT);
						}
					} else if(mode_ == MODE_RESULT_CLASS) {
						g.SetColor(bririlin.unity.ui.Graphics.GetColorOfRGB(0, 0, 0));
						g.DrawString("クラスの変更", view_.GetGameWidth() / 2, y1 + 24 - 15, bririlin.unity.ui.TextLayout.CENTER);
						if(done) {
							g.SetColor(bririlin.unity.ui.Graphics.GetColorOfRGB(255, 255, 255));
							g.DrawStringBold("名前", x2 + 20, y2 - 9, bririlin.unity.ui.Graphics.GetColorOfRGB(0, 51, 51));
							g.DrawStringBold("クラス", x2 + x2Add - 10, y2 - 9, bririlin.unity.ui.Graphics.GetColorOfRGB(0, 51, 51), bririlin.unity.ui.TextLayout.RIGHT);
						}
					} else if(mode_ == MODE_RESULT_FATIGUE) {
						g.SetColor(bririlin.unity.ui.Graphics.GetColorOfRGB(0, 0, 0));
						g.DrawString("疲労の蓄積", view_.GetGameWidth() / 2, y1 + 24 - 15, bririlin.unity.ui.TextLayout.CENTER);
						if(done) {
							g.SetColor(bririlin.unity.ui.Graphics.GetColorOfRGB(255, 255, 255));
							g.DrawStringBold("名前", x2 + 20, y2 - 9, bririlin.unity.ui.Graphics.GetColorOfRGB(0, 51, 51));
							g.DrawStringBold("疲労度", x2 + x2Add - 10, y2 - 9, bririlin.unity.ui.Graphics.GetColorOfRGB(0, 51, 51), bririlin.unity.ui.TextLayout.RIGHT);
						}
					} else {
						string str = "";

						// An "R<n> " prefix is added only when the entry has more than one race.
						// nextCircuit_ counts from zero, so 1 is added.
						if(entry_.raceInfo_.Length > 1) {
							str = "R" + (entry_.nextCircuit_ + 1) + " ";
						}

						if(state_ == STATE_RACE_RESULT) {
							str += LT("<0> ﾚｰｽ結果", entry_.name_);
						} else {
							str += LT("<0> 出馬表", entry_.name_);
						}
						g.SetColor(bririlin.unity.ui.Graphics.GetColorOfRGB(0, 0, 0));
						g.DrawString(str, view_.GetGameWidth() / 2 + 7, y1 + 24 - 15, bririlin.unity.ui.TextLayout.CENTER);
						if(done) {
							g.SetColor(bririlin.unity.ui.Graphics.GetColorOfRGB(255, 255, 255));
							g.DrawStringBold("名前", x2 + 20, y2 - 9, bririlin.unity.ui.Graphics.GetColorOfRGB(0, 51, 51));
							// The right column header shows prize in prize mode, time in time mode
							// or the race-result state, and jockey otherwise.
							if(mode_ == MODE_RESULT_PRIZE) {
								g.DrawStringBold("賞金", x2 + x2Add - 10, y2 - 9, bririlin.unity.ui.Graphics.GetColorOfRGB(0, 51, 51), bririlin.unity.ui.TextLayout.RIGHT);
							} else if(mode_ == MODE_RESULT_TIME || state_ == STATE_RACE_RESULT) {
								g.DrawStringBold("時間", x2 + x2Add - 10, y2 - 9, bririlin.unity.ui.Graphics.GetColorOfRGB(0, 51, 51), bririlin.unity.ui.TextLayout.RIGHT);
							} else {
								g.DrawStringBold("騎手", x2 + x2Add - 10, y2 - 9, bririlin.unity.ui.Graphics.GetColorOfRGB(0, 51, 51), bririlin.unity.ui.TextLayout.RIGHT);
							}
						}
					}
					// The row list defaults to prelimRacers_ and is replaced per result mode, or
					// by resultRacers_ in the race-result state.
					java.util.Vector temp = prelimRacers_;
					if(mode_ == MODE_RESULT_EXP) {
						temp = expList_;
					} else if(mode_ == MODE_RESULT_NOTABILITY) {
						temp = notabilityList_;
					} else if(mode_ == MODE_RESULT_CLASS) {
						temp = classList_;
					} else if(mode_ == MODE_RESULT_FATIGUE) {
						temp = fatigueList_;
					} else if(state_ == STATE_RACE_RESULT) {
						temp = resultRacers_;
					}
					// The loop always draws at least windowSize_ rows, so empty striped rows fill
					// the window below the entries.
					int max = windowSize_;
					if(max < temp.Size()) {
						max = temp.Size();
					}
					int cx = (view_.GetGameWidth() - 240) / 2;
					bool time_cleared = false;

					for (int j = 0; j < max; j++) {
						int y = y2 + 7 + j * 21;
						// y2_calc is how far the revealed window bottom reaches past this row's
						// bottom. The stripe width eases in over 80 units from y2_calc + 40, with
						// even rows growing from the left and odd rows from the right.
						int y2_calc = y2 + height_calc2 - (y - 2 + 16);
						if(y2_calc >= 0) {
							g.SetColor(bririlin.unity.ui.Graphics.GetColorOfRGB(255, 255, 255));
							g.SetRenderMode(bririlin.unity.ui.Graphics.BLEND, 128, 128);
							int calc2 = bririlin.unity.graph.Graph.Easing(0, x2Add - 2 - 7, 80, y2_calc + 40, 0);
							if(calc2 > 0) {
								if((j % 2) == 0) {
									g.FillRect(x2 + 1 + 7, y + 1, calc2, 19);
								} else {
									g.FillRect(x2 + 1 + 7 + (x2Add - 2 - 7) - calc2, y + 1, calc2, 19);
								}
							}
							g.SetRenderMode(bririlin.unity.ui.Graphics.NORMAL, 255, 0);
						}
						int right = x2 + x2Add - 10;

						// Row contents are drawn only for real list entries and only after the
						// window has finished opening.
						if(j < temp.Size() && done) {
							if(mode_ == MODE_RESULT_NOTABILITY) {
								// A notability entry holds a character index in [0] and the gain
								// in [1]. A positive gain is shown as a blue "+n".
								int[] exp = (int[])temp.ElementAt(j);
								int notability = 0;
								int maxNotability = 0;
								data.Character cal = apdat_.characters_[exp[0]];
								string s = cal.GetGroupName();
								notability = cal.notability_;
								maxNotability = cal.GetNotabilityMax();
								apdat_.resRace_.DrawSeb(g, cx + 29, y, 11, j % 2);
								y += 2;
								if(cal.talk_ != -1) {
									apdat_.DrawResident(g, x2 + 28, y + 16, 1, 0, cal.talk_);
								} else {
									apdat_.DrawHuman(g, x2 + 28, y + 16, 0, 0, cal.id_, 0);
								}
								y += 2;
								g.SetColor(bririlin.unity.ui.Graphics.GetColorOfRGB(0, 0, 0));
								g.DrawString(LF("10,,+1"), s, x2 + 40, y);
								apdat_.resCom_.DrawSeb(g, right - 82, y + 1, 99, 0);
								// The gauge is notability in thousandths of the maximum. It uses
								// frame 2 when the character lacks flag 64. Once the maximum is
								// reached, an icon replaces the number.
								int persent = notability * 1000 / maxNotability;
								int gaugeFrame = 1;
								if(!cal.Check(64)) {
									// 未出走キャラ
									gaugeFrame = 2;
								}
								apdat_.DrawSeb(g, right - 82, y + 1, apdat_.resCom_.seb[99], apdat_.resCom_.img, gaugeFrame, persent, 1000);
								if(notability < maxNotability) {
									g.SetColor(bririlin.unity.ui.Graphics.GetColorOfRGB(0, 0, 0));
									g.DrawString(LF("10,,+1"), java.lang.JString.ValueOf(notability), right - 26, y, bririlin.unity.ui.TextLayout.RIGHT);
								} else {
									apdat_.resCom_.DrawSebAnchor(g, right - 25, y + 2, 48, 0, bririlin.unity.ui.TextLayout.RIGHT);
								}

								if(exp[1] > 0) {
									g.SetColor(bririlin.unity.ui.Graphics.GetColorOfRGB(0, 0, 255));
									g.DrawString(LF("10,,+1"), "+" + exp[1], right - 24, y);
								}
							} else if(mode_ == MODE_RESULT_CLASS) {
								// A class entry holds a horse index in [0], an animation counter
								// in [1] and the new grade in [2]. Past 44 the old and new grade
								// icons scroll up by up to 18 pixels inside the 16-pixel clip. For
								// example, a counter of 50 scrolls 6 pixels.
								int[] classInfo = (int[])temp.ElementAt(j);
								data.HorseData ehd = (data.HorseData)apdat_.horseData_.ElementAt(classInfo[0]);
								apdat_.resRace_.DrawSeb(g, cx + 29, y, 11, j % 2);
								y += 2;
								apdat_.DrawHorse(g, x2 + 28, y + 16, ehd, 1, 0);
								y += 2;
								g.SetColor(bririlin.unity.ui.Graphics.GetColorOfRGB(0, 0, 0));
								bririlin.unity.ui.TextLayout.Draw(LF("10,,+1"), g, ehd.name_, x2 + 40, y, 72, 12, g.GetColor(), 0, 32);
								g.SetClip(0, y - 2, view_.GetGameWidth(), 16);
								int calc1 = 0;
								if(classInfo[1] > 44) {
									calc1 = main.AppData.ClampMax(classInfo[1] - 44, 18);
								}
								apdat_.resCom_.DrawSebAnchor(g, right - 70, y + 12 - calc1, 94, ehd.grade_, 64);
								apdat_.resCom_.DrawSebAnchor(g, right - 70, y + 12 + 18 - calc1, 94, classInfo[2], 64);
								g.ClearClip();
								// With blink = counter + 6, the grade icon is drawn while blink is
								// under 40 and blink % 20 is at least 10. That is counter values
								// 4–13 and 24–33.
								int blink = classInfo[1] + 6;
								if(blink < 40 && (blink % 20) >= 10) {
									apdat_.resCom_.DrawSeb(g, right - 30, y + 2, 97, ehd.grade_);
								}
							} else if(mode_ == MODE_RESULT_FATIGUE) {
								// A fatigue entry holds a horse index in [0] and the added fatigue
								// in [1]. The gauge reads status_[1], and the horseHealth_ and
								// horseHealthFrame_ arrays are indexed by row j.
								int[] fatigueInfo = (int[])temp.ElementAt(j);
								int fatigue = 0;
								data.HorseData fhd = (data.HorseData)apdat_.horseData_.ElementAt(fatigueInfo[0]);
								string name = fhd.name_;
								fatigue = fhd.status_[1];
								apdat_.resRace_.DrawSeb(g, cx + 29, y, 11, (j % 2));
								y += 2;
								apdat_.DrawHorse(g, x2 + 28, y + 16, fhd, 1, 0);
								y += 2;
								g.SetColor(bririlin.unity.ui.Graphics.GetColorOfRGB(0, 0, 0));
								bririlin.unity.ui.TextLayout.Draw(LF("10,,+1"), g, name, x2 + 40, y, 72, 12, g.GetColor(), 0, 32);
								apdat_.DrawStatusGauge(g, right - 82, y, 56, fatigue, 1, fhd);
								if(horseHealth_[j] != -1) {
									apdat_.resCom_.DrawSeb(g, right - 82 - 3, y + 11 + bririlin.unity.graph.Graph.Easing(3, 0, 2, horseHealthFrame_[j], 80), 53);
								}
								if(fatigueInfo[1] > 0) {
									g.SetColor(bririlin.unity.ui.Graphics.GetColorOfRGB(0, 0, 255));
									g.DrawString(LF("10,,+1"), "+" + fatigueInfo[1], right - 24, y);
								}
								// The health icon slides in from 10 pixels to the right. Only
								// health values 1 and 2 have an icon.
								if(horseHealth_[j] != -1) {
									int healthImageIndex = -1;
									if(horseHealth_[j] == 1) {
										healthImageIndex = 1;
									}
									if(horseHealth_[j] == 2) {
										healthImageIndex = 2;
									}
									if(healthImageIndex != -1) {
										apdat_.resCom_.DrawSeb(g, right - bririlin.unity.graph.Graph.Easing(10, 0, 5, horseHealthFrame_[j], 80) - 14, y + 1, 80, healthImageIndex);
									}
								}
							} else {
								// In a race entry, [0] == 1 marks the highlighted row (blue name,
								// row frame 2). [3] indexes allHumans_, [7] is the time and [9] is
								// the prize.
								int[] raceInfo = (int[])temp.ElementAt(j);
								game.Human racerData = (game.Human)apdat_.allHumans_.ElementAt(raceInfo[3]);
								data.HorseData horseData = racerData.horse_;
								int rowFrame = (j % 2);
								if(raceInfo[0] == 1) {
									rowFrame = 2;
								}
								apdat_.resRace_.DrawSeb(g, cx + 29, y, 11, rowFrame);
								apdat_.resRace_.DrawSeb(g, cx + 8, y + 1, 1, j);
								y += 2;
								apdat_.resCom_.DrawSeb(g, x2 + 10, y - 1, 82, j);
								g.SetColor(bririlin.unity.ui.Graphics.GetColorOfRGB(0, 0, 0));
								if(raceInfo[0] == 1) {
									g.SetColor(bririlin.unity.ui.Graphics.GetColorOfRGB(0, 0, 255));
								}
								y += 2;
								bririlin.unity.ui.TextLayout.Draw(LF("10,,+1"), g, horseData.name_, x2 + 33, y, 72, 12, g.GetColor(), 0, 32);
								if(mode_ == MODE_RESULT_TIME) {
									g.SetColor(bririlin.unity.ui.Graphics.GetColorOfRGB(0, 0, 0));
									g.DrawString(LF("10,,+1"), apdat_.GetTimeString(raceInfo[7]), right, y, bririlin.unity.ui.TextLayout.RIGHT);
									int recordTime = track_.GetRecordTime(entry_);
									// The record mark is drawn only for the highlighted row with a
									// positive time that beats the track record. time_cleared
									// keeps it to at least one row per frame.
									if(raceInfo[0] == 1 && recordTime != -1 && !time_cleared && raceInfo[7] > 0 && recordTime > raceInfo[7]) {
										if(apdat_.isKC()) {
											right -= 2;
											y -= 3;
											apdat_.DrawSebScale(g, right + 1, y + 2, apdat_.resCom_.seb[64], 0, 24, -1);
										} else {
											apdat_.resCom_.DrawSeb(g, right + 1, y + 2, 64);
										}
										time_cleared = true;
									}
								} else if(mode_ == MODE_RESULT_PRIZE) {
									g.SetColor(bririlin.unity.ui.Graphics.GetColorOfRGB(0, 0, 0));
									g.DrawString(LF("10,,+1"), YEN(raceInfo[9]), right, y, bririlin.unity.ui.TextLayout.RIGHT);
								} else {
									g.SetColor(bririlin.unity.ui.Graphics.GetColorOfRGB(0, 0, 0));
									g.DrawString(LF("10,,+1"), (racerData.jockey_ != -1 ? apdat_.characters_[racerData.jockey_].omit_ : "----"), right, y, bririlin.unity.ui.TextLayout.RIGHT);
								}
							}
						}
					}
					// end decides whether the blinking continue marker shows. Race and prize modes
					// end at once, and time mode ends after 10 frames. Experience, notability and
					// fatigue modes end once every pending value is 0 or less, and class mode ends
					// once every counter reaches 60.
					bool end = false;
					if(mode_ == MODE_RESULT_RACE || (mode_ == MODE_RESULT_TIME && modeFrame_ > 10) || mode_ == MODE_RESULT_PRIZE) {
						end = true;
					}
					if(mode_ == MODE_RESULT_EXP && lvupList_ != null) {
						// 経験値の表示。
						bool lvup = true;
						for (int i = 0; i < experience_.Length; i++) {
							if(experience_[i] > 0) {
								lvup = false;
							}
						}
						if(lvup) {
							end = true;
						}
					}
					if(mode_ == MODE_RESULT_NOTABILITY && notabilityList_ != null) {
						// 知名度の表示。
						bool up = true;
						for (int i = 0; i < notabilityList_.Size(); i++) {
							int[] eni = (int[])notabilityList_.ElementAt(i);
							if(eni[1] > 0) {
								up = false;
							}
						}
						if(up) {
							end = true;
						}
					}
					if(mode_ == MODE_RESULT_CLASS && classList_ != null) {
						// クラスの表示。
						bool up = true;
						for (int i = 0; i < classList_.Size(); i++) {
							int[] eci = (int[])classList_.ElementAt(i);
							if(eci[1] < 60) {
								up = false;
							}
						}
						if(up) {
							end = true;
						}
					}
					if(mode_ == MODE_RESULT_FATIGUE && fatigueList_ != null) {
						// 疲労の表示。
						bool up = true;
						for (int i = 0; i < fatigueList_.Size(); i++) {
							int[] efi = (int[])fatigueList_.ElementAt(i);
							if(efi[1] > 0) {
								up = false;
							}
						}
						if(up) {
							end = true;
						}
					}
					if(end) {
						// The marker is shown for 8 frames and hidden for 8.
						if((frame_ / 8) % 2 == 0) {
							apdat_.resRace_.DrawSeb(g, x1 + width - 15, y1 + window_height - 5, 14, 2);
						}
					}
				}
			}

			// Starter mode fades in from black over 10 frames.
			if(mode_ == MODE_STARTER) {
				int alpha = bririlin.unity.graph.Graph.Easing(255, 0, 10, modeFrame_, 0);
				g.SetRenderMode(bririlin.unity.ui.Graphics.BLEND, alpha, 255 - alpha);
				g.SetColor(bririlin.unity.ui.Graphics.GetColorOfRGB(0, 0, 0));
				g.FillRect(0, 0, view_.GetGameWidth(), view_.GetGameHeight());
				g.SetRenderMode(bririlin.unity.ui.Graphics.NORMAL, 255, 0);
			}
			// These fades are drawn last so they cover every overlay. They fade in from black over
			// 5 frames during init and fade-in, and fade out to black over 5 frames during
			// fade-out.
			if(mode_ == MODE_INIT || mode_ == MODE_FADEIN) {
				int alpha = bririlin.unity.graph.Graph.Easing(255, 0, 5, modeFrame_, 0);
				g.SetRenderMode(bririlin.unity.ui.Graphics.BLEND, alpha, 255 - alpha);
				g.SetColor(bririlin.unity.ui.Graphics.GetColorOfRGB(0, 0, 0));
				g.FillRect(0, 0, view_.GetGameWidth(), view_.GetGameHeight());
				g.SetRenderMode(bririlin.unity.ui.Graphics.NORMAL, 255, 0);
			} else if(mode_ == MODE_FADEOUT) {
				int alpha = bririlin.unity.graph.Graph.Easing(0, 255, 5, modeFrame_, 0);
				g.SetRenderMode(bririlin.unity.ui.Graphics.BLEND, alpha, 255 - alpha);
				g.SetColor(bririlin.unity.ui.Graphics.GetColorOfRGB(0, 0, 0));
				g.FillRect(0, 0, view_.GetGameWidth(), view_.GetGameHeight());
				g.SetRenderMode(bririlin.unity.ui.Graphics.NORMAL, 255, 0);
			}
		}

		public override bool Resume() {
			base.Resume();
			return true;
		}

		/// <summary>
		/// Each race resource is disposed only if present and then set to null, so the next race
		/// has to load it again.
		/// </summary>
		public override bool Finish() {
			base.Finish();
			apdat_.resSound_.sound[18].Stop();
			if(apdat_.mapImage_ != null) {
				apdat_.mapImage_.Dispose();
			}
			apdat_.mapImage_ = null;
			if(apdat_.resChip_[0] != null) {
				apdat_.resChip_[0].Dispose();
			}
			apdat_.resChip_[0] = null;
			if(apdat_.raceTrack_ != null) {
				apdat_.raceTrack_.Dispose();
			}
			apdat_.raceTrack_ = null;
			if(apdat_.resPrize_ != null) {
				apdat_.resPrize_.Dispose();
			}
			apdat_.resPrize_ = null;

			// インストールしたウマ娘を戻す
			apdat_.characters_ = charaBackup_;

			// 作ったウマ娘を出走馬リストから削除する
			for(int i = 0; i < makeHorses_.Size(); i++) {
				// Every horse in makeHorses_ is removed from horseData_, then the list is emptied.
				data.HorseData hd = (data.HorseData)makeHorses_.ElementAt(i);
				apdat_.horseData_.RemoveElement(hd);
			}
			makeHorses_.RemoveAllElements();
			charaBackup_ = null;

			// 馬、作ったウマ娘を削除
			apdat_.RemoveAllHumans();
			// After RemoveAllHumans, the backed-up human lists are put back. Save slots 4 and 5
			// are restored from bkCursor_.
			apdat_.allHumans_ = bkAllHumans_;
			apdat_.humans_ = bkHumans_;
			bkAllHumans_ = null;
			bkHumans_ = null;
			apdat_.save_.ints[4] = bkCursor_[0];
			apdat_.save_.ints[5] = bkCursor_[1];

			// チャンピオンシップセレモニーであることを表すフラグをクリア
			championshipCelemony_ = false;

			// ファームに遷移しないので、後始末を行う。
			// リソースと関係ない後始末
			// 再生し続けてしまっているサウンドを削除する。
			for (int i = 0; i < apdat_.resSound_.sound.Length; i++) {
				// Each sound whose index is not listed in AppData.BGM is stopped.
				if(main.Util.Search(main.AppData.BGM, i) == -1) {
					// BGM以外なら止める。
					apdat_.resSound_.sound[i].Stop();
				}
			}
			main.AppData.Gc();
			main.AppData.Gc();
			// The orientation is reset only when the farm form is not in formMan_.
			if(formMan_.GetFormIndex(apdat_.frmFarm_) == -1) {
				app_.ResetOrientation();
			}
			// The offscreen buffers are disposed and set to null, so a new race can recreate them.
			if(offGameScreen_ != null) {
				offGameScreen_.Dispose();
				offGameScreen_ = null;
			}
			if(offCrossFade_ != null) {
				offCrossFade_.Dispose();
				offCrossFade_ = null;
			}
			return true;
		}
	}
}
