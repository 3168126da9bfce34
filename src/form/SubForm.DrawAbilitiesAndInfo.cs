/*
 * Draws the sub-form window for the current type_, with one branch per screen: horse abilities,
 * choosing and then attempting an ability, ability reinforcement, laboratory research, bloodline
 * horse search, triple crown, customer info and list, race entries, farm info and upkeep. Most
 * list branches work the same way: DrawWindow returns the box edges, DrawScroll is given the row
 * count and visible rows, rows from scrollValue_ get a touch area and a highlight for select_, and
 * the selected item's details and a footer hint follow. Some branches also change state while
 * drawing (list2_, list5_, value2_, switch1_), so every draw call moves them on.
 */
namespace form
{
	using java.lang;
	using java.util;
	using bririlin.unity.surface;
	using bririlin.unity.ui;
	using bririlin.unity.util;
	using main;
	using surface;

public partial class SubForm : MyFormBase
{
	/// <summary>
	/// Picks a branch by type_ and returns as soon as that branch has drawn, so a type_ that
	/// matches no branch draws nothing. Every position comes from the int array DrawWindow returns,
	/// read through the WNDRET_ constants. Many centred lines are drawn at x 120 with anchor 2.
	/// </summary>
	private void _draw6(Graphics g)
	{
		if (type_ == TYPE_HORSE_ABILITY) {
			// Window 218x186 with the box flag. The returned array holds the box edges that every
			// later coordinate in this branch is built from.
			int[] drawn = DrawWindow(g, 218, 186, "馬の技能", 8, 24, 21, WNDFLAG_BOX);
			int left = drawn[WNDRET_BOX_LEFT] + 10;
			int y = GetBoxHeaderY(drawn[WNDRET_BOX_TOP]);
			// Each row is one ability slot: [0] is an ability id or -1 for an empty slot, [1] is
			// passed as the icon and info level, and [2] == 1 picks both the icon flag and the
			// fixed footer text.
			int[][] abilityIdList = horse_.GetAbilities();
			//表示
			DrawScroll(g, drawn, abilityIdList.Length, 4, 0, 131072);
			y = GetBoxHeaderY(drawn[WNDRET_BOX_TOP]);
			// The horse is drawn twice at the same spot, with layer arguments 0 and 6, so layer 6
			// is painted over layer 0.
			apdat_.DrawHorse(g, drawn[WNDRET_BOX_LEFT] + 12, y + 14, horse_, 0, 1);
			apdat_.DrawHorse(g, drawn[WNDRET_BOX_LEFT] + 12, y + 14, horse_, 6, 2);
			g.SetColor(30, 30, 30);
			g.DrawString(horse_.name_, 120, y, 2);
			apdat_.resCom_.DrawSebAnchor(g, drawn[WNDRET_BOX_RIGHT] - 10, y, 17, 0, 4);
			//リスト
			int spX = 0;
			int spY = 0;
			y = drawn[WNDRET_BOX_TOP] + 9;
			// Shows at most 4 rows from scrollValue_ and stops early at the end of the list.
			// Example: 6 slots with scrollValue_ 4 draws only rows 4 and 5.
			for (int i = scrollValue_; i < scrollValue_ + 4; i++) {
				if (i >= abilityIdList.Length) {
					break;
				}
				data.AbilityData ability = null;
				// An empty slot (id -1) leaves ability null, so the icon falls back to its null
				// overload and the row shows the empty-slot label with no level.
				if (abilityIdList[i][0] != -1) {
					ability = apdat_.abilityData_[abilityIdList[i][0]];
				}
				//アイコン
				if (ability != null) {
					apdat_.DrawAbilityIcon(g, left, y - 1, ability, abilityIdList[i][1], abilityIdList[i][2] == 1);
				} else {
					apdat_.DrawAbilityIcon(g, left, y - 1, null, false);
				}
				int color = Graphics.GetColorOfRGB(30, 30, 30);
				if (select_ == i) {
					g.SetColor(main.AppData.COLOR_SELECT_BG);
					// FillRectPoint takes two corners, not a width, so the highlight runs from
					// just left of the text to the box's right margin and from y-1 to y+13.
					g.FillRectPoint(left + 20 - 1, y - 1, drawn[WNDRET_BOX_RIGHT] - 10, y + 12 + 1);
					spX = drawn[WNDRET_BOX_RIGHT] - 10;
					spY = y;
					color = main.AppData.COLOR_SELECT_TEXT;
				}
				int touchX = left + 20;
				// The touch width runs from touchX-1 to the right margin plus one pixel. Example:
				// touchX 28 and right margin 218 give 218 - 28 + 2 = 192.
				GameView.AddTouch(g, 3, touchX - 1, y - 1, drawn[WNDRET_BOX_RIGHT] - 10 - touchX + 2, 14, 131072 | i);
				g.SetColor(color);
				if (ability == null) {
					g.DrawString(LF("10,,+1"), "(空き)", left + 20, y);
				} else {
					g.DrawString(LF("10,,+1"), ability.name_, left + 20, y);
					apdat_.DrawAbilityLevel(g, drawn[WNDRET_BOX_RIGHT] - 10, y, ability.id_, 4);
				}
				y += 20;
			}
			// The selection cursor is drawn only while this form is on top, at the saved position
			// of the highlighted row.
			if (apdat_.IsTopForm(this)) {
				apdat_.resCom_.seb[0].Draw(g, spX + 10, spY - 2 + 6, apdat_.resCom_.img, -1);
			}
			//詳細
			y = drawn[WNDRET_BOX_BOTTOM] - 21 - 16;
			g.SetColor(main.AppData.COLOR_RULED_LINE);
			g.DrawLine(drawn[WNDRET_BOX_LEFT] + 2, y, drawn[WNDRET_BOX_RIGHT] - 3, y, 1);
			y += 4;
			// select_ is used here as a direct index, so it has to be inside abilityIdList even
			// when the list is scrolled. An empty selected slot shows no details.
			if (abilityIdList[select_][0] != -1) {
				data.AbilityData ability = apdat_.abilityData_[abilityIdList[select_][0]];
				DrawAbilityInfo(g, drawn[WNDRET_BOX_LEFT] + 10, drawn[WNDRET_BOX_RIGHT] - 10, y, ability, abilityIdList[select_][1]);
			}
			y = GetBoxFooterY(drawn[WNDRET_BOX_BOTTOM]);
			g.SetColor(55, 100, 200);
			// The footer hint has three cases: an empty slot, a slot whose [2] flag is 1, and any
			// other filled slot.
			if (abilityIdList[select_][0] == -1) {
				g.DrawString("タッチで技能を習得します", 120, y, 2);
			} else {
				if (abilityIdList[select_][2] == 1) {
					g.DrawString("この馬固有の技能です", 120, y, 2);
				} else {
					g.DrawString("タッチで忘れさせます", 120, y, 2);
				}
			}
			return;
		}
		if (type_ == TYPE_HORSE_ABILITY_SELECT) {
			// Two pages (page_ of 2) that differ only in the header and right-hand columns: page 0
			// shows difficulty rank and cost, page 1 shows level and success rate.
			int[] drawn = DrawWindow(g, 218, 186, "習得する技能を選びます", 8, 24, 21, WNDFLAG_BOX, page_, 2);
			int left = drawn[WNDRET_BOX_LEFT] + 10;
			int y = GetBoxHeaderY(drawn[WNDRET_BOX_TOP]);
			//表示
			DrawScroll(g, drawn, list1_.Length, 4, 0, 131072);
			y = GetBoxHeaderY(drawn[WNDRET_BOX_TOP]);
			g.SetColor(55, 100, 200);
			g.DrawString("全", drawn[WNDRET_BOX_LEFT] + 10, y);
			// The entry count is drawn with anchor 4 at left + 52, next to the label at the left
			// edge.
			g.DrawString(LT("<0>種", list1_.Length), drawn[WNDRET_BOX_LEFT] + 10 + 4 + 38, y, 4);
			if (page_ == 0) {
				g.DrawString("費用", drawn[WNDRET_BOX_RIGHT] - 10, y, 4);
				g.DrawString("習得難度", drawn[WNDRET_BOX_RIGHT] - 32, y, 2);
			} else {
				if (page_ == 1) {
					g.DrawString("成功率", drawn[WNDRET_BOX_RIGHT] - 10, y, 4);
					apdat_.resCom_.DrawSebAnchor(g, drawn[WNDRET_BOX_RIGHT] - 32, y, 17, 0, 2);
				}
			}
			//リスト
			int spX = 0;
			int spY = 0;
			y = drawn[WNDRET_BOX_TOP] + 9;
			for (int i = scrollValue_; i < scrollValue_ + 4; i++) {
				if (i >= list1_.Length) {
					break;
				}
				data.AbilityData ability = apdat_.abilityData_[list1_[i]];
				//アイコン
				apdat_.DrawAbilityIcon(g, left, y - 1, ability, ability.level_, false);
				int color = Graphics.GetColorOfRGB(30, 30, 30);
				if (select_ == i) {
					g.SetColor(main.AppData.COLOR_SELECT_BG);
					g.FillRectPoint(left + 20 - 1, y - 1, drawn[WNDRET_BOX_RIGHT] - 10, y + 12 + 1);
					spX = drawn[WNDRET_BOX_RIGHT] - 10;
					spY = y;
					color = main.AppData.COLOR_SELECT_TEXT;
				}
				// An ability is greyed out when the horse already has one with the same
				// overwriteId_. This is done after the highlight, so it also replaces the selected
				// text colour.
				if (horse_.SearchOverwriteAbility(ability.overwriteId_) != -1) {
					color = Graphics.GetColorOfRGB(128, 128, 128);
				}
				int touchX = left + 20;
				GameView.AddTouch(g, 11, touchX - 1, y - 1, drawn[WNDRET_BOX_RIGHT] - 10 - touchX + 2, 14, 131072 | i);
				g.SetColor(color);
				g.DrawString(LF("10,,+1"), ability.name_, left + 20, y);
				if (page_ == 0) {
					// Rank 8 of HorseData.GetStatusRank is applied to the ability's iq_, and the
					// result picks the frame of sprite 98 in the difficulty column.
					int iqRank = data.HorseData.GetStatusRank(8, ability.iq_);
					apdat_.resCom_.DrawSebAnchor(g, drawn[WNDRET_BOX_RIGHT] - 32, y, 98, iqRank, 2);
					g.SetColor(30, 30, 30);
					// The cost turns red when apdat_.CheckMoney fails for cost_.
					if (!apdat_.CheckMoney(ability.cost_)) {
						g.SetColor(255, 0, 0);
					}
					g.DrawString(LF("10,,+1"), YEN(ability.cost_), drawn[WNDRET_BOX_RIGHT] - 10, y, 4);
				} else {
					if (page_ == 1) {
						apdat_.DrawAbilityLevel(g, drawn[WNDRET_BOX_RIGHT] - 32, y, ability.id_, 2);
						// GetAbilityAcquireRatio returns an array where [0] is the percent shown
						// and [2] picks the colour: -1 red, 1 blue, anything else dark grey. The
						// tooltip, footer and attempt screen use the same colouring.
						int[] ratio = horse_.GetAbilityAcquireRatio(ability);
						g.SetColor(30, 30, 30);
						if (ratio[2] == -1) {
							g.SetColor(255, 0, 0);
						}
						if (ratio[2] == 1) {
							g.SetColor(0, 0, 255);
						}
						g.DrawString(LF("10,,+1"), ratio[0] + "%", drawn[WNDRET_BOX_RIGHT] - 10, y, 4);
					}
				}
				// Each draw of a visible new ability adds 1 to list2_ at its id, so the counter
				// goes up every frame the row stays on screen, not once.
				if (ability.new_) {
					apdat_.resCom_.DrawSeb(g, left - 6, y - 2, 16);
					list2_[ability.id_]++;
				}
				y += 20;
			}
			if (apdat_.IsTopForm(this)) {
				apdat_.resCom_.seb[0].Draw(g, spX + 10, spY - 2 + 6, apdat_.resCom_.img, -1);
			}
			//詳細
			y = drawn[WNDRET_BOX_BOTTOM] - 21 - 16;
			g.SetColor(main.AppData.COLOR_RULED_LINE);
			g.DrawLine(drawn[WNDRET_BOX_LEFT] + 2, y, drawn[WNDRET_BOX_RIGHT] - 3, y, 1);
			y += 4;
			// The detail panel and footer always describe list1_[select_], so select_ must be a
			// valid index into list1_.
			data.AbilityData selectAbility = apdat_.abilityData_[list1_[select_]];
			DrawAbilityInfo(g, drawn[WNDRET_BOX_LEFT] + 10, drawn[WNDRET_BOX_RIGHT] - 10, y, selectAbility, selectAbility.level_);
			y = GetBoxFooterY(drawn[WNDRET_BOX_BOTTOM]);
			int[] selectRatio = horse_.GetAbilityAcquireRatio(selectAbility);
			g.SetColor(30, 30, 30);
			// The colour is passed as a <co=r,g,b> markup prefix in front of the percent, and the
			// template closes it with </co> right after the %. Because of this the footer uses
			// DrawString2, not DrawString.
			string txColor = "<co=30,30,30>";
			if (selectRatio[2] == -1) {
				txColor = "<co=200,0,0>";
			}
			if (selectRatio[2] == 1) {
				txColor = "<co=0,0,200>";
			}
			g.DrawString2(LT("習得に成功する確率は <0>%</co> です", txColor + selectRatio[0]), 120, y, 2);
			return;
		}
		if (type_ == TYPE_HORSE_ABILITY_TRY) {
			// Attempt screen for abilityData_. mode_ 0 shows the setup (rate, amount to spend,
			// confirm button). Any other mode_ plays the training animation driven by frame_ and
			// then shows the result in value1_.
			int[] drawn = DrawWindow(g, 218, 186, horse_.name_, 8, 23, 21, WNDFLAG_BOX);
			int left = drawn[WNDRET_BOX_LEFT] + 10;
			int y = GetBoxHeaderY(drawn[WNDRET_BOX_TOP]);
			// eventIds_[page_] selects which resEvents_ entry gives the scene frame. Its bounding
			// rect sizes both the centred frame and the clip used for the figures.
			int eventIndex = eventIds_[page_];
			//タイトル
			y = GetBoxHeaderY(drawn[WNDRET_BOX_TOP]);
			g.SetColor(30, 30, 30);
			g.DrawString(LT("<0>の習得", abilityData_.name_), 120, y, 2);
			short[] rect = resEvents_[eventIndex].seb[0].GetBoundingRect(1);
			int rw = rect[2];
			int rh = rect[3];
			// Centres the scene frame in the box. Example: box width 200 and rw 160 give left =
			// box left + 20.
			left = drawn[WNDRET_BOX_LEFT] + (drawn[WNDRET_BOX_WIDTH] - rw) / 2;
			y = drawn[WNDRET_BOX_TOP] + 5;
			resEvents_[eventIndex].DrawSeb(g, left, y, 0, 1);
			// The clip is the frame rect shrunk by 1 pixel on each side, so figures drawn at px
			// and py stay inside the frame border until ClearClip.
			g.SetClip(left + 1, y + 1, rw - 2, rh - 2);
			int px = 120;
			int py = y + rh - 9;
			if (mode_ == 0) {
				apdat_.DrawHorse(g, px, py, horse_, 0, apdat_.GetHorseFrame(0, frame_, 1));
				apdat_.DrawHuman(g, px - 16, py, 3, apdat_.GetBodyFrame(3, frame_), 0);
				apdat_.DrawHorse(g, px, py, horse_, 2, apdat_.GetHorseFrame(2, frame_, 1));
				// The clip is cleared before the speech window so the bubble can reach past the
				// scene frame.
				g.ClearClip();
				apdat_.DrawFukidashiWindow(g, px, py - 35, 75);
				int gy = py - 35 - 15;
				// The rate depends on value3_, the amount the player enters below, so the shown
				// percent changes as value3_ is adjusted.
				int[] ratio = horse_.GetAbilityAcquireRatio(abilityData_, value3_);
				g.SetColor(55, 100, 200);
				g.DrawString("成功率", 125, gy, 4);
				g.SetColor(30, 30, 30);
				if (ratio[2] == -1) {
					g.SetColor(255, 0, 0);
				} else {
					if (ratio[2] == 1) {
						g.SetColor(0, 0, 255);
					}
				}
				g.DrawString(ratio[0] + "%", 155, gy, 4);
				//メダル
				y = drawn[WNDRET_BOX_BOTTOM] - 18 - 20;
				g.SetColor(247, 221, 177);
				g.DrawRect2(90, y - 6, 60, 23);
				apdat_.resCom_.DrawSeb(g, 94, y - 4, 45, 0);
				// Draws value3_ through DrawInputValue with inputMode_ and a width of 3.
				DrawInputValue(g, 145, y, value3_, inputMode_, true, 3);
				int buttonX = 77;
				int buttonX2 = 160;
				// The two step buttons share touch id 23 and sprite 5 (frames 3 and 1) but have
				// different values, 16 and 18. Their margins are mirrored so each one's hit area
				// reaches out sideways.
				GameView.AddTouch(g, 23, buttonX, y + 5, apdat_.resCom_.seb[5], 3, 16, TouchOption.Create().Margin(30, 15, 25, 25));
				GameView.AddTouch(g, 23, buttonX2, y + 5, apdat_.resCom_.seb[5], 1, 18, TouchOption.Create().Margin(15, 30, 25, 25));
				y += 20;
				g.SetColor(55, 100, 200);
				g.DrawString("消費メダル", 120, y, 2);
				//確定
				y = GetBoxFooterY(drawn[WNDRET_BOX_BOTTOM]);
				g.SetColor(30, 30, 30);
				// DrawCommand returns the button rectangle as [x, y, w, h], which becomes the
				// touch area for id 2.
				int[] buttonArea = DrawCommand(g, "習得に挑戦する", 120, y, 2, true, 10, true);
				GameView.AddTouch(g, 2, buttonArea[0], buttonArea[1], buttonArea[2], buttonArea[3]);
			} else {
				// list5_ is used as walk state, written as the animation plays: [0] horizontal
				// offset from px, [1] current speed, [2] facing (0 or 1) and [3] turn counter (0
				// means not turning).
				int posIndex = 0;
				int speedIndex = 1;
				int dirIndex = 2;
				int turnIndex = 3;
				int[] wp = list5_;
				// Phase lengths in frames: approach 0-19, settle 20-29, training run 30-149,
				// result 150 and later. counter is frame_ minus the phases already passed, so the
				// branch whose range holds counter is the only one that draws.
				int frame1 = 20;
				int frame2 = 10;
				int frame3 = 120;
				int frame4 = 40;
				int counter = frame_;
				if (0 <= counter && counter < frame1) {
					apdat_.DrawHorse(g, px, py, horse_, 0, apdat_.GetHorseFrame(0, frame_, 1));
					// The person slides right by one pixel per frame for the first 16 frames, then
					// stops at px. After 16 frames the walking pose is replaced by a standing
					// pose.
					int hx = px - 16 + AppData.ClampMax(counter, 16);
					if (counter < 16) {
						apdat_.DrawHuman(g, hx, py, 10, apdat_.GetBodyFrame(10, counter + 4), 0);
					} else {
						apdat_.DrawHuman(g, hx, py, 6, apdat_.GetBodyFrame(6, 0), 0);
					}
					apdat_.DrawHorse(g, px, py, horse_, 2, apdat_.GetHorseFrame(2, counter, 1));
				}
				counter -= frame1;
				if (0 <= counter && counter < frame2) {
					int direction = 0;
					// The direction value passed to the horse is 0 on the first settle frame and
					// -1 on frames 1 and 2. On later frames it stays at its starting 0.
					if (counter < 1) {
						direction = 0;
					} else {
						if (counter < 3) {
							direction = -1;
						}
					}
					apdat_.DrawHorse(g, px, py, horse_, 0, apdat_.GetHorseFrame(0, frame_, 1));
					apdat_.DrawHorse(g, px, py, horse_, 2, apdat_.GetHorseFrame(2, counter, 1), 0, direction);
				}
				counter -= frame2;
				if (0 <= counter && counter < frame3) {
					int frame = counter;
					int frameHuman = 3;
					// During the run, layer 3 is used for its first 12 and last 20 frames (counter
					// 0-11 and 100-119). Between them layer 4 is used with the frame index shifted
					// back by 8.
					if (12 <= counter && counter < frame3 - 20) {
						frameHuman = 4;
						frame -= 8;
					}
					// The target speed is 3 while layer 4 is used and 1 otherwise, and it drops to
					// 1 while turning. wp[1] moves 1 step toward the target on each draw, so
					// speeding up from 1 to 3 takes two frames.
					int spd = 1;
					if (frameHuman == 4) {
						spd = 3;
					}
					if (wp[turnIndex] != 0) {
						spd = 1;
					}
					if (wp[speedIndex] < spd) {
						wp[speedIndex]++;
					} else {
						if (wp[speedIndex] > spd) {
							wp[speedIndex]--;
						}
					}
					// After a turn starts, the counter climbs each frame. When it passes 5 it goes
					// back to 0 and the facing flips, so a turn lasts 5 frames at speed 1.
					if (wp[turnIndex] > 0) {
						wp[turnIndex]++;
						if (wp[turnIndex] > 5) {
							wp[turnIndex] = 0;
							wp[dirIndex] = (wp[dirIndex] + 1) % 2;
						}
					}
					// A turn starts only when the offset crosses a bound while moving: going
					// right, crossing 55 (for example 53 + 3 = 56); going left, crossing -60. sx
					// holds the offset before the move so a crossing can be detected just once.
					int sx = wp[posIndex];
					if (wp[dirIndex] == 0) {
						wp[posIndex] += wp[speedIndex];
						if (wp[turnIndex] == 0 && sx < 55 && 55 <= wp[posIndex]) {
							wp[turnIndex] = 1;
						}
					} else {
						wp[posIndex] -= wp[speedIndex];
						if (wp[turnIndex] == 0 && wp[posIndex] <= -60 && -60 < sx) {
							wp[turnIndex] = 1;
						}
					}
					// The horse direction index is 1 when facing right and 5 when facing left, and
					// 3 or 7 while turning. A right-facing turn also raises the sprite by 4
					// pixels.
					int hAdd = 0;
					int dir = 1;
					if (wp[dirIndex] == 0) {
						dir = 1;
						if (wp[turnIndex] >= 1) {
							dir = 3;
							hAdd -= 4;
						}
					} else {
						if (wp[dirIndex] == 1) {
							dir = 5;
							if (wp[turnIndex] >= 1) {
								dir = 7;
							}
						}
					}
					apdat_.DrawHorse(g, px + wp[posIndex], py + hAdd, horse_, 0, apdat_.GetHorseFrame(0, frame, dir));
					apdat_.DrawHorse(g, px + wp[posIndex], py + hAdd, horse_, frameHuman, apdat_.GetHorseFrame(frameHuman, frame, dir), 0);
				}
				counter -= frame3;
				if (0 <= counter) {
					// After the run there are 40 frames of idle pose, then the result pose.
					// value1_ 0 and value1_ 1 use different layers and bubbles, and the bubble
					// appears 10 frames later.
					int frame = counter - 40;
					if (frame >= 0) {
						if (value1_ == 0) {
							apdat_.DrawHorse(g, px + wp[posIndex], py, horse_, 0, apdat_.GetHorseFrame(0, 3, 1));
							apdat_.DrawHuman(g, px + wp[posIndex] + 15, py, 0x6, apdat_.GetBodyFrame(6, 0), 0);
							if (frame >= 10) {
								apdat_.DrawFukidashi(g, px + wp[posIndex] + 15, py - 32, 6, 20);
							}
							apdat_.DrawHorse(g, px + wp[posIndex], py, horse_, 6, apdat_.GetHorseFrame(6, 3, 1), 0);
						} else {
							if (value1_ == 1) {
								apdat_.DrawHorse(g, px + wp[posIndex], py, horse_, 0, apdat_.GetHorseFrame(0, frame, 1));
								apdat_.DrawHorse(g, px + wp[posIndex], py, horse_, 9, apdat_.GetHorseFrame(9, frame, 1), 0);
								if (frame >= 10) {
									apdat_.DrawFukidashi(g, px + wp[posIndex] + 4, py - 38, 0, 20);
								}
							}
						}
					} else {
						apdat_.DrawHorse(g, px + wp[posIndex], py, horse_, 0, apdat_.GetHorseFrame(0, counter, 1));
						apdat_.DrawHorse(g, px + wp[posIndex], py, horse_, 2, apdat_.GetHorseFrame(2, counter, 1), 0);
					}
				}
				// Bubbles shift 4 pixels toward the facing direction and follow the walk offset.
				int fx = 4;
				if (wp[dirIndex] == 1) {
					fx = -4;
				}
				// Four bubbles at fixed frame_ windows, each 21 frames long: 22-42, 70-90, 130-150
				// and 180-200.
				if (frame1 + 2 <= frame_ && frame_ <= frame1 + 2 + 20) {
					apdat_.DrawFukidashi(g, px + wp[posIndex] + fx, py - 38, 3, 20);
				}
				if (frame1 + frame2 + 40 <= frame_ && frame_ <= frame1 + frame2 + 40 + 20) {
					apdat_.DrawFukidashi(g, px + wp[posIndex] + fx, py - 38, 2, 20);
				}
				if (frame1 + frame2 + 100 <= frame_ && frame_ <= frame1 + frame2 + 100 + 20) {
					apdat_.DrawFukidashi(g, px + wp[posIndex] + fx, py - 38, 4, 20);
				}
				if (frame1 + frame2 + frame3 + 30 <= frame_ && frame_ <= frame1 + frame2 + frame3 + 30 + 20) {
					apdat_.DrawFukidashi(g, px + wp[posIndex] + fx, py - 38, 5, 20);
				}
				g.ClearClip();
				y = drawn[WNDRET_BOX_BOTTOM] - 18 - 18;
				// Until the run ends (frame_ < 150) a progress bar is shown. Afterwards the result
				// text appears in two steps, 20 and 40 frames later.
				if (frame_ < frame1 + frame2 + frame3) {
					g.SetColor(30, 30, 30);
					g.DrawString(LT("<0>を指導中", abilityData_.name_), 120, y, 2);
					y += 18;
					int px2 = 120;
					int prog = 0;
					if (frame1 + frame2 <= frame_) {
						// Progress counts from the start of the run over 100 frames, scaled to
						// 1000. Example: frame_ 80 gives (80 - 30) * 1000 / 100 = 500, half of the
						// bar.
						prog = (frame_ - (frame1 + frame2)) * 1000 / (frame3 - 20);
					}
					apdat_.resFarm_.DrawSeb(g, px2 - 40, y, 6, 12);
					apdat_.DrawSeb(g, px2 - 40, y, apdat_.resFarm_.seb[6], apdat_.resFarm_.img, 13, prog, 1000);
				} else {
					counter = frame_ - (frame1 + frame2 + frame3);
					if (counter >= 20) {
						g.SetColor(30, 30, 30);
						g.DrawString(LT("<0>を…", abilityData_.name_), 120, y, 2);
					}
					if (counter >= 40) {
						y += 17;
						if (value1_ == 0) {
							g.SetColor(255, 0, 0);
							g.DrawString("習得出来ませんでした…", 120, y, 2);
						} else {
							if (value1_ == 1) {
								g.SetColor(0, 0, 255);
								g.DrawString("習得出来ました!!", 120, y, 2);
							}
						}
						// Once the result text is shown (frame_ >= 190), value2_ is set to 1 and
						// switch1_ to true. The blinking marker below depends on switch1_.
						value2_ = 1;
						switch1_ = true;
					}
				}
				if (switch1_) {
					// The marker frame cycles through sprite 4 using loopCounter_ modulo its frame
					// count.
					apdat_.resCom_.DrawSeb(g, drawn[WNDRET_BOX_RIGHT] - 10, drawn[WNDRET_BOX_BOTTOM] - 8, 4, loopCounter_ % apdat_.resCom_.seb[4].GetMaxFrame());
				}
				GameView.AddTouch(2);
			}
			return;
		}
		if (type_ == TYPE_REINFORCE_ABILITY) {
			// Two pages: page 0 shows level and point cost, page 1 shows difficulty rank and
			// level.
			int[] drawn = DrawWindow(g, 218, 186, "技能の強化", 8, 24, 21, WNDFLAG_BOX, page_, 2);
			int left = drawn[WNDRET_BOX_LEFT] + 10;
			int y = GetBoxHeaderY(drawn[WNDRET_BOX_TOP]);
			//表示
			DrawScroll(g, drawn, list1_.Length, 4, 0, 131072);
			y = GetBoxHeaderY(drawn[WNDRET_BOX_TOP]);
			g.SetColor(55, 100, 200);
			g.DrawString("全", drawn[WNDRET_BOX_LEFT] + 10, y);
			g.DrawString(LT("<0>種", list1_.Length), drawn[WNDRET_BOX_LEFT] + 10 + 4 + 38, y, 4);
			if (page_ == 0) {
				apdat_.resCom_.DrawSebAnchor(g, drawn[WNDRET_BOX_RIGHT] - 32, y, 17, 0, 2);
				apdat_.resCom_.DrawSebAnchor(g, drawn[WNDRET_BOX_RIGHT] - 10, y - 4, 45, 0, 4);
			} else {
				g.DrawString("習得難度", drawn[WNDRET_BOX_RIGHT] - 32, y, 2);
				apdat_.resCom_.DrawSebAnchor(g, drawn[WNDRET_BOX_RIGHT] - 10, y, 17, 0, 2);
			}
			//リスト
			int spX = 0;
			int spY = 0;
			y = drawn[WNDRET_BOX_TOP] + 10;
			for (int i = scrollValue_; i < scrollValue_ + 4; i++) {
				if (i >= list1_.Length) {
					break;
				}
				data.AbilityData ability = apdat_.abilityData_[list1_[i]];
				//アイコン
				apdat_.DrawAbilityIcon(g, left, y - 1, ability, ability.level_, false);
				int color = Graphics.GetColorOfRGB(30, 30, 30);
				if (select_ == i) {
					g.SetColor(main.AppData.COLOR_SELECT_BG);
					// This highlight's right corner is one pixel further right than in the other
					// ability lists.
					g.FillRectPoint(left + 20 - 1, y - 1, drawn[WNDRET_BOX_RIGHT] - 10 + 1, y + 12 + 1);
					spX = drawn[WNDRET_BOX_RIGHT] - 10;
					spY = y;
					color = main.AppData.COLOR_SELECT_TEXT;
				}
				int touchX = left + 20;
				GameView.AddTouch(g, 11, touchX - 1, y - 1, drawn[WNDRET_BOX_RIGHT] - 10 - touchX + 2, 14, 131072 | i, TouchOption.Create(16));
				g.SetColor(color);
				g.DrawString(LF("10,,+1"), ability.name_, left + 20, y);
				if (page_ == 0) {
					apdat_.DrawAbilityLevel(g, drawn[WNDRET_BOX_RIGHT] - 32, y, ability.id_, 2);
					//ポイント
					if (ability.level_ < ability.levelMax_) {
						int pt = ability.GetLevelupPoint();
						int sprt = 63;
						if (apdat_.save_.ints[17] >= pt) {
							sprt = 44;
						}
						apdat_.DrawNumImage(g, sprt, pt, drawn[WNDRET_BOX_RIGHT] - 10, y, 0, 4);
					}
				} else {
					int iqRank = data.HorseData.GetStatusRank(8, ability.iq_);
					apdat_.resCom_.DrawSebAnchor(g, drawn[WNDRET_BOX_RIGHT] - 32, y, 98, iqRank, 2);
					apdat_.DrawAbilityLevel(g, drawn[WNDRET_BOX_RIGHT] - 10, y, ability.id_, 4);
				}
				if (ability.new_) {
					apdat_.resCom_.DrawSeb(g, left - 6, y - 2, 16);
					// As in the selection list, every draw of a visible new ability adds 1 to
					// list2_ at its id.
					list2_[ability.id_]++;
				}
				y += 20;
			}
			if (apdat_.IsTopForm(this)) {
				apdat_.resCom_.seb[0].Draw(g, spX + 10, spY - 2 + 6, apdat_.resCom_.img, -1);
			}
			//詳細
			y = drawn[WNDRET_BOX_BOTTOM] - 21 - 16;
			g.SetColor(main.AppData.COLOR_RULED_LINE);
			g.DrawLine(drawn[WNDRET_BOX_LEFT] + 2, y, drawn[WNDRET_BOX_RIGHT] - 3, y, 1);
			y += 4;
			data.AbilityData selectAbility = apdat_.abilityData_[list1_[select_]];
			DrawAbilityInfo(g, drawn[WNDRET_BOX_LEFT] + 10, drawn[WNDRET_BOX_RIGHT] - 10, y, selectAbility, selectAbility.level_);
			y = GetBoxFooterY(drawn[WNDRET_BOX_BOTTOM]);
			g.SetColor(55, 100, 200);
			g.DrawString("タッチで技能をレベルアップします", 120, y, 2);
			return;
		}
		if (type_ == TYPE_LABORATORY) {
			// Laboratory list of research items: list1_ holds ids into apdat_.itemData_, with 5
			// rows of 18 pixels.
			int[] drawn = DrawWindow(g, 218, 186, "研究室", 8, 24, 21, WNDFLAG_BOX);
			int left = drawn[WNDRET_BOX_LEFT] + 10;
			int y = GetBoxHeaderY(drawn[WNDRET_BOX_TOP]);
			//表示
			DrawScroll(g, drawn, list1_.Length, 5, 0, 131072);
			y = GetBoxHeaderY(drawn[WNDRET_BOX_TOP]);
			g.SetColor(55, 100, 200);
			g.DrawString("全", drawn[WNDRET_BOX_LEFT] + 10, y);
			g.DrawString(LT("<0>種", list1_.Length), drawn[WNDRET_BOX_LEFT] + 10 + 4 + 38, y, 4);
			apdat_.resCom_.DrawSebAnchor(g, drawn[WNDRET_BOX_RIGHT] - 10, y - 4, 45, 0, 4);
			//リスト
			y = drawn[WNDRET_BOX_TOP] + 10;
			for (int i = scrollValue_; i < scrollValue_ + 5; i++) {
				if (i >= list1_.Length) {
					break;
				}
				data.ItemData item = apdat_.itemData_[list1_[i]];
				if (select_ == i) {
					g.SetColor(main.AppData.COLOR_SELECT_BG);
					// This branch uses FillRect with a width, not corner points, so the highlight
					// is written as a width from left + 19 to the right margin.
					g.FillRect(left + 20 - 1, y - 1, drawn[WNDRET_BOX_RIGHT] - 10 - (left + 20) + 1, 14);
				}
				int touchX = left + 20;
				GameView.AddTouch(g, 11, touchX - 1, y - 1, drawn[WNDRET_BOX_RIGHT] - 10 - touchX + 2, 14, 131072 | i, TouchOption.Create(16));
				apdat_.resCom_.DrawSeb(g, left, y - 2, 8, item.GetIcon());
				g.SetColor(30, 30, 30);
				g.DrawString(LF("10,,+1"), item.name_, left + 20, y);
				// Only category 5 items show researchNum_ as a count, drawn 40 pixels in from the
				// box's right edge.
				if (item.category_ == 5) {
					g.DrawString(LT("<0>枚", item.researchNum_), drawn[WNDRET_BOX_RIGHT] - 20 - 20, y, 4);
				}
				if (item.state_ == 2) {
					//研究中
					int prog = item.researchingTime_ * 100 / item.researchingTimeMax_;
					g.SetColor(30, 30, 30);
					g.DrawString(LF("10,,+1"), prog + "%", drawn[WNDRET_BOX_RIGHT] - 10, y, 4);
				} else {
					int sprt = 44;
					// Items not in research show their GetResearchData value, in sprite 63 when it
					// is more than save_.ints[17] and in sprite 44 otherwise.
					if (item.GetResearchData() > apdat_.save_.ints[17]) {
						sprt = 63;
					}
					apdat_.DrawNumImage(g, sprt, item.GetResearchData(), drawn[WNDRET_BOX_RIGHT] - 10, y, 0, 4);
				}
				if (item.new_) {
					apdat_.resCom_.DrawSeb(g, left - 6, y - 2, 16);
					list2_[item.id_]++;
				}
				if (select_ == i) {
					apdat_.resCom_.seb[1].Draw(g, left - 10, y + 6, apdat_.resCom_.img, -1);
				}
				y += 18;
			}
			//詳細
			y = drawn[WNDRET_BOX_BOTTOM] - 16 - 7;
			g.SetColor(Graphics.GetColorOfRGB(153, 153, 153));
			g.DrawLine(drawn[WNDRET_BOX_LEFT] + 2, y, drawn[WNDRET_BOX_RIGHT] - 3, y, 1);
			y += 5;
			data.ItemData si = null;
			// The item is looked up only when select_ < list1_.Length, so the explanation text is
			// skipped for an empty list.
			if (select_ < list1_.Length) {
				si = apdat_.itemData_[list1_[select_]];
			}
			if (si != null) {
				TextLayout.Draw(g, si.explain_, drawn[WNDRET_BOX_LEFT] + 5, y, drawn[WNDRET_BOX_RIGHT] - 5 - (drawn[WNDRET_BOX_LEFT] + 5), 12, Graphics.GetColorOfRGB(30, 30, 30), 4, 0);
			}
			y = GetBoxFooterY(drawn[WNDRET_BOX_BOTTOM]);
			// The number of free research slots is save_.ints[65] minus the count now in research.
			// When it reaches 0 the footer switches to its fixed message.
			int sv = apdat_.GetResearchNowCount();
			sv = apdat_.save_.ints[65] - sv;
			g.SetColor(Graphics.GetColorOfRGB(55, 100, 200));
			if (sv == 0) {
				g.DrawString("これ以上は同時に研究出来ません", 120, y, 2);
			} else {
				g.DrawString2(LT("", sv), 120, y, 2);
			}
			return;
		}
		if (type_ == TYPE_BUYHORSE_BLOOD) {
			int[] drawn = DrawWindow(g, 218, 186, "どの血統馬を探しますか", 8, 24, 21, WNDFLAG_BOX, tab_, tabs_.Length);
			int left = drawn[WNDRET_BOX_LEFT] + 10;
			int y = GetBoxHeaderY(drawn[WNDRET_BOX_TOP]);
			// tabs_[tab_] picks which horse list DrawHorseList shows. The footer explains the
			// bloodline of the horse at list1_[select_] in apdat_.horseData_.
			int horseListIndex = tabs_[tab_];
			DrawScroll(g, drawn, list1_.Length, 6, 0, 131072);
			y = GetBoxHeaderY(drawn[WNDRET_BOX_TOP]);
			DrawHorseList(g, drawn, horseListIndex, 6);
			y = GetBoxFooterY(drawn[WNDRET_BOX_BOTTOM]);
			data.HorseData horse = (data.HorseData) apdat_.horseData_.ElementAt(list1_[select_]);
			g.SetColor(55, 100, 200);
			g.DrawString2(apdat_.bloodData_[horse.blood_].explain_, 120, y, 2);
			return;
		}
		if (type_ == TYPE_TRIPLE_CROWN) {
			// One page for each entry in list1_. The page number picks the tripleCrownData_ record
			// used for both the body and the footer text.
			int[] drawn = DrawWindow(g, 218, 202, "三冠競走", 8, 30, 21, WNDFLAG_BOX, page_, list1_.Length);
			int left = drawn[WNDRET_BOX_LEFT] + 10;
			int y = GetBoxHeaderY(drawn[WNDRET_BOX_TOP]);
			DrawTripleCrownWindow(g, drawn, apdat_.tripleCrownData_[list1_[page_]]);
			y = GetBoxFooterY(drawn[WNDRET_BOX_BOTTOM]);
			g.SetColor(55, 100, 200);
			g.DrawString2(apdat_.tripleCrownData_[list1_[page_]].explain_, 120, y, 2);
			return;
		}
		if (type_ == TYPE_CUSTOMER_INFO) {
			int[] drawn = DrawWindow(g, 218, 186, "見学客の情報", 8, 24, 21, WNDFLAG_BOX, page_, list1_.Length);
			int left = drawn[WNDRET_BOX_LEFT] + 10;
			int y = GetBoxHeaderY(drawn[WNDRET_BOX_TOP]);
			// list1_[page_] indexes apdat_.characters_. select_ 0-3 picks one of four rows
			// (expectation, fame, featured races, rating), and each row registers touch 131072 |
			// row with the same option.
			data.Character character = apdat_.characters_[list1_[page_]];
			y = GetBoxHeaderY(drawn[WNDRET_BOX_TOP]);
			int touchX = drawn[WNDRET_BOX_LEFT] + 10;
			int touchY = y + 10;
			//名前
			g.SetColor(30, 30, 30);
			g.DrawString(character.name_, 120, y, 2);
			y = drawn[WNDRET_BOX_TOP] + 10;
			int px = 102;
			g.SetColor(55, 100, 200);
			g.DrawString("期待感", px, y);
			g.SetColor(30, 30, 30);
			int expectRank = character.GetExpectRank();
			int loopMax = 5;
			// Five star slots, right-aligned, 13 pixels apart. The first expectRank slots use
			// frame 1. Example: rank 3 fills the three leftmost stars.
			for (int i = 0; i < loopMax; i++) {
				touchX = drawn[WNDRET_BOX_RIGHT] - 10 - 13 - (loopMax - i - 1) * 13;
				int side = 0;
				if (i < expectRank) {
					side = 1;
				}
				apdat_.resCom_.DrawSeb(g, touchX, y - 1, 39, side);
			}
			int aimX = px + 36 + 6;
			GameView.AddTouch(g, 10, aimX, y - 1, drawn[WNDRET_BOX_RIGHT] - 10 - aimX + 1, 14, 131072, TouchOption.Create(256));
			if (select_ == 0 && apdat_.IsTopForm(this)) {
				apdat_.resCom_.seb[0].Draw(g, drawn[WNDRET_BOX_RIGHT], y + 6, apdat_.resCom_.img, -1);
			}
			y += 18;
			g.SetColor(55, 100, 200);
			g.DrawString("知名度", px, y);
			g.SetColor(30, 30, 30);
			// Fame is shown as an integer percent of GetNotabilityMax. Example: 30 of 120 gives
			// 25%.
			g.DrawString((character.notability_ * 100 / character.GetNotabilityMax()) + "%", drawn[WNDRET_BOX_RIGHT] - 10, y, 4);
			aimX = px + 36 + 6;
			GameView.AddTouch(g, 10, aimX, y - 1, drawn[WNDRET_BOX_RIGHT] - 10 - aimX + 1, 14, 131072 | 1, TouchOption.Create(256));
			if (select_ == 1 && apdat_.IsTopForm(this)) {
				apdat_.resCom_.seb[0].Draw(g, drawn[WNDRET_BOX_RIGHT], y + 6, apdat_.resCom_.img, -1);
			}
			y += 22;
			Vector all = new Vector();
			int entryIndex;
			// Collects [entry index, value] pairs for entries with state_ 1 whose characters_[0]
			// lists this character. The inner loop stops at the first match, so each entry is
			// added at most once.
			for (entryIndex = 0; entryIndex < apdat_.entryData_.Length; entryIndex++) {
				data.EntryData entry = apdat_.entryData_[entryIndex];
				if (entry.state_ != 1) {
					continue;
				}
				int[][] entryCharacters = entry.characters_[0];
				int j;
				for (j = 0; j < entryCharacters.Length; j++) {
					if (entryCharacters[j][0] != character.id_) {
						continue;
					}
					int notability = entryCharacters[j][1];
					if (entry.state_ != 2) {
						notability *= 100;
					}
					all.AddElement(new int[] { entryIndex, notability });
					break;
				}
			}
			//sort
			int pass;
			int k;
			// Bubble sort in descending order of the stored value. Each pass moves the next
			// largest value forward with Util.ArrayChange. Example: values 2, 7, 5 end up as 7, 5,
			// 2.
			for (pass = 0; pass < all.Size() - 1; pass++) {
				for (k = all.Size() - 1; k > pass; k--) {
					int[] first = (int[])all.ElementAt(k - 1);
					int[] second = (int[])all.ElementAt(k);
					if (first[1] < second[1]) {
						main.Util.ArrayChange(all, k - 1, k);
					}
				}
			}
			g.SetColor(55, 100, 200);
			g.DrawString("注目レース", px, y, 17);
			if (select_ == 2 && apdat_.IsTopForm(this)) {
				apdat_.resCom_.seb[0].Draw(g, drawn[WNDRET_BOX_RIGHT], y + 6, apdat_.resCom_.img, -1);
			}
			y += 18;
			GameView.AddTouch(g, 10, px - 1, y - 1, drawn[WNDRET_BOX_RIGHT] - 10 - px + 2, 32, 131072 | 2, TouchOption.Create(256));
			//表示
			int rank;
			// Shows at most the top two entries. There is no line when nothing matched, and the
			// touch area keeps its 32-pixel height either way.
			for (rank = 0; rank < 2 && rank < all.Size(); rank++) {
				data.EntryData featured = apdat_.entryData_[((int[]) all.ElementAt(rank))[0]];
				g.SetColor(30, 30, 30);
				g.DrawString(featured.name_, px + 12, y);
				y += 18;
			}
			y = drawn[WNDRET_BOX_BOTTOM] - 20;
			g.SetColor(55, 100, 200);
			g.DrawString("評価", drawn[WNDRET_BOX_LEFT] + 10, y, 17);
			touchX = drawn[WNDRET_BOX_LEFT] + 10 + 26;
			touchY = y + 1;
			g.SetColor(0, 0, 0);
			// A white number plate with a black 1-pixel border, centred on touchX and 36x14 pixels
			// in size.
			g.FillRect(touchX - 18, touchY - 2, 36, 14);
			g.SetColor(255, 255, 255);
			g.FillRect(touchX - 18 + 1, touchY - 2 + 1, 34, 12);
			apdat_.DrawNumImage(g, 24, character.estimate_, touchX, touchY, 0, 2);
			apdat_.DrawEstimGauge(g, px, touchY, drawn[WNDRET_BOX_RIGHT] - 10 - px, character.estimate_, character.estimateMax_);
			GameView.AddTouch(g, 10, px - 1, y - 1, drawn[WNDRET_BOX_RIGHT] - 10 - px + 2, 14, 131072 | 3, TouchOption.Create(256));
			if (select_ == 3 && apdat_.IsTopForm(this)) {
				apdat_.resCom_.seb[0].Draw(g, drawn[WNDRET_BOX_RIGHT], y + 6, apdat_.resCom_.img, -1);
			}
			// The character figure stands halfway between the box's left edge and the label column
			// at px, and is animated by loopCounter_.
			int hanimeX = drawn[WNDRET_BOX_LEFT] + (px - drawn[WNDRET_BOX_LEFT]) / 2;
			int hanimeY = drawn[WNDRET_BOX_BOTTOM] - 35;
			apdat_.DrawHuman(g, hanimeX, hanimeY, 0xb, apdat_.GetBodyFrame(11, loopCounter_), character.id_);
			//下部
			y = GetBoxFooterY(drawn[WNDRET_BOX_BOTTOM]);
			g.SetColor(55, 100, 200);
			// The footer hint follows select_ and shows nothing for values outside 0-3.
			if (select_ == 0) {
				g.DrawString("星が多いほど評価がｼﾋﾞｱになります", 120, y, 2);
			} else {
				if (select_ == 1) {
					g.DrawString("高いほど牧場に来やすくなります", 120, y, 2);
				} else {
					if (select_ == 2) {
						g.DrawString("注目ﾚｰｽで活躍すると知名度ｱｯﾌﾟ", 120, y, 2);
					} else {
						if (select_ == 3) {
							g.DrawString("評価が貯まるとﾌﾟﾚｾﾞﾝﾄを貰えます", 120, y, 2);
						}
					}
				}
			}
			return;
		}
		if (type_ == TYPE_CUSTOMER_LIST) {
			int[] drawn = DrawWindow(g, 218, 186, "見学客の一覧", 8, 24, 21, WNDFLAG_BOX);
			int left = drawn[WNDRET_BOX_LEFT] + 10;
			int y = GetBoxHeaderY(drawn[WNDRET_BOX_TOP]);
			// 7 rows of 16 pixels, one per id in list1_, each with fame percent and an estimate
			// gauge.
			DrawScroll(g, drawn, list1_.Length, 7, 0, 131072);
			y = GetBoxHeaderY(drawn[WNDRET_BOX_TOP]);
			g.SetColor(55, 100, 200);
			g.DrawString("名前", drawn[WNDRET_BOX_LEFT] + 20, y);
			g.DrawString("知名度", drawn[WNDRET_BOX_RIGHT] - 32, y, 4);
			g.DrawString("評価", drawn[WNDRET_BOX_RIGHT] - 10 - 20, y, 2);
			y = drawn[WNDRET_BOX_TOP] + 9;
			for (int i = scrollValue_; i < scrollValue_ + 7; i++) {
				if (i >= list1_.Length) {
					break;
				}
				data.Character character = apdat_.characters_[list1_[i]];
				if (select_ == i) {
					g.SetColor(main.AppData.COLOR_SELECT_BG);
					int lastLeft = drawn[WNDRET_BOX_RIGHT] - 10 + 1;
					g.FillRectPoint(left + 20 - 1, y - 1, lastLeft, y + 12 + 1);
				}
				int touchX = left + 20;
				GameView.AddTouch(g, 11, touchX - 1, y - 1, drawn[WNDRET_BOX_RIGHT] - 10 - touchX + 2, 14, 131072 | i);
				// The clip starts 3 pixels above the row text and stops the small figure, drawn at
				// y + 13, from spilling onto the row above.
				g.SetClip(0, y + 13 - 16, 240, 240);
				apdat_.DrawHuman(g, left + 7, y + 13, 0, 0, character.id_, 0, -1, -1);
				g.ClearClip();
				int color = select_ != i ? main.AppData.COLOR_FONT_BLACK : main.AppData.COLOR_SELECT_TEXT;
				g.SetColor(color);
				g.SetColor(select_ != i ? main.AppData.COLOR_FONT_BLACK : main.AppData.COLOR_SELECT_TEXT);
				g.DrawString(LF("10,,+1"), character.name_, left + 20, y);
				// Fame as an integer percent of GetNotabilityMax, right-aligned 40 pixels in from
				// the box's right edge.
				g.DrawString(LF("10,,+1"), (character.notability_ * 100 / character.GetNotabilityMax()), drawn[WNDRET_BOX_RIGHT] - 40, y, 4);
				apdat_.DrawEstimGauge(g, drawn[WNDRET_BOX_RIGHT] - 10 - 17, y, 17, character.estimate_, character.estimateMax_);
				if (apdat_.IsTopForm(this)) {
					if (select_ == i) {
						if (list1_.Length > 0 && list1_[select_] > -10) {
							apdat_.resCom_.seb[1].Draw(g, left - 12, y + 6, apdat_.resCom_.img, -1);
						}
					}
				}
				y += 16;
			}
			y = GetBoxFooterY(drawn[WNDRET_BOX_BOTTOM]);
			g.SetColor(55, 100, 200);
			// An empty list shows its own hint and returns. Otherwise the touch hint is shown.
			if (list1_.Length == 0) {
				g.DrawString("まだ牧場の見学者はいません", 120, y, 2);
				return;
			} else {
				g.DrawString("タッチで詳細を確認します", 120, y, 2);
			}
			return;
		}
		if (type_ == TYPE_ENTRY_LIST) {
			int[] drawn = DrawWindow(g, 218, 186, "レースの一覧", 8, 24, 21, WNDFLAG_BOX, page_, tabs_.Length);
			int left = drawn[WNDRET_BOX_LEFT] + 10;
			int y = GetBoxHeaderY(drawn[WNDRET_BOX_TOP]);
			// tabs_[page_] picks an index into qlist1_, and that list holds entryData_ indexes.
			// Index 0 is the all-grades tab (gindex -1), and the others show grade sprite frame
			// gindex - 1 less one step.
			int tabIndex = tabs_[page_];
			int[] list1x = qlist1_[tabIndex];
			DrawScroll(g, drawn, list1x.Length, 6, 0, 131072);
			y = GetBoxHeaderY(drawn[WNDRET_BOX_TOP]);
			int gindex = tabIndex - 1;
			g.SetColor(55, 100, 200);
			if (gindex == -1) {
				g.DrawString("全て", drawn[WNDRET_BOX_LEFT] + 10, y);
				g.DrawString("クラス", drawn[WNDRET_BOX_RIGHT] - 40, y, 2);
			} else {
				apdat_.resCom_.DrawSebAnchor(g, drawn[WNDRET_BOX_LEFT] + 10, y + 13, 94, gindex, 85);
			}
			g.DrawString("賞金", drawn[WNDRET_BOX_RIGHT] - 10, y, 4);
			y = drawn[WNDRET_BOX_TOP] + 9;
			for (int i = scrollValue_; i < scrollValue_ + 6; i++) {
				if (i >= list1x.Length) {
					break;
				}
				data.EntryData entry = apdat_.entryData_[list1x[i]];
				if (select_ == i) {
					g.SetColor(main.AppData.COLOR_SELECT_BG);
					int lastLeft = drawn[WNDRET_BOX_RIGHT] - 10 + 1;
					g.FillRectPoint(left - 1, y - 1, lastLeft, y + 12 + 1);
				}
				int touchX = left;
				GameView.AddTouch(g, 11, touchX - 1, y - 1, drawn[WNDRET_BOX_RIGHT] - 10 - touchX + 2, 14, 131072 | i, TouchOption.Create(16));
				int color = select_ != i ? main.AppData.COLOR_FONT_BLACK : main.AppData.COLOR_SELECT_TEXT;
				// Here list1_ is indexed by entry id, not by row. A 0 there greys the row out.
				if (list1_[entry.id_] == 0) {
					color = Graphics.GetColorOfRGB(128, 128, 128);
				}
				g.SetColor(color);
				if (entry.highRank_ == 0) {
					apdat_.resCom_.DrawSeb(g, left + 2, y + 11, 40, 0);
				}
				g.DrawString(LF("10,,+1"), entry.name_, left + 10, y);
				// Entries with tripleCrown_ -1 show a grade sprite for grade_. Any other value
				// shows the farm resource's sprite 2.
				if (entry.tripleCrown_ == -1) {
					apdat_.resCom_.DrawSebAnchor(g, drawn[WNDRET_BOX_RIGHT] - 40, y + 12, 94, entry.grade_, 66);
				} else {
					apdat_.resFarm_.DrawSebAnchor(g, drawn[WNDRET_BOX_RIGHT] - 40, y + 12, 2, 66);
				}
				g.DrawString(LF("10,,+1"), YEN(entry.prize_, "万"), drawn[WNDRET_BOX_RIGHT] - 10, y, 4);
				if (entry.new_) {
					int offset = 0;
					if (apdat_.isKC()) {
						offset = 16;
					}
					apdat_.resCom_.DrawSeb(g, left - 6 - offset, y - 2, 16);
				}
				if (apdat_.IsTopForm(this)) {
					if (select_ == i) {
						apdat_.resCom_.seb[1].Draw(g, left - 12, y + 6, apdat_.resCom_.img, -1);
					}
				}
				// Every visible row adds 1 to list2_ at its entry id on each draw, whether the
				// entry is new or not.
				list2_[entry.id_]++;
				y += 19;
			}
			y = GetBoxFooterY(drawn[WNDRET_BOX_BOTTOM]);
			if (select_ < list1x.Length) {
				data.EntryData entry = apdat_.entryData_[list1x[select_]];
				// The footer shows a first-entry line for entries with entryCount_ 0. Otherwise it
				// lays out the entry's characters (characters_[0]) across the footer width.
				if (entry.entryCount_ == 0) {
					g.SetColor(55, 100, 200);
					g.DrawString("初挑戦のレースです", 120, y, 2);
				} else {
					g.SetColor(55, 100, 200);
					g.DrawString("知名度", drawn[WNDRET_BOX_LEFT], y + 3);
					int woff = 0;
					// woff counts the characters that will be drawn: those without flag 16 or
					// still below maximum fame. It goes through ClampMin with 2 as the number of
					// divisions. spot only moves on for drawn characters, so both loops must use
					// the same test.
					for (int i = 0; i < entry.characters_[0].Length; i++) {
						data.Character character = apdat_.characters_[entry.characters_[0][i][0]];
						if (!character.Check(16) || character.notability_ < character.GetNotabilityMax()) {
							woff++;
						}
					}
					int spot = 0;
					for (int j = 0; j < entry.characters_[0].Length; j++) {
						data.Character character = apdat_.characters_[entry.characters_[0][j][0]];
						int[] area = apdat_.GetEvenlyDivisionArea(drawn[WNDRET_BOX_LEFT] + 36 + 15, drawn[WNDRET_BOX_RIGHT], 10, spot, AppData.ClampMin(woff, 2));
						//見学者
						if (!character.Check(16) || character.notability_ < character.GetNotabilityMax()) {
							// A character with talk_ set is drawn as a resident using talk_.
							// Otherwise the figure is drawn by id. Each one gets a fame gauge that
							// ends at the right edge of its area.
							if (character.talk_ != -1) {
								apdat_.DrawResident(g, area[0] + 5, y + 15, 1, 0, character.talk_);
							} else {
								apdat_.DrawHuman(g, area[0] + 5, y + 15, 0, 0, character.id_, 0);
							}
							int bx = area[0] + 14;
							apdat_.DrawNotabilityGauge(g, bx, y + 4, area[1] - bx, character.notability_, character.GetNotabilityMax(), character.Check(16));
							spot++;
						}
					}
				}
			}
			return;
		}
		if (type_ == TYPE_REINFORCE_ABILITY_END) {
			DrawReinforceAbilityEnd(g);
			return;
		}
		//牧場情報
		if (type_ == TYPE_FARM_INFO) {
			// Page 1 uses a different side value for the window (21 instead of 8).
			int sideN = 8;
			if (page_ == 1) {
				sideN = 21;
			}
			int[] drawn = DrawWindow(g, 218, 186, "牧場情報", 8, 24, sideN, WNDFLAG_BOX, page_, 2);
			if (page_ == 0) {
				//base
				try {
					int y = GetBoxHeaderY(drawn[WNDRET_BOX_TOP]);
					g.SetColor(AppData.COLOR_FONT_BLACK);
					g.DrawString(apdat_.save_.strs[0], 120, y, 2);
					//farms
					int areaWidth = 223;
					int spotWidth = 36;
					int originX = g.GetOriginX();
					int originY = g.GetOriginY();
					g.SetOrigin(originX + drawn[WNDRET_LEFT] - 2, originY + drawn[WNDRET_TOP] - 4);
					g.SetClip(23, 37, 176, 49);
					resEvents_[eventIds_[page_]].seb[0].DrawFrame(g, areaWidth / 2 - 90, 7, resEvents_[eventIds_[page_]].img, 0, -1);
					int spot = spotWidth;
					int spotPlus = 40;
					// Up to 5 horses are centred around half of the 223-pixel area. Example: 3
					// horses give 111 - 18 * 2 = 75. More than 5 use a fixed shift of 40.
					if (ary1_.Size() <= 5) {
						spotPlus = areaWidth / 2 - spot / 2 * (ary1_.Size() - 1);
					}
					for (int i = 0; i < ary1_.Size(); i++) {
						// Each ary1_ entry is an object[] of horse, handler character (may be
						// null, which becomes id -1) and a location int[]; the location sets where
						// the horse is drawn.
						object[] set = (object[]) ary1_.ElementAt(i);
						data.HorseData horse = (data.HorseData)set[0];
						data.Character master = (data.Character)set[1];
						int[] loc = (int[])set[2];
						apdat_.DrawHorse(g, loc[0] + spotPlus, loc[1] + 88, horse, 2, 8, (master == null ? -1 : master.id_));
					}
					g.ClearClip();
					g.SetColor(0x55, 0, 0);
					g.DrawRect(23, 37, 176, 48);
					g.SetOrigin(originX, originY);
					int sc1 = Graphics.GetColorOfRGB(55, 100, 200);
					int sc2 = Graphics.GetColorOfRGB(128, 128, 128);
					// The stats rows start 52 pixels below the box top, 18 pixels apart.
					y = drawn[WNDRET_BOX_TOP] + 14 + 190 - 152;
					g.SetColor(sc1);
					g.DrawString(LF("10,,+1"), "維持費", drawn[WNDRET_BOX_LEFT] + 10, y);
					g.SetColor(AppData.COLOR_FONT_BLACK);
					int[] area = DrawCommand(LF("10,,+1"), g, LT("<0>/月", YEN(apdat_.GetUpkeep())), drawn[WNDRET_BOX_RIGHT] - 10, y, 4, true, true);
					// The upkeep amount is drawn as a command, and its rectangle is registered as
					// touch 3 with value 0.
					GameView.AddTouch(g, 3, area[0], area[1], area[2], area[3], 0);
					y += 18;
					g.SetColor(sc1);
					g.DrawString(LF("10,,+1"), "成績", drawn[WNDRET_BOX_LEFT] + 10, y);
					g.SetColor(AppData.COLOR_FONT_BLACK);
					g.DrawString(LF("10,,+1"), LT("<0>戦<1>勝", Format(apdat_.save_.ints[28], 3) + "\t" + Format(apdat_.save_.ints[29], 3)), 120, y, 4);
					g.DrawString(LF("10,,+1"), YEN(apdat_.save_.lngs[2]), drawn[WNDRET_BOX_RIGHT] - 10, y, 4);
					y += 18;
					int mes1 = 0;
					int mes2 = 0;
					// mes1 counts entries with highRank_ 0 and type_ 0. mes2 adds up winnerCount_
					// over all triple crown records. sys counts bloodlines with state_ 1.
					for (int i = 0; i < apdat_.entryData_.Length; i++) {
						data.EntryData entry = apdat_.entryData_[i];
						if (entry.highRank_ == 0) {
							if (entry.type_ == 0) {
								mes1++;
							}
						}
					}
					for (int i = 0; i < apdat_.tripleCrownData_.Length; i++) {
						mes2 += apdat_.tripleCrownData_[i].winnerCount_;
					}
					int sys = 0;
					for (int i = 0; i < apdat_.bloodData_.Length; i++) {
						data.BloodData blood = apdat_.bloodData_[i];
						if (blood.state_ == 1) {
							sys++;
						}
					}
					g.SetColor(sc1);
					g.DrawString(LF("10,,+1"), "優勝競走", drawn[WNDRET_BOX_LEFT] + 10, y);
					g.SetColor(30, 30, 30);
					g.DrawString(LF("10,,+1"), LT("<0><1>", mes1 + "\t種"), 120, y, 4);
					g.SetColor(sc1);
					g.DrawString(LF("10,,+1"), "血統", 120 + 20, y);
					g.SetColor(30, 30, 30);
					g.DrawString(LF("10,,+1"), LT("<0><1>", sys + "\t種"), drawn[WNDRET_BOX_RIGHT] - 10, y, 4);
					y += 18;
					g.SetColor(sc1);
					g.DrawString(LF("10,,+1"), "三冠達成", drawn[WNDRET_BOX_LEFT] + 10, y);
					g.SetColor(30, 30, 30);
					g.DrawString(LF("10,,+1"), LT("<0><1>", mes2 + "\t回"), 120, y, 4);
					g.SetColor(sc1);
					g.DrawString(LF("10,,+1"), "来客", 120 + 20, y);
					g.SetColor(30, 30, 30);
					g.DrawString(LF("10,,+1"), LT("<0>人", apdat_.save_.ints[76]), drawn[WNDRET_BOX_RIGHT] - 10, y, 4);
				} finally {
					g.SetOrigin(0, 0);
				}
				return;
			} else {
				if (page_ == 1) {
					string[] titles = new string[] { "月間収支", "年間収支" };
					int left = drawn[WNDRET_BOX_LEFT] + 10;
					int top = GetBoxHeaderY(drawn[WNDRET_BOX_TOP]);
					// Two scroll positions with one visible row: scrollValue_ 0 or 1 picks the
					// title and the matching recordReports_ table.
					DrawScroll(g, drawn, 2, 1, 0, 131072);
					g.SetColor(Graphics.GetColorOfRGB(55, 100, 200));
					g.DrawString(titles[scrollValue_], left, top, 17);
					g.DrawString("収入", left + 78, top, 17);
					g.DrawString("支出", left + 156, top, 17);
					left = drawn[WNDRET_BOX_LEFT] - 5;
					top = drawn[WNDRET_BOX_TOP];
					long sum1 = 0;
					long sum2 = 0;
					long[][] recordReports = apdat_.recordReports_[scrollValue_];
					// Seven report rows. recordReports[0] holds income and [1] holds expense. Bit
					// 1 of REPORTFLAGS[i] shows the income cell and bit 2 shows the expense cell.
					for (int i = 0; i <= 6; i++) {
						int rowY = top + 9 + (i * 16);
						string text = main.AppData.REPORTTEXT[i];
						long income = recordReports[0][i];
						long expense = recordReports[1][i];
						// Totals include every row, even rows whose cell is hidden. Example:
						// hidden income 100 plus shown 250 gives a total of 350.
						sum1 += income;
						sum2 += expense;
						g.SetColor(Graphics.GetColorOfRGB(55, 100, 200));
						g.DrawString(LF("10,,+1"), text, left + 30, rowY, 4);
						if (BitUtil.Check(main.AppData.REPORTFLAGS[i], 1)) {
							g.SetColor(Graphics.GetColorOfRGB(30, 30, 230));
							g.DrawString(LF("10,,+1"), YEN("\\", income), left + 30 + 89, rowY, 4);
						}
						if (BitUtil.Check(main.AppData.REPORTFLAGS[i], 2)) {
							g.SetColor(Graphics.GetColorOfRGB(230, 30, 30));
							g.DrawString(LF("10,,+1"), YEN("\\", expense), left + 197, rowY, 4);
						}
						g.SetColor(Graphics.GetColorOfRGB(240, 240, 255));
						g.DrawLine(left + 24, rowY + 12, drawn[WNDRET_BOX_RIGHT] - 6, rowY + 12, 1);
					}
					top = GetBoxFooterY(drawn[WNDRET_BOX_BOTTOM]);
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					g.DrawString("合計", left + 30, top, 4);
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 230));
					g.DrawString(YEN("\\", sum1), left + 30 + 89, top, 4);
					g.SetColor(Graphics.GetColorOfRGB(230, 30, 30));
					g.DrawString(YEN("\\", sum2), left + 197, top, 4);
				}
			}
			return;
		}
		if (type_ == TYPE_UPKEEP) {
			int sideType = WNDFLAG_BOX;
			int[] drawn = DrawWindow(g, 218, 186, "維持費の詳細", 8, 24, 21, sideType);
			int left = drawn[WNDRET_BOX_LEFT] + 10;
			int y = GetBoxHeaderY(drawn[WNDRET_BOX_TOP]);
			// Touch id -1 is passed to DrawScroll. Each ary1_ entry is an int[]: [0] == 0 is a
			// chip model row (name from chipModels_[[1]], count [2], cost [3]). Any other value is
			// a character row with character index [1] and cost [3].
			DrawScroll(g, drawn, ary1_.Size(), 7, 0, -1);
			g.SetColor(Graphics.GetColorOfRGB(55, 100, 200));
			g.DrawString("名前", drawn[WNDRET_BOX_LEFT] + 10, y, 17);
			g.DrawString("建築", drawn[WNDRET_BOX_RIGHT] - 32, y, 4);
			g.DrawString("維持費", drawn[WNDRET_BOX_RIGHT] - 10, y, 4);
			y = drawn[WNDRET_BOX_TOP] + 7;
			// Always goes through 7 slots and skips those past the end, so a short list leaves
			// empty rows at the bottom.
			for (int i = 0; i < 7; i++) {
				int index = scrollValue_ + i;
				if (index >= ary1_.Size()) {
					continue;
				}
				int[] values = (int[])ary1_.ElementAt(index);
				if (values[0] == 0) {
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					g.DrawString(LF("10,,+1"), apdat_.chipModels_[values[1]].name_, left, y, 17);
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					g.DrawString(LF("10,,+1"), JString.ValueOf(values[2]), drawn[WNDRET_BOX_RIGHT] - 86, y, 4);
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					g.DrawString(LF("10,,+1"), YEN(values[3]), drawn[WNDRET_BOX_RIGHT] - 10, y, 4);
				} else {
					data.Character chara = apdat_.characters_[values[1]];
					apdat_.DrawHuman(g, left + 8, y + 12, 0, 1, chara.id_);
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					g.DrawString(LF("10,,+1"), chara.name_, left + 20, y, 17);
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					g.DrawString(LF("10,,+1"), YEN(values[3]), drawn[WNDRET_BOX_RIGHT] - 10, y, 4);
				}
				y += 16;
			}
			left = drawn[WNDRET_BOX_LEFT] + 5;
			y = GetBoxFooterY(drawn[WNDRET_BOX_BOTTOM]);
			g.SetColor(Graphics.GetColorOfRGB(55, 100, 200));
			g.DrawString("合計", drawn[WNDRET_BOX_LEFT] + 10, y, 17);
			g.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
			// The footer totals come from value1_ (count column) and value2_ (cost column), not
			// from adding up the rows.
			g.DrawString(JString.ValueOf(value1_), drawn[WNDRET_BOX_RIGHT] - 86, y, 4);
			g.DrawString(YEN(value2_), drawn[WNDRET_BOX_RIGHT] - 10, y, 4);
			return;
		}
	}
}
}
