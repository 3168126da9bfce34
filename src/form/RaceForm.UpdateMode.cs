using System.Linq;
using UnityEngine;
using game;
using data;
using main;
using java.util;

namespace form
{
	public partial class RaceForm : MyFormBase
	{
		private void _updateMode(int frameCount)
		{
			#region MODE_NORMAL
			errLine_ = 1100;
			if (mode_ == 2)
			{
				modeFrame_++;
				errLine_ = 1101;
				int num = camTable_[1][0] - apdat_.save_.ints[4];
				int num2 = camTable_[1][1] - apdat_.save_.ints[5];
				if (num == 0 && num2 == 0)
				{
					errLine_ = 1102;
					if (++modeFrame_ >= 5)
					{
						NextMode();
					}
					errLine_ = 1103;
				}
				else
				{
					errLine_ = 1104;
					int num3 = 0;
					int num4 = 0;
					if (num < 0)
					{
						num3 = main.AppData.ClampMin(-2, num);
					}
					else if (num > 0)
					{
						num3 = main.AppData.ClampMax(2, num);
					}
					if (num2 < 0)
					{
						num4 = main.AppData.ClampMin(-2, num2);
					}
					else if (num2 > 0)
					{
						num4 = main.AppData.ClampMax(2, num2);
					}
					SetCursor(apdat_.save_.ints[4] + num3, apdat_.save_.ints[5] + num4);
					errLine_ = 1105;
				}
				errLine_ = 1106;
				return;
			}
			#endregion

			#region MODE_STARTER
			if (mode_ == MODE_STARTER)
			{
				modeFrame_++;
				errLine_ = 1107;
				int num5 = camTable_[1][0] - apdat_.save_.ints[4];
				int num6 = camTable_[1][1] - apdat_.save_.ints[5];
				if (num5 != 0 || num6 != 0)
				{
					int num7 = 0;
					int num8 = 0;
					if (num5 < 0)
					{
						num7 = main.AppData.ClampMin(-2, num5);
					}
					else if (num5 > 0)
					{
						num7 = main.AppData.ClampMax(2, num5);
					}
					if (num6 < 0)
					{
						num8 = main.AppData.ClampMin(-2, num6);
					}
					else if (num6 > 0)
					{
						num8 = main.AppData.ClampMax(2, num6);
					}
					if (num7 != 0 && num8 != 0 && num8 / 2 != 0)
					{
						num8 /= 2;
					}
					SetCursor(apdat_.save_.ints[4] + num7, apdat_.save_.ints[5] + num8);
				}
				errLine_ = 1108;
				int num9 = 5;
				int num10 = 7;
				int num11 = 3;
				int num12 = num9 + num11 * 6;
				if (modeFrame_ < num9)
				{
					starterFrame_ = 0;
				}
				else if (modeFrame_ < num12)
				{
					starterFrame_ = (modeFrame_ - num9) / num11;
				}
				else if (modeFrame_ < num12 + num10)
				{
					starterFrame_ = 6;
				}
				else if (modeFrame_ < num12 + num10 + 15)
				{
					starterFrame_ = 7;
				}
				else if (modeFrame_ < num12 + num10 + 18)
				{
					starterFrame_ = 8;
				}
				else
				{
					starterFrame_ = 9;
				}
				int num13 = num12 + num10 + 18 - 2;
				if (apdat_.save_.ints[10] == 0)
				{
					num13 += num11 * 2;
				}
				errLine_ = 1109;
				if (modeFrame_ >= num13)
				{
					NextMode();
				}
				errLine_ = 1110;
				if (modeFrame_ >= num12 + num10 + 18 + 15)
				{
					starterFrame_ = 6;
				}
				errLine_ = 1111;
				return;
			}
			#endregion

			#region MODE_STAND
			if (mode_ == MODE_STAND)
			{
				errLine_ = 1112;
				modeFrame_++;
				if (modeFrame_ == 5)
				{
					apdat_.PlayJingle(9 + entry_.fanfare_[0]);
				}
				if (modeFrame_ >= 5)
				{
					orchestraFrame_ = (orchestraFrame_ + 1) % int.MaxValue;
				}
				standCamX_ += standCamVX_;
				standCamY_ += standCamVY_;
				SetCursor((int)standCamX_, (int)standCamY_);
				errLine_ = 1113;
				if (modeFrame_ > 100)
				{
					NextMode();
				}
				errLine_ = 1114;
				if (modeFrame_ == 30)
				{
					candidacyTableAction_ = 1;
				}
				if (modeFrame_ == 90)
				{
					candidacyTableAction_ = -1;
				}
				errLine_ = 1115;
				return;
			}
			#endregion

			#region MODE_GATEIN
			if (mode_ == MODE_GATEIN)
			{
				errLine_ = 1116;
				modeFrame_++;
				bool flag = true;
				float num14 = 0f - gateInCamOfsX_;
				float num15 = 0f - gateInCamOfsY_;
				if (num14 != 0f || num15 != 0f)
				{
					errLine_ = 1117;
					float num16 = 0f;
					float num17 = 0f;
					if (num14 > 0f)
					{
						num16 = 2f;
					}
					else if (num14 < 0f)
					{
						num16 = -2f;
					}
					if (num15 > 0f)
					{
						num17 = 1f;
					}
					else if (num15 < 0f)
					{
						num17 = -1f;
					}
					if (num14 * num14 + num15 * num15 < 100f)
					{
						num16 /= 2f;
						num17 /= 2f;
					}
					if (num16 > 0f)
					{
						gateInCamOfsX_ = main.AppData.ClampMax(gateInCamOfsX_ + num16, 0f);
					}
					else if (num16 < 0f)
					{
						gateInCamOfsX_ = main.AppData.ClampMin(gateInCamOfsX_ + num16, 0f);
					}
					if (num17 > 0f)
					{
						gateInCamOfsY_ = main.AppData.ClampMax(gateInCamOfsY_ + num17, 0f);
					}
					else if (num17 < 0f)
					{
						gateInCamOfsY_ = main.AppData.ClampMin(gateInCamOfsY_ + num17, 0f);
					}
					errLine_ = 1118;
					errLine_ = 1119;
					SetCursor(gateCamBase_[0] + main.Util.Around(gateInCamOfsX_), gateCamBase_[1] + main.Util.Around(gateInCamOfsY_));
					flag = false;
				}
				errLine_ = 1120;
				for (int i = 0; i < apdat_.humans_[1].Size(); i++)
				{
					game.Human human = (game.Human)apdat_.humans_[1].ElementAt(i);
					if (human.script_.Size() != 0)
					{
						human.Update(i);
						human.Move(1f);
						human.RecordPosition();
						flag = false;
					}
				}
				errLine_ = 1121;
				if (flag)
				{
					NextMode();
				}
				errLine_ = 1122;
				return;
			}
			#endregion

			#region MODE_GATEREADY
			if (mode_ == MODE_GATEREADY)
			{
				modeFrame_++;
				if (modeFrame_ == 10)
				{
					starterFrame_ = MODE_RESULT_FATIGUE;
				}
				if (modeFrame_ >= 40)
				{
					starterStart_ = 0;
					starterFrame_ = MODE_GATEREADY;
					if (formMan_.GetFps() < 18)
					{
						frameSkip_ = true;
					}
					NextMode();
					ChangeState(2);
				}
				return;
			}
			#endregion

			#region MODE_START
			if (mode_ == 0)
			{
				modeFrame_++;
				if (modeFrame_ > 5)
				{
					NextMode();
				}
				return;
			}
			#endregion

			#region MODE_END
			if (mode_ == 1)
			{
				modeFrame_++;
				if (modeFrame_ > 5)
				{
					NextMode();
				}
				return;
			}
			#endregion

			#region MODE_FIN
			if (mode_ == MODE_FIN)
			{
				NextMode();
				return;
			}
			#endregion

			#region MODE_SHUTTER_CLOSE
			if (mode_ == 3)
			{
				bool flag2 = canvas_.CheckKeyPulse(1048576);
				do
				{
					modeFrame_++;
					if (modeFrame_ >= 25 + windowSize_ * 2)
					{
						flag2 = false;
						NextMode();
					}
				}
				while (flag2);
				return;
			}
			#endregion

			#region MODE_WAIT
			if (mode_ == MODE_WAIT)
			{
				modeFrame_++;
				if (modeFrame_ >= 40)
				{
					NextMode();
				}
				return;
			}
			#endregion

			#region MODE_BEFORE_PRELIMINARY
			if (mode_ == 4)
			{
				bool flag3 = canvas_.CheckKeyPulse(1048576);
				do
				{
					modeFrame_++;
					if (modeFrame_ == 1)
					{
						int[] array = horseInfo_[prelimRacers_.Size()];
						prelimRacers_.AddElement(array);
					}
					if (modeFrame_ == 10 && prelimRacers_.Size() == horseInfo_.Length)
					{
						flag3 = false;
						NextMode();
					}
					if (modeFrame_ == 20 && prelimRacers_.Size() < horseInfo_.Length)
					{
						modeFrame_ = 0;
					}
				}
				while (flag3);
				return;
			}
			#endregion

			#region MODE_RESULT
			if (mode_ == 5)
			{
				modeFrame_++;
				if (canvas_.CheckKeyPulse(1048576))
				{
					NextMode();
				}
				return;
			}
			#endregion

			#region MODE_RESULT_NOTABILITY
			if (mode_ == 9)
			{
				bool flag4 = true;
				for (int i = 0; i < notabilityList_.Size(); i++)
				{
					int[] array3 = (int[])notabilityList_.ElementAt(i);
					if (array3[1] > 0)
					{
						flag4 = false;
					}
				}
				bool flag5 = false;
				if (!flag4)
				{
					flag5 = canvas_.CheckKeyPulse(1048576);
				}
				do
				{
					modeFrame_++;
					if (modeFrame_ >= 10)
					{
						for (int i = 0; i < notabilityList_.Size(); i++)
						{
							int[] array4 = (int[])notabilityList_.ElementAt(i);
							int num19 = 1;
							if (array4[1] > 20)
							{
								num19 = 2;
							}
							if (array4[1] > 30)
							{
								num19 = 3;
							}
							data.Character character = apdat_.characters_[array4[0]];
							if (character.notability_ >= character.GetNotabilityMax())
							{
								num19 = 5;
							}
							num19 = main.AppData.ClampMax(num19, array4[1]);
							array4[1] -= num19;
							int num20 = character.notability_;
							character.notability_ = main.AppData.ClampMax(character.notability_ + num19, character.GetNotabilityMax());
							if (character.notability_ != num20 && character.notability_ >= character.GetNotabilityMax() && !character.Check(64))
							{
								character.ChangeState(1);
								apdat_.AddDelayScript(new int[][]
								{
									new int[]
									{
										15,
										character.id_
									}
								}, character.name_, null, 60 + notabilityEventCount_ * 30);
								notabilityEventCount_++;
							}
						}
					}
					flag4 = true;
					for (int i = 0; i < notabilityList_.Size(); i++)
					{
						int[] array5 = (int[])notabilityList_.ElementAt(i);
						if (array5[1] > 0)
						{
							flag4 = false;
						}
					}
					if (flag4)
					{
						flag5 = false;
					}
					if (flag4 && canvas_.CheckKeyPulse(1048576))
					{
						NextMode();
					}
				}
				while (flag5);
				return;
			}
			#endregion

			#region MODE_RESULT_GRADE
			if (mode_ == 10)
			{
				int num21 = 60;
				bool flag6 = true;
				for (int i = 0; i < classList_.Size(); i++)
				{
					int[] array6 = (int[])classList_.ElementAt(i);
					if (array6[1] < num21)
					{
						flag6 = false;
					}
				}
				bool flag7 = false;
				if (!flag6)
				{
					flag7 = canvas_.CheckKeyPulse(1048576);
				}
				do
				{
					modeFrame_++;
					for (int i = 0; i < classList_.Size(); i++)
					{
						int[] array7 = (int[])classList_.ElementAt(i);
						array7[1]++;
					}
					flag6 = true;
					for (int i = 0; i < classList_.Size(); i++)
					{
						int[] array8 = (int[])classList_.ElementAt(i);
						if (array8[1] < num21)
						{
							flag6 = false;
						}
					}
					if (flag6)
					{
						flag7 = false;
					}
					if (flag6 && canvas_.CheckKeyPulse(1048576))
					{
						for (int i = 0; i < classList_.Size(); i++)
						{
							int[] array9 = (int[])classList_.ElementAt(i);
							data.HorseData horseData = (data.HorseData)apdat_.horseData_.ElementAt(array9[0]);
							int num22 = main.AppData.ClampMin(horseData.grade_ + 1, 2);
							for (int j = num22; j <= array9[2]; j++)
							{
								int num23 = 53 + (j - 2);
								apdat_.save_.ints[num23]++;
							}
							horseData.grade_ = array9[2];
						}
						NextMode();
					}
				}
				while (flag7);
				return;
			}
			#endregion

			#region MODE_RESULT_FATIGUE
			if (mode_ == MODE_RESULT_FATIGUE)
			{
				bool flag8 = true;
				for (int j = 0; j < fatigueList_.Size(); j++)
				{
					int[] array10 = (int[])fatigueList_.ElementAt(j);
					if (array10[1] > 0)
					{
						flag8 = false;
					}
				}
				bool flag9 = false;
				if (!flag8)
				{
					flag9 = canvas_.CheckKeyPulse(1048576);
				}
				do
				{
					modeFrame_++;
					if (modeFrame_ >= 10)
					{
						for (int j = 0; j < fatigueList_.Size(); j++)
						{
							int[] array11 = (int[])fatigueList_.ElementAt(j);
							if (horseHealthFrame_[j] != -1)
							{
								horseHealthFrame_[j]++;
							}
							int num24 = 1;
							if (array11[1] > 20)
							{
								num24 = 2;
							}
							if (array11[1] > 40)
							{
								num24 = 3;
							}
							data.HorseData horseData2 = (data.HorseData)apdat_.horseData_.ElementAt(array11[0]);
							int statusMax = horseData2.GetStatusMax(1);
							if (horseData2.status_[1] >= statusMax)
							{
								num24 = 10;
							}
							num24 = main.AppData.ClampMax(num24, array11[1]);
							array11[1] -= num24;
							num24 = main.AppData.ClampMax(num24, statusMax - horseData2.status_[1]);
							int num25 = horseData2.status_[1];
							horseData2.status_[1] = main.AppData.Clamp(horseData2.status_[1] + num24, 0, statusMax);
							if (num25 < horseData2.status_[1] && horseData2.status_[1] >= statusMax)
							{
								int accident = horseData2.GetAccident();
								if (accident != -1)
								{
									horseHealth_[j] = accident;
									horseHealthFrame_[j] = 0;
								}
							}
						}
					}
					flag8 = true;
					for (int j = 0; j < fatigueList_.Size(); j++)
					{
						int[] array12 = (int[])fatigueList_.ElementAt(j);
						if (array12[1] > 0)
						{
							flag8 = false;
						}
					}
					if (flag8)
					{
						flag9 = false;
					}
					if (flag8 && canvas_.CheckKeyPulse(1048576))
					{
						for (int j = 0; j < fatigueList_.Size(); j++)
						{
							if (horseHealth_[j] != -1)
							{
								int[] array13 = (int[])fatigueList_.ElementAt(j);
								data.HorseData horseData3 = (data.HorseData)apdat_.horseData_.ElementAt(array13[0]);
								horseData3.healthStateReserve_ = horseHealth_[j];
							}
						}
						NextMode();
					}
				}
				while (flag9);
				return;
			}
			#endregion

			#region MODE_RESULT_BREEDER
			if (mode_ == 7)
			{
				if (canvas_.CheckKeyPulse(1048576))
				{
					for (int i = 0; i < horseInfo_.Length; i++)
					{
						if (horseInfo_[i][0] == 1)
						{
							apdat_.AddMoney(horseInfo_[i][9], 0);
							apdat_.characters_[horseInfo_[i][2]].prizeTotal_ += horseInfo_[i][9];
							apdat_.save_.lngs[2] += horseInfo_[i][9];
						}
					}
					NextMode();
				}
				return;
			}
			#endregion

			#region MODE_RESULT_JOCKEY
			if (mode_ == 6)
			{
				bool flag10 = false;
				if (modeFrame_ < 10)
				{
					flag10 = canvas_.CheckKeyPulse(1048576);
				}
				do
				{
					modeFrame_++;
					if (modeFrame_ == 1)
					{
						int[] array14 = horseInfo_[resultRacers_.Size()];
						resultRacers_.AddElement(array14);
					}
					if (modeFrame_ == 10 && resultRacers_.Size() < horseInfo_.Length)
					{
						modeFrame_ = 0;
					}
					if (modeFrame_ > 10)
					{
						flag10 = false;
						if (canvas_.CheckKeyPulse(1048576))
						{
							NextMode();
						}
					}
				}
				while (flag10);
			}
			#endregion
		}
	}
}
