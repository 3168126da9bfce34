/*
 * Advances the farm screen by one frame and returns whether the frame was handled; a caller
 * running extra catch-up frames passes frameCount above zero, which skips dialogs and input. A
 * frame runs in a fixed order: reset the script arguments, settle any pending dialog, animate the
 * catch, track-building or lot-purchase cursor, and then, in the main state only, simulate the
 * farm. Simulation spawns and removes horse and stabler figures, rolls for customers, drains the
 * popup and delayed-event queues, finishes research, advances game time and updates humans and
 * buildings. Input from Key() and the rebuild of influence for invalidated buildings come last.
 * errLine_ is set before each phase to record how far the frame got.
 */
using bririlin.unity.ui;
using bririlin.common.cfg;
using bririlin.unity.graph;
using bririlin.unity.util;
using game;
using game.farm;
using java.lang;
using java.util;
using data;
using main;

namespace form
{
    public partial class FarmForm : MyFormBase
    {
		private bool _update(int frameCount, bool skip)
		{
			// The view size is recomputed every frame, so a change in the game surface size takes
			// effect at once.
			VIEW_W = view_.GetGameWidth() - VIEW_X;
			VIEW_H = view_.GetGameHeight() - VIEW_Y;
			errLine_ = 1;
			// These script arguments are cleared so that values from the last frame cannot reach
			// scripts run in this one.
			apdat_.scriptArgCharacter_ = -1;
			apdat_.scriptArgEntry_ = null;
			apdat_.scriptArgHorse_ = null;
			apdat_.scriptArgMapChip_ = null;
			apdat_.scriptArgVisitMoney_ = -1;
			apdat_.scriptArgVisitSatisfaction_ = -1;
			errLine_ = 2;
			if (dialog_ != null)
			{
				// Catch-up frames leave a pending dialog alone; only the frame with frameCount 0
				// handles it.
				if (frameCount > 0)
				{
					return true;
				}
				try
				{
					if (dialog_.dialogId_ == 100)
					{
						formMan_.RemoveAllForms();
						string packageName = IApplication.GetCurrentApp().GetPackageName();
						packageName = StringEx.SubstringJ(packageName, 0, StringEx.Length(packageName) - 1);
						Canvas.OpenBrowser("market://details?id=" + packageName);
						return true;
					}
				}
				finally
				{
					// The finally block clears dialog_ whether or not the branch above returned,
					// so each dialog is handled once.
					dialog_ = null;
				}
			}
			errLine_ = 3;
			if (dialog_ != null)
			{
				return true;
			}
			// During catch-up frames the farm stops simulating while another form is on top.
			if (frameCount > 0 && formMan_.GetTopForm() != this)
			{
				return false;
			}
			// The counter wraps to zero before it reaches int.MaxValue, so it stays non-negative.
			frame_ = (frame_ + 1) % 2147483647;
			int hour = apdat_.GetHour();
			errLine_ = 4;
			// Until event 100 has run, it is started here and the rest of the frame is skipped.
			if (!apdat_.CheckAlreadyEvent(100))
			{
				apdat_.ExecEvent(100, apdat_.save_.strs[0]);
				return false;
			}
			if (focus_ != null)
			{
				// The focused human is dropped when its state is 8 or 1 or when it is no longer in
				// allHumans_.
				if (focus_.state_ == 8 || focus_.state_ == 1 || apdat_.allHumans_.IndexOf(focus_) == -1)
				{
					focus_ = null;
				}
			}
			if (state_ == STATE_CATCH || isBuildTrack_)
			{
				int x;
				int y;
				// The cursor target sits above a caught human, lifted by 10 plus h_ plus its
				// height, or at offset (30,15) from a caught map chip; catchHuman_ takes
				// precedence.
				if (catchHuman_ != null)
				{
					x = (int)catchHuman_.x_;
					y = (int)catchHuman_.y_ - 10 - catchHuman_.h_ - catchHuman_.GetHeight();
				}
				else
				{
					x = catchMapChip_.GetDrawX() + 30;
					y = catchMapChip_.GetDrawY() + 15;
				}
				// The cursor eases from the catch start point over catchFrame_ 0 to 5; on frame 6
				// the catch returns to STATE_MAIN, or track building ends.
				x = Graph.Easing(catchStartCursorX_, x, 5, catchFrame_, 0);
				y = Graph.Easing(catchStartCursorY_, y, 5, catchFrame_, 0);
				SetCursor(x, y);
				cursorHideWait_ = 40;
				if (++catchFrame_ >= 6)
				{
					if (state_ == STATE_CATCH)
					{
						ChangeState(STATE_MAIN);
					}
					else
					{
						isBuildTrack_ = false;
					}
				}
			}
			// Nothing else runs while a track is being built.
			if (isBuildTrack_)
			{
				return true;
			}
			if (state_ == STATE_PURCHASE_LOT)
			{
				StockFarm farm = apdat_.stockFarm_;
				FarmMapChip farmMapChip = null;
				// The cursor targets the middle chip of the lot's longer side; for example, a lot
				// 4 wide and 2 high at (10,5) targets row 5, column 12.
				if (purchaseLotWidth_ > purchaseLotHeight_)
				{
					farmMapChip = farm.mapchips_[purchaseLotY_][purchaseLotX_ + purchaseLotWidth_ / 2];
				}
				else
				{
					farmMapChip = farm.mapchips_[purchaseLotY_ + purchaseLotHeight_ / 2][purchaseLotX_];
				}
				int cursorX = farmMapChip.drawX_;
				int cursorY = farmMapChip.drawY_;
				// The cursor eases during frames 0 to 9, the lot is rebuilt on frame 20, and the
				// purchase is committed on frame 30.
				if (catchFrame_ <= 9)
				{
					cursorX = Graph.Easing(catchStartCursorX_, cursorX, 8, catchFrame_, 0);
					cursorY = Graph.Easing(catchStartCursorY_, cursorY, 8, catchFrame_, 0);
					SetCursor(cursorX, cursorY);
					cursorHideWait_ = 40;
				}
				if (catchFrame_ == 20)
				{
					for (int i = 0; i < purchaseLotHeight_; i++)
					{
						for (int j = 0; j < purchaseLotWidth_; j++)
						{
							int chipX = purchaseLotX_ + j;
							int chipY = purchaseLotY_ + i;
							apdat_.stockFarm_.Destruct(farm.mapchips_[chipY][chipX]);
							// Chips that are empty after demolition get model 60 with a random
							// variant from 0 to 2.
							if (farm.mapchips_[chipY][chipX].IsEmptyChip())
							{
								farm.mapchips_[chipY][chipX].SetModelId(60, Util.Random(3));
							}
						}
					}
					// Only the left and top bounds are widened here; this code does not touch
					// lotRight_ or lotBottom_.
					if (purchaseLotX_ < farm.lotLeft_)
					{
						farm.lotLeft_ = purchaseLotX_;
					}
					if (purchaseLotY_ < farm.lotTop_)
					{
						farm.lotTop_ = purchaseLotY_;
					}
					// destructDust_ is off while the fence is rebuilt and turned back on
					// afterwards.
					apdat_.stockFarm_.destructDust_ = false;
					// Fence model 58 is placed along the column just left of the lot and along the
					// row just above it; chips that already hold 58 are left alone.
					for (int i = farm.lotTop_; i <= farm.lotBottom_; i++)
					{
						int fenceX = farm.lotLeft_ - 1;
						if (farm.mapchips_[i][fenceX].GetModelId() != 58)
						{
							apdat_.stockFarm_.Destruct(farm.mapchips_[i][fenceX]);
							apdat_.stockFarm_.Build(58, fenceX, i, true, 4);
						}
					}
					for (int k = farm.lotLeft_; k <= farm.lotRight_; k++)
					{
						int fenceY = farm.lotTop_ - 1;
						if (farm.mapchips_[fenceY][k].GetModelId() != 58)
						{
							apdat_.stockFarm_.Destruct(farm.mapchips_[fenceY][k]);
							apdat_.stockFarm_.Build(58, k, fenceY, true, 3);
						}
					}
					apdat_.stockFarm_.destructDust_ = true;
				}
				if (catchFrame_ >= 30)
				{
					// After committing, the cursor is recentred on the camera view, event 162 runs
					// and this form is moved down the form stack.
					farm.PurchaseLot();
					SetCursor(camX_ + VIEW_W / 2, camY_ + VIEW_H / 2);
					ChangeState(STATE_MAIN);
					apdat_.ExecEvent(162);
					formMan_.MoveToDown(this);
				}
				catchFrame_++;
			}
			if (state_ == STATE_MAIN || state_ == STATE_BUILD || state_ == STATE_BUILD_ROAD || state_ == STATE_DESTRUCT || state_ == STATE_REPLACE || state_ == STATE_PURCHASE_LOT || state_ == STATE_PURCHASE_LOT)
			{
				apdat_.UpdateEffect();
				apdat_.UpdateEffect3D();
			}
			if (state_ == STATE_MAIN)
			{
				if (TRIPLECROWN_UPDATE)
				{
					UpdateTripleCrownEntryInfo();
					TRIPLECROWN_UPDATE = false;
				}
				errLine_ = 12;
				int appeared = 0;
				int removed = 0;
				// Horses whose state_ is 2, that are not mating and that have no figure yet are
				// spawned at the road position of the nearest entry point.
				for (int h = 0;
					h < apdat_.horseData_.Size();
					h++)
				{
					HorseData horseData = (HorseData)apdat_.horseData_.ElementAt(h);
					if (horseData.state_ != 2 || horseData.mating_)
					{
						continue;
					}
					if (apdat_.SearchHorse(horseData) != null)
					{
						continue;
					}
					Human human = apdat_.CreateHuman(Human.TYPE_HORSE, 1000 + horseData.id_);
					human.SetHorse(horseData);
					FarmMapChip[] nearEntryPoint = apdat_.stockFarm_.GetNearEntryPoint();
					int[] roadPosition = nearEntryPoint[0].GetRoadPosition();
					human.SetPosition(roadPosition[0], roadPosition[1], 6);
					// The first figure to appear walks at once; later ones wait appeared*20
					// frames, and foals wait (appeared-1)*20+15, so the third figure to appear
					// waits 40, or 35 if it is a foal.
					if (appeared == 0)
					{
						human.ChangeState(0);
					}
					else
					{
						int wait = appeared * 20;
						if (horseData.foal_)
						{
							wait = (appeared - 1) * 20 + 15;
						}
						human.ChangeState(1);
						human.AddCommandWait(wait);
						human.AddCommandState(0);
					}
					human.stamina_ = horseData.GetStatus(2);
					appeared++;

                    if (!apdat_.CheckAlreadyEvent(135))
                    {
                        apdat_.ExecEvent(135);
                    }
				}
				// The list is scanned backwards so that RemoveHuman does not shift entries that
				// are still to be visited; a figure goes when its horse's state_ is no longer 2.
				for (int h = apdat_.humans_[1].Size() - 1; h >= 0; h--)
				{
					Human horseHuman = (Human)apdat_.humans_[1].ElementAt(h);
					if (horseHuman.horse_.state_ == 2)
					{
						continue;
					}
					horseHuman.ClearToward();
					horseHuman.ClearScript();
					apdat_.RemoveHuman(horseHuman);
					removed++;
				}
				// Stablers use the same spawning rule with 10-frame steps, and appeared keeps
				// counting from the horses, so staff enter after them.
				for (int c = 0;
					c < apdat_.characters_.Length;
					c++)
				{
					Character character = apdat_.characters_[c];
					if (character.state_ != 2)
					{
						continue;
					}
					if (apdat_.SearchHuman(character.id_) != null)
					{
						continue;
					}
					Human staffHuman = apdat_.CreateHuman(Human.TYPE_STABLER, character.id_);
					FarmMapChip[] staffEntryPoint = apdat_.stockFarm_.GetNearEntryPoint();
					int[] staffRoadPosition = staffEntryPoint[0].GetRoadPosition();
					staffHuman.SetPosition(staffRoadPosition[0], staffRoadPosition[1], 3);
					if (appeared == 0)
					{
						staffHuman.ChangeState(0);
					}
					else
					{
						staffHuman.ChangeState(1);
						staffHuman.AddCommandWait(appeared * 10);
						staffHuman.AddCommandState(0);
					}
					appeared++;
				}
				for (int h = apdat_.humans_[0].Size() - 1; h >= 0; h--)
				{
					Human staffHuman = (Human)apdat_.humans_[0].ElementAt(h);
					Character staffCharacter = staffHuman.GetCharacter();
					if (staffCharacter.state_ == 2)
					{
						continue;
					}
					staffHuman.ClearToward();
					staffHuman.ClearScript();
					apdat_.RemoveHuman(staffHuman);
					removed++;
				}
				// The day plan is rebuilt only when the cast changed this frame.
				if (appeared > 0 || removed > 0)
				{
					apdat_.UpdateDayPlan();
				}
				// save_.ints[41] is a cooldown; once it runs out, each frame rolls a 1-in-chance
				// draw and a success resets it to 40.
				if (--apdat_.save_.ints[41] <= 0)
				{
					int currentHour = apdat_.GetHour();
					int notabilityMax = 0;
					int notability = 0;
					for (int c = 0; c < apdat_.characters_.Length; c++)
					{
						Character character = apdat_.characters_[c];
						if (character.Check(64))
						{
							notabilityMax += character.GetNotabilityMax();
							notability += character.notability_;
						}
					}
					// rate is a percentage from Graph.Easing of the summed notability of
					// characters passing Check(64) against their summed maximum.
					int rate = Graph.Easing(110, 90, notabilityMax, notability, 80);
					int chance = 120;
					// The base chance of 120 becomes 84 between hours 6 and 16 and 360 before hour
					// 5 or after hour 18, so a lower value means more frequent customers; at hour
					// 20 with rate 100 the roll is 1 in 360.
					if (6 <= currentHour && currentHour <= 16)
					{
						chance = chance * 70 / 100;
					}
					else if (currentHour < 5 || 18 < currentHour)
					{
						chance = chance * 300 / 100;
					}
					// The result is clamped to at least 1, so Util.Random always gets a positive
					// bound.
					chance = AppData.ClampMin(chance * rate / 100, 1);
					if (Util.Random(chance) == 0)
					{
						AppearCustomer();
						apdat_.save_.ints[41] = 40;
					}
				}
				for (int c = 0;
					c < apdat_.characters_.Length;
					c++)
				{
					if (apdat_.characters_[c].findVisitorWait_ > 0)
					{
						apdat_.characters_[c].findVisitorWait_--;
					}
				}
				int readyIndex = -1;
				// Each buffered popup counts down counters[1]; the first one that has reached zero
				// is the candidate.
				for (int p = 0;
					p < apdat_.popupScriptBuffer_.Size();
					p++)
				{
					object[] entry = (object[])apdat_.popupScriptBuffer_.ElementAt(p);
					int[] counters = (int[])entry[3];
					if (counters[1] > 0)
					{
						counters[1]--;
					}
					if (readyIndex == -1 && counters[1] <= 0)
					{
						readyIndex = p;
					}
				}
				// A buffered popup is released only when no popup message is showing; its script
				// runs, and its text, if any, becomes a message, with type 2 also passing
				// counters[0].
				if (apdat_.popupMessages_.Size() == 0 && readyIndex != -1)
				{
					object[] popup = (object[])apdat_.popupScriptBuffer_.ElementAt(readyIndex);
					apdat_.popupScriptBuffer_.RemoveElementAt(readyIndex);
					string text = (string)popup[2];
					apdat_.ExecuteScript((int[])popup[0], StringEx.Length(text) == 0, null, null);
					if (StringEx.Length(text) > 0)
					{
						int popupType = ((JInteger)popup[1]).IntValue();
						int[] popupArgs = (int[])popup[3];
						if (popupType == 2)
						{
							apdat_.AddPopupMessage(popupType, text, -1, -1, 44, 0, true, popupArgs[0]);
						}
						else
						{
							apdat_.AddPopupMessage(popupType, text);
						}
					}
				}
				// eventCount is taken before the loop, so events added by scripts during this pass
				// wait until the next frame.
				int eventCount = apdat_.delayEvents_.Size();
				for (int e = 0; e < eventCount; e++)
				{
					DelayEvent delayEvent = (DelayEvent)apdat_.delayEvents_.ElementAt(e);
					// An event bound to an hour does not count down until that hour arrives; from
					// then on it waits only on wait_.
					if (delayEvent.hour_ != -1)
					{
						if (hour == delayEvent.hour_)
						{
							delayEvent.hour_ = -1;
						}
						else
						{
							continue;
						}
					}
					delayEvent.wait_--;
					if (delayEvent.wait_ > 0)
					{
						continue;
					}
					// After a removal, e and eventCount are stepped back so that the element
					// shifted into slot e is not skipped.
					apdat_.delayEvents_.RemoveElementAt(e);
					e--;
					eventCount--;
					// The event's character and horse are put into save_.ints[8] and [9] before
					// its script runs.
					apdat_.save_.ints[8] = delayEvent.chara_;
					apdat_.save_.ints[9] = delayEvent.horse_;
					apdat_.ExecuteScript(delayEvent.script_, true, delayEvent.args_, delayEvent.argi_, delayEvent.line_);
				}
				errLine_ = 13;
				if (frameCount == 0)
				{
					apdat_.resCom_.seb[0].Frame();
					apdat_.resCom_.seb[1].Frame();
					if (Config.DEBUG_MONEYUP && canvas_.CheckKeyRepeat(2048))
					{
						apdat_.save_.lngs[0] += 100000L;
					}
				}
				// Group 1's scan restarts every frame, while higher groups keep their position
				// between frames.
				apdat_.checkScriptIndex_[1] = 0;
				if (apdat_.checkScriptWait_ <= 0)
				{
					bool found = false;
					int[] indexes = apdat_.checkScriptIndex_;
					for (int s = 1; s < apdat_.checkScriptData_.Length && !found; s++)
					{
						BaseData[] scripts = apdat_.checkScriptData_[s];
						// Entries that fail the checks are skipped permanently by advancing the
						// index; a match is left in place and sets a wait of 40 to 79 frames
						// before the next scan.
						while (indexes[s] < scripts.Length)
						{
							BaseData baseData = scripts[indexes[s]];
							if (baseData.CheckNotFind() && baseData.CheckTerm())
							{
								apdat_.checkScriptWait_ = 40 + Util.Random(40);
								found = true;
								break;
							}
							indexes[s]++;
						}
					}
				}
				else
				{
					apdat_.checkScriptWait_--;
				}
				// save_.ints[42] holds the ability being reinforced, or -1; ints[43] counts frames
				// up to the target in ints[44].
				if (apdat_.save_.ints[42] != -1)
				{
					apdat_.save_.ints[43]++;
					if (apdat_.save_.ints[43] >= apdat_.save_.ints[44])
					{
						AbilityData abilityData = apdat_.abilityData_[apdat_.save_.ints[42]];
						Push(SubForm.CreateReinforceAbilityEnd(abilityData));
						apdat_.save_.ints[42] = -1;
					}
				}
				for (int it = 0;
					it < apdat_.itemData_.Length;
					it++)
				{
					ItemData itemData = apdat_.itemData_[it];
					// Because of short-circuit evaluation, researchingTime_ is incremented only
					// for items in state 2.
					if (itemData.state_ != 2 || ++itemData.researchingTime_ < itemData.researchingTimeMax_)
					{
						continue;
					}
					// Category 5 research reveals the bloodline stored in save_.ints[60] through a
					// new-blood form and clears that slot.
					if (itemData.category_ == 5)
					{
						itemData.ChangeState(1);
						BloodData bloodData = apdat_.bloodData_[apdat_.save_.ints[60]];
						bloodData.Find();
						SubForm subForm = new SubForm(SubForm.TYPE_NEW_BLOOD);
						subForm.blood_ = bloodData;
						subForm.horse_ = (HorseData)apdat_.horseData_.ElementAt(bloodData.horse_);
						Push(subForm);
						apdat_.save_.ints[60] = -1;
						continue;
					}
					itemData.ChangeState(3);
					// The purchase script is used only when there is no exec script but a purchase
					// script exists.
					if (itemData.execsScript_.Length == 0 && itemData.purchaseScript_.Length > 0)
					{
						apdat_.ExecuteScript(itemData.purchaseScript_, true);
					}
					else
					{
						apdat_.ExecuteScript(itemData.execsScript_, true);
					}
					apdat_.AddPopupMessage(0, LT("<co=0,0,200><0></co>の研究完了", itemData.name_));
					// Event 213 runs the first time a completed item's script contains a line
					// whose opcode is 9.
					if (!apdat_.CheckAlreadyEvent(213))
					{
						int[][] itemScripts = itemData.execsScript_;
						if (itemScripts.Length == 0)
						{
							itemScripts = itemData.purchaseScript_;
						}
						for (int line = 0; line < itemScripts.Length; line++)
						{
							if (itemScripts[line][0] == 9)
							{
								apdat_.ExecEvent(213);
								break;
							}
						}
					}
				}
				// Outside activity time, the clock advances 1600 instead of 160 per frame when no
				// customers are inside and every horse and stabler is in state 4, 7 or 10.
				int elapse = 160;
				bool wasActive = apdat_.CheckActivityTime();
				if (!wasActive)
				{
					bool idle = true;
					if (apdat_.GetInsideCustomers() > 0)
					{
						idle = false;
					}
					for (int h = 0;
						h < apdat_.allHumans_.Size() && idle != false;
						h++)
					{
						Human worker = (Human)apdat_.allHumans_.ElementAt(h);
						if ((worker.type_ == Human.TYPE_HORSE || worker.type_ == Human.TYPE_STABLER) && worker.state_ != 4 && worker.state_ != 7 && worker.state_ != 10)
						{
							idle = false;
						}
					}
					if (idle)
					{
						elapse = 1600;
					}
				}
				ProgressTime(elapse, frameCount);
				// When the season changes, memory is collected, that season's resources are loaded
				// and the offscreen is redrawn.
				if (apdat_.loadedChipResourceSeason_ != apdat_.GetSeason())
				{
					AppData.Gc();
					apdat_.LoadSeasonResource();
					ResetOffscreen();
				}
				errLine_ = 14;
				if (Config.TRIAL_VERSION)
				{
					int year = apdat_.save_.ints[0];
					int month = apdat_.save_.ints[1];
					int week = apdat_.save_.ints[2];
					int time = apdat_.save_.ints[3];
					// The cutoff is compared with time plus elapse, so it fires on the frame that
					// would cross that point.
					if (year > 1 || (year == 1 && month > 2) || (year == 1 && month == 2 && week == 3 && time + elapse >= 86400))
					{
						Push(SubForm.MakeTalkForm(0, LT("おつかれさまでした。<br>ここでLite版は終了となります"), null));
						Push(SubForm.MakeTalkForm(0, LT("なお製品版では年数制限なく心ゆくまでゲームが遊べ、色々な馬や仔馬の誕生が楽しめます。"), null));
						Push(SubForm.MakeTalkForm(0, LT("このあと正式版のサイトにアクセスすることが出来ます。"), null));
						dialog_ = SubForm.MakeTalkForm(0, LT("それではまた会いましょう。"), null);
						dialog_.dialogId_ = 100;
						return Push(dialog_);
					}
				}
                // save_.ints[12] makes this clear point fire once; the system save is written
                // before event 101 runs.
                if (apdat_.save_.ints[12] == 0 && apdat_.save_.ints[0] == 15 && apdat_.save_.ints[1] == 2 && apdat_.save_.ints[2] == 3 && apdat_.save_.ints[3] + elapse >= 86400)
                {
                    apdat_.save_.ints[12] = 1;
                    apdat_.sysSave_.ints[11] = 1;
                    apdat_.SaveSystem();
                    apdat_.ExecEvent(101, apdat_.save_.strs[0] + "\t" + 16);
                    return Push(new SubForm(SubForm.TYPE_CLEARPOINT));
                }
                // On the frame that activity time ends, horses and stablers in state 0 or 5 drop
                // their current targets and scripts and return home.
                if (wasActive && !apdat_.CheckActivityTime())
				{
					for (int h = 0;
						h < apdat_.allHumans_.Size();
						h++)
					{
						Human worker = (Human)apdat_.allHumans_.ElementAt(h);
						if ((worker.type_ == Human.TYPE_HORSE || worker.type_ == Human.TYPE_STABLER) && (worker.state_ == 0 || worker.state_ == 5))
						{
							worker.ClearToward();
							worker.ClearScript();
							worker.ReturnHome();
						}
					}
				}
				errLine_ = 15;
				if (!Active())
				{
					return true;
				}
				errLine_ = 133;
				// current and index are kept outside the loops so that the catch blocks can log
				// which human failed before the exception is rethrown.
				Human current = null;
				int index = -1;
				try
				{
					for (index = apdat_.allHumans_.Size() - 1; index >= 0; index--)
					{
						Human target = (Human)apdat_.allHumans_.ElementAt(index);
						current = target;
						target.Control(-1, 1f);
					}
				}
				catch (System.Exception ex)
				{
					if (Config.PRINT)
					{
						Log.Info(ex);
						Log.Info("human.control[" + index + "]でｴﾗｰが発生");
						Log.Info(string.Empty + current.characterIndex_ + ":" + ((current.GetCharacter() != null) ? current.GetCharacter().name_ : "null") + "," + ((current.horse_ != null) ? current.horse_.name_ : "null"));
					}
					throw ex;
				}
				errLine_ = 134;
				Vector finished = null;
				try
				{
					for (index = apdat_.allHumans_.Size() - 1; index >= 0; index--)
					{
						Human target = (Human)apdat_.allHumans_.ElementAt(index);
						current = target;
						// Humans whose Update returns false are collected and removed only after
						// the loop, so allHumans_ is not changed while it is being iterated.
						if (!target.Update(-1))
						{
							if (finished == null)
							{
								finished = new Vector();
							}
							finished.AddElement(target);
						}
						else
						{
							target.RecordPosition();
						}
					}
				}
				catch (System.Exception ex)
				{
					if (Config.PRINT)
					{
						Log.Info(ex);
						Log.Info("human.update[" + index + "]でｴﾗｰが発生");
						Log.Info(string.Empty + current.characterIndex_ + ":" + ((current.GetCharacter() != null) ? current.GetCharacter().name_ : "null") + "," + ((current.horse_ != null) ? current.horse_.name_ : "null"));
					}
					throw ex;
				}
				errLine_ = 135;
				if (finished != null)
				{
					for (int f = 0; f < finished.Size(); f++)
					{
						try
						{
							apdat_.RemoveHuman((Human)finished.ElementAt(f));
						}
						catch (System.Exception)
						{
						}
					}
				}
				errLine_ = 22;
				bool changed = false;
				// stockFarm_.update_ is false while buildings update and is restored afterwards.
				apdat_.stockFarm_.update_ = false;
				for (int b = 0;
					b < apdat_.stockFarm_.updateBuildings_.Size();
					b++)
				{
					try
					{
						Building building = (Building)apdat_.stockFarm_.updateBuildings_.ElementAt(b);
						if (building.Update())
						{
							changed = true;
						}
					}
					catch (System.Exception)
					{
						// A building whose Update throws is dropped from the list, and b is
						// stepped back so that the next building is not skipped.
						apdat_.stockFarm_.updateBuildings_.RemoveElementAt(b);
						b--;
						continue;
					}
				}
				apdat_.stockFarm_.update_ = true;
				// Any building change rebuilds the day plan and the offscreen.
				if (changed)
				{
					apdat_.UpdateDayPlan();
					ResetOffscreen();
				}
				apdat_.UpdatePopupMessage();
			}
			else if (state_ == STATE_BUILD && buildEffectWait_ > 0)
			{
				buildEffectWait_--;
			}
			bool result = true;
			errLine_ = 10000;
			// Input is read only on the frame with frameCount 0; catch-up frames return true.
			if (frameCount == 0)
			{
				result = Key();
			}
			errLine_ = 10001;
			try
			{
				for (int b = apdat_.stockFarm_.invalidBuildings_.Size() - 1; b >= 0; b--)
				{
					Building invalidBuilding = (Building)apdat_.stockFarm_.invalidBuildings_.ElementAt(b);
					if (invalidBuilding.invalidAroundInfluence_)
					{
						// Influence is recomputed with the negation of buildAfter_, which is then
						// cleared; after this pass every building is removed from the invalid
						// list.
						invalidBuilding.UpdateAroundInfluence(!invalidBuilding.buildAfter_);
						invalidBuilding.buildAfter_ = false;
					}
				}
			}
			catch (System.Exception ex)
			{
				if (Config.PRINT)
				{
					Log.Info(ex);
				}
			}
			if (apdat_.stockFarm_.invalidBuildings_.Size() > 0)
			{
				apdat_.stockFarm_.invalidBuildings_.RemoveAllElements();
			}
			errLine_ = 10002;
			return result;
		}
    }
}
