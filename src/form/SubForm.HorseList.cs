/*
 * Draws a scrollable horse list inside a sub-form window, and releases the form's state when it
 * closes. DrawHorseList first paints a header row picked by pageId. It then scans every horse in
 * list1_ for the largest main status, which scales the bars. Last, it draws one row per visible
 * index starting at scrollValue_ and registers touch regions whose ids carry the row (and, in the
 * training plan layout, the column). list1_ holds indices into the shared apdat_.horseData_ list.
 * Finish disposes images and resources, clears new_ flags for entries marked in list2_, drops
 * unbought horses from the shared list on the buy screen, and runs any delayed script event.
 */
using form;
using java.util;
using bririlin.unity.io;
using bririlin.unity.surface;
using bririlin.unity.ui;
using bririlin.unity.util;
using main;
using System;
using data;

namespace form
{
	public partial class SubForm : MyFormBase
	{
		/// <summary>
		/// wnd is the window rectangle read through the WNDRET_* indices, pageId picks the column
		/// set, and showMax is how many rows fit; rows run from scrollValue_ until showMax rows are
		/// drawn or list1_ runs out.
		/// </summary>
		internal void DrawHorseList(Graphics g, int[] wnd, int pageId, int showMax)
		{
			// In the training plan layout whole rows are not selectable; selection is per cell
			// through select_ and select2_, and each row gets an extra line of plan cells below
			// it.
			bool trainPlan = this.type_ == SubForm.TYPE_TRAIN_PLAN;
			// The scroll bar is sized from the full list1_ length; 131072 is also the base that
			// row touch ids are OR'd with at the row touch registration below.
			base.DrawScroll(g, wnd, this.list1_.Length, showMax, 0, 131072);
			int left = wnd[MyFormBase.WNDRET_BOX_LEFT] + 10;
			int y = MyFormBase.GetBoxHeaderY(wnd[MyFormBase.WNDRET_BOX_TOP]);
			// Default header colour; some pages override it per column, and the override carries
			// over to later columns.
			g.SetColor(60, 100, 200);
			if (pageId == 0)
			{
				if (trainPlan)
				{
					for (int i = 0; i < SubForm.TRAINPLAN_TEXT.Length; i++)
					{
						// Each column's anchor is element 2 of the evenly divided slot; the plan
						// cells below pass the same span and count, so headers and cells line up
						// only while both calls match.
						int[] area = this.apdat_.GetEvenlyDivisionArea(wnd[MyFormBase.WNDRET_BOX_LEFT] + 20, wnd[MyFormBase.WNDRET_BOX_RIGHT] - 5, 0, i, SubForm.TRAINPLAN_TEXT.Length);
						g.DrawString(SubForm.TRAINPLAN_TEXT[i], area[2], y, 2);
					}
				}
				else
				{
					// These two x offsets (right edge minus 60 and minus 10) match where page 0
					// rows draw the grade icon and the age text.
					g.DrawString("クラス", wnd[MyFormBase.WNDRET_BOX_RIGHT] - 60, y, 2);
					g.DrawString("馬齢", wnd[MyFormBase.WNDRET_BOX_RIGHT] - 10, y, 4);
				}
			}
			else if (pageId == 1)
			{
				for (int j = 0; j < HorseData.MAINLIST_STATUS.Length; j++)
				{
					int statusId = HorseData.MAINLIST_STATUS[j];
					int[] area = this.apdat_.GetEvenlyDivisionArea(wnd[MyFormBase.WNDRET_BOX_LEFT] + 15, wnd[MyFormBase.WNDRET_BOX_RIGHT], 6, j, HorseData.MAINLIST_STATUS.Length);
					// Only status ids 2 to 5 set a colour; any other id keeps whatever colour the
					// previous column (or the initial header colour) left set.
					if (statusId == 2)
					{
						g.SetColor(255, 91, 0);
					}
					else if (statusId == 3)
					{
						g.SetColor(0, 102, 255);
					}
					else if (statusId == 4)
					{
						g.SetColor(14, 159, 0);
					}
					else if (statusId == 5)
					{
						g.SetColor(255, 26, 255);
					}
					int statusIcon = HorseData.GetStatusIcon(statusId);
					// GetStatusIcon returns -1 for statuses that have no icon, in which case only
					// the name is drawn.
					if (statusIcon != -1)
					{
						this.apdat_.resCom_.DrawSeb(g, area[0], y - 1, 74, statusIcon);
					}
					// The Japanese layout anchors the name in the slot's middle element; other
					// languages draw it 16 px right of the slot start so it clears the icon.
					if (MyFormBase.Jp())
					{
						g.DrawStringBold(HorseData.STATUSNAME[statusId], area[1], y, Graphics.GetColorOfRGB(255, 255, 255), 4);
					}
					else
					{
						g.DrawStringBold(HorseData.STATUSNAME[statusId], area[0] + 16, y, Graphics.GetColorOfRGB(255, 255, 255));
					}
				}
			}
			else if (pageId == 2)
			{
				for (int k = 0; k < HorseData.SUBLIST_STATUS.Length; k++)
				{
					int statusId = HorseData.SUBLIST_STATUS[k];
					int[] area = this.apdat_.GetEvenlyDivisionArea(wnd[MyFormBase.WNDRET_BOX_LEFT] + 30, wnd[MyFormBase.WNDRET_BOX_RIGHT], 0, k, HorseData.SUBLIST_STATUS.Length);
					int statusIcon = HorseData.GetStatusIcon(statusId);
					if (statusIcon != -1)
					{
						// Statuses with an icon show only the icon; the text name is the fallback
						// for statuses without one.
						this.apdat_.resCom_.DrawSebAnchor(g, area[2], y - 1, 74, statusIcon, 2);
					}
					else
					{
						g.SetColor(60, 100, 200);
						g.DrawString(HorseData.STATUSNAME[statusId], area[2], y, 2);
					}
				}
			}
			else if (pageId == 5)
			{
				// The <0> placeholder is filled with the remaining stable space from apdat_.
				g.DrawString2(MyFormBase.LT("あと <co=30,30,30><0>頭</co> 飼育可能です", this.apdat_.GetStableSpace()), wnd[MyFormBase.WNDRET_BOX_LEFT] + 5, y);
				g.DrawString("金額", wnd[MyFormBase.WNDRET_BOX_RIGHT] - 10, y, 4);
			}
			else if (pageId == 6)
			{
				g.DrawString("平均価格", wnd[MyFormBase.WNDRET_BOX_RIGHT] - 10, y, 4);
			}
			else if (pageId == 3)
			{
				for (int l = 0; l < HorseData.MAINLIST_STATUS.Length; l++)
				{
					int statusId = HorseData.MAINLIST_STATUS[l];
					int[] area = this.apdat_.GetEvenlyDivisionArea(wnd[MyFormBase.WNDRET_BOX_LEFT] + 30, wnd[MyFormBase.WNDRET_BOX_RIGHT], 0, l, HorseData.MAINLIST_STATUS.Length);
					if (statusId == 2)
					{
						g.SetColor(255, 91, 0);
					}
					else if (statusId == 3)
					{
						g.SetColor(0, 102, 255);
					}
					else if (statusId == 4)
					{
						g.SetColor(14, 159, 0);
					}
					else if (statusId == 5)
					{
						g.SetColor(255, 26, 255);
					}
					g.DrawStringBold(HorseData.STATUSNAME[statusId], area[2], y, Graphics.GetColorOfRGB(255, 255, 255), 2);
				}
			}
			else if (pageId == 4)
			{
				for (int m = 0; m < HorseData.SUBLIST_STATUS.Length; m++)
				{
					int statusId = HorseData.SUBLIST_STATUS[m];
					int[] area = this.apdat_.GetEvenlyDivisionArea(wnd[MyFormBase.WNDRET_BOX_LEFT] + 30, wnd[MyFormBase.WNDRET_BOX_RIGHT], 0, m, HorseData.SUBLIST_STATUS.Length);
					int statusIcon = HorseData.GetStatusIcon(statusId);
					if (statusIcon != -1)
					{
						this.apdat_.resCom_.DrawSebAnchor(g, area[2], y - 1, 74, statusIcon, 2);
					}
					else
					{
						g.SetColor(60, 100, 200);
						g.DrawString(HorseData.STATUSNAME[statusId], area[2], y, 2);
					}
				}
			}
			else if (pageId == 7)
			{
				// The blood label is left out on the blood purchase screen, while the factor
				// header is drawn for both types.
				if (this.type_ != SubForm.TYPE_BUYHORSE_BLOOD)
				{
					g.DrawString("血統", wnd[MyFormBase.WNDRET_BOX_LEFT] + 30, y);
				}
				g.DrawString("遺伝因子", wnd[MyFormBase.WNDRET_BOX_RIGHT] - 10, y, 4);
			}
			else if (pageId == 8)
			{
				g.SetColor(60, 100, 200);
				g.DrawString("牝馬の血統", left + 20, y);
				g.DrawString("遺伝因子", wnd[MyFormBase.WNDRET_BOX_RIGHT] - 10 - 32, y, 4);
				g.DrawString("費用", wnd[MyFormBase.WNDRET_BOX_RIGHT] - 10 + 6, y, 4);
			}
			else if (pageId == 9)
			{
				g.DrawString("疲労度", wnd[MyFormBase.WNDRET_BOX_RIGHT] - 64, y, 2);
				g.DrawString("状態", wnd[MyFormBase.WNDRET_BOX_RIGHT] - 10, y, 4);
			}
			// Starting at 1 keeps the bar width division on page 1 from dividing by zero when
			// every status is zero or below; scanning all horses, not only visible ones, keeps the
			// bar scale fixed while scrolling.
			int maxStatus = 1;
			for (int n = 0; n < this.list1_.Length; n++)
			{
				HorseData horseData = (HorseData)this.apdat_.horseData_.ElementAt(this.list1_[n]);
				for (int j = 0; j < HorseData.MAIN_STATUS.Length; j++)
				{
					int status = horseData.GetStatus(HorseData.MAIN_STATUS[j]);
					if (status > maxStatus)
					{
						maxStatus = status;
					}
				}
			}
			// Rows start 9 px below the box top; the header used its own y.
			y = wnd[MyFormBase.WNDRET_BOX_TOP] + 9;
			for (int i = this.scrollValue_; i < this.scrollValue_ + showMax; i++)
			{
				if (i >= this.list1_.Length)
				{
					break;
				}
				HorseData horseData = (HorseData)this.apdat_.horseData_.ElementAt(this.list1_[i]);
				string text = horseData.name_;
				// The mare list shows the bloodline name in place of the horse's own name.
				if (this.type_ == SubForm.TYPE_MATE_MARE_LIST)
				{
					text = this.apdat_.bloodData_[horseData.blood_].name_;
				}
				// The page 1 highlight is one pixel wider on the right and shorter at the bottom
				// than on the other pages.
				if (!trainPlan && this.select_ == i)
				{
					g.SetColor(main.AppData.COLOR_SELECT_BG);
					int right = wnd[MyFormBase.WNDRET_BOX_RIGHT] - 10 + 1;
					if (pageId == 1)
					{
						g.FillRectPoint(left + 20, y - 1, right + 1, y + 12 - 1);
					}
					else
					{
						g.FillRectPoint(left + 20 - 1, y - 1, right, y + 12 + 1);
					}
				}
				if (!trainPlan)
				{
					// The row touch id is 131072 OR'd with the list position i, so the handler can
					// recover which row was tapped.
					surface.GameView.AddTouch(g, 11, left - 1, y - 1, wnd[MyFormBase.WNDRET_BOX_RIGHT] - 10 - left + 1, 14, 131072 | i);
				}
				// Clips a 16 px band ending at y+13 across 240 px so horse sprites cannot spill
				// into neighbouring rows; cleared right after drawing.
				g.SetClip(0f, y + 13 - 16, 240f, 16f);
				HorseData mare = null;
				// A mating horse has its mare drawn first, 6 px to the left, so the horse itself
				// is painted over it.
				if (horseData.CheckMating())
				{
					mare = horseData.GetMatingMare();
				}
				if (mare != null)
				{
					this.apdat_.DrawHorse(g, left + 7 - 6, y + 13, mare, 1, 0);
				}
				this.apdat_.DrawHorse(g, left + 7, y + 13, horseData, 1, 0);
				g.ClearClip();
				int color = (!trainPlan && this.select_ == i) ? main.AppData.COLOR_SELECT_TEXT : main.AppData.COLOR_FONT_BLACK;
				// The training plan layout overrides the text colour with the header blue whether
				// or not the row is selected.
				if (trainPlan)
				{
					color = Graphics.GetColorOfRGB(60, 100, 200);
				}
				g.SetColor(color);
				if (pageId == 0)
				{
					// The name is laid out inside a 72 by 12 box starting at left+20.
					TextLayout.Draw(LF("10,,+1"), g, text, left + 20, y, 72f, 12f, g.GetColor(), 0, 32);
					// Class column: foals show "----", retired horses (state_ 3) show nothing, and
					// others show their grade icon.
					if (horseData.foal_)
					{
						g.SetColor(30, 30, 30);
						g.DrawString(LF("10,,+1"), "----", wnd[MyFormBase.WNDRET_BOX_RIGHT] - 60, y, 2);
					}
					else if (horseData.state_ != 3)
					{
						this.apdat_.resCom_.DrawSebAnchor(g, wnd[MyFormBase.WNDRET_BOX_RIGHT] - 60, y + 12, 94, horseData.grade_, 66);
					}
					g.SetColor(color);
					// Age column priority: retired wins over foal, and foal wins over the numeric
					// age.
					if (horseData.state_ == 3)
					{
						g.DrawString(LF("10,,+1"), "引退 ", wnd[MyFormBase.WNDRET_BOX_RIGHT] - 10, y, 4);
					}
					else if (horseData.foal_)
					{
						g.DrawString(LF("10,,+1"), "仔馬 ", wnd[MyFormBase.WNDRET_BOX_RIGHT] - 10, y, 4);
					}
					else
					{
						g.DrawString(LF("10,,+1"), MyFormBase.LT("<0>歳", horseData.age_), wnd[MyFormBase.WNDRET_BOX_RIGHT] - 10, y, 4);
					}
				}
				else if (pageId == 1)
				{
					// Example: if barX is 40, barRight is 201, and there are 4 statuses,
					// statusWidth is 40, so barX becomes 201 - 160 = 41; the leftover pixel moves
					// to the left and the bars end exactly at barRight.
					int barX = left + 20;
					int barRight = wnd[MyFormBase.WNDRET_BOX_RIGHT] - 10;
					int statusWidth = (barRight - barX) / HorseData.MAINLIST_STATUS.Length;
					barX = barRight - statusWidth * HorseData.MAINLIST_STATUS.Length;
					if (!horseData.foal_)
					{
						// Bar frame is a left cap, a repeated middle piece, and a right cap; foals
						// get no bar.
						this.apdat_.resCom_.DrawSeb(g, barX - 1, y, 91, 0);
						this.apdat_.DrawSebRepeat(g, this.apdat_.resCom_, barX, y, 91, 1, barRight - barX);
						this.apdat_.resCom_.DrawSeb(g, barRight, y, 91, 2);
						for (int j = 0; j < HorseData.MAINLIST_STATUS.Length; j++)
						{
							int statusId = HorseData.MAINLIST_STATUS[j];
							int status = horseData.GetStatus(statusId);
							// Example: status 50, statusWidth 40, maxStatus 80 gives 25 px;
							// segments are stacked by advancing barX, so each horse shows one
							// combined bar coloured per status.
							int barWidth = status * statusWidth / maxStatus;
							if (barWidth > 0)
							{
								this.apdat_.DrawSebRepeat(g, this.apdat_.resCom_, barX, y + 1, 92, j, barWidth);
							}
							barX += barWidth;
						}
					}
				}
				else if (pageId == 2)
				{
					for (int j = 0; j < HorseData.SUBLIST_STATUS.Length; j++)
					{
						int statusId = HorseData.SUBLIST_STATUS[j];
						int[] area = this.apdat_.GetEvenlyDivisionArea(wnd[MyFormBase.WNDRET_BOX_LEFT] + 30, wnd[MyFormBase.WNDRET_BOX_RIGHT], 0, j, HorseData.SUBLIST_STATUS.Length);
						if (horseData.foal_)
						{
							g.SetColor(30, 30, 30);
							g.DrawString(LF("10,,+1"), "--", area[2], y, 2);
						}
						else if (HorseData.STATUSPARAMS[statusId][3] == 1)
						{
							int statusRank = horseData.GetStatusRank(statusId);
							this.apdat_.resCom_.DrawSebAnchor(g, area[2], y, 98, statusRank, 2);
						}
						else if (HorseData.STATUSPARAMS[statusId][2] == 1)
						{
							int statusCompati = horseData.GetStatusCompati(statusId);
							this.apdat_.resCom_.DrawSebAnchor(g, area[2], y - 1, 43, statusCompati, 2);
						}
						else
						{
							g.SetColor(30, 30, 30);
							g.DrawString(LF("10,,+1"), horseData.GetStatus(statusId), area[2], y, 2);
						}
					}
				}
				else if (pageId == 3)
				{
					for (int j = 0; j < HorseData.MAINLIST_STATUS.Length; j++)
					{
						int statusId = HorseData.MAINLIST_STATUS[j];
						int[] area = this.apdat_.GetEvenlyDivisionArea(wnd[MyFormBase.WNDRET_BOX_LEFT] + 30, wnd[MyFormBase.WNDRET_BOX_RIGHT], 0, j, HorseData.MAINLIST_STATUS.Length);
						// Shows the rank of the status maximum, falling back to the current status
						// when the maximum is zero or below.
						int value = horseData.GetStatusMax(statusId);
						if (value <= 0)
						{
							value = horseData.GetStatus(statusId);
						}
						int statusRank = HorseData.GetStatusRank(statusId, value);
						this.apdat_.resCom_.DrawSebAnchor(g, area[2], y, 98, statusRank, 2);
					}
				}
				else if (pageId == 4)
				{
					for (int j = 0; j < HorseData.SUBLIST_STATUS.Length; j++)
					{
						int statusId = HorseData.SUBLIST_STATUS[j];
						int[] area = this.apdat_.GetEvenlyDivisionArea(wnd[MyFormBase.WNDRET_BOX_LEFT] + 30, wnd[MyFormBase.WNDRET_BOX_RIGHT], 0, j, HorseData.SUBLIST_STATUS.Length);
						// Same three-way choice as page 2 but ranks the raw value through the
						// static helpers, and has no foal placeholder.
						int status = horseData.GetStatus(statusId);
						if (HorseData.STATUSPARAMS[statusId][3] == 1)
						{
							int statusRank = HorseData.GetStatusRank(statusId, status);
							this.apdat_.resCom_.DrawSebAnchor(g, area[2], y, 98, statusRank, 2);
						}
						else if (HorseData.STATUSPARAMS[statusId][2] == 1)
						{
							int statusCompati = HorseData.GetStatusCompati(statusId, status);
							this.apdat_.resCom_.DrawSebAnchor(g, area[2], y - 1, 43, statusCompati, 2);
						}
						else
						{
							g.SetColor(30, 30, 30);
							g.DrawString(LF("10,,+1"), horseData.GetStatus(statusId), area[2], y, 2);
						}
					}
				}
				else if (pageId == 5)
				{
					TextLayout.Draw(LF("10,,+1"), g, text, left + 20, y, 72f, 12f, g.GetColor(), 0, 32);
					// The price turns red when CheckMoney rejects it.
					if (!this.apdat_.CheckMoney(horseData.price_))
					{
						g.SetColor(255, 0, 0);
					}
					g.DrawString(LF("10,,+1"), MyFormBase.YEN(horseData.price_), wnd[MyFormBase.WNDRET_BOX_RIGHT] - 10, y, 4);
				}
				else if (pageId == 6)
				{
					BloodData bloodData = this.apdat_.bloodData_[horseData.blood_];
					g.DrawString(LF("10,,+1"), bloodData.name_, left + 20, y);
					// The bloodline's purchase price is shown with an approximate prefix.
					g.DrawString(LF("10,,+1"), MyFormBase.LT("約 <0>", MyFormBase.YEN(bloodData.purchase_)), wnd[MyFormBase.WNDRET_BOX_RIGHT] - 10, y, 4);
				}
				else if (pageId == 7)
				{
					g.DrawString(LF("10,,+1"), this.apdat_.bloodData_[horseData.blood_].name_, left + 20, y);
					int factorX = wnd[MyFormBase.WNDRET_BOX_RIGHT] - 10;
					// Factors are drawn from last to first, stepping 19 px left, so the last
					// factor sits against the right edge.
					for (int j = horseData.factors_.Length - 1; j >= 0; j--)
					{
						this.apdat_.DrawFactor(g, factorX, y, horseData.factors_[j][0], horseData.factors_[j][1], 4);
						factorX -= 19;
					}
				}
				else if (pageId == 8)
				{
					BloodData bloodData = this.apdat_.bloodData_[horseData.blood_];
					TextLayout.Draw(LF("10,,+1"), g, text, left + 20, y, 72f, 12f, g.GetColor(), 0, 32);
					// Starts 48 px in from the right so the factor icons leave room for the fee
					// column.
					int factorX = wnd[MyFormBase.WNDRET_BOX_RIGHT] - 48;
					for (int j = horseData.factors_.Length - 1; j >= 0; j--)
					{
						this.apdat_.DrawFactor(g, factorX, y, horseData.factors_[j][0], horseData.factors_[j][1], 4);
						factorX -= 19;
					}
					if (!this.apdat_.CheckMoney(bloodData.fee_))
					{
						g.SetColor(255, 0, 0);
					}
					g.DrawString(LF("10,,+1"), MyFormBase.YEN(bloodData.fee_, "万"), wnd[MyFormBase.WNDRET_BOX_RIGHT] - 10, y, 4);
				}
				else if (pageId == 9)
				{
					TextLayout.Draw(LF("10,,+1"), g, text, left + 20, y, 72f, 12f, g.GetColor(), 0, 32);
					// Gauge of status id 1, shown under the 疲労度 header, drawn 105 px right of the
					// list's left edge.
					this.apdat_.DrawStatusGauge(g, left + 105, y, 45, horseData.GetStatus(1), 1, horseData);
					// healthState_ 0, 1, and 2 each get a colour; the same value indexes
					// HEALTHNAMES.
					if (horseData.healthState_ == 0)
					{
						g.SetColor(0, 0, 255);
					}
					else if (horseData.healthState_ == 1)
					{
						g.SetColor(30, 30, 30);
					}
					else if (horseData.healthState_ == 2)
					{
						g.SetColor(255, 0, 0);
					}
					g.DrawString(LF("10,,+1"), HorseData.HEALTHNAMES[horseData.healthState_], wnd[MyFormBase.WNDRET_BOX_RIGHT] - 10, y, 4);
				}
				// The cursor needs the form on top, this row selected, and the entry at select_
				// above -10; the length check runs before that index.
				if (!trainPlan && this.apdat_.IsTopForm(this) && this.select_ == i && this.list1_.Length > 0 && this.list1_[this.select_] > -10)
				{
					this.apdat_.resCom_.seb[1].Draw(g, left - 12, y + 6, this.apdat_.resCom_.img, -1);
				}
				// Rows are 19 px apart; the training plan layout adds 27 px more for its cell
				// line.
				y += 19;
				if (trainPlan)
				{
					// Columns 0 and 1 show the abbreviation of the plan chip and column 2 the
					// trainer's, with -1 meaning "----".
					for (int j = SubForm.TRAINPLAN_TEXT.Length - 1; j >= 0; j--)
					{
						int[] area = this.apdat_.GetEvenlyDivisionArea(wnd[MyFormBase.WNDRET_BOX_LEFT] + 20, wnd[MyFormBase.WNDRET_BOX_RIGHT] - 5, 0, j, SubForm.TRAINPLAN_TEXT.Length);
						text = string.Empty;
						if (j == 0)
						{
							text = ((horseData.trainingPlan_[0] != -1) ? this.apdat_.chipModels_[horseData.trainingPlan_[0]].omit_ : "----");
						}
						else if (j == 1)
						{
							text = ((horseData.trainingPlan_[1] != -1) ? this.apdat_.chipModels_[horseData.trainingPlan_[1]].omit_ : "----");
						}
						else if (j == 2)
						{
							text = ((horseData.trainer_ != -1) ? this.apdat_.characters_[horseData.trainer_].omit_ : "----");
						}
						// A cell is selected only when both the row (select_) and the column
						// (select2_) match.
						bool selected = this.select_ == i && this.select2_ == j;
						int width = 48;
						if (j == 2)
						{
							// The trainer cell draws its own highlight and text, then calls
							// DrawSelect with empty text for the frame only, and adds the
							// trainer's figure when one is set.
							g.SetColor(30, 30, 30);
							if (selected)
							{
								g.SetColor(main.AppData.COLOR_SELECT_BG);
								g.FillRect(area[2] - width / 2 - 1, y - 1, width + 2, 14f);
								g.SetColor(main.AppData.COLOR_SELECT_TEXT);
							}
							g.DrawString(LF("10,+2,+1"), text, area[2], y, 2);
							this.DrawSelect(LF("10,,+1"), g, string.Empty, area[2] - width / 2, y, width, 2, false, selected);
							if (horseData.trainer_ != -1)
							{
								this.apdat_.DrawHuman(g, area[0] + 8, y + 13, 0, 0, horseData.trainer_);
							}
						}
						else
						{
							this.DrawSelect(LF("10,,+1"), g, text, area[2] - width / 2, y, width, 2, selected, selected);
						}
						// The cell touch id packs row and column as signed bytes with BitUtil.Join
						// onto the 1310720 base; the margins widen the hit area around the 50 by
						// 14 cell.
						surface.GameView.AddTouch(g, 11, area[2] - width / 2 - 1, y - 1, width + 2, 14, 1310720 | BitUtil.Join((sbyte)i, (sbyte)j), TouchOption.Create(258).Margin(30, 30, 26, 6));
					}
					y += 27;
				}
			}
		}
		public override bool Finish()
		{
			// The base cleanup runs first; each resource below is disposed and then nulled, so a
			// second Finish call skips it.
			base.Finish();
			if (this.imgTmp_ != null)
			{
				this.imgTmp_.Dispose();
				this.imgTmp_ = null;
			}
			// The transport resource lives on apdat_ and is released only when closing the
			// transport ready screen.
			if (this.type_ == SubForm.TYPE_TRANSPORT_READY)
			{
				if (this.apdat_.resTransport_ != null)
				{
					this.apdat_.resTransport_.Dispose();
				}
				this.apdat_.resTransport_ = null;
			}
			if (this.resEvents_ != null)
			{
				for (int i = this.resEvents_.Length - 1; i >= 0; i--)
				{
					if (this.resEvents_[i] != null)
					{
						this.resEvents_[i].Dispose();
					}
					this.resEvents_[i] = null;
				}
				this.resEvents_ = null;
			}
			if (this.imgCircuits_ != null)
			{
				// When refImgCircuits_ is set, the images are borrowed, so the array is dropped
				// without disposing them.
				if (!this.refImgCircuits_)
				{
					for (int j = this.imgCircuits_.Length - 1; j >= 0; j--)
					{
						if (this.imgCircuits_[j] != null)
						{
							this.imgCircuits_[j].Dispose();
						}
						this.imgCircuits_[j] = null;
					}
				}
				this.imgCircuits_ = null;
			}
			// The manual screen passes ary3_ to UpdateResource on close.
			if (this.type_ == SubForm.TYPE_MANUAL && this.ary3_ != null)
			{
				this.apdat_.UpdateResource(this.ary3_);
			}
			// A positive list2_ entry marks the item at the same index as seen, so its new_ flag
			// is cleared; list2_ indices must line up with the data array for the form type.
			if (this.type_ == SubForm.TYPE_SHOP)
			{
				for (int k = 0; k < this.list2_.Length; k++)
				{
					if (this.list2_[k] > 0)
					{
						this.apdat_.itemData_[k].new_ = false;
					}
				}
			}
			if (this.type_ == SubForm.TYPE_CHARAINFO || this.type_ == SubForm.TYPE_EMPLOY || this.type_ == SubForm.TYPE_LAYOFF || this.type_ == SubForm.TYPE_TRAINER_SELECT || this.type_ == SubForm.TYPE_JOCKEY_ENTRY)
			{
				for (int l = 0; l < this.list2_.Length; l++)
				{
					if (this.list2_[l] > 0)
					{
						this.apdat_.characters_[l].new_ = false;
					}
				}
			}
			if (this.type_ == SubForm.TYPE_HORSE_INFO || this.type_ == SubForm.TYPE_HORSE_SALE || this.type_ == SubForm.TYPE_HORSE_RETIRE || this.type_ == SubForm.TYPE_HORSE_ENTRY || this.type_ == SubForm.TYPE_MATE_MALE || this.type_ == SubForm.TYPE_RESEARCH_PETIGREE)
			{
				for (int m = 0; m < this.list2_.Length; m++)
				{
					if (this.list2_[m] > 0)
					{
						((HorseData)this.apdat_.horseData_.ElementAt(m)).new_ = false;
					}
				}
			}
			// On the horse buy list, flags are cleared first; then every candidate in ary1_ not in
			// state 2 is removed from the shared horse list.
			if (this.type_ == SubForm.TYPE_HORSEBUYLIST)
			{
				for (int n = 0; n < this.list2_.Length; n++)
				{
					if (this.list2_[n] > 0)
					{
						((HorseData)this.apdat_.horseData_.ElementAt(n)).new_ = false;
					}
				}
				if (this.type_ == SubForm.TYPE_HORSEBUYLIST)
				{
					for (int i = 0; i < this.ary1_.Size(); i++)
					{
						HorseData horseData = (HorseData)this.ary1_.ElementAt(i);
						if (horseData.state_ != 2)
						{
							this.apdat_.horseData_.RemoveElement(horseData);
						}
					}
					// Ids are reassigned in a second pass, after all removals, because each
					// removal shifts the indices of later horses.
					for (int i = 0; i < this.ary1_.Size(); i++)
					{
						HorseData horseData = (HorseData)this.ary1_.ElementAt(i);
						if (horseData.state_ == 2)
						{
							horseData.id_ = this.apdat_.horseData_.IndexOf(horseData);
						}
					}
				}
			}
			else if (this.type_ == SubForm.TYPE_BUYHORSE_BLOOD || this.type_ == SubForm.TYPE_RESEARCH_PETIGREE || this.type_ == SubForm.TYPE_NEW_BLOOD)
			{
				// Blood-related screens reset the blood horse gender through
				// ChangeBloodHorseGender(1).
				this.ChangeBloodHorseGender(1);
			}
			else if (this.type_ == SubForm.TYPE_BUILD_INFO)
			{
				this.ChangeBloodHorseGender(1);
			}
			if (this.type_ == SubForm.TYPE_ENTRY_LIST)
			{
				for (int i = 0; i < this.list2_.Length; i++)
				{
					if (this.list2_[i] > 0)
					{
						this.apdat_.entryData_[i].new_ = false;
					}
				}
			}
			if (this.type_ == SubForm.TYPE_HORSE_ABILITY_SELECT || this.type_ == SubForm.TYPE_REINFORCE_ABILITY)
			{
				for (int i = 0; i < this.list2_.Length; i++)
				{
					if (this.list2_[i] > 0)
					{
						this.apdat_.abilityData_[i].new_ = false;
					}
				}
			}
			if (this.type_ == SubForm.TYPE_TRIPLE_CROWN)
			{
				for (int i = 0; i < this.list2_.Length; i++)
				{
					if (this.list2_[i] > 0)
					{
						this.apdat_.tripleCrownData_[i].new_ = false;
					}
				}
			}
			if (this.type_ == SubForm.TYPE_ENTRY_RACE)
			{
				for (int i = 0; i < this.list2_.Length; i++)
				{
					if (this.list2_[i] > 0)
					{
						this.apdat_.entryData_[i].new_ = false;
					}
				}
			}
			if (this.type_ == SubForm.TYPE_LABORATORY)
			{
				for (int i = 0; i < this.list2_.Length; i++)
				{
					if (this.list2_[i] > 0)
					{
						this.apdat_.itemData_[i].new_ = false;
					}
				}
			}
			// Closing the employ screen fires event 147 once, the first time only.
			if (this.type_ == SubForm.TYPE_EMPLOY && !this.apdat_.CheckAlreadyEvent(147))
			{
				this.apdat_.ExecEvent(147);
			}
			// The delayed event's character and horse are written to save slots 8 and 9 before its
			// script runs, so the script can read them.
			if (this.delayEvent_ != null)
			{
				this.apdat_.save_.ints[8] = this.delayEvent_.chara_;
				this.apdat_.save_.ints[9] = this.delayEvent_.horse_;
				this.apdat_.ExecuteScript(this.delayEvent_.script_, true, this.delayEvent_.args_, this.delayEvent_.argi_, this.delayEvent_.line_);
			}
			return true;
		}
		/// <summary>
		/// Resume adds nothing beyond the base behaviour and always reports success.
		/// </summary>
		public override bool Resume()
		{
			base.Resume();
			return true;
		}
	}
}
