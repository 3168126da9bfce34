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
		internal void DrawHorseList(Graphics g, int[] wnd, int pageId, int showMax)
		{
			bool flag = this.type_ == 42;
			base.DrawScroll(g, wnd, this.list1_.Length, showMax, 0, 131072);
			int num = wnd[MyFormBase.WNDRET_BOX_LEFT] + 10;
			int num2 = MyFormBase.GetBoxHeaderY(wnd[MyFormBase.WNDRET_BOX_TOP]);
			g.SetColor(60, 100, 200);
			if (pageId == 0)
			{
				if (flag)
				{
					for (int i = 0; i < SubForm.TRAINPLAN_TEXT.Length; i++)
					{
						int[] evenlyDivisionArea = this.apdat_.GetEvenlyDivisionArea(wnd[MyFormBase.WNDRET_BOX_LEFT] + 20, wnd[MyFormBase.WNDRET_BOX_RIGHT] - 5, 0, i, SubForm.TRAINPLAN_TEXT.Length);
						g.DrawString(SubForm.TRAINPLAN_TEXT[i], (float)evenlyDivisionArea[2], (float)num2, 2);
					}
				}
				else
				{
					g.DrawString("クラス", (float)(wnd[MyFormBase.WNDRET_BOX_RIGHT] - 60), (float)num2, 2);
					g.DrawString("馬齢", (float)(wnd[MyFormBase.WNDRET_BOX_RIGHT] - 10), (float)num2, 4);
				}
			}
			else if (pageId == 1)
			{
				for (int j = 0; j < HorseData.MAINLIST_STATUS.Length; j++)
				{
					int num3 = HorseData.MAINLIST_STATUS[j];
					int[] evenlyDivisionArea2 = this.apdat_.GetEvenlyDivisionArea(wnd[MyFormBase.WNDRET_BOX_LEFT] + 15, wnd[MyFormBase.WNDRET_BOX_RIGHT], 6, j, HorseData.MAINLIST_STATUS.Length);
					if (num3 == 2)
					{
						g.SetColor(255, 91, 0);
					}
					else if (num3 == 3)
					{
						g.SetColor(0, 102, 255);
					}
					else if (num3 == 4)
					{
						g.SetColor(14, 159, 0);
					}
					else if (num3 == 5)
					{
						g.SetColor(255, 26, 255);
					}
					int statusIcon = HorseData.GetStatusIcon(num3);
					if (statusIcon != -1)
					{
						this.apdat_.resCom_.DrawSeb(g, (float)evenlyDivisionArea2[0], (float)(num2 - 1), 74, statusIcon);
					}
					if (MyFormBase.Jp())
					{
						g.DrawStringBold(HorseData.STATUSNAME[num3], (float)evenlyDivisionArea2[1], (float)num2, Graphics.GetColorOfRGB(255, 255, 255), 4);
					}
					else
					{
						g.DrawStringBold(HorseData.STATUSNAME[num3], (float)(evenlyDivisionArea2[0] + 16), (float)num2, Graphics.GetColorOfRGB(255, 255, 255));
					}
				}
			}
			else if (pageId == 2)
			{
				for (int k = 0; k < HorseData.SUBLIST_STATUS.Length; k++)
				{
					int num4 = HorseData.SUBLIST_STATUS[k];
					int[] evenlyDivisionArea3 = this.apdat_.GetEvenlyDivisionArea(wnd[MyFormBase.WNDRET_BOX_LEFT] + 30, wnd[MyFormBase.WNDRET_BOX_RIGHT], 0, k, HorseData.SUBLIST_STATUS.Length);
					int statusIcon2 = HorseData.GetStatusIcon(num4);
					if (statusIcon2 != -1)
					{
						this.apdat_.resCom_.DrawSebAnchor(g, (float)evenlyDivisionArea3[2], (float)(num2 - 1), 74, statusIcon2, 2);
					}
					else
					{
						g.SetColor(60, 100, 200);
						g.DrawString(HorseData.STATUSNAME[num4], (float)evenlyDivisionArea3[2], (float)num2, 2);
					}
				}
			}
			else if (pageId == 5)
			{
				g.DrawString2(MyFormBase.LT("あと <co=30,30,30><0>頭</co> 飼育可能です", (long)this.apdat_.GetStableSpace()), (float)(wnd[MyFormBase.WNDRET_BOX_LEFT] + 5), (float)num2);
				g.DrawString("金額", (float)(wnd[MyFormBase.WNDRET_BOX_RIGHT] - 10), (float)num2, 4);
			}
			else if (pageId == 6)
			{
				g.DrawString("平均価格", (float)(wnd[MyFormBase.WNDRET_BOX_RIGHT] - 10), (float)num2, 4);
			}
			else if (pageId == 3)
			{
				for (int l = 0; l < HorseData.MAINLIST_STATUS.Length; l++)
				{
					int num5 = HorseData.MAINLIST_STATUS[l];
					int[] evenlyDivisionArea4 = this.apdat_.GetEvenlyDivisionArea(wnd[MyFormBase.WNDRET_BOX_LEFT] + 30, wnd[MyFormBase.WNDRET_BOX_RIGHT], 0, l, HorseData.MAINLIST_STATUS.Length);
					if (num5 == 2)
					{
						g.SetColor(255, 91, 0);
					}
					else if (num5 == 3)
					{
						g.SetColor(0, 102, 255);
					}
					else if (num5 == 4)
					{
						g.SetColor(14, 159, 0);
					}
					else if (num5 == 5)
					{
						g.SetColor(255, 26, 255);
					}
					g.DrawStringBold(HorseData.STATUSNAME[num5], (float)evenlyDivisionArea4[2], (float)num2, Graphics.GetColorOfRGB(255, 255, 255), 2);
				}
			}
			else if (pageId == 4)
			{
				for (int m = 0; m < HorseData.SUBLIST_STATUS.Length; m++)
				{
					int num6 = HorseData.SUBLIST_STATUS[m];
					int[] evenlyDivisionArea5 = this.apdat_.GetEvenlyDivisionArea(wnd[MyFormBase.WNDRET_BOX_LEFT] + 30, wnd[MyFormBase.WNDRET_BOX_RIGHT], 0, m, HorseData.SUBLIST_STATUS.Length);
					int statusIcon3 = HorseData.GetStatusIcon(num6);
					if (statusIcon3 != -1)
					{
						this.apdat_.resCom_.DrawSebAnchor(g, (float)evenlyDivisionArea5[2], (float)(num2 - 1), 74, statusIcon3, 2);
					}
					else
					{
						g.SetColor(60, 100, 200);
						g.DrawString(HorseData.STATUSNAME[num6], (float)evenlyDivisionArea5[2], (float)num2, 2);
					}
				}
			}
			else if (pageId == 7)
			{
				if (this.type_ != 74)
				{
					g.DrawString("血統", (float)(wnd[MyFormBase.WNDRET_BOX_LEFT] + 30), (float)num2);
				}
				g.DrawString("遺伝因子", (float)(wnd[MyFormBase.WNDRET_BOX_RIGHT] - 10), (float)num2, 4);
			}
			else if (pageId == 8)
			{
				g.SetColor(60, 100, 200);
				g.DrawString("牝馬の血統", (float)(num + 20), (float)num2);
				g.DrawString("遺伝因子", (float)(wnd[MyFormBase.WNDRET_BOX_RIGHT] - 10 - 32), (float)num2, 4);
				g.DrawString("費用", (float)(wnd[MyFormBase.WNDRET_BOX_RIGHT] - 10 + 6), (float)num2, 4);
			}
			else if (pageId == 9)
			{
				g.DrawString("疲労度", (float)(wnd[MyFormBase.WNDRET_BOX_RIGHT] - 64), (float)num2, 2);
				g.DrawString("状態", (float)(wnd[MyFormBase.WNDRET_BOX_RIGHT] - 10), (float)num2, 4);
			}
			int num7 = 1;
			for (int n = 0; n < this.list1_.Length; n++)
			{
				HorseData horseData = (HorseData)this.apdat_.horseData_.ElementAt(this.list1_[n]);
				for (int num8 = 0; num8 < HorseData.MAIN_STATUS.Length; num8++)
				{
					int status = horseData.GetStatus(HorseData.MAIN_STATUS[num8]);
					if (status > num7)
					{
						num7 = status;
					}
				}
			}
			num2 = wnd[MyFormBase.WNDRET_BOX_TOP] + 9;
			for (int num9 = this.scrollValue_; num9 < this.scrollValue_ + showMax; num9++)
			{
				if (num9 >= this.list1_.Length)
				{
					break;
				}
				HorseData horseData2 = (HorseData)this.apdat_.horseData_.ElementAt(this.list1_[num9]);
				string p_text = horseData2.name_;
				if (this.type_ == 53)
				{
					p_text = this.apdat_.bloodData_[horseData2.blood_].name_;
				}
				if (!flag && this.select_ == num9)
				{
					g.SetColor(main.AppData.COLOR_SELECT_BG);
					int num10 = wnd[MyFormBase.WNDRET_BOX_RIGHT] - 10 + 1;
					if (pageId == 1)
					{
						g.FillRectPoint(num + 20, num2 - 1, num10 + 1, num2 + 12 - 1);
					}
					else
					{
						g.FillRectPoint(num + 20 - 1, num2 - 1, num10, num2 + 12 + 1);
					}
				}
				if (!flag)
				{
					surface.GameView.AddTouch(g, 11, num - 1, num2 - 1, wnd[MyFormBase.WNDRET_BOX_RIGHT] - 10 - num + 1, 14, 131072 | num9);
				}
				g.SetClip(0f, (float)(num2 + 13 - 16), 240f, 16f);
				HorseData horseData3 = null;
				if (horseData2.CheckMating())
				{
					horseData3 = horseData2.GetMatingMare();
				}
				if (horseData3 != null)
				{
					this.apdat_.DrawHorse(g, num + 7 - 6, num2 + 13, horseData3, 1, 0);
				}
				this.apdat_.DrawHorse(g, num + 7, num2 + 13, horseData2, 1, 0);
				g.ClearClip();
				int num11 = (!flag && this.select_ == num9) ? main.AppData.COLOR_SELECT_TEXT : main.AppData.COLOR_FONT_BLACK;
				if (flag)
				{
					num11 = Graphics.GetColorOfRGB(60, 100, 200);
				}
				g.SetColor(num11);
				if (pageId == 0)
				{
					TextLayout.Draw(LF("10,,+1"), g, p_text, (float)(num + 20), (float)num2, 72f, 12f, g.GetColor(), 0, 32);
					if (horseData2.foal_)
					{
						g.SetColor(30, 30, 30);
						g.DrawString(LF("10,,+1"), "----", (float)(wnd[MyFormBase.WNDRET_BOX_RIGHT] - 60), (float)num2, 2);
					}
					else if (horseData2.state_ != 3)
					{
						this.apdat_.resCom_.DrawSebAnchor(g, (float)(wnd[MyFormBase.WNDRET_BOX_RIGHT] - 60), (float)(num2 + 12), 94, horseData2.grade_, 66);
					}
					g.SetColor(num11);
					if (horseData2.state_ == 3)
					{
						g.DrawString(LF("10,,+1"), "引退 ", (float)(wnd[MyFormBase.WNDRET_BOX_RIGHT] - 10), (float)num2, 4);
					}
					else if (horseData2.foal_)
					{
						g.DrawString(LF("10,,+1"), "仔馬 ", (float)(wnd[MyFormBase.WNDRET_BOX_RIGHT] - 10), (float)num2, 4);
					}
					else
					{
						g.DrawString(LF("10,,+1"), MyFormBase.LT("<0>歳", (long)horseData2.age_), (float)(wnd[MyFormBase.WNDRET_BOX_RIGHT] - 10), (float)num2, 4);
					}
				}
				else if (pageId == 1)
				{
					int num12 = num + 20;
					int num13 = wnd[MyFormBase.WNDRET_BOX_RIGHT] - 10;
					int num14 = (num13 - num12) / HorseData.MAINLIST_STATUS.Length;
					num12 = num13 - num14 * HorseData.MAINLIST_STATUS.Length;
					if (!horseData2.foal_)
					{
						this.apdat_.resCom_.DrawSeb(g, (float)(num12 - 1), (float)num2, 91, 0);
						this.apdat_.DrawSebRepeat(g, this.apdat_.resCom_, num12, num2, 91, 1, num13 - num12);
						this.apdat_.resCom_.DrawSeb(g, (float)num13, (float)num2, 91, 2);
						for (int num15 = 0; num15 < HorseData.MAINLIST_STATUS.Length; num15++)
						{
							int p_type = HorseData.MAINLIST_STATUS[num15];
							int status2 = horseData2.GetStatus(p_type);
							int num16 = status2 * num14 / num7;
							if (num16 > 0)
							{
								this.apdat_.DrawSebRepeat(g, this.apdat_.resCom_, num12, num2 + 1, 92, num15, num16);
							}
							num12 += num16;
						}
					}
				}
				else if (pageId == 2)
				{
					for (int num17 = 0; num17 < HorseData.SUBLIST_STATUS.Length; num17++)
					{
						int num18 = HorseData.SUBLIST_STATUS[num17];
						int[] evenlyDivisionArea6 = this.apdat_.GetEvenlyDivisionArea(wnd[MyFormBase.WNDRET_BOX_LEFT] + 30, wnd[MyFormBase.WNDRET_BOX_RIGHT], 0, num17, HorseData.SUBLIST_STATUS.Length);
						if (horseData2.foal_)
						{
							g.SetColor(30, 30, 30);
							g.DrawString(LF("10,,+1"), "--", (float)evenlyDivisionArea6[2], (float)num2, 2);
						}
						else if (HorseData.STATUSPARAMS[num18][3] == 1)
						{
							int statusRank = horseData2.GetStatusRank(num18);
							this.apdat_.resCom_.DrawSebAnchor(g, (float)evenlyDivisionArea6[2], (float)num2, 98, statusRank, 2);
						}
						else if (HorseData.STATUSPARAMS[num18][2] == 1)
						{
							int statusCompati = horseData2.GetStatusCompati(num18);
							this.apdat_.resCom_.DrawSebAnchor(g, (float)evenlyDivisionArea6[2], (float)(num2 - 1), 43, statusCompati, 2);
						}
						else
						{
							g.SetColor(30, 30, 30);
							g.DrawString(LF("10,,+1"), (long)horseData2.GetStatus(num18), (float)evenlyDivisionArea6[2], (float)num2, 2);
						}
					}
				}
				else if (pageId == 3)
				{
					for (int num19 = 0; num19 < HorseData.MAINLIST_STATUS.Length; num19++)
					{
						int num20 = HorseData.MAINLIST_STATUS[num19];
						int[] evenlyDivisionArea7 = this.apdat_.GetEvenlyDivisionArea(wnd[MyFormBase.WNDRET_BOX_LEFT] + 30, wnd[MyFormBase.WNDRET_BOX_RIGHT], 0, num19, HorseData.MAINLIST_STATUS.Length);
						int num21 = horseData2.GetStatusMax(num20);
						if (num21 <= 0)
						{
							num21 = horseData2.GetStatus(num20);
						}
						int statusRank2 = HorseData.GetStatusRank(num20, num21);
						this.apdat_.resCom_.DrawSebAnchor(g, (float)evenlyDivisionArea7[2], (float)num2, 98, statusRank2, 2);
					}
				}
				else if (pageId == 4)
				{
					for (int num22 = 0; num22 < HorseData.SUBLIST_STATUS.Length; num22++)
					{
						int num23 = HorseData.SUBLIST_STATUS[num22];
						int[] evenlyDivisionArea8 = this.apdat_.GetEvenlyDivisionArea(wnd[MyFormBase.WNDRET_BOX_LEFT] + 30, wnd[MyFormBase.WNDRET_BOX_RIGHT], 0, num22, HorseData.SUBLIST_STATUS.Length);
						int status3 = horseData2.GetStatus(num23);
						if (HorseData.STATUSPARAMS[num23][3] == 1)
						{
							int statusRank3 = HorseData.GetStatusRank(num23, status3);
							this.apdat_.resCom_.DrawSebAnchor(g, (float)evenlyDivisionArea8[2], (float)num2, 98, statusRank3, 2);
						}
						else if (HorseData.STATUSPARAMS[num23][2] == 1)
						{
							int statusCompati2 = HorseData.GetStatusCompati(num23, status3);
							this.apdat_.resCom_.DrawSebAnchor(g, (float)evenlyDivisionArea8[2], (float)(num2 - 1), 43, statusCompati2, 2);
						}
						else
						{
							g.SetColor(30, 30, 30);
							g.DrawString(LF("10,,+1"), (long)horseData2.GetStatus(num23), (float)evenlyDivisionArea8[2], (float)num2, 2);
						}
					}
				}
				else if (pageId == 5)
				{
					TextLayout.Draw(LF("10,,+1"), g, p_text, (float)(num + 20), (float)num2, 72f, 12f, g.GetColor(), 0, 32);
					if (!this.apdat_.CheckMoney(horseData2.price_))
					{
						g.SetColor(255, 0, 0);
					}
					g.DrawString(LF("10,,+1"), MyFormBase.YEN((long)horseData2.price_), (float)(wnd[MyFormBase.WNDRET_BOX_RIGHT] - 10), (float)num2, 4);
				}
				else if (pageId == 6)
				{
					BloodData bloodData = this.apdat_.bloodData_[horseData2.blood_];
					g.DrawString(LF("10,,+1"), bloodData.name_, (float)(num + 20), (float)num2);
					g.DrawString(LF("10,,+1"), MyFormBase.LT("約 <0>", MyFormBase.YEN((long)bloodData.purchase_)), (float)(wnd[MyFormBase.WNDRET_BOX_RIGHT] - 10), (float)num2, 4);
				}
				else if (pageId == 7)
				{
					g.DrawString(LF("10,,+1"), this.apdat_.bloodData_[horseData2.blood_].name_, (float)(num + 20), (float)num2);
					int num24 = wnd[MyFormBase.WNDRET_BOX_RIGHT] - 10;
					for (int num25 = horseData2.factors_.Length - 1; num25 >= 0; num25--)
					{
						this.apdat_.DrawFactor(g, num24, num2, horseData2.factors_[num25][0], horseData2.factors_[num25][1], 4);
						num24 -= 19;
					}
				}
				else if (pageId == 8)
				{
					BloodData bloodData2 = this.apdat_.bloodData_[horseData2.blood_];
					TextLayout.Draw(LF("10,,+1"), g, p_text, (float)(num + 20), (float)num2, 72f, 12f, g.GetColor(), 0, 32);
					int num26 = wnd[MyFormBase.WNDRET_BOX_RIGHT] - 48;
					for (int num27 = horseData2.factors_.Length - 1; num27 >= 0; num27--)
					{
						this.apdat_.DrawFactor(g, num26, num2, horseData2.factors_[num27][0], horseData2.factors_[num27][1], 4);
						num26 -= 19;
					}
					if (!this.apdat_.CheckMoney(bloodData2.fee_))
					{
						g.SetColor(255, 0, 0);
					}
					g.DrawString(LF("10,,+1"), MyFormBase.YEN((long)bloodData2.fee_, "万"), (float)(wnd[MyFormBase.WNDRET_BOX_RIGHT] - 10), (float)num2, 4);
				}
				else if (pageId == 9)
				{
					TextLayout.Draw(LF("10,,+1"), g, p_text, (float)(num + 20), (float)num2, 72f, 12f, g.GetColor(), 0, 32);
					this.apdat_.DrawStatusGauge(g, num + 105, num2, 45, horseData2.GetStatus(1), 1, horseData2);
					if (horseData2.healthState_ == 0)
					{
						g.SetColor(0, 0, 255);
					}
					else if (horseData2.healthState_ == 1)
					{
						g.SetColor(30, 30, 30);
					}
					else if (horseData2.healthState_ == 2)
					{
						g.SetColor(255, 0, 0);
					}
					g.DrawString(LF("10,,+1"), HorseData.HEALTHNAMES[(int)horseData2.healthState_], (float)(wnd[MyFormBase.WNDRET_BOX_RIGHT] - 10), (float)num2, 4);
				}
				if (!flag && this.apdat_.IsTopForm(this) && this.select_ == num9 && this.list1_.Length > 0 && this.list1_[this.select_] > -10)
				{
					this.apdat_.resCom_.seb[1].Draw(g, (float)(num - 12), (float)(num2 + 6), this.apdat_.resCom_.img, -1);
				}
				num2 += 19;
				if (flag)
				{
					for (int num28 = SubForm.TRAINPLAN_TEXT.Length - 1; num28 >= 0; num28--)
					{
						int[] evenlyDivisionArea9 = this.apdat_.GetEvenlyDivisionArea(wnd[MyFormBase.WNDRET_BOX_LEFT] + 20, wnd[MyFormBase.WNDRET_BOX_RIGHT] - 5, 0, num28, SubForm.TRAINPLAN_TEXT.Length);
						p_text = string.Empty;
						if (num28 == 0)
						{
							p_text = ((horseData2.trainingPlan_[0] != -1) ? this.apdat_.chipModels_[horseData2.trainingPlan_[0]].omit_ : "----");
						}
						else if (num28 == 1)
						{
							p_text = ((horseData2.trainingPlan_[1] != -1) ? this.apdat_.chipModels_[horseData2.trainingPlan_[1]].omit_ : "----");
						}
						else if (num28 == 2)
						{
							p_text = ((horseData2.trainer_ != -1) ? this.apdat_.characters_[horseData2.trainer_].omit_ : "----");
						}
						bool flag2 = this.select_ == num9 && this.select2_ == num28;
						int num29 = 48;
						if (num28 == 2)
						{
							g.SetColor(30, 30, 30);
							if (flag2)
							{
								g.SetColor(main.AppData.COLOR_SELECT_BG);
								g.FillRect((float)(evenlyDivisionArea9[2] - num29 / 2 - 1), (float)(num2 - 1), (float)(num29 + 2), 14f);
								g.SetColor(main.AppData.COLOR_SELECT_TEXT);
							}
							g.DrawString(LF("10,+2,+1"), p_text, (float)evenlyDivisionArea9[2], (float)num2, 2);
							this.DrawSelect(LF("10,,+1"), g, string.Empty, evenlyDivisionArea9[2] - num29 / 2, num2, num29, 2, false, flag2);
							if (horseData2.trainer_ != -1)
							{
								this.apdat_.DrawHuman(g, evenlyDivisionArea9[0] + 8, num2 + 13, 0, 0, horseData2.trainer_);
							}
						}
						else
						{
							this.DrawSelect(LF("10,,+1"), g, p_text, evenlyDivisionArea9[2] - num29 / 2, num2, num29, 2, flag2, flag2);
						}
						surface.GameView.AddTouch(g, 11, evenlyDivisionArea9[2] - num29 / 2 - 1, num2 - 1, num29 + 2, 14, 1310720 | BitUtil.Join((sbyte)num9, (sbyte)num28), TouchOption.Create(258).Margin(30, 30, 26, 6));
					}
					num2 += 27;
				}
			}
		}
		public override bool Finish()
		{
			base.Finish();
			if (this.imgTmp_ != null)
			{
				this.imgTmp_.Dispose();
				this.imgTmp_ = null;
			}
			if (this.type_ == 51)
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
			if (this.type_ == 10 && (Vector)this.ary3_ != null)
			{
				this.apdat_.UpdateResource(this.ary3_);
			}
			if (this.type_ == 29)
			{
				for (int k = 0; k < this.list2_.Length; k++)
				{
					if (this.list2_[k] > 0)
					{
						this.apdat_.itemData_[k].new_ = false;
					}
				}
			}
			if (this.type_ == 32 || this.type_ == 33 || this.type_ == 34 || this.type_ == 48 || this.type_ == 35)
			{
				for (int l = 0; l < this.list2_.Length; l++)
				{
					if (this.list2_[l] > 0)
					{
						this.apdat_.characters_[l].new_ = false;
					}
				}
			}
			if (this.type_ == 39 || this.type_ == 46 || this.type_ == 47 || this.type_ == 40 || this.type_ == 52 || this.type_ == 80)
			{
				for (int m = 0; m < this.list2_.Length; m++)
				{
					if (this.list2_[m] > 0)
					{
						((HorseData)this.apdat_.horseData_.ElementAt(m)).new_ = false;
					}
				}
			}
			if (this.type_ == 44)
			{
				for (int n = 0; n < this.list2_.Length; n++)
				{
					if (this.list2_[n] > 0)
					{
						((HorseData)this.apdat_.horseData_.ElementAt(n)).new_ = false;
					}
				}
				if (this.type_ == 44)
				{
					for (int num = 0; num < this.ary1_.Size(); num++)
					{
						HorseData horseData = (HorseData)this.ary1_.ElementAt(num);
						if (horseData.state_ != 2)
						{
							this.apdat_.horseData_.RemoveElement(horseData);
						}
					}
					for (int num2 = 0; num2 < this.ary1_.Size(); num2++)
					{
						HorseData horseData2 = (HorseData)this.ary1_.ElementAt(num2);
						if (horseData2.state_ == 2)
						{
							horseData2.id_ = this.apdat_.horseData_.IndexOf(horseData2);
						}
					}
				}
			}
			else if (this.type_ == 74 || this.type_ == 80 || this.type_ == 81)
			{
				this.ChangeBloodHorseGender(1);
			}
			else if (this.type_ == 28)
			{
				this.ChangeBloodHorseGender(1);
			}
			if (this.type_ == 82)
			{
				for (int num3 = 0; num3 < this.list2_.Length; num3++)
				{
					if (this.list2_[num3] > 0)
					{
						this.apdat_.entryData_[num3].new_ = false;
					}
				}
			}
			if (this.type_ == 71 || this.type_ == 73)
			{
				for (int num4 = 0; num4 < this.list2_.Length; num4++)
				{
					if (this.list2_[num4] > 0)
					{
						this.apdat_.abilityData_[num4].new_ = false;
					}
				}
			}
			if (this.type_ == 77)
			{
				for (int num5 = 0; num5 < this.list2_.Length; num5++)
				{
					if (this.list2_[num5] > 0)
					{
						this.apdat_.tripleCrownData_[num5].new_ = false;
					}
				}
			}
			if (this.type_ == 21)
			{
				for (int num6 = 0; num6 < this.list2_.Length; num6++)
				{
					if (this.list2_[num6] > 0)
					{
						this.apdat_.entryData_[num6].new_ = false;
					}
				}
			}
			if (this.type_ == 20)
			{
				for (int num7 = 0; num7 < this.list2_.Length; num7++)
				{
					if (this.list2_[num7] > 0)
					{
						this.apdat_.itemData_[num7].new_ = false;
					}
				}
			}
			if (this.type_ == 33 && !this.apdat_.CheckAlreadyEvent(147))
			{
				this.apdat_.ExecEvent(147);
			}
			if (this.delayEvent_ != null)
			{
				this.apdat_.save_.ints[8] = this.delayEvent_.chara_;
				this.apdat_.save_.ints[9] = this.delayEvent_.horse_;
				this.apdat_.ExecuteScript(this.delayEvent_.script_, true, this.delayEvent_.args_, this.delayEvent_.argi_, this.delayEvent_.line_);
			}
			return true;
		}
		public override bool Resume()
		{
			base.Resume();
			return true;
		}
	}
}
