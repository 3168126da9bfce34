/*
 * Renders one SubForm each frame according to its type_: message and save dialogs, the main menu
 * with its status labels and bottom bar, submenus, conversations, event and new-item screens,
 * settings, manual, news, clear points, the build palette, facility info and the shop. Every
 * branch draws through apdat_ helpers and registers touch regions with GameView, so taps on a
 * frame reach the areas drawn in that frame. The opening part decides whether this form may draw
 * at all, based on wait_, untilActiveHide_, waitArg_ and the form stack kept by formMan_. Forms
 * stacked under a waiting form are drawn first by calling their Draw with waitArg_ set to 1. Types
 * not handled here are passed on to _draw2, except TYPE_WAIT and TYPE_ENDING, which draw nothing
 * here.
 */
using System;
using data;
using game;
using game.farm;
using java.lang;
using java.util;
using bririlin.unity.form;
using bririlin.unity.ui;
using main;
using surface;
namespace form
{
	public partial class SubForm : MyFormBase
	{
		/// <summary>
		/// Draws this form into g; the early returns decide visibility, and the long if/else chain
		/// below them picks the layout by type_. Many branches advance frame_, frame2_ or animation
		/// arrays as they draw, so each call also moves the animation on by one step.
		/// </summary>
		private void _draw(Graphics g)
		{
			// Any exception from drawing the lower form is caught and ignored, so the rest of this
			// form still draws.
			try
			{
				// While this form waits with waitArg_ 1, the form just below it on the stack is
				// drawn first so it stays visible underneath.
				if (wait_ > 0 && waitArg_ == 1)
				{
					int formIndex = formMan_.GetFormIndex(this);
					// Index 0 is the bottom of the stack, so there is nothing to draw below it.
					if (0 < formIndex)
					{
						FormBase form = formMan_.GetForm(formIndex - 1);
						SubForm subForm = null;
						if (form.GetId() == FORMID_SUBFORM)
						{
							subForm = (SubForm)form;
						}
						if (subForm != null)
						{
							// Setting waitArg_ to 1 on the lower SubForm makes it skip the "not
							// top form" test below, and if it is also waiting it draws the form
							// under itself, so the drawing chains down the stack. Clearing
							// untilActiveHide_ lets it get past the hide check.
							subForm.waitArg_ = 1;
							subForm.untilActiveHide_ = false;
						}
						form.Draw(g);
						if (subForm != null)
						{
							// waitArg_ is set back to 0 after the draw, whatever value it had
							// before.
							subForm.waitArg_ = 0;
						}
					}
				}
			}
			catch (System.Exception)
			{
			}
			// A waiting form, or one hidden until it becomes active, draws none of its own
			// content; only the lower form above may have been drawn.
			if (untilActiveHide_ || wait_ > 0)
			{
				return;
			}
			// Menu types other than the main menu draw only while Active() is true.
			if (IsMenu() && type_ != TYPE_MAIN_MENU)
			{
				if (!Active())
				{
					return;
				}
			}
			else if (waitArg_ == 0 && !IsMenu() && !apdat_.IsTopForm(this))
			{
				// A non-menu form that is not on top still draws when the top form is a SubForm
				// that is a menu or has the same type_, and every form between the top and this
				// one is a menu SubForm. Otherwise it returns without drawing.
				FormBase topForm = formMan_.GetTopForm();
				if (topForm.GetId() != FORMID_SUBFORM)
				{
					return;
				}
				SubForm topSubForm = (SubForm)topForm;
				if (!topSubForm.IsMenu() && topSubForm.type_ != type_)
				{
					return;
				}
				// The loop starts at GetFormsNum() - 2 because the top form, at the last index,
				// was already checked. It stops on reaching this form and returns on the first
				// form in between that is not a menu SubForm.
				for (int formIndex = formMan_.GetFormsNum() - 2; 0 <= formIndex; formIndex--)
				{
					topForm = formMan_.GetForm(formIndex);
					if (topForm == this)
					{
						break;
					}
					if (topForm.GetId() != FORMID_SUBFORM || !((SubForm)topForm).IsMenu())
					{
						return;
					}
				}
			}
			// The current font is used below to measure button labels and, in the main menu, is
			// temporarily resized.
			Font font = g.GetFont(null);
			if (type_ == TYPE_DIALOG || type_ == TYPE_SAVE || type_ == TYPE_NO_MYMENU)
			{
				apdat_.DrawWindow(g, 210, 110, 0, "メッセージ");
				apdat_.DrawBox(g, 26, 90, 213, 148);
				TextLayout.Draw(g, text_, 26f, 105f, 187f, 32f, Graphics.GetColorOfRGB(37, 35, 54), 6, 34);
				// A save dialog shows its buttons only when saveState_ is 2; the other dialog
				// types always show them.
				if (type_ != TYPE_SAVE || saveState_ == 2)
				{
					// The widest label, plus 2, sets one common width so every highlight bar has
					// the same size.
					float buttonWidth = 0f;
					for (int i = 0; i < selectButtons_.Length; i++)
					{
						float width = font.StringWidthF(selectButtons_[i]);
						if (buttonWidth < width)
						{
							buttonWidth = width;
						}
					}
					buttonWidth += 2f;
					int spacing = 65;
					for (int j = 0; j < selectButtons_.Length; j++)
					{
						// Buttons are spaced 65 apart and centred on x 120. With two buttons the
						// offset is (1*65)/2 = 32, giving x 88 and 153; with three it is 65,
						// giving x 55, 120 and 185.
						int buttonX = 120 - (selectButtons_.Length - 1) * spacing / 2 + j * spacing;
						if (j == select_)
						{
							g.SetColor(Graphics.GetColorOfRGB(255, 157, 187));
							// The highlight is 9 wider than the label box on each side; the touch
							// rectangle below is only 5 wider on each side.
							g.FillRect((float)buttonX - buttonWidth / 2f - 5f - 4f, 153f, buttonWidth + 10f + 8f, 16f);
						}
						g.SetColor(Graphics.GetColorOfRGB(37, 35, 54));
						g.DrawString(selectButtons_[j], buttonX, 155f, 2);
						// A single button uses the touch call that takes only the type; with
						// several buttons each gets its own rectangle, and its value carries the
						// button index ORed into 131072.
						if (selectButtons_.Length == 1)
						{
							GameView.AddTouch(2);
						}
						else
						{
							GameView.AddTouch(g, 2, (int)((float)buttonX - buttonWidth / 2f - 5f), 154, (int)(buttonWidth + 10f), 14, 131072 | j);
						}
					}
				}
			}
			else if (type_ == TYPE_MAIN_MENU)
			{
				if (apdat_.IsTopForm(this))
				{
					// Finds which menu rows have the ids 13, 24 and 39 in their first column; a
					// row stays -1 when that id is absent, and its label is then skipped.
					int entryRow = -1;
					int horseRow = -1;
					int actionRow = -1;
					for (int k = 0; k < menus_.Length; k++)
					{
						if (menus_[k][0] == 13)
						{
							entryRow = k;
						}
						if (menus_[k][0] == 24)
						{
							horseRow = k;
						}
						if (menus_[k][0] == 39)
						{
							actionRow = k;
						}
					}
					int labelX = 85;
					if (view_.GetGameWidth() > 240)
					{
						labelX += 5;
					}
					// labelWidth is 161 or the room left to the right of labelX less an 8 pixel
					// margin, as AppData.ClampMax decides between them.
					int labelWidth = AppData.ClampMax(161, view_.GetGameWidth() - labelX - 8);
					int size = font.GetSize();
					// Labels are drawn at size 10; the previous size is put back after the last
					// label.
					font.SetSize(10, true);
					// Rows are spaced menuHeight_ - 1 apart from y 8, so row k sits at 8 + k *
					// step.
					int step = menuHeight_ - 1;
					// save_.ints[19] indexes entryData_ and is -1 when nothing is set, in which
					// case the label is not drawn.
					if (entryRow != -1 && apdat_.save_.ints[19] != -1)
					{
						int y = 8 + step * entryRow;
						EntryData entryData = apdat_.entryData_[apdat_.save_.ints[19]];
						apdat_.DrawSebScale(g, labelX, y - 4, apdat_.resFarm_.seb[33], 0, labelWidth, -1);
						g.SetColor(Graphics.GetColorOfRGB(255, 255, 255));
						string month = string.Empty;
						// Months are 0-based here, since the fallback text shows value + 1. The
						// second test wraps with % 12: when save_.ints[1] is 11, a race month of 0
						// takes that branch.
						if (entryData.raceMonth_[0] == apdat_.save_.ints[1])
						{
							month = LT("今月");
						}
						else if (entryData.raceMonth_[0] == (apdat_.save_.ints[1] + 1) % 12)
						{
							month = LT("来月");
						}
						else
						{
							month = LT("<0>月", (long)(entryData.raceMonth_[0] + 1));
						}
						g.SetColor(Graphics.GetColorOfRGB(255, 255, 255));
						TextLayout.Draw(LF("10"), g, entryData.name_ + " " + month, labelX + 4, y, labelWidth - 8, 12f, g.GetColor(), 0, 34);
					}
					if (horseRow != -1 && apdat_.save_.ints[36] != -1)
					{
						int y = 8 + step * horseRow;
						BloodData bloodData = apdat_.bloodData_[apdat_.save_.ints[36]];
						apdat_.DrawSebScale(g, labelX, y - 4, apdat_.resFarm_.seb[33], 0, labelWidth, -1);
						g.SetColor(Graphics.GetColorOfRGB(255, 255, 255));
						// The percentage uses integer division: values 3 and 8 give 300 / 8 = 37%.
						TextLayout.Draw(LF("10"), g, bloodData.name_ + " " + apdat_.save_.ints[37] * 100 / apdat_.save_.ints[38] + "%", labelX + 4, y, labelWidth - 8, 12f, g.GetColor(), 0, 34);
					}
					if (actionRow != -1)
					{
						int y = 8 + step * actionRow;
						int[] researchNowList = apdat_.GetResearchNowList();
						// lineCount is 0, 1 or 2, one for ongoing research and one for
						// save_.ints[42].
						int lineCount = 0;
						if (0 < researchNowList.Length)
						{
							lineCount++;
						}
						if (apdat_.save_.ints[42] != -1)
						{
							lineCount++;
						}
						// With two lines the start moves up 20, so the lines sit at y - 20 and y
						// and the last one ends on the menu row.
						if (1 < lineCount)
						{
							y -= (lineCount - 1) * 20;
						}
						if (0 < researchNowList.Length)
						{
							// Picks the researched item with the least time left. Only a strictly
							// smaller value replaces the current pick, so on a tie the earlier
							// entry in the list wins.
							int soonestId = -1;
							int minLeft = int.MaxValue;
							for (int l = 0; l < researchNowList.Length; l++)
							{
								ItemData itemData = apdat_.itemData_[researchNowList[l]];
								if (itemData.researchingTimeMax_ - itemData.researchingTime_ < minLeft)
								{
									minLeft = itemData.researchingTimeMax_ - itemData.researchingTime_;
									soonestId = itemData.id_;
								}
							}
							apdat_.DrawSebScale(g, labelX, y - 4, apdat_.resFarm_.seb[33], 0, labelWidth, -1);
							g.SetColor(255, 255, 255);
							ItemData soonest = apdat_.itemData_[soonestId];
							// With more than one item in research, the count from
							// researchNowList.Length is added after the percentage.
							if (researchNowList.Length == 1)
							{
								TextLayout.Draw(LF("10"), g, soonest.name_ + " " + soonest.researchingTime_ * 100 / soonest.researchingTimeMax_ + "%", labelX + 4, y, labelWidth - 8, 12f, g.GetColor(), 0, 34);
							}
							else
							{
								TextLayout.Draw(LF("10"), g, soonest.name_ + " " + soonest.researchingTime_ * 100 / soonest.researchingTimeMax_ + "% " + LT("<0>件", (long)researchNowList.Length), labelX + 4, y, labelWidth - 8, 12f, g.GetColor(), 0, 34);
							}
							y += 20;
						}
						if (apdat_.save_.ints[42] != -1)
						{
							AbilityData abilityData = apdat_.abilityData_[apdat_.save_.ints[42]];
							apdat_.DrawSebScale(g, labelX, y - 4, apdat_.resFarm_.seb[33], 0, labelWidth, -1);
							g.SetColor(Graphics.GetColorOfRGB(255, 255, 255));
							TextLayout.Draw(LF("10"), g, abilityData.name_ + " " + apdat_.save_.ints[43] * 100 / apdat_.save_.ints[44] + "%", labelX + 4, y, labelWidth - 8, 12f, g.GetColor(), 0, 34);
							y += 20;
						}
					}
					font.SetSize(size, true);
					int sideSoftWidth = view_.GetSideSoftWidth();
					// The bar width is at least 240 plus both side areas. barWidth therefore comes
					// out as at least 240, and barScale is never below 1.
					int screenWidth = AppData.ClampMin(view_.GetGameWidth(), 240 + sideSoftWidth * 2);
					int barLeft = sideSoftWidth;
					int barRight = barLeft + screenWidth - sideSoftWidth * 2;
					int barWidth = barRight - barLeft;
					// barScale stretches the fixed 240-wide layout: at width 320 with no side area
					// it is 320 / 240 = 1.333, so the first number at 39 lands at about 52.
					float barScale = (float)barWidth / 240f;
					int originX = g.GetOriginX();
					int originY = g.GetOriginY();
					// The origin is reset so the bar is drawn in screen coordinates at the bottom;
					// the saved origin is restored after EndTempRender.
					g.SetOrigin(0, 0);
					int barY = view_.GetGameHeight() - 22;
					// g is replaced by the graphics returned from BeginTempRender, and must be
					// handed back through EndTempRender with the same 22 pixel height that barY
					// reserves.
					g = apdat_.BeginTempRender(g);
					apdat_.DrawSebScale(g, barLeft, barY, apdat_.resFarm_.seb[12], 0, barWidth, -1);
					int matingNum = 0;
					int horseNum = 0;
					int capacity = 0;
					int customerNum = 0;
					int foalNum = 0;
					// Only horses with state_ 2 are counted. Foals go into foalNum and skip the
					// mating check, so horseNum and matingNum cover adults only.
					for (int m = 0; m < apdat_.horseData_.Size(); m++)
					{
						HorseData horseData = (HorseData)apdat_.horseData_.ElementAt(m);
						if (horseData.state_ == 2)
						{
							if (horseData.foal_)
							{
								foalNum++;
								continue;
							}
							horseNum++;
							if (horseData.CheckMating())
							{
								matingNum++;
							}
						}
					}
					// Capacity is twice the number of entries in modelTable_[64].
					capacity = apdat_.stockFarm_.modelTable_[64].Size() * 2;
					customerNum = apdat_.GetInsideCustomers();
					apdat_.DrawNumImage(g, 104, (long)horseNum, (float)barLeft + 39f * barScale, (float)barY + 8, 0, 4);
					apdat_.DrawNumImage(g, 104, (long)capacity, (float)barLeft + 63f * barScale, (float)barY + 8, 0, 4);
					apdat_.DrawNumImage(g, 104, (long)foalNum, (float)barLeft + 129f * barScale, (float)barY + 8, 0, 4);
					apdat_.DrawNumImage(g, 104, (long)customerNum, (float)barLeft + 181f * barScale, (float)barY + 8, 0, 4);
					apdat_.DrawNumImage(g, 104, (long)matingNum, (float)barLeft + 236f * barScale, (float)barY + 8, 0, 4);
					g = apdat_.EndTempRender(g, 22);
					g.SetOrigin(originX, originY);
				}
				// The main menu uses DrawMenu style 0, with the third argument true only while
				// mode_ is 0.
				DrawMenu(g, 0, mode_ == 0);
				GameView.AddTouch(4, 22, bririlin.unity.surface.TouchOption.Create(2));
			}
			else if (type_ == TYPE_RACE_MENU)
			{
				// Each submenu type below uses DrawMenu style 1 and the same touch registration;
				// only the sort menu uses style 2.
				DrawMenu(g, 1);
				GameView.AddTouch(4, 22, bririlin.unity.surface.TouchOption.Create(2));
			}
			else if (type_ == TYPE_FARM_MENU)
			{
				DrawMenu(g, 1);
				GameView.AddTouch(4, 22, bririlin.unity.surface.TouchOption.Create(2));
			}
			else if (type_ == TYPE_INFO_MENU)
			{
				DrawMenu(g, 1);
				GameView.AddTouch(4, 22, bririlin.unity.surface.TouchOption.Create(2));
			}
			else if (type_ == TYPE_SYSTEM_MENU)
			{
				DrawMenu(g, 1);
				GameView.AddTouch(4, 22, bririlin.unity.surface.TouchOption.Create(2));
			}
			else if (type_ == TYPE_TALENT_MENU)
			{
				DrawMenu(g, 1);
				GameView.AddTouch(4, 22, bririlin.unity.surface.TouchOption.Create(2));
			}
			else if (type_ == TYPE_ENTRY_MENU)
			{
				DrawMenu(g, 1);
				GameView.AddTouch(4, 22, bririlin.unity.surface.TouchOption.Create(2));
			}
			else if (type_ == TYPE_ACTION_MENU)
			{
				DrawMenu(g, 1);
				GameView.AddTouch(4, 22, bririlin.unity.surface.TouchOption.Create(2));
			}
			else if (type_ == TYPE_HORSE_MENU)
			{
				DrawMenu(g, 1);
				GameView.AddTouch(4, 22, bririlin.unity.surface.TouchOption.Create(2));
			}
			else if (type_ == TYPE_SAVE_MENU)
			{
				DrawMenu(g, 1);
				GameView.AddTouch(4, 22, bririlin.unity.surface.TouchOption.Create(2));
			}
			else if (type_ == TYPE_SORT_MENU)
			{
				DrawMenu(g, 2);
				GameView.AddTouch(4, 22, bririlin.unity.surface.TouchOption.Create(2));
			}
			else if (type_ == TYPE_TALK)
			{
				// humanCharaIndex_ of -1 leaves character null.
				data.Character character = null;
				if (humanCharaIndex_ != -1)
				{
					character = apdat_.characters_[humanCharaIndex_];
				}
				apdat_.DrawWindow(g, 204, 132, 0, "会話ウィンドウ");
				apdat_.DrawBox(g, 26, 81, 213, 158);
				apdat_.resCom_.seb[3].Draw(g, 166f, 157f, apdat_.resCom_.img, -1);
				textLay_.Draw(g, 36f, 90f);
				if (textLay_.IsEnd())
				{
					apdat_.resCom_.seb[4].Draw(g, 201f, 151f, apdat_.resCom_.img, -1);
				}
				string name = string.Empty;
				// talkType_ 1 shows the horse's name; the other talk types show the character's
				// name when one is set, or leave the name empty.
				if (talkType_ == 1)
				{
					if (horse_ != null)
					{
						name = horse_.name_;
					}
				}
				else if (character != null)
				{
					name = character.name_;
				}
				g.SetColor(Graphics.GetColorOfRGB(7, 7, 7));
				g.DrawString(name, 104f, 166f, 2);
				int rightDir = 2;
				int loopCounter = loopCounter_;
				// talkType_ 0 draws a human body when the character's talk_ is -1, otherwise a
				// resident sprite whose frame wraps with the sprite's frame count.
				if (talkType_ == 0)
				{
					if (character.talk_ == -1)
					{
						apdat_.DrawHuman(g, 186, 179, rightDir, apdat_.GetBodyFrame(rightDir, loopCounter), character.id_);
					}
					else
					{
						apdat_.DrawResident(g, 186, 179, 0, loopCounter_ % apdat_.resResident_.seb[0].GetMaxFrame(), character.talk_);
					}
				}
				else if (talkType_ == 1 && horse_ != null)
				{
					// Horses are drawn in two layers at the same spot, layer 0 first and then
					// layer rightDir. talkType_ 2 also passes humanCharaIndex_ to the second
					// layer.
					apdat_.DrawHorse(g, 190, 179, horse_, 0, apdat_.GetHorseFrame(0, loopCounter_, 5));
					apdat_.DrawHorse(g, 190, 179, horse_, rightDir, apdat_.GetHorseFrame(rightDir, loopCounter_, 5));
				}
				else if (talkType_ == 2 && horse_ != null)
				{
					apdat_.DrawHorse(g, 190, 179, horse_, 0, apdat_.GetHorseFrame(0, loopCounter_, 5));
					apdat_.DrawHorse(g, 190, 179, horse_, rightDir, apdat_.GetHorseFrame(rightDir, loopCounter_, 5), humanCharaIndex_);
				}
				GameView.AddTouch(2);
			}
			else if (type_ == TYPE_EVENT)
			{
				if (!apdat_.IsTopForm(this))
				{
					return;
				}
				apdat_.DrawWindow(g, 200, 170, 0, "イベント");
				apdat_.DrawBox(g, 26, 54, 212, 199);
				// eventIds_[page_] picks which loaded event resource this page shows.
				int eventIndex = eventIds_[page_];
				int picY = 56;
				resEvents_[eventIndex].seb[0].DrawFrame(g, 29f, picY + 2, resEvents_[eventIndex].img, frame2_, -1);
				resEvents_[eventIndex].seb[2].Draw(g, 29f, picY + 2, resEvents_[eventIndex].img, -1);
				// frame2_ loops the picture animation, wrapping at the sprite's frame count.
				frame2_ = (frame2_ + 1) % resEvents_[eventIndex].seb[0].GetMaxFrame();
				frame_++;
				// The text clip grows 3 pixels per frame and stops at 49. It is full at frame_ 17
				// (51 capped to 49), the same frame at which the continue marker below appears.
				int n = frame_ * 3;
				if (49 <= n)
				{
					n = 49;
				}
				g.SetClip(28f, picY + 90, 182f, n);
				TextLayout.Draw(g, eventTexts_[page_], 28f, picY + 90, 182f, 44f, Graphics.GetColorOfRGB(37, 35, 54), 4, 34);
				// The clip is narrowed to the picture area so the animated figures below stay
				// inside it.
				g.SetClip(30f, picY + 2 + 1, 178f, 79f);
				int spacing = 54;
				// Only event resources 0 and 1 animate the extra figures, each with its own table
				// of vertical offsets.
				if (eventIndex == 0 || eventIndex == 1)
				{
					int[] offsets;
					if (eventIndex == 0)
					{
						offsets = new int[25]
						{
							10,
							9,
							8,
							7,
							6,
							5,
							4,
							3,
							2,
							1,
							0,
							0,
							0,
							0,
							0,
							0,
							1,
							2,
							3,
							4,
							4,
							3,
							2,
							1,
							0
						};
					}
					else
					{
						offsets = new int[25]
						{
							0,
							0,
							1,
							1,
							2,
							2,
							3,
							4,
							4,
							5,
							5,
							6,
							6,
							7,
							7,
							6,
							5,
							4,
							3,
							2,
							1,
							1,
							1,
							2,
							3
						};
					}
					n = 0;
					// Figure n is drawn at x 120 - 54 + n * 54, giving 66, 120 and 174 for the
					// first three. The offset index is eventAnim_[n] / 2, so the table advances
					// every second frame and holds its last entry once the end is reached; a
					// negative counter uses the first entry.
					for (; n < eventAnim_.Length; n++)
					{
						int dy = offsets[0];
						if (0 <= eventAnim_[n])
						{
							dy = ((offsets.Length <= eventAnim_[n] / 2) ? offsets[offsets.Length - 1] : offsets[eventAnim_[n] / 2]);
						}
						resEvents_[eventIndex].seb[1].DrawFrame(g, 120 - spacing + n * spacing, picY + 82 + dy, resEvents_[eventIndex].img, n, -1);
						eventAnim_[n]++;
					}
				}
				g.ClearClip();
				if (17 <= frame_)
				{
					apdat_.resCom_.seb[4].Draw(g, 203f, picY + 138, apdat_.resCom_.img, -1);
				}
				GameView.AddTouch(2);
			}
			else if (type_ == TYPE_GETITEM)
			{
				if (!apdat_.IsTopForm(this))
				{
					return;
				}
				string title = string.Empty;
				// list1_[0] chooses the kind of reward: 0 shows a horse from horseData_, 1 an
				// ability from abilityData_, and list1_[1] is the index of that entry.
				if (list1_[0] == 0)
				{
					title = "新しい馬";
				}
				else if (list1_[0] == 1)
				{
					title = "新しい技能";
				}
				apdat_.DrawWindow(g, 200, 170, 0, title);
				apdat_.DrawBox(g, 26, 54, 212, 199);
				int eventIndex = eventIds_[page_];
				int picY = 56;
				resEvents_[eventIndex].seb[0].DrawFrame(g, 29f, picY + 2, resEvents_[eventIndex].img, 0, -1);
				g.SetClip(30f, picY + 2 + 1, 178f, 79f);
				if (list1_[0] == 0)
				{
					horse_ = (HorseData)apdat_.horseData_.ElementAt(list1_[1]);
					int speedIndex = 1;
					int dirIndex = 2;
					int turnIndex = 3;
					int loopCounter = loopCounter_;
					int motion = 4;
					// list5_ holds the running animation state across frames: [0] is the x offset,
					// [1] the speed, [2] the direction (0 right, 1 left) and [3] a turn counter
					// that is 0 when not turning.
					int[] anim = list5_;
					// motion is fixed at 4, so the target speed is 3, dropping to 1 while a turn
					// is in progress. Speed moves by one step per frame toward the target.
					int targetSpeed = 1;
					if (motion == 4)
					{
						targetSpeed = 3;
					}
					if (anim[turnIndex] != 0)
					{
						targetSpeed = 1;
					}
					if (anim[speedIndex] < targetSpeed)
					{
						anim[speedIndex]++;
					}
					else if (anim[speedIndex] > targetSpeed)
					{
						anim[speedIndex]--;
					}
					// Once started, the turn counter counts up each frame; after it passes 5 it
					// resets to 0 and the direction flips.
					if (anim[turnIndex] > 0)
					{
						anim[turnIndex]++;
						if (anim[turnIndex] > 5)
						{
							anim[turnIndex] = 0;
							anim[dirIndex] = (anim[dirIndex] + 1) % 2;
						}
					}
					int prevX = anim[0];
					if (anim[dirIndex] == 0)
					{
						anim[0] += anim[speedIndex];
						// A turn starts only when x crosses 60 while moving right, or -60 while
						// moving left. Example: x 58 at speed 3 moves to 61, crosses 60 and sets
						// the counter to 1. In the next frames the speed slows toward 1 until the
						// turn completes and the horse heads back.
						if (anim[turnIndex] == 0 && prevX < 60 && 60 <= anim[0])
						{
							anim[turnIndex] = 1;
						}
					}
					else
					{
						anim[0] -= anim[speedIndex];
						if (anim[turnIndex] == 0 && anim[0] <= -60 && -60 < prevX)
						{
							anim[turnIndex] = 1;
						}
					}
					int dy = 0;
					// The frame argument is 1 or 5 by direction and 3 or 7 while turning; a
					// right-side turn also lifts the sprite 4 pixels.
					int dir = 1;
					if (anim[dirIndex] == 0)
					{
						dir = 1;
						if (1 <= anim[turnIndex])
						{
							dir = 3;
							dy -= 4;
						}
					}
					else if (anim[dirIndex] == 1)
					{
						dir = 5;
						if (1 <= anim[turnIndex])
						{
							dir = 7;
						}
					}
					apdat_.DrawHorse(g, 120 + anim[0], picY + 70 + dy, horse_, 0, apdat_.GetHorseFrame(0, loopCounter, dir));
					apdat_.DrawHorse(g, 120 + anim[0], picY + 70 + dy, horse_, motion, apdat_.GetHorseFrame(motion, loopCounter, dir));
				}
				if (list1_[0] == 1)
				{
					resEvents_[eventIndex].DrawSeb(g, 120f, picY + 42, 3);
					HorseData horseData = (HorseData)apdat_.horseData_.ElementAt(0);
					int horseX = 115;
					int horseY = picY + 70;
					int horseFrame = apdat_.GetHorseFrame(9, loopCounter_, 1);
					int baseX = horseX + 2;
					int baseY = horseY - 12;
					// The horse is drawn as layer 0 plus layer 9 using frame horseFrame. An odd
					// frame raises the ability icon 5 pixels, so the icon bobs with the animation.
					apdat_.DrawHorse(g, horseX, horseY, horseData, 0, apdat_.GetHorseFrame(0, loopCounter_, 1), 0);
					apdat_.DrawHorse(g, horseX, horseY, horseData, 9, horseFrame, 0);
					int dx = 2;
					int dy = -7;
					if (horseFrame % 2 == 1)
					{
						dy -= 5;
					}
					int x = baseX + 1 + dx;
					int y = baseY + 2 + dy;
					apdat_.DrawAbilityIcon(g, x - 17, y - 19, apdat_.abilityData_[list1_[1]], false);
					g.ClearClip();
					resEvents_[eventIndex].DrawSeb(g, 60f, picY + 80, 4, loopCounter_ % resEvents_[eventIndex].seb[4].GetMaxFrame());
					resEvents_[eventIndex].DrawSeb(g, 180f, picY + 80, 5, loopCounter_ % resEvents_[eventIndex].seb[5].GetMaxFrame());
				}
				frame_++;
				// Same text reveal as the event screen: 3 pixels per frame, capped at 49.
				int clipHeight = frame_ * 3;
				if (49 <= clipHeight)
				{
					clipHeight = 49;
				}
				if (list1_[0] == 0)
				{
					resEvents_[eventIndex].seb[2].Draw(g, 29f, picY + 2, resEvents_[eventIndex].img, -1);
				}
				g.SetClip(28f, picY + 90, 182f, clipHeight);
				string message = null;
				if (list1_[0] == 0)
				{
					// The message is built from the same list1_ entry as the picture, so the name
					// matches what was drawn above.
					message = LT("新しい競走馬<br><co=3c64c8><0></co>を<br>獲得しました!!", ((HorseData)apdat_.horseData_.ElementAt(list1_[1])).name_);
				}
				else if (list1_[0] == 1)
				{
					message = LT("新しい技能<br>『<co=3c64c8><0></co>』が<br>使用可能になりました!!", apdat_.abilityData_[list1_[1]].name_);
				}
				TextLayout.Draw(g, message, 28f, picY + 90, 182f, 44f, Graphics.GetColorOfRGB(37, 35, 54), 4, 34);
				g.ClearClip();
				if (17 <= frame_)
				{
					apdat_.resCom_.seb[4].Draw(g, 203f, picY + 138, apdat_.resCom_.img, -1);
				}
				GameView.AddTouch(2);
			}
			else if (type_ == TYPE_CONFIG)
			{
				int[] wnd = DrawWindow(g, 210, 210, "設定", 4, 4, 39, WNDFLAG_BOX);
				int left = wnd[WNDRET_BOX_LEFT] + 10;
				int y = wnd[WNDRET_BOX_TOP] + 10;
				int lineHeight = 24;
				// Each setting row draws its name at left and its values between valueLeft and
				// valueRight; rows are 24 apart.
				int valueLeft = left + 65;
				int valueRight = wnd[WNDRET_BOX_RIGHT] - 15;
				for (int configIndex = 0; configIndex < CONFIG_NAMES.Length; configIndex++)
				{
					// nameWidth sizes the highlight behind the selected name, with wider boxes for
					// BGM, SE, orientation and frameskip. In the non-Jp() case the highlight is a
					// fixed 56.
					int nameWidth = 36;
					if (configIndex == CONFIG_BGM || configIndex == CONFIG_SE)
					{
						nameWidth = 54;
					}
					else if (configIndex == CONFIG_ORIENTATION)
					{
						nameWidth = 48;
					}
					else if (configIndex == CONFIG_FRAMESKIP)
					{
						nameWidth = 54;
					}
					if (select_ == configIndex)
					{
						g.SetColor(159, 189, 255);
						if (Jp())
						{
							g.FillRect(left - 1, y - 1, nameWidth + 2, 14f);
						}
						else
						{
							g.FillRect(left - 1, y - 1, 56f, 14f);
						}
					}
					int touchLeft = left + 30;
					// The row-selection touch extends 120 to the left of the origin up to
					// touchLeft, so it covers the name; its value carries the row index ORed into
					// 131072.
					GameView.AddTouch(g, 6, -120, y - 6, 120 + touchLeft, lineHeight, 131072 | configIndex);
					g.SetColor(30, 30, 30);
					g.DrawString(CONFIG_NAMES[configIndex], left, y);
					int configValue = GetTouchValue(CONFIG_VALUES[configIndex], 0);
					// Settings marked in CONFIG_VALUE_REVERSE store the opposite of the shown
					// index, and (v + 1) % 2 swaps 0 and 1. The same swap is applied again when
					// building touch values, so shown and stored values stay in step.
					if (CONFIG_VALUE_REVERSE[configIndex])
					{
						configValue = (configValue + 1) % 2;
					}
					// Volume rows show the number and register three touches: a left step area, a
					// right step area and a drag slider spanning valueLeft + 25 to valueRight -
					// 25, tied to CONFIG_VALUES for this row.
					if (configIndex == CONFIG_BGM || configIndex == CONFIG_SE)
					{
						g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
						g.DrawString(configValue, valueLeft - 12, y, 4);
						GameView.AddTouch(g, 21, touchLeft, y - 6, valueLeft + 20 - touchLeft, lineHeight, 131072 | configIndex, bririlin.unity.surface.TouchOption.Create().ExtendValues(65552));
						GameView.AddTouch(g, 20, valueRight - 20, y - 6, 240, lineHeight, 131072 | configIndex, bririlin.unity.surface.TouchOption.Create().ExtendValues(65554));
						GameView.AddTouch(g, 19, valueLeft + 25, y - 6, valueRight - valueLeft - 50, lineHeight, CONFIG_VALUES[configIndex], bririlin.unity.surface.TouchOption.Drag(g.GetOriginX() + valueLeft + 25, g.GetOriginY(), valueRight - valueLeft - 50, 0, 6, 0).Flag(4).ExtendValues(131072 | configIndex));
					}
					else
					{
						for (int valueIndex = 0; valueIndex < CONFIG_VALUE_NAMES[configIndex].Length; valueIndex++)
						{
							// The value area is split into at least 2 equal parts, so a row with a
							// single value still uses half the width.
							int[] area = apdat_.GetEvenlyDivisionArea(valueLeft, valueRight, 2, valueIndex, AppData.ClampMin(CONFIG_VALUE_NAMES[configIndex].Length, 2));
							bool selected = false;
							// For orientation a stored -1 selects the first option and any other
							// value selects the second; touching the second sends
							// app_.GetOrientation() as its value.
							if (configIndex == CONFIG_ORIENTATION)
							{
								if (valueIndex == 0 && configValue == -1)
								{
									selected = true;
								}
								if (valueIndex == 1 && configValue != -1)
								{
									selected = true;
								}
							}
							else if (configValue == valueIndex)
							{
								selected = true;
							}
							if (selected)
							{
								// The value highlight is 48 wide, or 24 when the row has three
								// values.
								int markWidth = 48;
								if (CONFIG_VALUE_NAMES[configIndex].Length == 3)
								{
									markWidth = 24;
								}
								g.SetColor(159, 189, 255);
								g.FillRect(area[0] + (area[1] - area[0]) / 2 - (markWidth + 4) / 2 - 1, y - 1, markWidth + 4 + 2, 14f);
							}
							// The first speed value is greyed and gets no touch while
							// sysSave_.ints[11] is 0.
							bool locked = configIndex == CONFIG_SPEED && valueIndex == 0 && apdat_.sysSave_.ints[11] == 0;
							g.SetColor(30, 30, 30);
							if (locked)
							{
								g.SetColor(128, 128, 128);
							}
							g.DrawString(CONFIG_VALUE_NAMES[configIndex][valueIndex], area[0] + (area[1] - area[0]) / 2, y, 2);
							if (locked)
							{
								continue;
							}
							int touchValue;
							if (configIndex == CONFIG_ORIENTATION)
							{
								touchValue = (valueIndex == 0) ? -1 : app_.GetOrientation();
							}
							else
							{
								touchValue = valueIndex;
								if (CONFIG_VALUE_REVERSE[configIndex])
								{
									touchValue = (touchValue + 1) % 2;
								}
							}
							// The first value's touch stretches left to touchLeft and the last one
							// 240 to the right, so the edges of the row are covered; middle values
							// get their area plus 2 pixels on each side.
							if (valueIndex == 0)
							{
								GameView.AddTouch(g, 6, touchLeft, y - 6, area[1] + 2 - touchLeft, lineHeight, Tv(CONFIG_VALUES[configIndex], touchValue), bririlin.unity.surface.TouchOption.Create().ExtendValues(131072 | configIndex));
							}
							else if (valueIndex == CONFIG_VALUE_NAMES[configIndex].Length - 1)
							{
								GameView.AddTouch(g, 6, area[0] - 2, y - 6, 240, lineHeight, Tv(CONFIG_VALUES[configIndex], touchValue), bririlin.unity.surface.TouchOption.Create().ExtendValues(131072 | configIndex));
							}
							else
							{
								GameView.AddTouch(g, 6, area[0] - 2, y - 6, area[1] - area[0] + 4, lineHeight, Tv(CONFIG_VALUES[configIndex], touchValue), bririlin.unity.surface.TouchOption.Create().ExtendValues(131072 | configIndex));
							}
						}
						// loopCounter_ % 20 / 5 runs 0 to 3, moving the left arrow left and the
						// right arrow right by up to 3 pixels so they bounce.
						apdat_.resCom_.DrawSeb(g, valueLeft - 7 - loopCounter_ % 20 / 5, y + 4, 5, 3);
						apdat_.resCom_.DrawSeb(g, valueRight + loopCounter_ % 20 / 5, y + 4, 5, 1);
					}
					y += lineHeight;
				}
				// The footer shows help text only for the selected row, and only for quality,
				// frameskip, speed, BGM and SE.
				y = GetBoxFooterY(wnd[WNDRET_BOX_BOTTOM]);
				int footerX = wnd[WNDRET_BOX_LEFT] + 15;
				if (select_ == CONFIG_QUALITY)
				{
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					g.DrawString("速度優先にすると一部の演出や", footerX, y, 17);
					g.DrawString("表示が削除されます", footerX, y + 18, 17);
				}
				else if (select_ == CONFIG_FRAMESKIP)
				{
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					g.DrawString("ゲーム動作が遅い場合は", footerX, y, 17);
					g.SetColor(Graphics.GetColorOfRGB(200, 0, 0));
					g.DrawString("有効にして下さい", footerX, y + 18);
				}
				else if (select_ == CONFIG_SPEED)
				{
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					g.DrawString("ゲームの動作速度を変更します", footerX, y, 17);
					g.SetColor(Graphics.GetColorOfRGB(200, 0, 0));
					g.DrawString("ｹﾞｰﾑをｸﾘｱすると変更できます", footerX, y + 18);
				}
				else if (select_ == CONFIG_BGM || select_ == CONFIG_SE)
				{
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					g.DrawString("ゲーム中のボリュームを", footerX, y, 17);
					g.DrawString("設定します", footerX, y + 18, 17);
				}
			}
			else if (type_ == TYPE_MANUAL)
			{
				// Outside Jp() the window is 40 wider, and the arrows and box shift 20 outward on
				// each side to match.
				int extraWidth = 0;
				if (!Jp())
				{
					extraWidth = 40;
				}
				apdat_.DrawWindow(g, 180 + extraWidth, 180, 0, string.Concat((object)"遊び方 ", (object)(page_ + 1), "/", (object)apdat_.manualTexts_.Length));
				// Page arrows are touch areas with values 16 and 18 that bounce using frame_, like
				// the settings arrows.
				GameView.AddTouch(g, 1, 44 - frame_ % 20 / 5 - extraWidth / 2, 37, apdat_.resCom_.seb[5], 3, 16);
				GameView.AddTouch(g, 1, 193 + frame_ % 20 / 5 + extraWidth / 2, 37, apdat_.resCom_.seb[5], 1, 18);
				apdat_.DrawBox(g, 37 - extraWidth / 2, 55, 203 + extraWidth / 2, 202);
				// The last manual page shows a fixed credits layout with a horse drawn in layers 0
				// and 3; every other page draws textLay_.
				if (page_ == apdat_.manualTexts_.Length - 1)
				{
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					g.DrawString("このゲームについて", 120f, 70, 2);
					HorseData horseData = (HorseData)apdat_.horseData_.ElementAt(1);
					apdat_.DrawHorse(g, 120, 145, horseData, 0, apdat_.GetHorseFrame(0, loopCounter_, 5), 0);
					apdat_.DrawHorse(g, 120, 145, horseData, 3, apdat_.GetHorseFrame(3, loopCounter_, 5), 0);
					g.DrawString(LT("G1牧場ｽﾃｰｸｽ") + (bririlin.common.cfg.Config.TRIAL_VERSION ? (" " + LT("Lite")) : string.Empty), 120f, 162, 2);
					g.DrawString("(C)ミナトゲームス", 120f, 178, 2);
				}
				else
				{
					textLay_.Draw(g, 48 - extraWidth / 2, 70f);
				}
				GameView.AddTouch(2, bririlin.unity.surface.TouchOption.Create(2));
			}
			else if (type_ == TYPE_NEWS)
			{
				int[] wnd = DrawWindow(g, 180, 180, "うまなり新聞", 8, 37, 8, WNDFLAG_BOX, page_, pagesNum_);
				int y = GetBoxHeaderY(wnd[WNDRET_BOX_TOP]);
				g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
				string month = LT("<0>月", (long)(apdat_.save_.ints[1] + 1));
				g.DrawString(LF("10,+13,+5"), month, 158f, y, 4);
				apdat_.resCom_.seb[9].DrawFrame(g, 40f, y + 14, apdat_.resCom_.img, 0, -1);
				apdat_.resCom_.seb[9].DrawFrame(g, 200f, y + 12, apdat_.resCom_.img, 1, -1);
				// The text layout gets an offset of page_ * 108, so each page starts 108 further
				// into the laid-out text.
				textLay_.Draw(g, 47f, wnd[WNDRET_BOX_TOP] + 9, page_ * 18 * 6);
				GameView.AddTouch(2, bririlin.unity.surface.TouchOption.Create(2));
			}
			else if (type_ == TYPE_CLEARPOINT)
			{
				int[] wnd = DrawWindow(g, 228, 156, "クリアポイント", 8, 24, 21, WNDFLAG_BOX);
				int y = 0;
				int left = wnd[WNDRET_BOX_LEFT] + 10;
				int right = wnd[WNDRET_BOX_RIGHT] - 10;
				y = GetBoxHeaderY(wnd[WNDRET_BOX_TOP]);
				g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
				// The page letter is 65 + page_ as a char, so page 0 shows A and page 1 shows B.
				g.DrawString(LT("ｸﾘｱﾎﾟｲﾝﾄの計算") + " " + (char)(65 + page_), 120f, y, 2);
				y = wnd[WNDRET_BOX_TOP] + 10;
				int lineHeight = 16;
				int line = 0;
				int item = 0;
				// POINT_PAGE holds the end index of each page's items, so a page covers
				// POINT_PAGE[page_ - 1] up to POINT_PAGE[page_] - 1. Only items up to select_ are
				// drawn, so the list grows as select_ increases.
				if (0 < page_)
				{
					item = POINT_PAGE[page_ - 1];
				}
				while (item <= select_ && item < POINT_PAGE[page_])
				{
					// The last item of a page goes into the footer instead of the list, and the
					// loop stops there.
					if (item == POINT_PAGE[page_] - 1)
					{
						g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
						g.DrawString(edItems_[item], 120f, GetBoxFooterY(wnd[WNDRET_BOX_BOTTOM]), 2);
						break;
					}
					g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
					g.DrawString(edItems_[item], left, y + line * lineHeight);
					// An item with POINT_LINES of 2 puts its points on the next line, using two
					// lines.
					if (POINT_LINES[item] == 2)
					{
						line++;
					}
					g.SetColor(Graphics.GetColorOfRGB(0, 0, 60));
					g.DrawString(LT("= + <0>P", AppData.CommaSeparate(edEffectPoints_[item])), right, y + line * lineHeight, 4);
					line++;
					item++;
				}
				y = GetBoxFooterY(wnd[WNDRET_BOX_BOTTOM]);
				// The next command appears only once select_ has passed every item on the page.
				if (select_ == POINT_PAGE[page_])
				{
					DrawCommand(g, "次へ", wnd[WNDRET_BOX_RIGHT] - 1, y, 4, true, 1, false);
				}
				GameView.AddTouch(2);
			}
			else if (type_ == TYPE_BUILD)
			{
				int boxWidth = 164;
				int boxHeight = 187;
				int frameMax = 3;
				int left = 120 - boxWidth / 2 - 64;
				int top = 4;
				// frame_ counts up to 3 and stays there, giving a three-step opening animation.
				frame_++;
				if (frame_ > frameMax)
				{
					frame_ = frameMax;
				}
				int boxX = left + 64;
				int boxY = top + 24;
				int frame = frame_;
				g.SetColor(0, 0, 0);
				// Border sizes scale with frame / 3; at frame 1 the outer width is (164 + 4) * 1 /
				// 3 = 56.
				g.DrawRect(boxX - 1, boxY - 1, (boxWidth + 4) * frame / frameMax, ((boxHeight - 1 + 2) * frame) / frameMax);
				g.SetColor(203, 135, 49);
				g.DrawRect(boxX, boxY, (boxWidth + 2) * frame / frameMax, ((boxHeight - 1) * frame) / frameMax);
				g.SetColor(209, 164, 10);
				g.DrawRect(boxX, boxY, (boxWidth + 2) * frame / frameMax - 1, ((boxHeight - 1) * frame) / frameMax - 1);
				int tabWidth = 53;
				string[] tabNames = new string[3] { "環境", "調教", "お店" };
				int[] tabCategories = new int[3] { 0, 1, 2 };
				for (int m = 0; m < tabNames.Length; m++)
				{
					// zoom is 1000 * frame_ / 3: 333, 666, then 1000 at full size.
					int zoom = 1000 * frame_ / frameMax;
					int tabX = left + 66 + tabWidth * m;
					// DrawSeb with null graphics is used only to measure the tab rectangle. The
					// background fill drawn from it sits behind the sprite, which is then drawn
					// for real. The selected tab uses frame 1.
					int[] rect = apdat_.DrawSeb(null, tabX, top + 20 + 6, apdat_.resCom_.seb[70], apdat_.resCom_.img, (m != buildCategory_) ? 0 : 1, zoom, zoom);
					if (m == 2)
					{
						rect[2] += 5;
					}
					g.SetColor(231, 206, 87);
					g.FillRect(rect[0] - 1, rect[1] - 1, rect[2] + 2, rect[3] + 2);
					apdat_.DrawSeb(g, tabX, top + 20 + 6, apdat_.resCom_.seb[70], apdat_.resCom_.img, (m != buildCategory_) ? 0 : 1, zoom, zoom);
					if (m == buildCategory_)
					{
						g.SetColor(0, 0, 0);
						g.DrawString(tabNames[m], tabX + tabWidth / 2, top + 31 - 2, 2);
					}
					else
					{
						g.SetColor(233, 233, 233);
						g.DrawString(tabNames[m], tabX + tabWidth / 2, top + 31 - 2, 2);
					}
					// A tab gets the new mark when any chip model in its category has new_ set.
					bool hasNew = false;
					for (int n = 0; n < apdat_.chipModels_.Length; n++)
					{
						if (apdat_.chipModels_[n] != null && apdat_.chipModels_[n].new_ && apdat_.chipModels_[n].category_ == tabCategories[m])
						{
							hasNew = true;
							break;
						}
					}
					if (hasNew)
					{
						int markY = top + 29 + ((!Jp()) ? (-5) : 0);
						if (apdat_.isKC())
						{
							markY -= 7;
						}
						apdat_.resCom_.DrawSeb(g, tabX + 3, markY, 16);
					}
				}
				int cellWidth = 78;
				int cellHeight = 54;
				// Six cells in two columns and three rows show list entries scrollValue_ * 2
				// onward. The bottom row uses base frame 4 instead of 2, and the selected cell
				// uses base + 1.
				for (int i = 0; i < 6; i++)
				{
					int col = i % 2;
					int row = i / 2;
					int zoom = 1000 * frame_ / frameMax;
					int sebFrame = ((row != 2) ? 2 : 4);
					int[] rect = apdat_.DrawSeb(null, left + 69 + cellWidth * col - 2, top + 49 + cellHeight * row - 3, apdat_.resCom_.seb[70], apdat_.resCom_.img, (select_ != scrollValue_ * 2 + i) ? sebFrame : (sebFrame + 1), zoom, zoom);
					if (col == 0)
					{
						rect[0]--;
						rect[2]++;
					}
					if (col == 1)
					{
						rect[2] += 7;
					}
					if (row == 2)
					{
						rect[3]++;
					}
					g.SetColor(231, 206, 87);
					g.FillRect(rect[0] - 1, rect[1] - 1, rect[2] + 2, rect[3] + 2);
					apdat_.DrawSeb(g, left + 69 + cellWidth * col - 2, top + 49 + cellHeight * row - 3, apdat_.resCom_.seb[70], apdat_.resCom_.img, (select_ != scrollValue_ * 2 + i) ? sebFrame : (sebFrame + 1), zoom, zoom);
					// Each cell's touch grows with the opening animation, and its value carries
					// the absolute list index ORed into 131072; left-column cells get a 10 pixel
					// left margin.
					GameView.AddTouch(g, 11, left + 66 + cellWidth * col, top + 46 + cellHeight * row, (cellWidth + 1) * frame / frameMax, (cellHeight + 2) * frame / frameMax, 131072 | (scrollValue_ * 2 + i), bririlin.unity.surface.TouchOption.Create(16).Margin((col != 0) ? 0 : 10, 0, 0, 0));
					int index = scrollValue_ * 2 + i;
					if (index < buildList_[buildCategory_].Length)
					{
						g.SetClip(left + 69 + cellWidth * col, top + 49 + cellHeight * (i / 2) - 1, ((cellWidth - 5) * frame) / frameMax, ((cellHeight - 4) * frame) / frameMax);
						int iconX = left + 69 + cellWidth * col + (cellWidth - 60) / 2 - 2;
						int iconY = top + 49 + cellHeight * row + 44 - 2 - 25;
						int[] entry = buildList_[buildCategory_][index];
						// entry[0] of -1 and -2 are special entries with fixed icons; any other
						// entry draws chip model entry[1].
						if (entry[0] == -1)
						{
							apdat_.resFarm_.seb[39].Draw(g, iconX, iconY, apdat_.resFarm_.img, -1);
						}
						else if (entry[0] == -2)
						{
							apdat_.resFarm_.seb[41].Draw(g, iconX - 6, iconY + 10, apdat_.resFarm_.img, -1);
						}
						else
						{
							ChipModel chipModel = apdat_.chipModels_[entry[1]];
							int widthNum = chipModel.GetWidthNum(chipModel.frame_) - 1;
							int heightNum = chipModel.GetHeightNum(chipModel.frame_) - 1;
							// The model is centred on its isometric footprint. For widthNum 1 and
							// heightNum 0 this gives cx = iconX + 15 and cy = iconY + 3, since -15
							// / 4 truncates to -3.
							int cx = iconX - (-widthNum + heightNum) * 30 / 2;
							int cy = iconY - (-widthNum - heightNum) * 15 / 4;
							apdat_.DrawChipModel(g, chipModel, cx, cy + chipModel.viewOffset_, false, chipModel.frame_, true, null, null, loopCounter_);
							if (apdat_.chipModels_[chipModel.id_].new_)
							{
								apdat_.resCom_.DrawSeb(g, left + 69 + cellWidth * col + 2, top + 49 + cellHeight * (i / 2) + 3, 16);
							}
							// Unique models also print entry[0] after a colon in the cell's
							// corner.
							if (chipModel.Check(ChipModel.FLAG_UNIQUE))
							{
								iconX = left + 69 + cellWidth * col + (cellWidth - 5);
								iconY = top + (49 + cellHeight * (i / 2));
								apdat_.DrawNumImage(g, 20, ":" + entry[0], iconX - 2, iconY + 3, 2, 4);
							}
						}
						g.ClearClip();
					}
				}
				for (int i = 0; i < 3; i++)
				{
					int tabX = left + 66 + tabWidth * i;
					GameView.AddTouch(g, 3, tabX, top + 20 + 6, 54, 20, 327680 | i, bririlin.unity.surface.TouchOption.Create().Margin(0, 0, 30, 0));
				}
				// The scroll bar touch gets the row count (length + 1) / 2 and 3 visible rows, so
				// 7 entries give 4 rows.
				GameView.AddTouch(g, 14, left + 64 + boxWidth - 6 + 1, top + 46 + 1, 3, 163, 262144, bririlin.unity.surface.TouchOption.Create(new int[3]
				{
					((buildList_[buildCategory_].Length + 1) / 2),
					3,
					131072
				}));
				GameView.AddTouch(g, 18, left + 64 + 10 - loopCounter_ % 20 / 5 - 5, top + 31 + 4, apdat_.resCom_.seb[5], 3, 16, bririlin.unity.surface.TouchOption.Create().Margin(50, 5, 20, 5));
				GameView.AddTouch(g, 18, left + 64 + boxWidth - 10 + loopCounter_ % 20 / 5, top + 31 + 4, apdat_.resCom_.seb[5], 1, 18, bririlin.unity.surface.TouchOption.Create().Margin(5, 50, 20, 5));
				int sideSoftWidth = view_.GetSideSoftWidth();
				// Unlike the main menu bar, this width is not clamped, so barScale follows the
				// game width directly.
				int barRight = sideSoftWidth + view_.GetGameWidth() - view_.GetSideSoftWidth() * 2;
				int barWidth = barRight - sideSoftWidth;
				float barScale = (float)barWidth / 240f;
				int originX = g.GetOriginX();
				int originY = g.GetOriginY();
				g.SetOrigin(0, 0);
				g = apdat_.BeginTempRender(g);
				int barY = view_.GetGameHeight() - 22;
				apdat_.DrawSebScale(g, sideSoftWidth, barY, apdat_.resFarm_.seb[42], 0, barWidth, -1);
				if (select_ < buildList_[buildCategory_].Length)
				{
					int[] entry = buildList_[buildCategory_][select_];
					string name = string.Empty;
					// price -1 means no price is shown, which is the case for the first special
					// entry. The second special entry has a fixed price of 5000.
					int price = -1;
					ChipModel chipModel = null;
					if (entry[0] == -1)
					{
						name = "撤去";
					}
					else if (entry[0] == -2)
					{
						name = "配置替え";
						price = 5000;
					}
					else
					{
						chipModel = apdat_.chipModels_[entry[1]];
						name = chipModel.name_;
						price = chipModel.price_;
					}
					g.SetColor(255, 255, 255);
					g.DrawString(name, (float)sideSoftWidth + 8f * barScale, barY + 6);
					if (price != -1)
					{
						g.SetColor(255, 255, 255);
						// The price turns red when CheckMoney reports it cannot be paid.
						if (!apdat_.CheckMoney(price))
						{
							g.SetColor(Graphics.GetColorOfRGB(200, 0, 0));
						}
						g.DrawString(YEN(price), (float)barRight - 8f * barScale, barY + 6, 4);
					}
				}
				g = apdat_.EndTempRender(g, 22);
				g.SetOrigin(originX, originY);
				// The cursor is placed at the selected cell relative to the scroll position, using
				// the same column and row split as the grid.
				int selCol = (select_ - scrollValue_ * 2) % 2;
				int selRow = (select_ - scrollValue_ * 2) / 2;
				apdat_.resCom_.seb[0].Draw(g, left + 135 + cellWidth * selCol, 80 + cellHeight * selRow - 2, apdat_.resCom_.img, -1);
			}
			else if (type_ == TYPE_BUILD_INFO || type_ == TYPE_FACILITY_SELECT)
			{
				int windowWidth = 218;
				int windowHeight = 186;
				string title = "施設情報";
				if (type_ == TYPE_FACILITY_SELECT)
				{
					windowWidth = 218;
					windowHeight = 186;
					title = "利用する施設を選択";
				}
				// building_ is used when set; otherwise the building comes from mapchip_, and it
				// stays null when neither is set.
				Building building = building_;
				if (building == null && mapchip_ != null)
				{
					building = mapchip_.GetBuilding();
				}
				// Page count comes from tabs_, or from mapchips_ when that is set, for building
				// info; for facility select it is the number of candidate models in list1_.
				int pagesNum = 0;
				if (type_ == TYPE_BUILD_INFO)
				{
					pagesNum = tabs_.Length;
					if (mapchips_ != null)
					{
						pagesNum = mapchips_.Length;
					}
				}
				else if (type_ == TYPE_FACILITY_SELECT)
				{
					pagesNum = list1_.Length;
				}
				int[] wnd = DrawWindow(g, windowWidth, windowHeight, title, 8, 24, 21, WNDFLAG_BOX, page_, pagesNum);
				int left = wnd[WNDRET_BOX_LEFT] + 10;
				int y = GetBoxHeaderY(wnd[WNDRET_BOX_TOP]);
				y = GetBoxHeaderY(wnd[WNDRET_BOX_TOP]);
				int x = wnd[WNDRET_BOX_LEFT] + 10;
				int pos = y + 10;
				int tab = tabs_[0];
				// Facility select shows candidate model list1_[page_]; building info uses
				// chipModel_ and, without mapchips_, the tab tabs_[page_].
				ChipModel model = chipModel_;
				if (type_ == TYPE_BUILD_INFO && mapchips_ != null)
				{
					tab = tabs_[0];
				}
				else if (type_ == TYPE_FACILITY_SELECT)
				{
					model = apdat_.chipModels_[list1_[page_]];
				}
				else
				{
					tab = tabs_[page_];
				}
				string name = model.name_;
				// A model with upkeep puts its name left of the upkeep column; otherwise the name
				// is centred.
				if (model.upkeep_ != 0)
				{
					g.SetColor(30, 30, 30);
					g.DrawString(name, wnd[WNDRET_BOX_LEFT] + (140 - wnd[WNDRET_BOX_LEFT]) / 2, y, 2);
					g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
					g.DrawString(LF("10,,+1"), "維持費", 130f, y);
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					g.DrawString(LF("10,,+1"), (model.upkeep_ != 0) ? YEN(model.upkeep_) : "--", wnd[WNDRET_BOX_RIGHT], y, 4);
				}
				else
				{
					g.SetColor(30, 30, 30);
					g.DrawString(name, 120f, y, 2);
				}
				int[] initial = new int[3];
				int[] bonus = new int[3];
				int[] total = new int[3];
				for (int i = 0; i < 3; i++)
				{
					initial[i] = model.GetInitialSpec(i);
					// Without a building the three specs come from the model. With a building they
					// come from the building, except spec 0, which is attractive_ with bonus
					// attractive_ - initial.
					if (building == null)
					{
						bonus[i] = model.GetBonusSpec(i);
						total[i] = model.GetSpec(i);
					}
					else
					{
						bonus[i] = building.GetBonusSpec(i);
						total[i] = building.GetSpec(i);
						if (i == 0)
						{
							bonus[i] = building.attractive_ - initial[i];
							total[i] = building.attractive_;
						}
					}
				}
				if (tab == 0)
				{
					bool horseUse = model.Check(ChipModel.FLAG_HORSE_USE);
					bool showSpec = model.CheckUse() && model.CheckEnableSpec();
					int specX = left + 70;
					y = wnd[WNDRET_BOX_TOP] + 10;
					// With no second spec the table starts 52 further right.
					if (model.specTable_[1] == -1)
					{
						specX += 52;
					}
					int attractive = total[0];
					// The spec table has header, base, bonus and total rows for the model's two
					// spec slots; the first slot is a plain number and the second is drawn as a
					// currency value.
					if (showSpec)
					{
						y += 8;
						pos = specX + 34;
						int tableWidth = wnd[WNDRET_BOX_RIGHT] - 10 - (specX - 2) + 5;
						int tableHeight = 49;
						g.SetColor(Graphics.GetColorOfRGB(206, 187, 153));
						g.DrawRect(specX - 5, y + 13, tableWidth - 1 + 2, 16f);
						g.DrawRect(specX - 5, y + 13 + 16, tableWidth - 1 + 2, 16f);
						g.DrawRect(specX + 32, y - 3, 31f, tableHeight - 1);
						g.DrawRect(specX + 32 + 31, y - 3, tableWidth - 67, tableHeight - 1);
						int firstSpec = model.specTable_[0];
						int secondSpec = model.specTable_[1];
						g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
						if (firstSpec != -1)
						{
							g.DrawString(LF("10,,+1"), ChipModel.SPECNAMES[firstSpec], pos + 14, y, 2);
						}
						if (secondSpec != -1)
						{
							g.DrawString(LF("10,,+1"), ChipModel.SPECNAMES[secondSpec], pos + 28 + (wnd[WNDRET_BOX_RIGHT] - 10 - (pos + 28)) / 2 + 2, y, 2);
						}
						y += 16;
						g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
						g.DrawString(LF("10,,+1"), "基本", specX, y, 17);
						g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
						if (firstSpec != -1)
						{
							g.DrawString(LF("10,,+1"), JString.ValueOf(initial[firstSpec]), pos + 28 - 2, y, 4);
						}
						if (secondSpec != -1)
						{
							g.DrawString(LF("10,,+1"), YEN("\\", initial[secondSpec]), wnd[WNDRET_BOX_RIGHT] - 10, y, 4);
						}
						y += 16;
						g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
						g.DrawString(LF("10,,+1"), "ﾎﾞｰﾅｽ", specX, y, 17);
						g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
						if (firstSpec != -1)
						{
							g.DrawString(LF("10,,+1"), JString.ValueOf(bonus[firstSpec]), pos + 28 - 2, y, 4);
						}
						if (secondSpec != -1)
						{
							g.DrawString(LF("10,,+1"), YEN("\\", bonus[secondSpec]), wnd[WNDRET_BOX_RIGHT] - 10, y, 4);
						}
						y += 20;
						g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
						g.DrawString(LF("10,,+1"), "合計", specX, y, 17);
						g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
						if (firstSpec != -1)
						{
							g.DrawString(LF("10,,+1"), JString.ValueOf(total[firstSpec]), pos + 28 - 2, y, 4);
						}
						if (secondSpec != -1)
						{
							g.DrawString(LF("10,,+1"), YEN("\\", total[secondSpec]), wnd[WNDRET_BOX_RIGHT] - 10, y, 4);
						}
						g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
						g.DrawString(LF("10,,+1"), ChipModel.SPECNAMES[0], wnd[WNDRET_BOX_LEFT] + 10, y, 17);
						// Spec 0 shows -- when its initial value is 0, otherwise the total as
						// image digits.
						if (initial[0] == 0)
						{
							g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
							g.DrawString(LF("10,,+1"), "--", specX - 13, y, 4);
						}
						else
						{
							apdat_.DrawNumImage(g, 88, (long)attractive, specX - 13, y, 0, 4);
						}
						y += 16;
					}
					int clipX = wnd[WNDRET_BOX_LEFT] + 2;
					int clipY = wnd[WNDRET_BOX_TOP] + 2;
					int clipWidth = specX - 5 - 2 - clipX;
					int clipHeight = 60;
					// Without the table the model image gets the full box width, plus 16 more
					// height when spec 0 is disabled.
					if (!showSpec)
					{
						clipX = wnd[WNDRET_BOX_LEFT];
						clipWidth = wnd[WNDRET_BOX_WIDTH];
						clipHeight = 60;
						if (!model.specEnables_[0])
						{
							clipHeight += 16;
						}
					}
					g.SetClip(clipX, clipY, clipWidth, clipHeight);
					int widthNum = model.GetWidthNum(buildFrame_) - 1;
					int heightNum = model.GetHeightNum(buildFrame_) - 1;
					// The model is centred in the clip with its footprint offset (w - h) * 15;
					// horse-use models sit 10 pixels lower.
					int cx = clipX + clipWidth / 2 - 30 + (widthNum - heightNum) * 30 / 2;
					int cy = clipY + clipHeight - 29 + model.viewOffset_;
					if (horseUse)
					{
						cy += 10;
					}
					apdat_.DrawChipModel(g, model, cx, cy, true, buildFrame_, true, null, humans_, mapchip_, loopCounter_);
					g.ClearClip();
					if (model.specEnables_[0] && !showSpec)
					{
						pos = wnd[WNDRET_BOX_BOTTOM] - 54;
						g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
						g.DrawString(LF("10,,+1"), ChipModel.SPECNAMES[0], 115f, pos, 4);
						apdat_.DrawNumImage(g, 88, ":", total[0], string.Empty, 125f, pos, 0);
					}
					int textY = wnd[WNDRET_BOX_BOTTOM] - 5 - 28 - 2;
					int textHeight = 28;
					// Customer- and horse-use models get a shorter description, leaving room for
					// the line below it.
					if (model.Check(ChipModel.FLAG_CUSTOMER_USE) || model.Check(ChipModel.FLAG_HORSE_USE))
					{
						textHeight = 12;
						textY -= 3;
					}
					string explain = model.explain_;
					TextLayout.Draw(g, explain, wnd[WNDRET_BOX_LEFT] + 8, textY, wnd[WNDRET_BOX_RIGHT] - wnd[WNDRET_BOX_LEFT] - 16, textHeight, Graphics.GetColorOfRGB(30, 30, 30), 4, 34);
					// link_ false replaces the extra line with a red warning.
					if (link_)
					{
						if (model.Check(ChipModel.FLAG_CUSTOMER_USE))
						{
							g.SetColor(60, 100, 200);
							if (model.getType_ == 0)
							{
								g.DrawString(LF("10,,+1"), "見学者の評価もあがりやすい", 120f, textY + 20, 2);
							}
							else
							{
								apdat_.resCom_.DrawSeb(g, wnd[WNDRET_BOX_LEFT] + 10, textY + 20 - 3, 45, 0);
								g.DrawString(LF("10,,+1"), LT("<0>も入手可能", "馬メダル"), 130f, textY + 20, 2);
							}
						}
					}
					else
					{
						TextLayout.Draw(g, "入口から辿りつけません", wnd[WNDRET_BOX_LEFT] + 8, textY + 20, wnd[WNDRET_BOX_RIGHT] - wnd[WNDRET_BOX_LEFT] - 16, 12f, Graphics.GetColorOfRGB(255, 0, 0), 4, 34);
					}
					if (model.Check(ChipModel.FLAG_HORSE_USE))
					{
						y = wnd[WNDRET_BOX_BOTTOM] - 18;
						g.SetColor(60, 100, 200);
						g.DrawString(LF("10,,+1"), "影響", wnd[WNDRET_BOX_LEFT] + 10, y);
						// Horse-use effects fill two columns from useEffectList_, one status each;
						// columns past the list draw only the empty frame.
						int columns = 2;
						for (int col = 0; col < columns; col++)
						{
							int[] area = apdat_.GetEvenlyDivisionArea(wnd[WNDRET_BOX_LEFT] + 40, wnd[WNDRET_BOX_RIGHT] - 6, 0, col, columns);
							int status = -1;
							int effect = 0;
							if (col < model.useEffectList_.Length)
							{
								status = model.useEffectList_[col][0];
								effect = model.useEffectList_[col][1];
							}
							g.SetColor(206, 187, 153);
							g.DrawRectPoint(area[0] - 1, y - 3, area[1], y + 12 + 2 - 1);
							if (status != -1)
							{
								int statusIcon = HorseData.GetStatusIcon(status);
								apdat_.resCom_.DrawSeb(g, area[0], y - 2, 74, statusIcon);
								g.SetColor(60, 100, 200);
								g.DrawString(LF("10,,+1"), HorseData.STATUSNAME_OMIT[status], area[0] + 20, y);
								pos = area[0] + 20 + 24;
								int width = area[1] - pos;
								// One icon is drawn per point of |effect|, 10 apart and centred:
								// with 3 icons the first sits 10 left of centre. The frame is 12
								// instead of 11 when STATUSPARAMS[status][0] is 1.
								int count = JMath.Abs(effect);
								int step = 10;
								pos = pos + width / 2 - (count - 1) * step / 2;
								for (int k = 0; k < count; k++)
								{
									int cw = 24;
									int iconFrame = 11;
									if (HorseData.STATUSPARAMS[status][0] == 1)
									{
										iconFrame++;
									}
									apdat_.resCom_.DrawSebAnchor(g, pos, y, cw, iconFrame, 2);
									pos += step;
								}
							}
						}
					}
					y = GetBoxFooterY(wnd[WNDRET_BOX_BOTTOM]);
					if (type_ == TYPE_FACILITY_SELECT)
					{
						int[] rect = null;
						g.SetColor(0, 0, 0);
						// The command label depends on whether the shown model is the current
						// chipModel_; the touch covers the returned rect.
						rect = ((model != chipModel_) ? DrawCommand(g, "設定する", 120, y, 2, true, 10, true) : DrawCommand(g, "解除する", 120, y, 2, true, 10, true));
						GameView.AddTouch(g, 2, rect[0], rect[1], rect[2], rect[3]);
					}
					else if (chipModel_.Check(ChipModel.FLAG_ENABLE_ITEM))
					{
						// The item command is greyed unless some usable item has stock.
						bool hasItem = false;
						for (int i = 0; i < apdat_.itemData_.Length; i++)
						{
							ItemData itemData = apdat_.itemData_[i];
							if (itemData.Check(ItemData.FLAG_USE) && 0 < itemData.stock_)
							{
								hasItem = true;
							}
						}
						g.SetColor((!hasItem) ? 128 : 0, (!hasItem) ? 128 : 0, (!hasItem) ? 128 : 0);
						int[] rect = DrawCommand(g, "ﾀｯﾁでｱｲﾃﾑを使う", 120, y, 2, true, 1, true);
						GameView.AddTouch(g, 2, rect[0], rect[1], rect[2], rect[3]);
					}
				}
				else if (tab == 1)
				{
					int splitX = 100;
					int clipX = wnd[WNDRET_BOX_LEFT] + 5;
					int clipY = wnd[WNDRET_BOX_TOP] + 2;
					int clipWidth = splitX - clipX;
					int clipHeight = 86;
					g.SetClip(clipX, clipY, clipWidth, clipHeight + 10);
					int widthNum = model.GetWidthNum(buildFrame_) - 1;
					int heightNum = model.GetHeightNum(buildFrame_) - 1;
					int cx = clipX + clipWidth / 2 - 30 + (widthNum - heightNum) * 30 / 2 - 2;
					int cy = clipY + clipHeight - 29 + model.viewOffset_;
					// DrawChipModel returns a list of [value, x, y] hit points. Each gets a 30 by
					// 80 touch starting 25 left of and 40 above that point.
					Vector vector = apdat_.DrawChipModel(g, model, cx, cy, true, buildFrame_, true, null, humans_, mapchip_, loopCounter_);
					if ((object)vector != null)
					{
						for (int i = 0; i < vector.Size(); i++)
						{
							int[] hit = (int[])vector.ElementAt(i);
							GameView.AddTouch(g, 27, hit[1] - 25, hit[2] - 40, 30, 80, hit[0]);
						}
					}
					g.ClearClip();
					// list2_[select_] encodes slot * 2 + part, with odd values for the foal row: 3
					// gives slot 1, part 1. The foal marker is shifted by one pixel.
					int slot = list2_[select_] / 2;
					int part = (list2_[select_] % 2 != 0) ? 1 : 0;
					int[] node = model.GetNode(slot, part);
					x = cx + node[0] - 10;
					pos = cy + node[1] - 10;
					if (part == 1)
					{
						x++;
						pos++;
					}
					apdat_.resCom_.DrawSeb(g, x, pos + loopCounter_ / 8 % 2, 75);
					x = splitX + 10;
					pos = wnd[WNDRET_BOX_TOP] + 10;
					g.SetColor(60, 100, 200);
					g.DrawString(LF("10,,+1"), "管理中の馬", x, pos);
					g.SetColor(153, 153, 153);
					g.DrawLine(x - 5, pos + 13, x + 96, pos + 13, 1f);
					pos += 18;
					// Each human gets a row with the horse name, or dashes when the slot is empty.
					// The touch is added only when that slot's code is found in list2_, and its
					// value carries the position found there.
					for (int i = 0; i < humans_.Length; i++)
					{
						int nameX = x + 12 + 4;
						int nameWidth = wnd[WNDRET_BOX_RIGHT] - 10 - nameX;
						g.SetColor(60, 100, 200);
						g.DrawString(LF("10,,+1"), (i + 1) + ".", x, pos);
						game.Human human = humans_[i];
						bool select = list2_[select_] == i * 2;
						g.SetColor(30, 30, 30);
						int[] rect = DrawSelect(LF("10,,+1"), g, (human != null) ? human.horse_.name_ : "------------", nameX, pos, nameWidth, 2, select, select);
						bririlin.unity.surface.TouchOption touchOption = bririlin.unity.surface.TouchOption.Create(256);
						// A row with no foal below it gets extra touch margin.
						if (human != null && human.horse_.GetFoal() == null)
						{
							touchOption.Margin(16, 16, 8, 17);
						}
						int index = Util.Search(list2_, i * 2);
						if (index != -1)
						{
							GameView.AddTouch(g, 3, rect[0], rect[1], rect[2], rect[3], 131072 | index, touchOption);
						}
						pos += 17;
						HorseData foal = null;
						if (human != null)
						{
							foal = human.horse_.GetFoal();
						}
						// With no foal the row shows statuses 2 and 3, or dashes when the horse
						// itself is a foal. Otherwise a second selectable line shows the foal,
						// found through list1_ and then list2_.
						if (foal == null)
						{
							int[] statuses = new int[2] { 2, 3 };
							for (int j = 0; j < statuses.Length; j++)
							{
								int[] area = apdat_.GetEvenlyDivisionArea(x, wnd[WNDRET_BOX_RIGHT] - 10, 12, j, statuses.Length);
								int status = statuses[j];
								int statusIcon = HorseData.GetStatusIcon(status);
								if (statusIcon != -1)
								{
									apdat_.resCom_.DrawSeb(g, area[0], pos - 1, 74, statusIcon);
								}
								if (human != null)
								{
									if (human.horse_.foal_)
									{
										g.SetColor(30, 30, 30);
										g.DrawString(LF("10,,+1"), "--", area[1], pos + 1, 4);
									}
									else
									{
										apdat_.DrawNumImage(g, 60, (long)human.horse_.GetStatus(status), area[1], pos + 1, 0, 4);
									}
								}
							}
						}
						else
						{
							select = (foal != null && foal.id_ == list1_[list2_[select_]]);
							g.SetColor(30, 30, 30);
							rect = DrawSelect(LF("10,,+1"), g, foal.name_, nameX, pos, nameWidth, 2, select, select);
							index = Util.Search(list1_, foal.id_);
							if (index != -1)
							{
								index = Util.Search(list2_, index);
							}
							if (index != -1)
							{
								GameView.AddTouch(g, 3, rect[0], rect[1], rect[2], rect[3], 131072 | index, bririlin.unity.surface.TouchOption.Create(256));
							}
						}
						pos += 21;
					}
					int textY = wnd[WNDRET_BOX_BOTTOM] - 5 - 12 - 2;
					int textHeight = 12;
					string explain = model.explain_;
					if (explain != null)
					{
						TextLayout.Draw(g, explain, wnd[WNDRET_BOX_LEFT] + 8, textY, wnd[WNDRET_BOX_RIGHT] - wnd[WNDRET_BOX_LEFT] - 16, textHeight, Graphics.GetColorOfRGB(30, 30, 30), 4, 34);
					}
					y = GetBoxFooterY(wnd[WNDRET_BOX_BOTTOM]);
					g.SetColor(60, 100, 200);
					// An entry of -1 in list1_ marks an empty stall; otherwise the footer shows
					// growth time for a foal, or age and grade.
					if (list1_[list2_[select_]] == -1)
					{
						g.DrawString("この厩舎は空いています", 120f, y, 2);
					}
					else
					{
						HorseData horse = (HorseData)apdat_.horseData_.ElementAt(list1_[list2_[select_]]);
						if (horse.foal_)
						{
							g.DrawString(horse.GetGrowthTimeText(), 120f, y, 2);
						}
						else
						{
							g.DrawString(LT("<0>歳 <1>クラス", horse.age_ + "\t" + EntryData.GRADENAMES[horse.grade_]), 120f, y, 2);
						}
					}
				}
			}
			else if (type_ == TYPE_SHOP)
			{
				int height = 186;
				int bottomSpace = 21;
				int[] wnd = DrawWindow(g, 218, height, "パンプキン邸", 8, 24, bottomSpace, WNDFLAG_BOX);
				int x = wnd[WNDRET_BOX_LEFT] + 10;
				int y = GetBoxHeaderY(wnd[WNDRET_BOX_TOP]);
				DrawScroll(g, wnd, list1_.Length, 5, 0, 131072);
				g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
				g.DrawString("価格", wnd[WNDRET_BOX_RIGHT] - 10, y, 4);
				g.DrawString("在庫", wnd[WNDRET_BOX_RIGHT] - 80 + 9, y, 4);
				g.DrawString("合計", x, y, 17);
				g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
				g.DrawString(LT("<0>種類", (long)list1_.Length), x + 65, y, 4);
				y = wnd[WNDRET_BOX_TOP] + 7;
				// Up to five items are listed from scrollValue_; the loop stops early at the end
				// of list1_.
				for (int i = scrollValue_; i < scrollValue_ + 5; i++)
				{
					if (i >= list1_.Length)
					{
						break;
					}
					int itemId = list1_[i];
					int color = ((select_ != i) ? Graphics.GetColorOfRGB(30, 30, 30) : AppData.COLOR_SELECT_TEXT);
					if (select_ == i)
					{
						int bgX = x + 20;
						g.SetColor(AppData.COLOR_SELECT_BG);
						g.FillRect(bgX - 1, y - 1, wnd[WNDRET_BOX_RIGHT] - 10 - bgX + 2, 14f);
					}
					int touchX = x + 20;
					// Each row's touch value carries the list position ORed into 131072.
					GameView.AddTouch(g, 11, touchX - 1, y - 1, wnd[WNDRET_BOX_RIGHT] - 10 - touchX + 2, 14, 131072 | i, bririlin.unity.surface.TouchOption.Create(16));
					ItemData item = apdat_.itemData_[itemId];
					g.SetColor(color);
					g.DrawString(LF("10,,+1"), item.name_, x + 20, y, 17);
					g.SetColor((!apdat_.CheckMoney(item.price_)) ? Graphics.GetColorOfRGB(255, 0, 0) : color);
					g.DrawString(LF("10,,+1"), YEN(item.price_), (float)wnd[WNDRET_BOX_RIGHT] - 10, y, 4);
					apdat_.DrawIcon(g, x, y - 3, item.GetIcon());
					if (item.new_)
					{
						apdat_.resCom_.DrawSeb(g, x - 6, y - 2, 16);
					}
					if (item.saleNum_ != -1 && !item.Check(ItemData.FLAG_UNIQUE) && type_ == TYPE_SHOP)
					{
						int saleNum = item.saleNum_;
						// The stock shown is capped at 99, and only for non-unique items with a
						// limited stock.
						if (99 < saleNum)
						{
							saleNum = 99;
						}
						apdat_.DrawNumImage(g, 23, (long)saleNum, wnd[WNDRET_BOX_RIGHT] - 80, y + 2, 0, 4);
					}
					if (select_ == i)
					{
						apdat_.resCom_.seb[1].Draw(g, x - 10, y + 6, apdat_.resCom_.img, -1);
					}
					y += 16;
					list2_[item.id_]++;
				}
				if (list1_.Length == 0)
				{
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					g.DrawString(LF("10,,+1"), "在庫切れです", 120f, y, 2);
				}
				y = wnd[WNDRET_BOX_BOTTOM] - 21 - 16;
				g.SetColor(AppData.COLOR_RULED_LINE);
				g.DrawLine(wnd[WNDRET_BOX_LEFT] + 2, y, wnd[WNDRET_BOX_RIGHT] - 3, y, 1f);
				y += 4;
				if (select_ < list1_.Length)
				{
					ItemData item = apdat_.itemData_[list1_[select_]];
					// Unique and CATEGORY_ETC items hide the owned count and give the description
					// 28 pixels instead of 12.
					bool hideOwned = item.Check(ItemData.FLAG_UNIQUE) || item.category_ == ItemData.CATEGORY_ETC;
					height = 12;
					if (hideOwned)
					{
						height += 16;
					}
					if (item.Check(ItemData.FLAG_USE))
					{
						TextLayout.Draw(LF("10,,+1"), g, item.explain_, wnd[WNDRET_BOX_LEFT] + 10, y, wnd[WNDRET_BOX_RIGHT] - wnd[WNDRET_BOX_LEFT] - 20, height, Graphics.GetColorOfRGB(30, 30, 30), 4, 34);
					}
					else
					{
						TextLayout.Draw(LF("10,,+1"), g, item.explain_, wnd[WNDRET_BOX_LEFT] + 10, y, wnd[WNDRET_BOX_RIGHT] - wnd[WNDRET_BOX_LEFT] - 20, height, Graphics.GetColorOfRGB(30, 30, 30), 4, 34);
					}
					if (!hideOwned)
					{
						g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
						g.DrawString("所有数", 130f, y + 16, 17);
						int haveNum = item.stock_;
						// Build items count ownership through the chip model named by
						// purchaseScript_[0][1].
						if (item.category_ == ItemData.CATEGORY_BUILD)
						{
							haveNum = apdat_.chipModels_[item.purchaseScript_[0][1]].haveNum_;
						}
						g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
						g.DrawString(LT("<0>個", (long)haveNum), wnd[WNDRET_BOX_RIGHT] - 10, y + 16, 4);
					}
				}
				x = wnd[WNDRET_BOX_LEFT] + 5;
				y = GetBoxFooterY(wnd[WNDRET_BOX_BOTTOM]);
				g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
				g.DrawString("タッチで購入します", 120f, y, 2);
			}
			else if (type_ != TYPE_WAIT && type_ != TYPE_ENDING)
			{
				_draw2(g);
			}
		}
	}
}
