/*
 * Update runs once per frame for a SubForm and switches on type_ to drive one of many modal
 * screens: menus, yes/no dialogs, paged lists, purchase and hiring screens, and frame-counted
 * animations for training, breeding and ability work. Work shared by every type runs first: a wait
 * countdown, suppression of mixed direction presses, the loop counter, a queued jingle and common
 * sprite frames. Child screens are opened with Push and usually kept in dialog_. On a later frame
 * the parent's branch reads dialog_.type_ and dialog_.result_, acts on them and clears dialog_.
 * The fields page_, select_, list1_, qlist1_, ary1_, frame_, mode_ and value1_ to value3_ are
 * reused by each type with its own meaning. A branch either returns the result of Push, Pop or a
 * form-manager call, or falls through to SetSoftlabel and returns true.
 */
using System;
using data;
using game;
using java.lang;
using java.util;
using bririlin.common.cfg;
using bririlin.unity.graph;
using bririlin.unity.ui;
using bririlin.unity.util;
using panel;
using main;
using appmain = bririlin.common.cfg.Config;

namespace form
{

	public partial class SubForm : MyFormBase
	{
		/// <summary>
		/// Key masks passed to canvas_.CheckKeyState, CheckKeyRepeat and CheckKeyPulse. Each is a
		/// single bit, 1&lt;&lt;16 through 1&lt;&lt;20, so no two masks overlap.
		/// </summary>
		private const int KEYBIT_LEFT = 65536;
		private const int KEYBIT_UP = 131072;
		private const int KEYBIT_RIGHT = 262144;
		private const int KEYBIT_DOWN = 524288;
		private const int KEYBIT_SELECT = 1048576;

		/// <summary>
		/// Returns true to keep running. Branches that open or close forms instead return whatever
		/// Push, Pop or the form manager returns. The B_NeedCallSDKQuit exit path is the only place
		/// that returns a literal false.
		/// </summary>
		public override bool Update()
		{
			base.Update();
			FormManager formMan = FormManager.GetInstance();

			untilActiveHide_ = false;
			// While wait_ is positive, every frame redraws all forms and counts down, and input is
			// ignored until the count reaches zero. With wait_ = 2, the first frame draws, drops
			// to 1 and returns. The second frame draws, drops to 0 and then goes on to handle
			// input on that same frame.
			if (wait_ > 0)
			{
				formMan_.DrawAllForms();
				wait_--;
				if (wait_ > 0)
				{
					return true;
				}
			}

			// Counts the direction keys held this frame. If two or more are down together, the key
			// buffer is cleared before any branch below reads input.
			int keyBtnNum = 0;
			if (canvas_.CheckKeyState(KEYBIT_UP))
			{
				keyBtnNum++;
			}
			if (canvas_.CheckKeyState(KEYBIT_DOWN))
			{
				keyBtnNum++;
			}
			if (canvas_.CheckKeyState(KEYBIT_LEFT))
			{
				keyBtnNum++;
			}
			if (canvas_.CheckKeyState(KEYBIT_RIGHT))
			{
				keyBtnNum++;
			}
			if (keyBtnNum > 1)
			{
				canvas_.ClearKeyBuffer();
			}

			// Set on every frame that any SubForm updates, whatever its type.
			FarmForm.TRIPLECROWN_UPDATE = true;

			// Wraps before it can overflow. The largest value stored is int.MaxValue - 1, and
			// adding 1 gives int.MaxValue, which the modulo turns back into 0.
			loopCounter_ = (loopCounter_ + 1) % int.MaxValue;
			// jingle_ is a one-shot request. It is played once here and reset to -1, so a branch
			// that sets it, such as the ability reinforcement ending, has it played at the start
			// of the next frame.
			if (jingle_ != -1)
			{
				apdat_.PlayJingle(jingle_);
			}
			jingle_ = -1;

			// These two common sprite sets advance every frame, whatever the form type.
			apdat_.resCom_.seb[0].Frame();
			apdat_.resCom_.seb[1].Frame();
			// On the horse command screen, event 128 fires at most once, guarded by
			// CheckAlreadyEvent. It fires when the current horse has a nonzero healthState_ and
			// value3_ is 0, meaning no training or item animation is running. Its argument is the
			// horse name and the health name joined by a tab.
			if (type_ == TYPE_HORSE_COMMAND && !apdat_.CheckAlreadyEvent(128))
			{
				data.HorseData horse = horse_;
				if (horse.healthState_ != 0 && value3_ == 0)
				{
					apdat_.ExecEvent(128, horse.name_ + "\t" + LT(data.HorseData.HEALTHNAMES[horse.healthState_] + " ").Trim());
				}
			}


			// Left and right cycle the buttons and wrap at both ends. Length is added before the
			// modulo because C# keeps the sign of a negative left operand. With two buttons, left
			// from 0 gives (0 - 1 + 2) % 2 = 1.
			if (type_ == TYPE_DIALOG || type_ == TYPE_NO_MYMENU)
			{
				if (canvas_.CheckKeyRepeat(KEYBIT_RIGHT))
				{
					select_ = (select_ + 1) % selectButtons_.Length;
				}
				else if (canvas_.CheckKeyRepeat(KEYBIT_LEFT))
				{
					select_ = (select_ - 1 + selectButtons_.Length) % selectButtons_.Length;
				}
				else if (canvas_.CheckKeyPulse(KEYBIT_SELECT) || appmain.DEBUG_CMD && canvas_.CheckKeyState(64))
				{
					// The chosen button index is stored before the pop, so the parent can read it
					// from dialog_.result_. Parents treat 0 as the first button, the confirming
					// one.
					result_ = select_;
					formMan.Pop();
					// For TYPE_NO_MYMENU, choosing button 0 also opens a browser page. Jp()
					// decides which of the two pages opens.
					if (type_ == TYPE_NO_MYMENU)
					{
						if (result_ == 0)
						{
							if (Jp())
							{
								Canvas.OpenBrowser("http://support.example/android/faq.html#licence");
							}
							else
							{
								Canvas.OpenBrowser("http://support.example/android/en/faq.html#licence");
							}
						}
					}
				}
				else if (apdat_.IsPushSoftLabel(2))
				{
					// Soft label 2 closes the dialog without assigning result_.
					formMan.Pop();
				}
			}
			else if (type_ == TYPE_MAIN_MENU)
			{
				// A child left in dialog_ is consumed once. A result of -1 closes every menu form.
				// Any other result just clears dialog_ and the menu stays open.
				if (dialog_ != null)
				{
					int ret = dialog_.result_;
					dialog_ = null;
					if (ret == -1)
					{
						return apdat_.RemoveAllMenuForms();
					}
				}

				// Submenus open 81 pixels to the right of this menu, at the same top edge.
				int px = x_ + 81;
				int py = y_;
				// FrameMenu returns null until an item is chosen. After that, sel[0] is the item
				// id and sel[1] an argument that many branches compare with 0 before opening a
				// list.
				int[] sel = FrameMenu();
				if (sel != null)
				{
					int id = sel[0];
					int arg = sel[1];
					// Choices that open a full screen push it and then fall through to
					// RemoveAllMenuForms. Choices that open another menu return straight after
					// Push, so the menu chain stays on screen.
					if (id == 22)
					{
						Push(new SubForm(TYPE_BUILD));
					}
					else if (id == 11)
					{
						return Push(MakeSubMenu(TYPE_FARM_MENU, px, py, select_));
					}
					else if (id == 13)
					{
						// Race entry runs four checks in order. With arg 0 it shows a message.
						// When save_.ints[19] is not -1 it opens the decline screen. When triple
						// crown entries exist it opens the entry submenu. Otherwise it opens the
						// normal entry list, filled with GetNormalEntries.
						if (arg == 0)
						{
							return Push(MakeDialog("開催予定のレースが<br>ありません"));
						}
						if (apdat_.save_.ints[19] != -1)
						{
							SubForm subMenu = new SubForm(TYPE_DECLINE);
							Push(subMenu);
						}
						else
						{
							int[] tripleIds = apdat_.GetTripleCrownEntries();
							if (tripleIds.Length > 0)
							{
								return Push(MakeSubMenu(TYPE_ENTRY_MENU, px, py, select_));
							}
							else
							{
								SubForm subMenu = new SubForm(TYPE_ENTRY_LIST);
								subMenu.list1_ = apdat_.GetNormalEntries();
								Push(subMenu);
							}
						}
					}
					else if (id == 39)
					{
						return Push(MakeSubMenu(TYPE_ACTION_MENU, px, py, select_));
					}
					else if (id == 14)
					{
						return Push(MakeSubMenu(TYPE_TALENT_MENU, px, py, select_));
					}
					else if (id == 24)
					{
						return Push(MakeSubMenu(TYPE_HORSE_MENU, px, py, select_));
					}
					else if (id == 0)
					{
						return Push(MakeSubMenu(TYPE_SYSTEM_MENU, px, py, select_));
					}
					return apdat_.RemoveAllMenuForms();
				}
				// Soft label 3 is a shortcut that pushes the save screen and closes all menu forms
				// in the same frame.
				if (apdat_.IsPushSoftLabel(3))
				{
					Push(new SubForm(TYPE_SAVE));
					return apdat_.RemoveAllMenuForms();
				}
			}
			else if (type_ == TYPE_RACE_MENU)
			{
				// The only dialog this menu opens is the withdrawal prompt below. Answering 0 ends
				// the race through Goal(true) and closes the menu. Any other answer just clears
				// dialog_.
				if (dialog_ != null)
				{
					if (dialog_.result_ == 0)
					{
						apdat_.frmRace_.Goal(true);
						return Pop();
					}
					dialog_ = null;
				}

				int[] ret = FrameMenu();
				if (ret != null)
				{
					int id = ret[0];
					if (id == 2)
					{
						Push(new SubForm(TYPE_CONFIG));
					}
					else if (id == 3)
					{
						Push(new SubForm(TYPE_MANUAL));
					}
					else if (id == 17)
					{
						// The dialog is kept in dialog_ so that the block above can read its
						// answer on the next frame.
						dialog_ = MakeDialog("レースを棄権します", BUTTONSTR_HAI_IIE, 1);
						return Push(dialog_);
					}
					return apdat_.RemoveAllMenuForms();
				}
			}
			else if (type_ == TYPE_FARM_MENU)
			{
				// In this menu, arg 0 means nothing is available. Push with a plain string then
				// shows a message instead of opening the list screen.
				int[] ret = FrameMenu();
				if (ret != null)
				{
					int id = ret[0];
					int arg = ret[1];
					if (id == 18)
					{
						Push(new SubForm(TYPE_FARM_INFO));
					}
					else if (id == 30)
					{
						if (arg == 0)
						{
							return Push("雇っている騎手はいません");
						}
						Push(new SubForm(TYPE_CHARALIST));
					}
					else if (id == 31)
					{
						if (arg == 0)
						{
							return Push("所有している馬はいません");
						}
						Push(new SubForm(TYPE_HORSELIST));
					}
					else if (id == 40)
					{
						if (arg == 0)
						{
							return Push("参加出来る三冠ﾚｰｽはありません");
						}
						Push(new SubForm(TYPE_TRIPLE_CROWN));
					}
					else if (id == 41)
					{
						Push(new SubForm(TYPE_CUSTOMER_LIST));
					}
					return apdat_.RemoveAllMenuForms();
				}
			}
			else if (type_ == TYPE_SYSTEM_MENU)
			{
				// When the answer is 0, dialogId_ decides what happens. 99 opens
				// GameDefines.URL_SITE, and 100 switches the current form to the title form. Any
				// other confirmed dialog, which here is the quit prompt, removes all forms. Other
				// answers only clear dialog_.
				if (dialog_ != null)
				{
					if (dialog_.result_ == 0)
					{
						if (dialog_.dialogId_ == 99)
						{
							dialog_ = null;
							Canvas.OpenBrowser(GameDefines.URL_SITE);
						}
						else if (dialog_.dialogId_ == 100)
						{
							dialog_ = null;
							return formMan_.ChangeCurrentForm(apdat_.frmTitle_, false);
						}
						else
						{
							return formMan_.RemoveAllForms();
						}
					}
					dialog_ = null;
				}

				int[] ret = FrameMenu();
				if (ret != null)
				{
					int id = ret[0];
					if (id == 1)
					{
						Push(new SubForm(TYPE_SAVE));
					}
					else if (id == 2)
					{
						Push(new SubForm(TYPE_CONFIG));
					}
					else if (id == 3)
					{
						Push(new SubForm(TYPE_MANUAL));
					}
					else if (id == 4)
					{
						// In the trial build the ranking is replaced by a talk form with a
						// message, and RankForm is never created.
						if (appmain.TRIAL_VERSION)
						{
							return Push(MakeTalkForm(0, "ハイスコアは<br>正式版でご利用頂けます!!", null));
						}
						Push(new RankForm());
					}
					else if (id == 5)
					{
						// When B_NeedCallSDKQuit is set, quitting is handed to the SDK quit call
						// and Update returns false. No confirmation dialog is shown.
						if (GameDefines.B_NeedCallSDKQuit)
						{
							TalkingDataGA.DoSDKCallQuit();
							return false;
						}
						dialog_ = MakeDialog("ゲームを終了します", BUTTONSTR_HAI_IIE, 1);
						return Push(dialog_);
					}
					else if (id == 9)
					{
						// The prompt text is picked by En(). dialogId_ 100 routes a confirmed
						// answer to the title-form switch above, instead of removing all forms.
						dialog_ = MakeDialog(!En() ? "ゲームを保存せず\nタイトルへ戻りますか？" : "Return to the title screen without saving?", BUTTONSTR_HAI_IIE, 1);
						dialog_.dialogId_ = 100;
						return Push(dialog_);
					}
					return apdat_.RemoveAllMenuForms();
				}
				else if (apdat_.IsPushSoftLabel(5))
				{
					// Soft label 5 opens the same site page as dialogId_ 99, without any dialog.
					Canvas.OpenBrowser(GameDefines.URL_SITE);
					return true;
				}
			}
			else if (type_ == TYPE_TALENT_MENU)
			{
				int[] ret = FrameMenu();
				if (ret != null)
				{
					int id = ret[0];
					int arg = ret[1];
					// Each talent choice first checks arg for 0 and shows a message instead of the
					// screen.
					if (id == 19)
					{
						if (arg == 0)
						{
							return Push("騎手を雇っていません");
						}
						Push(new SubForm(TYPE_CHARAINFO));
					}
					else if (id == 15)
					{
						if (arg == 0)
						{
							return Push("雇える騎手がいません");
						}
						Push(new SubForm(TYPE_EMPLOY));
					}
					else if (id == 16)
					{
						if (arg == 0)
						{
							return Push("騎手を雇っていません");
						}
						Push(new SubForm(TYPE_LAYOFF));
					}
					return apdat_.RemoveAllMenuForms();
				}
			}
			else if (type_ == TYPE_ENTRY_MENU)
			{
				int[] ret = FrameMenu();
				if (ret != null)
				{
					int id = ret[0];
					int arg = ret[1];
					if (id == 20)
					{
						if (arg == 0)
						{
							return Push(MakeDialog("開催予定の三冠競走が<br>ありません"));
						}
						SubForm subMenu = new SubForm(TYPE_ENTRY_RACE);
						subMenu.list1_ = apdat_.GetTripleCrownEntries();
						Push(subMenu);
					}
					else if (id == 21)
					{
						if (arg == 0)
						{
							return Push(MakeDialog("開催予定のレースが<br>ありません"));
						}
						SubForm subMenu = new SubForm(TYPE_ENTRY_LIST);
						subMenu.list1_ = apdat_.GetNormalEntries();
						Push(subMenu);
					}
					return apdat_.RemoveAllMenuForms();
				}
			}
			else if (type_ == TYPE_HORSE_MENU)
			{
				int[] ret = FrameMenu();
				if (ret != null)
				{
					int id = ret[0];
					int arg = ret[1];
					// All arg 0 cases are handled before any screen opens. Id 25 then runs event
					// 133, naming the blood stored in save_.ints[36], which the blood-search
					// confirmation sets. Id 29 and every other id show a message instead. Only a
					// nonzero arg reaches the screens below.
					if (arg == 0)
					{
						if (id == 25)
						{
							apdat_.ExecEvent(133, apdat_.bloodData_[apdat_.save_.ints[36]].name_);
							return true;
						}
						else if (id == 29)
						{
							return Push("現役の競走馬がいません");
						}
						return Push("馬を所有していません");
					}
					if (id == 42)
					{
						Push(new SubForm(TYPE_HORSE_COMMAND));
					}
					else if (id == 27)
					{
						Push(new SubForm(TYPE_TRAIN_PLAN));
					}
					else if (id == 31)
					{
						Push(new SubForm(TYPE_HORSELIST));
					}
					else if (id == 25)
					{
						// The stable space check comes first. With no free space, event 124 runs
						// and the blood screen is never pushed.
						if (apdat_.GetStableSpace() <= 0)
						{
							apdat_.ExecEvent(124);
							return true;
						}
						Push(new SubForm(TYPE_BUYHORSE_BLOOD));
					}
					else if (id == 26)
					{
						Push(new SubForm(TYPE_HORSE_SALE));
					}
					else if (id == 29)
					{
						Push(new SubForm(TYPE_HORSE_RETIRE));
					}
					return apdat_.RemoveAllMenuForms();
				}
			}
			else if (type_ == TYPE_ACTION_MENU)
			{
				int[] ret = FrameMenu();
				if (ret != null)
				{
					int id = ret[0];
					int arg = ret[1];
					// In this menu, arg 0 mostly returns true silently. For id 10 it runs event
					// 177 instead.
					if (id == 23)
					{
						if (arg == 0) return true;
						Push(new SubForm(TYPE_SHOP));
					}
					else if (id == 10)
					{
						if (arg == 0)
						{
							apdat_.ExecEvent(177);
							return true;
						}
						SubForm laboratory = new SubForm(TYPE_LABORATORY);
						Push(laboratory);
					}
					else if (id == 28)
					{
						// For mating, stable space is checked before arg. A full stable therefore
						// always gives event 124, even when arg is 0.
						if (apdat_.GetStableSpace() <= 0)
						{
							apdat_.ExecEvent(124);
							return true;
						}
						if (arg == 0) return true;
						Push(new SubForm(TYPE_MATE_MALE));
					}
					else if (id == 43)
					{
						if (arg == 0) return true;
						// arg1_ = 1 marks this TYPE_MATE_MALE list as holding only horses that are
						// currently mating. The list screen uses that mark to drop a horse once
						// its mating is cancelled. The screen is pushed only when at least one
						// horse passes CheckMating. Either way the menus are then removed.
						SubForm sfmh = new SubForm(TYPE_MATE_MALE);
						sfmh.arg1_ = 1;
						Vector vec = new Vector();
						for (int i = 0; i < apdat_.horseData_.Size(); i++)
						{
							data.HorseData horse = (data.HorseData)apdat_.horseData_.ElementAt(i);
							if (horse.CheckMating())
							{
								vec.AddElement(new JInteger(i));
							}
						}
						sfmh.list1_ = Util.IntegerVectorToIntAry(vec);
						if (sfmh.list1_.Length > 0)
						{
							Push(sfmh);
						}
					}
					else if (id == 38)
					{
						// While save_.ints[42] holds an ability id, a reinforcement is running,
						// and its progress is ints[43] * 100 / ints[44] with integer division.
						// ints[44] is set to 800 when reinforcement starts, so 40 of 800 shows 5%.
						if (apdat_.save_.ints[42] != -1)
						{
							string str = LT("<0>を <1>% 強化中です。", apdat_.abilityData_[apdat_.save_.ints[42]].name_ + "\t" + (apdat_.save_.ints[43] * 100 / apdat_.save_.ints[44]));
							return Push(MakeTalkForm(0, str, null));
						}
						else if (arg == 0)
						{
							// before stays true only if no ability has state_ 2. That picks event
							// 180 instead of 179.
							bool before = true;
							for (int i = 0; i < apdat_.abilityData_.Length; i++)
							{
								if (apdat_.abilityData_[i].state_ == 2) before = false;
							}
							if (before) apdat_.ExecEvent(180);
							else apdat_.ExecEvent(179);
							return true;
						}
						Push(new SubForm(TYPE_REINFORCE_ABILITY));
					}

					return apdat_.RemoveAllMenuForms();
				}
			}
			else if (type_ == TYPE_SAVE_MENU)
			{
				// A confirmation answered 0 closes the menu. result_ was set to 1 or 2 before the
				// dialog opened, so the parent learns which action was confirmed.
				if (dialog_ != null)
				{
					if (dialog_.result_ == 0)
					{
						return Pop();
					}
					dialog_ = null;
				}

				int[] ret = FrameMenu();
				if (ret != null)
				{
					int id = ret[0];
					// Item id 6 closes at once with result_ 0. Ids 7 and 8 set result_ to 1 or 2
					// and then ask for confirmation.
					if (id == 6)
					{
						result_ = 0;
						return Pop();
					}
					else if (id == 7)
					{
						result_ = 1;
						dialog_ = MakeDialog("今のセーブデータに<br>上書きされます", BUTTONSTR_HAI_IIE, 1);
						return Push(dialog_);
					}
					else if (id == 8)
					{
						result_ = 2;
						dialog_ = MakeDialog("今のセーブデータは<br>消えてしまいます", BUTTONSTR_HAI_IIE, 1);
						return Push(dialog_);
					}
				}
			}
			else if (type_ == TYPE_TALK)
			{
				// The text layout advances every frame. Select either shows the rest of the
				// current page at once through Flush, or, when the page is fully shown, moves to
				// the next page.
				textLay_.Frame();
				apdat_.resCom_.seb[4].Frame();
				if (canvas_.CheckKeyPulse(KEYBIT_SELECT) || appmain.DEBUG_CMD && canvas_.CheckKeyState(64))
				{
					if (textLay_.IsEnd())
					{
						textIdx_++;
						if (textIdx_ < textAry_.Length)
						{
							textLay_.SetText(textAry_[textIdx_]);
						}
						else
						{
							if (nextIndex_ == -1)
							{
								return Pop();
							}
							// Once the pages run out, a nonzero chain loads the next talk record.
							// nextIndex_ of -1 closes the form. talkArg_ is substituted into the
							// record before it is split on tabs.
							string buf = AppData.talks_[nextIndex_];
							if (talkArg_ != null)
							{
								buf = apdat_.Replace(buf, talkArg_);
							}
							string[] talkData = StringUtil.Split(buf, "\t");
							int newHumanCharaIndex = JInteger.ParseInt(talkData[0]);
							int newhorseIndex = JInteger.ParseInt(talkData[1]);
							// Record layout: [0] speaker index, [1] horse index, [2] talk type,
							// [3] next record, then one field per page. A -1 index falls back to
							// save_.ints[8] or save_.ints[9], then to 0. For example
							// "-1\t3\t0\t-1\tA\tB" takes the speaker from ints[8], uses horse 3,
							// type 0, ends the chain, and has two pages, A and B.
							if (newHumanCharaIndex == -1)
							{
								newHumanCharaIndex = apdat_.save_.ints[8];
							}
							if (newHumanCharaIndex == -1)
							{
								newHumanCharaIndex = 0;
							}
							if (newhorseIndex == -1)
							{
								newhorseIndex = apdat_.save_.ints[9];
							}
							if (newhorseIndex == -1)
							{
								newhorseIndex = 0;
							}
							humanCharaIndex_ = newHumanCharaIndex;
							horse_ = newhorseIndex != -1 ? (data.HorseData)apdat_.horseData_.ElementAt(newhorseIndex) : null;
							talkType_ = JInteger.ParseInt(talkData[2]);
							nextIndex_ = JInteger.ParseInt(talkData[3]);
							// Every field after the fourth becomes a page. Showing page 0
							// therefore needs at least five fields.
							textAry_ = new string[talkData.Length - 4];
							JSystem.Arraycopy(talkData, 4, textAry_, 0, talkData.Length - 4);
							textIdx_ = 0;
							textLay_.SetText(textAry_[textIdx_]);
						}
					}
					else
					{
						textLay_.Flush();
					}
				}
			}
			else
			{
				// Input is ignored until frame_, which is advanced elsewhere, reaches 17. With
				// DEBUG_CMD, key bit 64 jumps frame_ to 17 and also counts as select.
				if (type_ == TYPE_EVENT)
				{
					if (appmain.DEBUG_CMD && canvas_.CheckKeyState(64))
					{
						frame_ = 17;
					}
					if (frame_ >= 17)
					{
						apdat_.resCom_.seb[4].Frame();
						if (canvas_.CheckKeyPulse(KEYBIT_SELECT) || appmain.DEBUG_CMD && canvas_.CheckKeyState(64))
						{
							page_++;

							// Each select moves to the next event id in eventIds_. An exception
							// from SetEvent is logged when PRINT is set, and then the form closes.
							// Going past the last id also closes the form.
							if (page_ < eventIds_.Length)
							{
								try
								{
									SetEvent(page_);
								}
								catch (System.Exception ex)
								{
									if (appmain.PRINT)
									{
										Log.Info(ex);
									}
									return Pop();
								}
							}
							else
							{
								return Pop();
							}
						}
					}
				}
				else if (type_ == TYPE_GETITEM)
				{
					// Same 17-frame gate as TYPE_EVENT. A single accept closes the form.
					if (appmain.DEBUG_CMD && canvas_.CheckKeyState(64))
					{
						frame_ = 17;
					}
					if (frame_ >= 17)
					{
						apdat_.resCom_.seb[4].Frame();
						if (canvas_.CheckKeyPulse(KEYBIT_SELECT) || appmain.DEBUG_CMD && canvas_.CheckKeyState(64))
						{
							return Pop();
						}
					}
				}
				else if (type_ == TYPE_CONFIG)
				{
					// frame_ cycles from 0 to 19. Up and down wrap over CONFIG_NAMES.
					frame_ = (frame_ + 1) % 20;
					if (canvas_.CheckKeyRepeat(KEYBIT_UP))
					{
						select_ = (select_ - 1 + CONFIG_NAMES.Length) % CONFIG_NAMES.Length;
					}
					if (canvas_.CheckKeyRepeat(KEYBIT_DOWN))
					{
						select_ = (select_ + 1) % CONFIG_NAMES.Length;
					}
					// The stored value is turned into the displayed one. Items in
					// CONFIG_VALUE_REVERSE are stored flipped between 0 and 1. Orientation
					// displays 0 when it is stored as -1, and 1 otherwise.
					int befor = GetTouchValue(CONFIG_VALUES[select_], 0);
					if (CONFIG_VALUE_REVERSE[select_])
					{
						befor = (befor + 1) % 2;
					}
					if (select_ == CONFIG_ORIENTATION)
					{
						if (befor == -1)
						{
							befor = 0;
						}
						else
						{
							befor = 1;
						}
					}
					int value = befor;
					// The speed item can only be changed while sysSave_.ints[11] is nonzero. Left
					// and right wrap within CONFIG_VALUE_MAX for the item.
					if (select_ != CONFIG_SPEED || apdat_.sysSave_.ints[11] != 0)
					{
						if (canvas_.CheckKeyRepeat(KEYBIT_LEFT))
						{
							value = (value - 1 + CONFIG_VALUE_MAX[select_]) % CONFIG_VALUE_MAX[select_];
						}
						if (canvas_.CheckKeyRepeat(KEYBIT_RIGHT))
						{
							value = (value + 1) % CONFIG_VALUE_MAX[select_];
						}
					}
					// Only a changed value is written back, after undoing the display mapping. A
					// reversed item displayed as 1 is stored as 0. Orientation 0 is stored as -1,
					// and orientation 1 stores app_.GetOrientation().
					if (befor != value)
					{
						if (CONFIG_VALUE_REVERSE[select_])
						{
							value = (value + 1) % 2;
						}
						if (select_ == CONFIG_ORIENTATION)
						{
							if (value == 0)
							{
								value = -1;
							}
							else
							{
								value = app_.GetOrientation();
							}
						}
						SetTouchValue(CONFIG_VALUES[select_], value);
					}
					// On leaving, system settings are saved. A failure is only logged when PRINT
					// is set, and the form closes either way.
					if (apdat_.IsPushSoftLabel(2))
					{
						try
						{
							apdat_.SaveSystem();
						}
						catch (System.Exception ex)
						{
							if (appmain.PRINT)
							{
								Log.Info(ex);
							}
						}
						return Pop();
					}
				}
				else if (type_ == TYPE_MANUAL)
				{
					// Select and right both turn to the next page, left to the previous one,
					// wrapping over manualTexts_.
					frame_ = (frame_ + 1) % 20;
					frame2_ = (frame2_ + 1) % int.MaxValue;
					int befor = page_;
					if (canvas_.CheckKeyPulse(KEYBIT_SELECT) || canvas_.CheckKeyRepeat(KEYBIT_RIGHT))
					{
						page_ = (page_ + 1) % apdat_.manualTexts_.Length;
					}
					if (canvas_.CheckKeyRepeat(KEYBIT_LEFT))
					{
						page_ = (page_ - 1 + apdat_.manualTexts_.Length) % apdat_.manualTexts_.Length;
					}
					// The text is reset and flushed only when the page actually changed, so a new
					// page appears in full at once.
					if (befor != page_)
					{
						textLay_.SetText(apdat_.manualTexts_[page_]);
						textLay_.Flush();
					}
					if (apdat_.IsPushSoftLabel(2, KEYBIT_SELECT))
					{
						return Pop();
					}
				}
				else if (type_ == TYPE_SAVE)
				{
					// The save runs on the second frame: state 0 becomes 1, then state 1 calls
					// SaveGame. text_ ends up with a success message, or a failure message
					// carrying apdat_.saveLine_ and the exception. State 2 then waits for input to
					// close.
					if (saveState_ == 0)
					{
						saveState_ = 1;
					}
					else if (saveState_ == 1)
					{
						try
						{
							apdat_.SaveGame();
							text_ = "ゲームセーブ完了";
						}
						catch (System.Exception ex)
						{
							if (appmain.PRINT)
							{
								Log.Info(ex);
							}
							text_ = "セーブに失敗しました【" + apdat_.saveLine_ + "】" + ex;
						}
						saveState_ = 2;
					}
					else if (saveState_ == 2 && apdat_.IsPushSoftLabel(2, KEYBIT_SELECT))
					{
						return Pop();
					}
				}
				else if (type_ == TYPE_NEWS)
				{
					// Left and right wrap across pagesNum_ pages.
					frame_ = (frame_ + 1) % 20;
					if (canvas_.CheckKeyRepeat(KEYBIT_LEFT))
					{
						page_ = (page_ - 1 + pagesNum_) % pagesNum_;
					}
					if (canvas_.CheckKeyRepeat(KEYBIT_RIGHT))
					{
						page_ = (page_ + 1 + pagesNum_) % pagesNum_;
					}
					// Select also advances, but past the last page it closes the form instead of
					// wrapping. With pagesNum_ = 3 on page 2, select makes page_ 3 and the form
					// closes.
					if (canvas_.CheckKeyPulse(KEYBIT_SELECT) || appmain.DEBUG_CMD && canvas_.CheckKeyState(64))
					{
						page_++;
						if (page_ >= pagesNum_)
						{
							return Pop();
						}
					}
					if (apdat_.IsPushSoftLabel(2))
					{
						return Pop();
					}
				}
				else if (type_ == TYPE_WAIT)
				{
					// value1_ counts frames down. A starting value of 1 closes the form on its
					// first update.
					value1_--;
					if (value1_ <= 0)
					{
						return Pop();
					}
				}
				else if (type_ == TYPE_CLEARPOINT)
				{
					// Rows up to POINT_PAGE[page_] count up one at a time. Each frame the current
					// row gains POINT_ADD[select_], capped at its target edPoints_. When it
					// reaches the target, or select is pressed, it snaps to the target and the
					// next row starts.
					if (select_ < POINT_PAGE[page_])
					{
						edEffectPoints_[select_] = AppData.ClampMax(edEffectPoints_[select_] + POINT_ADD[select_], edPoints_[select_]);
						if (edEffectPoints_[select_] >= edPoints_[select_] || canvas_.CheckKeyPulse(KEYBIT_SELECT))
						{
							edEffectPoints_[select_] = edPoints_[select_];
							select_++;
						}
					}
					else
					{
						if (canvas_.CheckKeyPulse(KEYBIT_SELECT))
						{
							page_++;
							// After the second page the total in edPoints_[10] is compared with
							// the high score. A new record stores it, copies save_.strs[0] into
							// sysSave_.strs[0] and uses event 102 instead of 103. Event 106
							// follows, and the form closes.
							if (page_ >= 2)
							{
								int eventNo = 103;
								if (apdat_.GetHighScore() < edPoints_[10])
								{
									apdat_.SetHighScore(edPoints_[10]);
									apdat_.sysSave_.strs[0] = apdat_.save_.strs[0];
									eventNo = 102;
								}
								apdat_.ExecEvent(eventNo, apdat_.save_.strs[0] + "\t" + AppData.CommaSeparate(edPoints_[10]), null);
								apdat_.ExecEvent(106, null, null);
								return Pop();
							}
						}
					}
				}
				else if (type_ == TYPE_BUILD)
				{
					formMan_.DrawAllForms();
					int max;
					int idx;
					int key;
					int befc;
					int befs;

					// Grid input is ignored for the first 3 frames. The grid has two columns: even
					// select_ values are the left column, odd ones the right.
					int waitFrame = 3;
					if (frame_ >= waitFrame)
					{
						// max is the last index, at least 5 and forced to be odd, so both columns
						// have the same number of rows. A list of 9 gives 8, which becomes 9. A
						// list of 4 keeps 5.
						max = 5;
						if (buildList_[buildCategory_].Length - 1 > max)
						{
							max = buildList_[buildCategory_].Length - 1;
						}
						if (max % 2 == 0)
						{
							max++;
						}

						befc = buildCategory_;
						befs = select_;
						key = 0;
						// Up moves one row within the column. From the top row it wraps to the
						// bottom of the same column. With max 5, select_ 0 becomes 5, and because
						// the column parity differs it drops to 4.
						if (canvas_.CheckKeyRepeat(KEYBIT_UP))
						{
							if (select_ - 2 >= 0)
							{
								select_ -= 2;
							}
							else
							{
								int old = select_ % 2;
								select_ = max;
								if (select_ % 2 != old)
								{
									select_ = AppData.ClampMin(select_ - 1, 0);
								}
							}
						}
						// Down wraps from the bottom row to the top of the same column: index 0,
						// or 1 for the right column, clamped to max.
						if (canvas_.CheckKeyRepeat(KEYBIT_DOWN))
						{
							if (select_ + 2 <= max)
							{
								select_ += 2;
							}
							else
							{
								int old = select_ % 2;
								select_ = 0;
								if (select_ % 2 != old)
								{
									select_ = AppData.ClampMax(select_ + 1, max);
								}
							}
						}
						// Left from the left column, or right from the right column, does not move
						// the cursor. It sets key to switch category instead.
						if (canvas_.CheckKeyRepeat(KEYBIT_LEFT))
						{
							if (select_ % 2 == 1)
							{
								select_--;
							}
							else
							{
								key = -1;
							}
						}
						if (canvas_.CheckKeyRepeat(KEYBIT_RIGHT))
						{
							if (select_ % 2 == 0)
							{
								select_++;
							}
							else
							{
								key = 1;
							}
						}
						// The category cycles over 3: from 0, left gives (0 - 1 + 3) % 3 = 2.
						// Scrolling resets. The cursor lands in the right column after moving left
						// and the left column after moving right.
						if (key != 0)
						{
							buildCategory_ = (buildCategory_ + key + 3) % 3;
							scrollValue_ = 0;
							select_ = 0;
							if (key == -1)
							{
								select_++;
							}
						}

						// Soft labels are rebuilt only when the category or the cursor changed.
						// Label 6 is offered for a real model (ids[0] >= 0) with flag 256, and
						// that is what the info shortcut below responds to.
						if (befc != buildCategory_ || befs != select_)
						{
							if (select_ < buildList_[buildCategory_].Length && buildList_[buildCategory_][select_][0] >= 0 && apdat_.chipModels_[buildList_[buildCategory_][select_][1]].Check(256))
							{
								SetSoftLabel(AppData.softLabels_[6], AppData.softLabels_[configData_[type_][1]], null, null);
							}
							else
							{
								SetSoftLabel(AppData.softLabels_[configData_[type_][0]], AppData.softLabels_[configData_[type_][1]], null, null);
							}
						}

						// Three rows are visible and the row is select_ / 2. With scroll 0 and row
						// 3, scroll becomes 1. With scroll 2 and row 0, scroll becomes 0.
						int viewMax = 3;
						idx = select_ / 2;
						if (idx >= scrollValue_ + viewMax)
						{
							scrollValue_ = idx - (viewMax - 1);
						}
						if (idx < scrollValue_)
						{
							scrollValue_ = idx;
						}

						// Special entries come first: ids[0] of -1 enters destruct mode and -2
						// enters replace mode. Each switches to the farm form only if the farm
						// accepts that mode.
						if (canvas_.CheckKeyPulse(KEYBIT_SELECT))
						{
							if (select_ < buildList_[buildCategory_].Length)
							{
								int[] ids = buildList_[buildCategory_][select_];
								if (ids[0] == -1)
								{
									if (apdat_.frmFarm_.DestructMode())
									{
										return formMan_.ChangeCurrentForm(apdat_.frmFarm_, false);
									}
								}
								else if (ids[0] == -2)
								{
									if (apdat_.frmFarm_.ReplaceMode(null))
									{
										return formMan_.ChangeCurrentForm(apdat_.frmFarm_, false);
									}
								}
								else
								{
									// Otherwise ids[1] indexes apdat_.chipModels_, and the price
									// check uses that model's price_.
									ChipModel m = apdat_.chipModels_[ids[1]];

									int price = m.price_;
									// Models with flag 512 need stock in haveNum_. With none in
									// stock, the message depends on whether any of that model is
									// already placed, from the size of modelTable_[id_].
									if (m.Check(512) && m.haveNum_ <= 0)
									{
										if (apdat_.stockFarm_.modelTable_[m.id_].Size() == 0)
										{
											return Push(MakeDialog("その施設は持っていません"));
										}
										else
										{
											return Push(MakeDialog("在庫がありません<br>既存の施設を撤去してください"));
										}
									}
									if (!apdat_.CheckMoney(price))
									{
										return Push(MakeDialog("資金が足りません"));
									}
									// Once BuildMode accepts the model, the build-effect wait is
									// reset and the farm form becomes current.
									if (apdat_.frmFarm_.BuildMode(ids[1], true))
									{
										apdat_.frmFarm_.buildEffectWait_ = 0;
										formMan_.ChangeCurrentForm(apdat_.frmFarm_, false);
										// A tutorial talk is shown the first time for farm state 1
										// and for state 2. Bits 8192 and 16384 of save_.ints[6]
										// record that each has been shown.
										if (apdat_.frmFarm_.state_ == 1 && !BitUtil.Check(apdat_.save_.ints[6], 8192))
										{
											Push(MakeTalkForm(0, "画面をスクロールしながら建てる場所を選びます。建物をタッチしながら動かせば細かい調整もできます。", string.Empty));
											apdat_.save_.ints[6] |= 8192;
										}
										else if (apdat_.frmFarm_.state_ == 2 && !BitUtil.Check(apdat_.save_.ints[6], 16384))
										{
											Push(MakeTalkForm(0, LT("これから<0>を敷きます!!<br>敷き始めたい場所をタッチで決めると、そのままドラッグで<0>を伸ばせます。", m.name_), string.Empty));
											apdat_.save_.ints[6] |= 16384;
										}
										return true;
									}
								}
							}
						}
						else if (apdat_.IsPushSoftLabel(6))
						{
							// Soft label 6 opens the info screen for the selected model.
							SubForm subMenu = new SubForm(TYPE_BUILD_INFO);
							subMenu.chipModel_ = apdat_.chipModels_[buildList_[buildCategory_][select_][1]];
							return Push(subMenu);
						}
					}
					// Soft label 2 is checked outside the 3-frame gate, so the screen can be
					// closed immediately.
					if (apdat_.IsPushSoftLabel(2))
					{
						return Pop();
					}
				}
				else if (type_ == TYPE_BUILD_INFO)
				{
					// Answer 0 closes the screen. Returning from horse info re-selects the list2_
					// row whose slot holds the horse shown last in that child.
					if (dialog_ != null)
					{
						if (dialog_.result_ == 0)
						{
							return Pop();
						}
						if (dialog_.type_ == TYPE_HORSE_INFO)
						{
							int horseId = dialog_.list1_[dialog_.page_];
							for (int i = 0; i < list2_.Length; i++)
							{
								if (horseId == list1_[list2_[i]])
								{
									select_ = i;
									break;
								}
							}
						}

						dialog_ = null;
					}
					int befp = page_;
					// With mapchips_, left and right step through the placed buildings of this
					// model. A change reloads mapchip_, building_ and humans_.
					if (mapchips_ != null)
					{
						if (canvas_.CheckKeyRepeat(KEYBIT_LEFT))
						{
							page_ = (page_ - 1 + mapchips_.Length) % mapchips_.Length;
						}
						if (canvas_.CheckKeyRepeat(KEYBIT_RIGHT))
						{
							page_ = (page_ + 1) % mapchips_.Length;
						}
						if (befp != page_)
						{
							mapchip_ = mapchips_[page_];
							building_ = mapchip_.GetBuilding();
							humans_ = building_.belongs_;
							// list1_ holds two slots per resident: [i*2] is its horse id and
							// [i*2+1] that horse's foal id, or -1. Empty residents leave both
							// slots at -1.
							Util.ArrayInit(list1_, -1);
							if (humans_ != null)
							{
								for (int i = 0; i < humans_.Length; i++)
								{
									if (humans_[i] == null)
									{
										continue;
									}
									list1_[i * 2] = humans_[i].horse_.id_;
									data.HorseData horse = humans_[i].horse_.GetFoal();
									if (horse != null)
									{
										list1_[i * 2 + 1] = horse.id_;
									}
								}
							}
							// list2_ lists the slots that are shown. Every even slot up to
							// chipModel_.users_ is included, and an odd slot only when a foal
							// exists. With users_ 2 and a foal only for resident 0, list2_ is {0,
							// 1, 2}.
							Vector v = new Vector();
							for (int i = 0; i < chipModel_.users_; i++)
							{
								v.AddElement(new JInteger(i * 2));
								if (list1_[i * 2 + 1] != -1)
								{
									v.AddElement(new JInteger(i * 2 + 1));
								}
							}
							list2_ = Util.IntegerVectorToIntAry(v);
						}
					}
					else
					{
						if (canvas_.CheckKeyRepeat(KEYBIT_LEFT))
						{
							page_ = (page_ - 1 + tabs_.Length) % tabs_.Length;
						}
						if (canvas_.CheckKeyRepeat(KEYBIT_RIGHT))
						{
							page_ = (page_ + 1) % tabs_.Length;
						}
					}
					// Any page change resets scrolling and the cursor.
					if (befp != page_)
					{
						scrollValue_ = 0;
						select_ = 0;
					}

					// With mapchips_, the tab is always tabs_[0]. Without it, page_ picks the tab.
					int tabId = mapchips_ != null ? tabs_[0] : tabs_[page_];
					if (tabId == 0)
					{
						if (canvas_.CheckKeyPulse(KEYBIT_SELECT) && chipModel_.Check(65536))
						{
							// Select on a model with flag 65536 opens facility item use. With no
							// usable items it runs event 184 while save_.ints[67] is 0, and 183
							// after that; ints[67] counts item uses.
							int[] useItems = apdat_.GetFacilityItemList();
							if (useItems.Length == 0)
							{
								if (apdat_.save_.ints[67] == 0)
								{
									apdat_.ExecEvent(184);
								}
								else
								{
									apdat_.ExecEvent(183);
								}
								return true;
							}
							SubForm subMenu = new SubForm(TYPE_POWERUP_FACIITEM);
							subMenu.chipModel_ = chipModel_;
							subMenu.mapchip_ = mapchip_;
							subMenu.list1_ = useItems;
							return Push(subMenu);
						}
					}
					else if (tabId == 1)
					{
						// Up and down wrap over the visible slots. Select on a slot that holds a
						// horse opens horse info.
						if (list2_.Length > 0)
						{
							if (canvas_.CheckKeyRepeat(KEYBIT_UP))
							{
								select_ = (select_ - 1 + list2_.Length) % list2_.Length;
							}
							else if (canvas_.CheckKeyRepeat(KEYBIT_DOWN))
							{
								select_ = (select_ + 1 + list2_.Length) % list2_.Length;
							}
							if (canvas_.CheckKeyPulse(KEYBIT_SELECT) && select_ < list2_.Length && list1_[list2_[select_]] != -1)
							{
								int horseId = list1_[list2_[select_]];

								// The info screen gets every non-empty id in list1_ and starts on
								// the chosen horse. It is kept in dialog_ so the selection can be
								// restored on return.
								SubForm sf = new SubForm(TYPE_HORSE_INFO);
								Vector v = new Vector();
								for (int i = 0; i < list1_.Length; i++)
								{
									if (list1_[i] == -1)
									{
										continue;
									}
									if (horseId == list1_[i])
									{
										sf.page_ = v.Size();
									}
									v.AddElement(new JInteger(list1_[i]));
								}
								sf.list1_ = Util.IntegerVectorToIntAry(v);
								sf.horse_ = (data.HorseData)apdat_.horseData_.ElementAt(horseId);

								dialog_ = sf;
								return Push(dialog_);
							}
						}
					}

					if (apdat_.IsPushSoftLabel(2))
					{
						return Pop();
					}
				}
				else if (type_ == TYPE_FACILITY_SELECT)
				{
					// Left and right wrap over list1_. Select closes with the chosen facility id,
					// which the training plan reads from dialog_.result_.
					if (canvas_.CheckKeyRepeat(KEYBIT_LEFT))
					{
						page_ = (page_ - 1 + list1_.Length) % list1_.Length;
					}
					if (canvas_.CheckKeyRepeat(KEYBIT_RIGHT))
					{
						page_ = (page_ + 1) % list1_.Length;
					}
					if (canvas_.CheckKeyPulse(KEYBIT_SELECT))
					{
						return Pop(list1_[page_]);
					}
					if (apdat_.IsPushSoftLabel(2))
					{
						return Pop();
					}
				}
				else if (type_ == TYPE_ENTRY_RACE)
				{
					// Two kinds of child come back here. A plain dialog answered 0 opens the vote
					// screen for the current entry. A vote screen that ends with 0 passes 0 up
					// through Pop.
					if (dialog_ != null)
					{
						if (dialog_.type_ == TYPE_DIALOG)
						{
							if (dialog_.result_ == 0)
							{
								dialog_ = new SubForm(TYPE_CANDIDACY_VOTE);
								dialog_.entry_ = apdat_.entryData_[list1_[page_]];
								dialog_.horse_ = horse_;
								return Push(dialog_);
							}
						}
						else if (dialog_.type_ == TYPE_CANDIDACY_VOTE)
						{
							if (dialog_.result_ == 0)
							{
								return Pop(0);
							}
						}
						dialog_ = null;
					}
					if (canvas_.CheckKeyRepeat(KEYBIT_LEFT))
					{
						page_ = (page_ - 1 + list1_.Length) % list1_.Length;
					}
					else if (canvas_.CheckKeyRepeat(KEYBIT_RIGHT))
					{
						page_ = (page_ + 1 + list1_.Length) % list1_.Length;
					}

					// The race shown is entryData_[list1_[page_]]. Only triple crown races get the
					// extra scrolling.
					data.EntryData entry = apdat_.entryData_[list1_[page_]];

					if (entry.tripleCrown_ != -1)
					{
						ScrollControl(2, 1);
					}
					if (canvas_.CheckKeyPulse(KEYBIT_SELECT))
					{
						if (list1_.Length == 0)
						{
							return Pop();
						}
						// An empty qlist1_ row means no horse can enter. The event depends on the
						// situation: 233 with no active horse, 231 for grade 1, and 232 otherwise.
						if (qlist1_[page_].Length == 0)
						{
							if (apdat_.GetActiveHorse() == 0)
							{
								apdat_.ExecEvent(233, data.EntryData.GRADENAMES[entry.grade_]);
							}
							else if (entry.grade_ == 1)
							{
								apdat_.ExecEvent(231, data.EntryData.GRADENAMES[entry.grade_]);
							}
							else
							{
								apdat_.ExecEvent(232, data.EntryData.GRADENAMES[entry.grade_]);
							}
							return true;
						}

						// For a normal race whose triple crown starts next month (save_.ints[1] +
						// 1), event 260 runs and a yes/no prompt follows. Its answer is handled in
						// the dialog_ block above. For a triple crown race with at least two
						// series open, event 259 runs once.
						int[] tripleIds = apdat_.GetTripleCrownEntries();
						if (tripleIds.Length > 0)
						{
							if (entry.tripleCrown_ == -1)
							{
								data.EntryData tripleEntry = apdat_.entryData_[tripleIds[0]];
								if (tripleEntry.GetFirstRaceMonth() == apdat_.save_.ints[1] + 1)
								{
									apdat_.ExecEvent(260, apdat_.tripleCrownData_[tripleEntry.tripleCrown_].name_ + "\t" + tripleEntry.name_);
									return Push("出馬投票の申請を<br>続けて行います", BUTTONSTR_HAI_IIE);
								}
							}
							else if (tripleIds.Length >= 2)
							{
								if (!apdat_.CheckAlreadyEvent(259))
								{
									apdat_.ExecEvent(259);
								}
							}
						}
						// Event 107 runs only before the first entry. The vote screen then opens
						// with this entry and horse.
						if (!apdat_.CheckAlreadyEvent(107))
						{
							apdat_.ExecEvent(107, entry.name_, null);
						}
						dialog_ = new SubForm(TYPE_CANDIDACY_VOTE);
						dialog_.entry_ = entry;
						dialog_.horse_ = horse_;
						return Push(dialog_);
					}
					if (apdat_.IsPushSoftLabel(2))
					{
						return Pop();
					}
				}
				else if (type_ == TYPE_LABORATORY)
				{
					// A pedigree choice is stored in save_.ints[60] and confirmed next.
					if (dialog_ != null)
					{
						if (dialog_.type_ == TYPE_RESEARCH_PETIGREE)
						{
							if (dialog_.result_ != -1)
							{
								apdat_.save_.ints[60] = dialog_.result_;
								return Push(LT("<0>の<br>研究を開始します", apdat_.bloodData_[apdat_.save_.ints[60]].name_), BUTTONSTR_HAI_IIE);
							}
						}
						else if (dialog_.result_ == 0)
						{
							// A confirmed research spends GetResearchData() from save_.ints[17]
							// and updates the item counters. It also sets a duration that grows by
							// 97 for each research already running. With researchTime_ 1000 and
							// two running, researchingTimeMax_ becomes 1194.
							data.ItemData item = apdat_.itemData_[list1_[select_]];
							apdat_.save_.ints[17] -= item.GetResearchData();
							item.researchCnt_++;
							item.researchNum_--;

							item.researchingTime_ = 0;
							item.researchingTimeMax_ = item.researchTime_ + apdat_.GetResearchNowCount() * 97;
							item.ChangeState(2);

							apdat_.save_.ints[66]++;

							apdat_.ExecEvent(186, item.name_);
						}
						dialog_ = null;
					}

					ScrollControl(list1_.Length, 5);
					// Checks run in this order: already running (shows percent, for example 300 *
					// 100 / 1194 = 25), the concurrency limit in save_.ints[65], and the medal
					// balance in save_.ints[17].
					if (canvas_.CheckKeyPulse(KEYBIT_SELECT))
					{
						data.ItemData item = apdat_.itemData_[list1_[select_]];
						if (item.state_ == 2)
						{
							return Push(LT("研究を <0>% 進行中です", (long)(item.researchingTime_ * 100 / item.researchingTimeMax_)));
						}
						if (apdat_.GetResearchNowCount() >= apdat_.save_.ints[65])
						{
							return Push("今の研究が終わるまで<br>暫くお待ちください");
						}
						if (apdat_.save_.ints[17] < item.GetResearchData())
						{
							return Push(LT("<0>が不足しています", "馬メダル"));
						}
						// Category 5 needs an undiscovered blood, one with flag 2 and state_ 0.
						// When none is left, a congratulation is shown. Otherwise the pedigree
						// picker opens.
						if (item.category_ == 5)
						{
							int undiscovered = 0;
							for (int i = 0; i < apdat_.bloodData_.Length; i++)
							{
								if (apdat_.bloodData_[i].Check(2) && apdat_.bloodData_[i].state_ == 0)
								{
									undiscovered++;
								}
							}
							if (undiscovered == 0)
							{
								return Push(MakeTalkForm(0, "おめでとうございます!!<br>全ての血統を発見しました", null));
							}
							dialog_ = new SubForm(TYPE_RESEARCH_PETIGREE);
							return Push(dialog_);
						}
						return Push(LT("<0>を消費して、<br>研究を開始します", "馬メダル"), BUTTONSTR_HAI_IIE);
					}
					if (apdat_.IsPushSoftLabel(2))
					{
						return Pop();
					}
				}
				else if (type_ == TYPE_SHOP)
				{
					// A purchase checks money, pays with kind 3, counts the buy and may raise the
					// price. Items with flag 64 also gain stock.
					frame_ = (frame_ + 1) % 20;
					if (list1_.Length > 0)
					{
						ScrollControl(list1_.Length, 5);
						if (canvas_.CheckKeyPulse(KEYBIT_SELECT))
						{
							data.ItemData item = apdat_.itemData_[list1_[select_]];
							if (!apdat_.CheckMoney(item.price_))
							{
								return Push(MakeDialog("お金が足りません"));
							}
							apdat_.SubMoney(item.price_, 3);
							item.buyNum_++;
							// A positive saleNum_ counts down, and the item leaves the list when
							// it reaches 0. A negative count never reaches 0, so that item stays
							// on the list.
							if (item.saleNum_ > 0)
							{
								item.saleNum_--;
							}
							if (item.purchaseData_[1] > 0)
							{
								item.RaisePrice();
							}
							if (item.Check(64))
							{
								item.stock_++;
							}
							if (item.saleNum_ == 0)
							{
								list1_ = Util.ArrayRemove(list1_, select_);
							}
							// The purchase script runs after the list is updated. Its returned
							// form decides whether a follow-up event runs below.
							SubForm scriptForm = apdat_.ExecuteScript(item.purchaseScript_, true, null, null, 0);
							// When the shop is empty, event 114 runs and event 112 is marked as
							// seen, so leaving does not run it again.
							if (list1_.Length == 0)
							{
								apdat_.ExecEvent(114);
								if (!apdat_.CheckAlreadyEvent(112))
								{
									apdat_.eventNum_[112] = 1;
								}
								return Pop();
							}
							// The cursor is clamped to the shorter list and scrolling is
							// recomputed.
							select_ = AppData.ClampMax(select_, list1_.Length - 1);
							ScrollUpdate(list1_.Length, 5);
							if (scriptForm == null)
							{
								if (item.category_ == 4)
								{
									apdat_.ExecEvent(163);
								}
								else
								{
									// Purchases are summed over all items. At 55 or more, event
									// 170 runs once. After that, 150 or more runs 171 once.
									// Otherwise event 113 runs. A total of 60 with 170 not yet
									// seen gives 170.
									int totalBuy = 0;
									for (int i = 0; i < apdat_.itemData_.Length; i++)
									{
										if (apdat_.itemData_[i].buyNum_ > 0)
										{
											totalBuy += apdat_.itemData_[i].buyNum_;
										}
									}
									if (!apdat_.CheckAlreadyEvent(170) && totalBuy >= 55)
									{
										apdat_.ExecEvent(170, null, null);
									}
									else if (apdat_.CheckAlreadyEvent(170) && !apdat_.CheckAlreadyEvent(171) && totalBuy >= 150)
									{
										apdat_.ExecEvent(171, null, null);
									}
									else
									{
										apdat_.ExecEvent(113);
									}
								}
							}
						}
					}
					// The first time the shop is left, event 112 runs.
					if (apdat_.IsPushSoftLabel(2))
					{
						if (!apdat_.CheckAlreadyEvent(112))
						{
							apdat_.ExecEvent(112, null, null);
						}
						return Pop();
					}
					// Info shows the model named by the first purchase-script command whose opcode
					// is 16. Element [1] of that command is the chip model index.
					if (apdat_.IsPushSoftLabel(6))
					{
						if (select_ < list1_.Length)
						{
							data.ItemData item = apdat_.itemData_[list1_[select_]];
							for (int i = 0; i < item.purchaseScript_.Length; i++)
							{
								if (item.purchaseScript_[i][0] == 16)
								{
									SubForm subMenu = new SubForm(TYPE_BUILD_INFO);
									subMenu.chipModel_ = apdat_.chipModels_[item.purchaseScript_[i][1]];
									return Push(subMenu);
								}
							}
						}
					}
				}
				else if (type_ == TYPE_NEW_BUILD || type_ == TYPE_NEW_CUSTOMER || type_ == TYPE_NEW_BLOOD)
				{
					if (appmain.DEBUG_CMD && canvas_.CheckKeyState(64))
					{
						frame_ = 17;
					}
					if (frame_ >= 17)
					{
						apdat_.resCom_.seb[4].Frame();
						if (canvas_.CheckKeyPulse(KEYBIT_SELECT) || appmain.DEBUG_CMD && canvas_.CheckKeyState(64))
						{
							return Pop();
						}
					}
				}
				else if (type_ == TYPE_HORSE_INFO || type_ == TYPE_HORSE_BUY || type_ == TYPE_HORSE_SALE || type_ == TYPE_HORSE_RETIRE || type_ == TYPE_HORSE_ENTRY || type_ == TYPE_MATE_MALE)
				{
					// Confirmations are applied to the horse on the current page. target is read
					// before the type checks.
					if (dialog_ != null)
					{
						if (dialog_.result_ == 0)
						{
							data.HorseData target = (data.HorseData)apdat_.horseData_.ElementAt(list1_[page_]);
							// Cancelling a mating runs event 269. In the mating-only list (arg1_
							// 1) the horse is removed, and the screen closes when the list is
							// empty.
							if (type_ == TYPE_MATE_MALE && dialog_.type_ == TYPE_DIALOG)
							{
								dialog_ = null;
								target.CancelMating();
								apdat_.ExecEvent(269, target.name_);
								if (arg1_ == 1)
								{
									list1_ = Util.ArrayRemove(list1_, page_);
									if (list1_.Length == 0)
									{
										return Pop();
									}
									page_ = AppData.ClampMax(page_, list1_.Length - 1);
								}
								return true;
							}
							else if (dialog_.type_ == TYPE_HORSE_COMMAND)
							{
								return Pop(0);
							}
							else if (type_ == TYPE_HORSE_SALE)
							{
								// A sale adds the price with kind 5, sets state 4 and removes the
								// horse. save_.ints[9] is set to the horse id before event 273
								// plus a random pattern from Util.Random(3) runs.
								apdat_.AddMoney(target.GetSalePrice(), 5);
								target.ChangeState(4);
								list1_ = Util.ArrayRemove(list1_, page_);
								int pattern = Util.Random(3);
								apdat_.save_.ints[9] = target.id_;
								apdat_.ExecEvent(273 + pattern, target.name_);
							}
							else if (type_ == TYPE_HORSE_RETIRE)
							{
								// Retirement sets state 3. Horses with at least two wins draw from
								// Util.Random(3) instead of Util.Random(2) when event 270 plus the
								// pattern is chosen.
								target.ChangeState(3);
								list1_ = Util.ArrayRemove(list1_, page_);
								int pattern = Util.Random(2);
								if (target.winningCount_ >= 2)
								{
									pattern = Util.Random(3);
								}
								apdat_.save_.ints[9] = target.id_;
								apdat_.ExecEvent(270 + pattern, target.name_);
							}
							else if (dialog_.type_ == TYPE_MATE_MALE || dialog_.type_ == TYPE_MATE_MARE_LIST)
							{
								return Pop(0);
							}
							// When the last horse is removed the screen closes. Otherwise the page
							// is clamped.
							if (list1_.Length == 0)
							{
								return Pop();
							}
							page_ = AppData.ClampMax(page_, list1_.Length - 1);
						}
						dialog_ = null;
					}
					// count is read after any removal above, and left and right wrap over it. A
					// page change redraws everything.
					int befp = page_;
					int count = list1_.Length;
					if (canvas_.CheckKeyRepeat(KEYBIT_LEFT))
					{
						page_ = (page_ - 1 + count) % count;
					}
					else if (canvas_.CheckKeyRepeat(KEYBIT_RIGHT))
					{
						page_ = (page_ + 1 + count) % count;
					}
					data.HorseData horse = (data.HorseData)apdat_.horseData_.ElementAt(list1_[page_]);
					if (befp != page_)
					{
						formMan_.DrawAllForms();
					}
					// Foals cannot change tabs.
					if (!horse.foal_)
					{
						if (canvas_.CheckKeyRepeat(KEYBIT_UP))
						{
							tab_ = (tab_ - 1 + tabs_.Length) % tabs_.Length;
						}
						else if (canvas_.CheckKeyRepeat(KEYBIT_DOWN))
						{
							tab_ = (tab_ + 1 + tabs_.Length) % tabs_.Length;
						}
					}
					if (canvas_.CheckKeyPulse(KEYBIT_SELECT))
					{
						// A mating horse blocks select. Only the mating list offers to cancel.
						// Sale and retirement show a refusal, and every other type ignores the
						// press.
						if (horse.CheckMating())
						{
							if (type_ == TYPE_MATE_MALE)
							{
								return Push("種付けを中止して<br>牧場へ戻します", BUTTONSTR_HAI_IIE);
							}
							if (type_ == TYPE_HORSE_SALE)
							{
								return Push("種付け中の馬は<br>売却出来ません");
							}
							if (type_ == TYPE_HORSE_RETIRE)
							{
								return Push("種付け中の馬は<br>引退出来ません");
							}
							return true;
						}
						int tabId = tabs_[tab_];
						// When info was opened from tactics (arg1_ 1) it just closes. On tabs 0
						// and 1, a non-foal opens the command screen unless retired (state 3), and
						// when opened from the command screen (arg1_ 2) it closes instead.
						if (type_ == TYPE_HORSE_INFO)
						{
							if (arg1_ == 1)
							{
								return Pop();
							}
							if (!horse.foal_)
							{
								if (tabId == 0 || tabId == 1)
								{
									if (arg1_ == 2)
									{
										return Pop();
									}
									if (horse.state_ != 3)
									{
										dialog_ = new SubForm(TYPE_HORSE_COMMAND);
										dialog_.horse_ = horse;
										dialog_.arg1_ = 1;
										return Push(dialog_);
									}
								}
								else if (tabId == 2)
								{
									// Tab 2 starts mating. It is ignored while entered in a race,
									// stops when apdat_.Check(256) fails, and runs event 158 when
									// a foal already exists.
									int race = horse.GetEntryRace();
									if (race != -1)
									{
										return true;
									}
									if (!apdat_.Check(256))
									{
										return Push("種付け相手がいません");
									}
									if (horse.GetFoal() != null)
									{
										apdat_.ExecEvent(158);
										return true;
									}
									dialog_ = new SubForm(TYPE_MATE_MARE_LIST);
									dialog_.horse_ = horse;
									return Push(dialog_);
								}
							}
						}
						else if (type_ == TYPE_HORSE_BUY)
						{
							// A purchase checks stable space and money, sets state 2, pays with
							// kind 5 and removes the horse. The buy list copies these arrays back
							// once this screen closes.
							if (apdat_.GetStableSpace() <= 0)
							{
								apdat_.ExecEvent(124);
								return true;
							}
							if (!apdat_.CheckMoney(horse.price_))
							{
								return Push(MakeDialog("お金が足りません"));
							}
							horse.ChangeState(2);
							apdat_.SubMoney(horse.price_, 5);
							list1_ = Util.ArrayRemove(list1_, page_);
							// A get-item form with list1_ {0, horse id} is pushed. The screen
							// itself closes if nothing is left to buy. Otherwise the page is
							// clamped and event 185 runs.
							SubForm bought = new SubForm(TYPE_GETITEM);
							bought.list1_ = new int[] { 0, horse.id_ };
							Push(bought);
							if (list1_.Length == 0)
							{
								return Pop();
							}
							page_ = AppData.ClampMax(page_, list1_.Length - 1);
							apdat_.ExecEvent(185);
						}
						else if (type_ == TYPE_HORSE_SALE)
						{
							// Sale and retirement only ask here. The change is applied in the
							// dialog_ block above after answer 0.
							int salePrice = horse.GetSalePrice();
							return Push(LT("<0>を<br><1>で売却します", horse.name_ + "\t" + YEN(salePrice)), BUTTONSTR_HAI_IIE);
						}
						else if (type_ == TYPE_HORSE_RETIRE)
						{
							return Push(LT("<0>を<br>競走から引退させます", horse.name_), BUTTONSTR_HAI_IIE);
						}
						else if (type_ == TYPE_HORSE_ENTRY)
						{
							// The chosen horse id goes back through Pop. The vote screen places it
							// in the current row.
							return Pop(horse.id_);
						}
						else if (type_ == TYPE_MATE_MALE)
						{
							// Guards run in this order: entered in a race (ignored), a foal (event
							// 157), a foal already expected (event 158). After that the mare list
							// opens.
							int race = horse.GetEntryRace();
							if (race != -1)
							{
								return true;
							}
							if (horse.foal_)
							{
								apdat_.ExecEvent(157);
								return true;
							}
							if (horse.GetFoal() != null)
							{
								apdat_.ExecEvent(158);
								return true;
							}
							dialog_ = new SubForm(TYPE_MATE_MARE_LIST);
							dialog_.horse_ = horse;
							return Push(dialog_);
						}
					}
					else
					{
						// Soft labels are read only on frames without select. Label 2 closes, 15
						// runs Diagnosis and 7 renames.
						if (apdat_.IsPushSoftLabel(2))
						{
							return Pop();
						}
						if (apdat_.IsPushSoftLabel(15))
						{
							Diagnosis(horse);
						}
						else if (apdat_.IsPushSoftLabel(7))
						{
							HorseReName(horse);
						}
					}
				}
				else if (type_ == TYPE_FOAL_GROWTH_STATUS)
				{
					// Select is accepted only once value1_ is 1. It clears the foal info, runs
					// event 161 and closes.
					frame_++;
					if (value1_ == 1 && canvas_.CheckKeyPulse(KEYBIT_SELECT))
					{
						horse_.ClearFoalInfo();
						apdat_.ExecEvent(161, horse_.name_);
						return Pop();
					}
				}
				else if (type_ == TYPE_CHARAINFO)
				{
					if (canvas_.CheckKeyRepeat(KEYBIT_LEFT))
					{
						page_ = (page_ - 1 + list1_.Length) % list1_.Length;
					}
					else if (canvas_.CheckKeyRepeat(KEYBIT_RIGHT))
					{
						page_ = (page_ + 1 + list1_.Length) % list1_.Length;
					}
					// Select opens training selection for the character on the current page.
					if (canvas_.CheckKeyPulse(KEYBIT_SELECT))
					{
						SubForm trainingMenu = new SubForm(TYPE_TRAINING_SELECT);
						trainingMenu.chara_ = apdat_.characters_[list1_[page_]];
						Push(trainingMenu);
					}
					else if (apdat_.IsPushSoftLabel(2))
					{
						return Pop();
					}
				}
				else if (type_ == TYPE_EMPLOY)
				{
					if (dialog_ != null)
					{
						// A confirmed hire stores the character id in save_.ints[8], the same slot
						// talk records fall back to for the speaker. It then runs the employ
						// script, or event 189 + id % 10. State becomes 2 and the contract cost is
						// paid with kind 4.
						if (dialog_.result_ == 0)
						{
							data.Character chara = apdat_.characters_[list1_[page_]];
							apdat_.save_.ints[8] = chara.id_;
							if (chara.employScript_.Length > 0)
							{
								apdat_.ExecuteScript(chara.employScript_, true, null, null, 0);
							}
							else
							{
								// For example, character id 23 gives event 192.
								apdat_.ExecEvent(189 + chara.id_ % 10);
							}
							chara.ChangeState(2);
							apdat_.SubMoney(chara.GetContractCost(), 4);
							// The list is rebuilt without the hired character. It closes when
							// empty, otherwise the page is clamped.
							Vector v = new Vector();
							for (int i = 0; i < list1_.Length; i++)
							{
								if (page_ != i)
								{
									v.AddElement(new JInteger(list1_[i]));
								}
							}
							list1_ = Util.IntegerVectorToIntAry(v);
							if (list1_.Length == 0)
							{
								return Pop();
							}
							page_ = AppData.ClampMax(page_, list1_.Length - 1);
						}
						dialog_ = null;
					}
					if (canvas_.CheckKeyRepeat(KEYBIT_LEFT))
					{
						page_ = (page_ - 1 + list1_.Length) % list1_.Length;
					}
					else if (canvas_.CheckKeyRepeat(KEYBIT_RIGHT))
					{
						page_ = (page_ + 1 + list1_.Length) % list1_.Length;
					}
					if (canvas_.CheckKeyPulse(KEYBIT_SELECT))
					{
						data.Character chara = apdat_.characters_[list1_[page_]];
						int cost = chara.GetContractCost();
						if (!apdat_.CheckMoney(cost))
						{
							return Push("お金が足りません");
						}
						return Push(LT("<0>さんを雇用します", chara.name_), BUTTONSTR_HAI_IIE);
					}
					if (apdat_.IsPushSoftLabel(2))
					{
						return Pop();
					}
				}
				else if (type_ == TYPE_LAYOFF)
				{
					if (dialog_ != null)
					{
						// A layoff uses the layoff script or event 199 + id % 10, and sets the
						// character's state to 1.
						if (dialog_.result_ == 0)
						{
							data.Character chara = apdat_.characters_[list1_[page_]];
							apdat_.save_.ints[8] = chara.id_;
							if (chara.layoffScript_.Length > 0)
							{
								apdat_.ExecuteScript(chara.layoffScript_, true, null, null, 0);
							}
							else
							{
								apdat_.ExecEvent(199 + chara.id_ % 10);
							}
							chara.ChangeState(1);
							// Every horse this character trained loses its trainer (trainer_ -1).
							for (int i = 0; i < apdat_.horseData_.Size(); i++)
							{
								data.HorseData horse = (data.HorseData)apdat_.horseData_.ElementAt(i);
								if (horse.trainer_ == chara.id_)
								{
									horse.trainer_ = -1;
								}
							}
							Vector v = new Vector();
							for (int i = 0; i < list1_.Length; i++)
							{
								if (page_ != i)
								{
									v.AddElement(new JInteger(list1_[i]));
								}
							}
							list1_ = Util.IntegerVectorToIntAry(v);
							if (list1_.Length == 0)
							{
								return Pop();
							}
							page_ = AppData.ClampMax(page_, list1_.Length - 1);
						}
						dialog_ = null;
					}
					if (canvas_.CheckKeyRepeat(KEYBIT_LEFT))
					{
						page_ = (page_ - 1 + list1_.Length) % list1_.Length;
					}
					else if (canvas_.CheckKeyRepeat(KEYBIT_RIGHT))
					{
						page_ = (page_ + 1 + list1_.Length) % list1_.Length;
					}
					if (canvas_.CheckKeyPulse(KEYBIT_SELECT))
					{
						data.Character chara = apdat_.characters_[list1_[page_]];
						return Push(LT("<0>さんを解雇します", chara.name_), BUTTONSTR_HAI_IIE);
					}
					if (apdat_.IsPushSoftLabel(2))
					{
						return Pop();
					}
				}
				else if (type_ == TYPE_TRAINER_SELECT)
				{
					if (canvas_.CheckKeyRepeat(KEYBIT_LEFT))
					{
						page_ = (page_ - 1 + list1_.Length) % list1_.Length;
					}
					else if (canvas_.CheckKeyRepeat(KEYBIT_RIGHT))
					{
						page_ = (page_ + 1 + list1_.Length) % list1_.Length;
					}
					// Select closes with the chosen character id. The training plan reads it as
					// dialog_.result_.
					if (canvas_.CheckKeyPulse(KEYBIT_SELECT))
					{
						return Pop(list1_[page_]);
					}
					if (apdat_.IsPushSoftLabel(2))
					{
						return Pop();
					}
				}
				else if (type_ == TYPE_JOCKEY_ENTRY)
				{
					if (canvas_.CheckKeyRepeat(KEYBIT_LEFT))
					{
						page_ = (page_ - 1 + list1_.Length) % list1_.Length;
					}
					else if (canvas_.CheckKeyRepeat(KEYBIT_RIGHT))
					{
						page_ = (page_ + 1 + list1_.Length) % list1_.Length;
					}
					// Select closes with the chosen jockey id. The vote screen places it in the
					// current row.
					if (canvas_.CheckKeyPulse(KEYBIT_SELECT))
					{
						return Pop(list1_[page_]);
					}
					if (apdat_.IsPushSoftLabel(2))
					{
						return Pop();
					}
				}
				else if (type_ == TYPE_TRAINING_SELECT)
				{
					// A grid of 5 rows per page. The page count is rounded up, so 12 trainings
					// give 3 pages.
					int max = (list1_.Length + 5 - 1) / 5;
					int rows = 5;
					if (canvas_.CheckKeyRepeat(KEYBIT_LEFT))
					{
						page_ = (page_ - 1 + max) % max;
					}
					else if (canvas_.CheckKeyRepeat(KEYBIT_RIGHT))
					{
						page_ = (page_ + 1 + max) % max;
					}
					if (canvas_.CheckKeyRepeat(KEYBIT_UP))
					{
						select_ = (select_ - 1 + rows) % rows;
					}
					else if (canvas_.CheckKeyRepeat(KEYBIT_DOWN))
					{
						select_ = (select_ + 1 + rows) % rows;
					}
					if (canvas_.CheckKeyPulse(KEYBIT_SELECT))
					{
						// Cells past the end of the last page are ignored. Money is checked first,
						// then energy.
						int idx = page_ * 5 + select_;
						if (idx < list1_.Length)
						{
							data.TrainingData training = apdat_.trainingData_[list1_[idx]];
							if (!apdat_.CheckMoney(training.cost_))
							{
								return Push("お金が足りません");
							}
							// When status 0 is lower than the training's energy cost, the
							// character id goes to save_.ints[8] and event 125 runs instead.
							if (chara_.GetStatus(0) - training.energy_ < 0)
							{
								apdat_.save_.ints[8] = chara_.id_;
								apdat_.ExecEvent(125, (string)null);
								return true;
							}
							if (training.cost_ > 0)
							{
								apdat_.SubMoney(training.cost_, 4);
								formMan_.DrawAllForms();
							}
							// Energy is spent before the animation form opens, never going below
							// 0. A positive cost is paid with kind 4 and the screen is redrawn
							// first.
							chara_.status_[0] = AppData.ClampMin(chara_.status_[0] - training.energy_, 0);
							SubForm exec = new SubForm(TYPE_TRAINING);
							exec.chara_ = chara_;
							exec.training_ = training;
							return Push(exec);
						}
					}
					else if (apdat_.IsPushSoftLabel(2))
					{
						return Pop();
					}
				}
				else if (type_ == TYPE_TRAINING)
				{
					// Timed stages: mode 0 lasts 28 frames, mode 1 lasts 18, mode 2 counts values
					// up, and mode 3 waits for confirmation.
					frame_++;
					if (mode_ == 0)
					{
						int startFrame = 28;
						if (frame_ >= startFrame)
						{
							mode_ = 1;
							frame_ = 0;
							if (chara_.useAuraType_ == 0)
							{
								chara_.useAuraType_ = -1;
							}
						}
					}
					else if (mode_ == 1)
					{
						if (frame_ >= 18)
						{
							mode_ = 2;
							frame_ = 0;
						}
					}
					else if (mode_ == 2)
					{
						// Sound 7 plays on the first frame of the count when value2_ is positive
						// or the training has a negative cost.
						if (frame_ == 1)
						{
							if (value2_ > 0 || training_.cost_ < 0)
							{
								apdat_.PlaySe(7);
							}
						}
						// From frame 40, each row moves its pending amount [1] into its shown
						// value [0]. The mode ends once every [1] reaches 0.
						bool finished = true;
						for (int i = 0; i < qlist1_.Length; i++)
						{
							if (qlist1_[i][1] == 0)
							{
								continue;
							}
							// The step is the pending amount / 5, at least 1 in size, and it is
							// recomputed every frame. Pending 12 moves 2, 2, 1, 1, 1, 1, then 1
							// per frame to 0.
							int step = qlist1_[i][1] / 5;
							if (step == 0)
							{
								if (qlist1_[i][1] > 0)
								{
									step = 1;
								}
								else
								{
									step = -1;
								}
							}
							if (frame_ >= 40)
							{
								qlist1_[i][1] -= step;
								qlist1_[i][0] += step;
							}
							finished = false;
						}
						if (finished)
						{
							mode_ = 3;
							frame_ = 0;
							// A negative cost pays money out once the count finishes.
							if (training_ != null && training_.cost_ < 0)
							{
								apdat_.AddMoney(-training_.cost_, 4);
							}
						}
					}
					else if (mode_ == 3)
					{
						// Select is accepted only from frame 12. Each row's [3] is then added to
						// the character status mapped by CEFFIDSTATUS.
						if (frame_ >= 12)
						{
							switch1_ = true;
						}
						if (switch1_ && canvas_.CheckKeyPulse(KEYBIT_SELECT))
						{
							for (int i = 0; i < qlist1_.Length; i++)
							{
								chara_.status_[data.TrainingData.CEFFIDSTATUS[i]] += qlist1_[i][3];
							}
							return Pop();
						}
					}
				}
				else if (type_ == TYPE_CHARALIST)
				{
					if (canvas_.CheckKeyRepeat(KEYBIT_LEFT))
					{
						tab_ = (tab_ - 1 + tabs_.Length) % tabs_.Length;
					}
					else if (canvas_.CheckKeyRepeat(KEYBIT_RIGHT))
					{
						tab_ = (tab_ + 1 + tabs_.Length) % tabs_.Length;
					}
					ScrollControl(list1_.Length, 6);
					// Select replaces this list with the character info screen at the chosen
					// index: the new form is pushed and this one closes.
					if (canvas_.CheckKeyPulse(KEYBIT_SELECT))
					{
						if (select_ < list1_.Length)
						{
							SubForm sf = new SubForm(TYPE_CHARAINFO);
							sf.list1_ = list1_;
							sf.page_ = select_;
							Push(sf);
							return Pop();
						}
					}
					else if (apdat_.IsPushSoftLabel(2))
					{
						return Pop();
					}
				}
				else if (type_ == TYPE_HORSELIST)
				{
					// Horse info ending with 0 passes 0 up through Pop. Anything else just clears
					// dialog_.
					if (dialog_ != null)
					{
						if (dialog_.type_ == TYPE_HORSE_INFO && dialog_.result_ == 0)
						{
							return Pop(0);
						}
						dialog_ = null;
					}
					if (canvas_.CheckKeyRepeat(KEYBIT_LEFT))
					{
						tab_ = (tab_ - 1 + tabs_.Length) % tabs_.Length;
					}
					else if (canvas_.CheckKeyRepeat(KEYBIT_RIGHT))
					{
						tab_ = (tab_ + 1 + tabs_.Length) % tabs_.Length;
					}
					ScrollControl(list1_.Length, 6);
					if (canvas_.CheckKeyPulse(KEYBIT_SELECT))
					{
						if (select_ < list1_.Length)
						{
							dialog_ = new SubForm(TYPE_HORSE_INFO);
							dialog_.list1_ = list1_;
							dialog_.page_ = select_;
							return Push(dialog_);
						}
					}
					else
					{
						if (apdat_.IsPushSoftLabel(2))
						{
							return Pop();
						}
						if (apdat_.IsPushSoftLabel(14))
						{
							// The sort menu gets the same list1_ array. It swaps elements in
							// place, so the order seen here changes too.
							SubForm sortMenu = new SubForm(TYPE_SORT_MENU);
							sortMenu.list1_ = list1_;
							return Push(sortMenu);
						}
					}
				}
				else if (type_ == TYPE_HORSEBUYLIST)
				{
					// After a purchase screen closes, its lists are copied back, since purchases
					// removed entries. The buy list closes when empty, and the cursor follows the
					// child's page.
					if (dialog_ != null)
					{
						if (dialog_.type_ == TYPE_HORSE_BUY)
						{
							ary1_ = dialog_.ary1_;
							list1_ = dialog_.list1_;
							list2_ = dialog_.list2_;
							if (list1_.Length == 0)
							{
								return Pop();
							}
							select_ = dialog_.page_;
							ScrollUpdate(list1_.Length, 6);
						}
						else if (dialog_.result_ == 0)
						{
							return Pop();
						}
						dialog_ = null;
					}
					if (canvas_.CheckKeyRepeat(KEYBIT_LEFT))
					{
						tab_ = (tab_ - 1 + tabs_.Length) % tabs_.Length;
					}
					else if (canvas_.CheckKeyRepeat(KEYBIT_RIGHT))
					{
						tab_ = (tab_ + 1 + tabs_.Length) % tabs_.Length;
					}
					ScrollControl(list1_.Length, 6);
					if (canvas_.CheckKeyPulse(KEYBIT_SELECT))
					{
						dialog_ = new SubForm(TYPE_HORSE_BUY);
						dialog_.ary1_ = ary1_;
						dialog_.list1_ = list1_;
						dialog_.list2_ = list2_;
						dialog_.page_ = select_;
						return Push(dialog_);
					}
					// Soft label 13 asks to end the trade. Answer 0 closes the list in the dialog_
					// block above.
					if (apdat_.IsPushSoftLabel(13))
					{
						return Push("取引を終了します", BUTTONSTR_HAI_IIE);
					}
					if (apdat_.IsPushSoftLabel(14))
					{
						SubForm sortMenu = new SubForm(TYPE_SORT_MENU);
						sortMenu.list1_ = list1_;
						return Push(sortMenu);
					}
				}
				else if (type_ == TYPE_TRAIN_PLAN)
				{
					// Both children are applied to the horse under the cursor.
					if (dialog_ != null)
					{
						data.HorseData horse = (data.HorseData)apdat_.horseData_.ElementAt(list1_[select_]);
						if (dialog_.type_ == TYPE_TRAINER_SELECT && dialog_.result_ != -1)
						{
							// Choosing the horse's current trainer removes it. Otherwise the horse
							// gets the trainer and any other horse with that trainer loses it, so
							// each trainer has at most one horse.
							int trainer = dialog_.result_;
							if (horse.trainer_ == trainer)
							{
								horse.trainer_ = -1;
							}
							else
							{
								for (int i = 0; i < apdat_.horseData_.Size(); i++)
								{
									data.HorseData other = (data.HorseData)apdat_.horseData_.ElementAt(i);
									if (other == horse)
									{
										other.trainer_ = trainer;
									}
									else if (other.trainer_ == trainer)
									{
										other.trainer_ = -1;
									}
								}
							}
						}
						else if (dialog_.type_ == TYPE_FACILITY_SELECT && dialog_.result_ != -1)
						{
							// Picking the facility already in this plan slot clears the slot.
							// Picking another one sets it.
							int facility = dialog_.result_;
							if (horse.trainingPlan_[select2_] == facility)
							{
								horse.trainingPlan_[select2_] = -1;
							}
							else
							{
								horse.trainingPlan_[select2_] = facility;
							}
						}
						dialog_ = null;
					}
					// select2_ picks the column: 0 and 1 are facility slots, 2 is the trainer.
					// Three rows are visible.
					if (canvas_.CheckKeyRepeat(KEYBIT_LEFT))
					{
						select2_ = (select2_ - 1 + TRAINPLAN_TEXT.Length) % TRAINPLAN_TEXT.Length;
					}
					else if (canvas_.CheckKeyRepeat(KEYBIT_RIGHT))
					{
						select2_ = (select2_ + 1 + TRAINPLAN_TEXT.Length) % TRAINPLAN_TEXT.Length;
					}
					ScrollControl(list1_.Length, 3);
					if (canvas_.CheckKeyPulse(KEYBIT_SELECT) && select_ < list1_.Length)
					{
						data.HorseData horse = (data.HorseData)apdat_.horseData_.ElementAt(list1_[select_]);
						if (select2_ == 0 || select2_ == 1)
						{
							dialog_ = new SubForm(TYPE_FACILITY_SELECT);
							dialog_.horse_ = horse;
							if (horse.trainingPlan_[select2_] != -1)
							{
								dialog_.chipModel_ = apdat_.chipModels_[horse.trainingPlan_[select2_]];
							}
							return Push(dialog_);
						}
						if (select2_ == 2)
						{
							if (apdat_.GetEmployStabler() == 0)
							{
								return Push("騎手を雇っていません");
							}
							dialog_ = new SubForm(TYPE_TRAINER_SELECT);
							dialog_.horse_ = horse;
							if (horse.trainer_ != -1)
							{
								dialog_.chara_ = apdat_.characters_[horse.trainer_];
							}
							return Push(dialog_);
						}
					}
					else
					{
						if (apdat_.IsPushSoftLabel(2))
						{
							// The first time the screen is left, event 211 runs, but only if a
							// listed horse has a trainer or a facility slot set.
							if (!apdat_.CheckAlreadyEvent(211))
							{
								bool planned = false;
								for (int i = 0; i < list1_.Length; i++)
								{
									data.HorseData horse = (data.HorseData)apdat_.horseData_.ElementAt(list1_[i]);
									if (horse.trainer_ != -1 || horse.trainingPlan_[0] != -1 || horse.trainingPlan_[1] != -1)
									{
										planned = true;
										break;
									}
								}
								if (planned)
								{
									apdat_.ExecEvent(211);
								}
							}
							return Pop();
						}
						if (apdat_.IsPushSoftLabel(10))
						{
							tab_ = (tab_ + 1) % tabs_.Length;
						}
					}
				}
				else if (type_ == TYPE_CANDIDACY_VOTE)
				{
					// qlist1_ rows are {horse id, jockey id}, with -1 meaning unset. A horse
					// result clears that horse from every row, so it appears once, then stores it
					// in the current row.
					if (dialog_ != null)
					{
						if (dialog_.type_ == TYPE_HORSE_ENTRY && dialog_.result_ != -1)
						{
							int horseId = dialog_.result_;
							for (int i = 0; i < qlist1_.Length; i++)
							{
								if (qlist1_[i][0] == horseId)
								{
									qlist1_[i][0] = -1;
								}
							}
							// After a pick the cursor moves to the next cell, the row's jockey
							// cell.
							qlist1_[select_ / 2][0] = horseId;
							select_++;
							data.HorseData horse = (data.HorseData)apdat_.horseData_.ElementAt(horseId);
							// Event 187 runs once when the track level is 2 or more and the
							// horse's compatibility with the track type is 1 or less.
							if (!apdat_.CheckAlreadyEvent(187) && entry_.GetTrackLevel() >= 2)
							{
								int compati = horse.GetStatusCompati(13 + entry_.GetTrackType());
								if (compati <= 1)
								{
									apdat_.ExecEvent(187, horse.name_ + "\t" + AppData.TRACKNAME[entry_.GetTrackType()]);
									dialog_ = null;
									return true;
								}
							}
						}
						else if (dialog_.type_ == TYPE_JOCKEY_ENTRY && dialog_.result_ != -1)
						{
							int charaId = dialog_.result_;
							for (int i = 0; i < qlist1_.Length; i++)
							{
								if (qlist1_[i][1] == charaId)
								{
									qlist1_[i][1] = -1;
								}
							}
							qlist1_[select_ / 2][1] = charaId;
							select_++;
						}
						else if (dialog_.type_ == TYPE_DIALOG && dialog_.result_ == 0)
						{
							// A warning accepted with 0 commits without checking again. Complete
							// rows become candidacyVotes_. Entry() is called, a popup is shown,
							// event 144 runs once, a copy goes to lastCandidacyVotes_ and 0 is
							// passed up.
							Vector v = new Vector();
							for (int i = 0; i < qlist1_.Length; i++)
							{
								if (qlist1_[i][0] != -1 && qlist1_[i][1] != -1)
								{
									v.AddElement(qlist1_[i]);
								}
							}
							apdat_.candidacyVotes_ = new int[v.Size()][];
							for (int i = 0; i < v.Size(); i++)
							{
								apdat_.candidacyVotes_[i] = (int[])v.ElementAt(i);
								// Jockeys whose state_ is not 2 cost their ride fee, paid with
								// kind 4. Hired characters have state 2.
								data.Character chara = apdat_.characters_[apdat_.candidacyVotes_[i][1]];
								if (chara.state_ != 2)
								{
									apdat_.SubMoney(chara.GetRideCost(), 4);
								}
							}
							entry_.Entry();
							apdat_.AddPopupMessage(0, LT("<co=0,0,200><0></co>へ申請完了", entry_.name_));
							if (!apdat_.CheckAlreadyEvent(144))
							{
								apdat_.ExecEvent(144, JString.ValueOf(8));
							}
							apdat_.lastCandidacyVotes_ = Util.ArrayCopy(apdat_.candidacyVotes_);
							return Pop(0);
						}
						dialog_ = null;
					}

					// Cursor positions: for n rows, even positions are horse cells, odd ones
					// jockey cells, and the last is confirm. With n = 2, positions 0 to 3 are
					// cells and 4 is confirm.
					int max = qlist1_.Length * 2 + 1;
					if (canvas_.CheckKeyRepeat(KEYBIT_UP))
					{
						select_ = (select_ - 1 + max) % max;
					}
					else if (canvas_.CheckKeyRepeat(KEYBIT_DOWN))
					{
						select_ = (select_ + 1 + max) % max;
					}
					// select2_ 0 means pick and 1 means clear. On the confirm position it is
					// forced to 0.
					if (select_ != max - 1)
					{
						if (canvas_.CheckKeyRepeat(KEYBIT_LEFT))
						{
							select2_ = (select2_ - 1 + 2) % 2;
						}
						else if (canvas_.CheckKeyRepeat(KEYBIT_RIGHT))
						{
							select2_ = (select2_ + 1 + 2) % 2;
						}
					}
					if (select_ == max - 1)
					{
						select2_ = 0;
					}
					if (canvas_.CheckKeyPulse(KEYBIT_SELECT))
					{
						if (select_ == max - 1)
						{
							// anyReady is set if any row has both values. Otherwise the message
							// names a missing horse before a missing jockey.
							bool anyReady = false;
							bool horseMissing = false;
							bool jockeyMissing = false;
							for (int i = 0; i < qlist1_.Length; i++)
							{
								if (qlist1_[i][0] != -1 && qlist1_[i][1] != -1)
								{
									anyReady = true;
								}
								else if (qlist1_[i][0] == -1)
								{
									horseMissing = true;
								}
								else
								{
									jockeyMissing = true;
								}
							}
							if (anyReady)
							{
								// In a triple crown race, turn is this race's index in races_.
								// From the second race on, if an active horse (state 2) has
								// conquered at least turn races this year and the first row holds
								// a different horse, event 247 runs and a yes/no prompt follows.
								if (entry_.tripleCrown_ != -1 && qlist1_[0][0] != -1)
								{
									data.TripleCrownData tripleCrown = apdat_.tripleCrownData_[entry_.tripleCrown_];
									int turn = 0;
									for (int i = 0; i < tripleCrown.races_.Length; i++)
									{
										if (tripleCrown.races_[i] == entry_)
										{
											turn = i;
											break;
										}
									}

									if (turn > 0)
									{
										data.HorseData now = null;
										for (int i = 0; i < apdat_.horseData_.Size(); i++)
										{
											data.HorseData horse = (data.HorseData)apdat_.horseData_.ElementAt(i);
											if (horse.state_ == 2 && horse.GetThisYearConquest(tripleCrown) >= turn)
											{
												now = horse;
												break;
											}
										}
										if (now != null && apdat_.horseData_.ElementAt(qlist1_[0][0]) != now)
										{
											apdat_.ExecEvent(247, now.name_);
											return Push("三冠制覇を諦めて<br>この馬を参加させますか？", BUTTONSTR_HAI_IIE, 1);
										}
									}
								}

								// A horse counts as tired when status_[1] exceeds 40% of its
								// maximum. With a maximum of 200, 81 counts and 80 does not.
								int conti = 0;
								for (int i = 0; i < qlist1_.Length; i++)
								{
									if (qlist1_[i][0] == -1 || qlist1_[i][1] == -1)
									{
										continue;
									}
									data.HorseData horse = (data.HorseData)apdat_.horseData_.ElementAt(qlist1_[i][0]);
									if (horse.status_[1] > horse.GetStatusMax(1) * 40 / 100)
									{
										conti++;
									}
								}
								if (conti > 0)
								{
									apdat_.ExecEvent(240);
									return Push("疲労が残っています<br>レースへ参加しますか？", BUTTONSTR_HAI_IIE, 1);
								}
								Vector v = new Vector();
								for (int i = 0; i < qlist1_.Length; i++)
								{
									if (qlist1_[i][0] != -1 && qlist1_[i][1] != -1)
									{
										v.AddElement(qlist1_[i]);
									}
								}
								apdat_.candidacyVotes_ = new int[v.Size()][];
								for (int i = 0; i < v.Size(); i++)
								{
									apdat_.candidacyVotes_[i] = (int[])v.ElementAt(i);
									data.Character chara = apdat_.characters_[apdat_.candidacyVotes_[i][1]];
									if (chara.state_ != 2)
									{
										apdat_.SubMoney(chara.GetRideCost(), 4);
									}
								}
								entry_.Entry();
								apdat_.AddPopupMessage(0, LT("<co=0,0,200><0></co>へ申請完了", entry_.name_));
								if (!apdat_.CheckAlreadyEvent(144))
								{
									apdat_.ExecEvent(144, JString.ValueOf(8));
								}
								apdat_.lastCandidacyVotes_ = Util.ArrayCopy(apdat_.candidacyVotes_);
								return Pop(0);
							}
							else if (horseMissing)
							{
								return Push("出走馬が未設定です");
							}
							else if (jockeyMissing)
							{
								return Push("騎手が未設定です");
							}
						}
						else
						{
							if (select2_ == 0)
							{
								// Horse candidates are list1_ minus horses set in other rows. The
								// picker starts on the horse already in this row.
								int j = select_ / 2;
								if (select_ % 2 == 0)
								{
									Vector v = new Vector();
									for (int i = 0; i < list1_.Length; i++)
									{
										bool ok = true;
										for (int k = 0; k < qlist1_.Length; k++)
										{
											if (k != j && qlist1_[k][0] == list1_[i])
											{
												ok = false;
											}
										}
										if (ok)
										{
											v.AddElement(new JInteger(list1_[i]));
										}
									}
									if (v.Size() == 0)
									{
										return Push("出走可能な馬がいません");
									}
									dialog_ = new SubForm(TYPE_HORSE_ENTRY);
									dialog_.list1_ = Util.IntegerVectorToIntAry(v);
									if (qlist1_[j][0] != -1)
									{
										dialog_.page_ = Util.Search(dialog_.list1_, qlist1_[j][0]);
									}
								}
								else
								{
									// Jockey candidates are list2_ minus jockeys set in other
									// rows.
									Vector v = new Vector();
									for (int i = 0; i < list2_.Length; i++)
									{
										bool ok = true;
										for (int k = 0; k < qlist1_.Length; k++)
										{
											if (k != j && qlist1_[k][1] == list2_[i])
											{
												ok = false;
											}
										}
										if (ok)
										{
											v.AddElement(new JInteger(list2_[i]));
										}
									}
									if (v.Size() == 0)
									{
										return Push("出走可能な騎手がいません");
									}

									int[] ids = Util.IntegerVectorToIntAry(v);
									// Bubble sort by id with 1000 subtracted for state_ 2, so
									// hired jockeys come first. Ids 5 (state 2) and 3 give keys
									// -995 and 3, so 5 comes before 3.
									for (int a = 0; a < ids.Length - 1; a++)
									{
										for (int b = ids.Length - 1; b > a; b--)
										{
											int x = ids[b - 1];
											int y = ids[b];
											if (apdat_.characters_[ids[b - 1]].state_ == 2)
											{
												x -= 1000;
											}
											if (apdat_.characters_[ids[b]].state_ == 2)
											{
												y -= 1000;
											}
											if (x > y)
											{
												Util.ArrayChange(ids, b - 1, b);
											}
										}
									}
									dialog_ = new SubForm(TYPE_JOCKEY_ENTRY);
									dialog_.list1_ = ids;
									if (qlist1_[j][1] != -1)
									{
										dialog_.page_ = Util.Search(ids, qlist1_[j][1]);
									}
								}
								return Push(dialog_);
							}
							else if (select2_ == 1)
							{
								// The clear column sets the cell under the cursor back to -1.
								qlist1_[select_ / 2][select_ % 2] = -1;
							}
						}
					}
					else if (apdat_.IsPushSoftLabel(2))
					{
						return Pop();
					}
				}
				else if (type_ == TYPE_TRANSPORT_READY)
				{
					// A cancellation answered 0 withdraws from the race.
					if (dialog_ != null)
					{
						if (dialog_.result_ == 0)
						{
							entry_.Retire();
							return Pop();
						}
						dialog_ = null;
					}
					// Once value1_ is positive, it counts up on redraw frames. When it passes 15,
					// the race form becomes current.
					if (value1_ > 0)
					{
						formMan_.DrawAllForms();
						if ((value1_ = value1_ + 1) > 15)
						{
							return formMan_.ChangeCurrentForm(apdat_.frmRace_, false);
						}
					}
					if (mode_ == 0)
					{
						// Two rows: 0 toggles horses and 1 holds the buttons. Entering row 1
						// resets the button to 0.
						int old = select_;
						if (canvas_.CheckKeyRepeat(KEYBIT_UP))
						{
							select_ = (select_ - 1 + 2) % 2;
						}
						else if (canvas_.CheckKeyRepeat(KEYBIT_DOWN))
						{
							select_ = (select_ + 1 + 2) % 2;
						}
						if (old != select_ && select_ == 1)
						{
							select2_ = 0;
						}

						if (select_ == 0)
						{
							if (canvas_.CheckKeyRepeat(KEYBIT_LEFT))
							{
								// Left steps to the next page and right to the previous one.
								page_ = (page_ + 1 + qlist1_.Length) % qlist1_.Length;
							}
							else if (canvas_.CheckKeyRepeat(KEYBIT_RIGHT))
							{
								page_ = (page_ - 1 + qlist1_.Length) % qlist1_.Length;
							}
							else if (canvas_.CheckKeyPulse(KEYBIT_SELECT))
							{
								// Select toggles list1_[page_] between 0 and 1. 1 marks a horse
								// that goes.
								list1_[page_] = (list1_[page_] + 1) % 2;
							}
						}
						else if (select_ == 1)
						{
							if (canvas_.CheckKeyRepeat(KEYBIT_LEFT))
							{
								select2_ = (select2_ - 1 + 2) % 2;
							}
							else if (canvas_.CheckKeyRepeat(KEYBIT_RIGHT))
							{
								select2_ = (select2_ + 1 + 2) % 2;
							}
							else if (canvas_.CheckKeyPulse(KEYBIT_SELECT))
							{
								// Button 1 cancels. Button 0 also cancels when no horse is marked.
								int sum = Util.Sum(list1_);
								if (select2_ == 0 && sum == 0 || select2_ == 1)
								{
									Push("出走を取り消します", BUTTONSTR_HAI_IIE);
								}
								else
								{
									// Only votes whose list1_ flag is 1 are kept. This indexes
									// list1_ by vote position.
									Vector b = new Vector();
									for (int i = 0; i < apdat_.candidacyVotes_.Length; i++)
									{
										if (list1_[i] == 1)
										{
											b.AddElement(apdat_.candidacyVotes_[i]);
										}
									}
									apdat_.candidacyVotes_ = new int[b.Size()][];
									for (int i = 0; i < apdat_.candidacyVotes_.Length; i++)
									{
										apdat_.candidacyVotes_[i] = (int[])b.ElementAt(i);
									}

									// Each marked horse's ary1_ record gets [3] = 1 and [4] = -5 *
									// i, staggering the departures.
									for (int i = 0; i < qlist1_.Length; i++)
									{
										int[] c = (int[])ary1_.ElementAt(i);
										if (list1_[i] == 1)
										{
											c[3] = 1;
											c[4] = -i * 5;
										}
									}
									mode_ = 1;
									frame_ = 0;
								}
							}
						}
					}
					else if (mode_ == 1)
					{
						// Each marked record counts [4] up and moves [0] only once [4] is
						// positive. Horse 2 starts at -10 and begins moving on the 11th frame.
						frame_++;
						for (int i = 0; i < qlist1_.Length; i++)
						{
							int[] c = (int[])ary1_.ElementAt(i);
							if (list1_[i] == 1)
							{
								c[4]++;
								if (c[4] <= 0)
								{
									continue;
								}
								c[0]++;
							}
						}
						if (frame_ >= 40)
						{
							mode_ = 2;
							frame_ = 0;
						}
					}
					else if (mode_ == 2)
					{
						frame_++;
						// The wait is 80 frames, or 70 when the track's transport_ is 1. Then
						// value1_ starts the hand-off to the race.
						int t = entry_.GetRaceTrack().transport_;
						int span = 80;
						if (t == 1)
						{
							span -= 10;
						}
						if (frame_ >= span && value1_ == 0)
						{
							value1_ = 1;
						}
					}
					if (mode_ == 1 || mode_ == 2)
					{
						// Select skips the rest of the departure.
						if (value1_ == 0 && canvas_.CheckKeyPulse(KEYBIT_SELECT))
						{
							value1_ = 1;
						}
					}
				}
				else if (type_ == TYPE_MATE_MARE_LIST)
				{
					// When the mare screen is cancelled (-1), the cursor follows its page. Any
					// other result is passed up through Pop.
					if (dialog_ != null)
					{
						if (dialog_.result_ == -1)
						{
							select_ = dialog_.page_;
							ScrollUpdate(list1_.Length, 5);
						}
						else
						{
							return Pop(dialog_.result_);
						}

						dialog_ = null;
					}
					if (canvas_.CheckKeyRepeat(KEYBIT_LEFT))
					{
						tab_ = (tab_ - 1 + tabs_.Length) % tabs_.Length;
					}
					else if (canvas_.CheckKeyRepeat(KEYBIT_RIGHT))
					{
						tab_ = (tab_ + 1 + tabs_.Length) % tabs_.Length;
					}

					ScrollControl(list1_.Length, 5);

					if (canvas_.CheckKeyPulse(KEYBIT_SELECT))
					{
						dialog_ = new SubForm(TYPE_MATE_MARE);
						dialog_.list1_ = list1_;
						dialog_.page_ = select_;
						dialog_.horse_ = horse_;
						Push(dialog_);
					}
					else if (apdat_.IsPushSoftLabel(2))
					{
						return Pop();
					}
				}
				else if (type_ == TYPE_MATE_MARE)
				{
					if (dialog_ != null)
					{
						if (dialog_.result_ == 0)
						{
							// The stud fee is that of the selected mare's blood. mating_ is set
							// and the horse's figure is removed from the farm.
							data.HorseData mare = (data.HorseData)apdat_.horseData_.ElementAt(list1_[page_]);
							data.BloodData blood = apdat_.bloodData_[mare.blood_];
							apdat_.SubMoney(blood.fee_, 5);
							horse_.mating_ = true;
							Human humanHorse = apdat_.SearchHorse(horse_);
							if (humanHorse != null)
							{
								apdat_.RemoveHuman(humanHorse);
							}
							// A mate task {horse id, blood id, 0, wait, 0} is queued. The wait is
							// 3 × 345600 plus the time to the next 12 × 3600 point in a cycle
							// where the remainder is measured as 345600 - time.
							int[] t = new int[5];
							t[0] = horse_.id_;
							t[1] = blood.id_;
							t[2] = 0;
							// With time 10000, the wait is 1036800 + 33200 = 1070000. With time
							// 50000, it is 1036800 + 43200 + 295600 = 1375600.
							t[3] = 345600 * 3;
							int time = apdat_.GetTime();
							int span = 12 * 3600;
							if (time < span)
							{
								t[3] += span - time;
							}
							else
							{
								t[3] += span + (345600 - time);
							}
							apdat_.mateTask_.AddElement(t);

							// The start animation is pushed and save_.ints[71] is incremented.
							// Event 159 runs, then 0 is passed up.
							SubForm start = new SubForm(TYPE_MATE_START);
							start.horse_ = horse_;
							start.blood_ = blood;
							Push(start);

							apdat_.save_.ints[71]++;

							apdat_.ExecEvent(159, horse_.name_);

							return Pop(0);
						}

						dialog_ = null;
					}
					if (canvas_.CheckKeyRepeat(KEYBIT_LEFT))
					{
						page_ = (page_ - 1 + list1_.Length) % list1_.Length;
					}
					else if (canvas_.CheckKeyRepeat(KEYBIT_RIGHT))
					{
						page_ = (page_ + 1 + list1_.Length) % list1_.Length;
					}
					if (canvas_.CheckKeyPulse(KEYBIT_SELECT))
					{
						// Select only asks for confirmation after a money check. The change itself
						// happens in the dialog_ block above.
						data.HorseData mare = (data.HorseData)apdat_.horseData_.ElementAt(list1_[page_]);
						data.BloodData blood = apdat_.bloodData_[mare.blood_];
						if (!apdat_.CheckMoney(blood.fee_))
						{
							return Push("お金が足りません");
						}
						return Push(LT("<co=200,60,100><0>牝馬</co>に<br><co=60,100,200><1></co>を付けます", blood.name_ + "\t" + horse_.name_), BUTTONSTR_HAI_IIE);
					}
					if (apdat_.IsPushSoftLabel(2))
					{
						return Pop();
					}
				}
				else if (type_ == TYPE_MATE_START)
				{
					// Same 17-frame gate as TYPE_EVENT. A single accept closes the form.
					if (appmain.DEBUG_CMD && canvas_.CheckKeyState(64))
					{
						frame_ = 17;
					}
					if (frame_ >= 17)
					{
						apdat_.resCom_.seb[4].Frame();
						if (canvas_.CheckKeyPulse(KEYBIT_SELECT) || appmain.DEBUG_CMD && canvas_.CheckKeyState(64))
						{
							return Pop();
						}
					}
				}
				else if (type_ == TYPE_RESEARCH_PETIGREE)
				{
					// Select returns the blood_ of the horse on the current page. The laboratory
					// stores it in save_.ints[60].
					if (canvas_.CheckKeyRepeat(KEYBIT_LEFT))
					{
						page_ = (page_ - 1 + list1_.Length) % list1_.Length;
					}
					else if (canvas_.CheckKeyRepeat(KEYBIT_RIGHT))
					{
						page_ = (page_ + 1 + list1_.Length) % list1_.Length;
					}
					if (canvas_.CheckKeyPulse(KEYBIT_SELECT))
					{
						data.HorseData horse = (data.HorseData)apdat_.horseData_.ElementAt(list1_[page_]);
						return Pop(horse.blood_);
					}
					if (apdat_.IsPushSoftLabel(2))
					{
						return Pop();
					}
				}
				else if (type_ == TYPE_BIRTH_FOAL)
				{
					// Same 17-frame gate as TYPE_EVENT. A single accept closes the form.
					if (appmain.DEBUG_CMD && canvas_.CheckKeyState(64))
					{
						frame_ = 17;
					}
					if (frame_ >= 17)
					{
						apdat_.resCom_.seb[4].Frame();
						if (canvas_.CheckKeyPulse(KEYBIT_SELECT) || appmain.DEBUG_CMD && canvas_.CheckKeyState(64))
						{
							return Pop();
						}
					}
				}
				else if (type_ == TYPE_FOAL_GROWTH)
				{
					// baseX centres the sprite width nw on x 120. Tokens enter from 13 pixels
					// inside either edge.
					int seIndex = eventIds_[0];
					int[] info = resEvents_[seIndex].seb[0].GetSprite(2, 0);
					int nw = info[4];
					int baseX = 120 - nw / 2;

					if (mode_ == 0)
					{
						frame_++;
						if (value1_ == 1)
						{
							apdat_.PlayJingle(5);
							value1_ = 0;
						}
						// Once value2_ is 1, select starts the merge stage. It lays out 5 slot
						// positions in qlist1_ and marks all 5 result slots in qlist2_ empty (-1).
						if (value2_ == 1 && canvas_.CheckKeyPulse(KEYBIT_SELECT))
						{
							frame_ = 0;
							mode_ = 1;
							value1_ = 0;
							value2_ = 0;
							qlist1_ = JTool.MakeArray<int[][]>(new int[] { 5, 2 });

							for (int i = 0; i < qlist1_.Length; i++)
							{
								// Slots sit 21 apart around 120: (5 - 1) / 2 = 2 gives x 78, 99,
								// 120, 141 and 162, all at y 24.
								qlist1_[i][0] = 120 - ((qlist1_.Length - 1) / 2 - i) * 21;
								qlist1_[i][1] = 24;
							}
							qlist2_ = JTool.MakeArray<int[][]>(new int[] { 5, 2 });
							Util.ArrayInit(qlist2_, -1);
						}
					}
					else
					{
						// ary1_ tokens are int[12]: [0] factor id, [1] count, [2] and [3]
						// position, [4] and [5] start, [6] speed, [7] step counter, [8] slot (-1
						// none), [9] motion state, [10] moving flag, [11] delay. isMove is true
						// while any token is moving.
						bool isMove = false;
						for (int i = 0; i < ary1_.Size(); i++)
						{
							int[] t = (int[])ary1_.ElementAt(i);
							if (t[10] == 1)
							{
								isMove = true;
								break;
							}
						}
						// Phase 0 waits 30 frames. Phase 1 waits 35, then creates one token per
						// foal male factor at the left edge.
						if (value1_ == 0)
						{
							frame_++;
							if (frame_ >= 30)
							{
								value1_ = 1;
								frame_ = 0;
							}
						}
						else if (value1_ == 1)
						{
							frame_++;
							if (frame_ >= 35)
							{
								value1_ = 2;
								frame_ = 0;
								// Each male token targets slot i and starts in state 0, a drop-in.
								for (int i = 0; i < horse_.foalMaleFactors_.Length; i++)
								{
									int[] factor = horse_.foalMaleFactors_[i];
									int[] t = new int[12];
									t[0] = factor[0];
									t[1] = factor[1];
									t[2] = t[4] = baseX + 13;
									t[3] = t[5] = 30;
									t[8] = i;
									t[9] = 0;
									t[10] = 1;
									ary1_.AddElement(t);
								}
							}
						}
						else if (value1_ == 2)
						{
							// Once all tokens stop, after 6 frames every token slides to its slot
							// (state 1), each starting 7 frames after the one before.
							if (!isMove)
							{
								if (++frame_ >= 6)
								{
									frame_ = 0;
									value1_ = 3;
									for (int i = 0; i < ary1_.Size(); i++)
									{
										int[] t = (int[])ary1_.ElementAt(i);
										t[9] = 1;
										t[7] = 0;
										t[6] = 0;
										t[11] = i * 7;
										t[10] = 1;
									}
								}
							}
						}
						else if (value1_ == 3)
						{
							// After 10 still frames, the parent's factors appear at the right edge
							// with no slot (-1).
							if (!isMove)
							{
								if (++frame_ >= 10)
								{
									frame_ = 0;
									value1_ = 4;
									data.HorseData parent = horse_.GetParent(false);
									for (int i = 0; i < parent.factors_.Length; i++)
									{
										int[] factor = parent.factors_[i];
										int[] t = new int[12];
										t[0] = factor[0];
										t[1] = factor[1];
										t[2] = t[4] = baseX + nw - 13;
										t[3] = t[5] = 30;
										t[8] = -1;
										t[9] = 0;
										t[10] = 1;
										ary1_.AddElement(t);
									}
								}
							}
						}
						else if (value1_ == 4)
						{
							// After 10 more frames, those parent tokens are marked state 2,
							// waiting to be sent one at a time.
							if (!isMove)
							{
								if (++frame_ >= 10)
								{
									frame_ = 0;
									value1_ = 5;
									for (int i = 0; i < ary1_.Size(); i++)
									{
										int[] t = (int[])ary1_.ElementAt(i);
										if (t[8] == -1)
										{
											t[9] = 2;
											t[7] = 0;
											t[6] = 0;
											t[11] = 0;
										}
									}
								}
							}
						}
						else if (value1_ == 5)
						{
							// One waiting token is sent per pass. frame_ is then set to -12, so
							// the next one waits 12 frames while frame_ climbs back to 0.
							if (!isMove)
							{
								if (++frame_ >= 0)
								{
									bool ends = true;
									for (int i = 0; i < ary1_.Size(); i++)
									{
										int[] t = (int[])ary1_.ElementAt(i);
										if (t[9] == 2)
										{
											t[9] = 3;
											t[10] = 1;
											t[7] = 0;
											int[] old = null;
											// The target is decided from the earlier token with
											// the highest slot. A matching factor goes to the same
											// slot to merge. Otherwise it goes one slot further,
											// stopping at slot 4. With no earlier token it goes to
											// slot 0.
											for (int j = 0; j < i; j++)
											{
												int[] c = (int[])ary1_.ElementAt(j);
												if (old == null || old[8] < c[8])
												{
													old = c;
												}
											}
											if (old == null)
											{
												t[8] = 0;
											}
											else if (old[0] == t[0] && old[1] == t[1])
											{
												t[8] = old[8];
											}
											else if (old[8] < 4)
											{
												t[8] = old[8] + 1;
											}
											else
											{
												t[8] = old[8];
											}
											// Once no token is waiting, value1_ moves to 99 to
											// wait for select.
											frame_ = -12;
											ends = false;
											break;
										}
									}
									if (ends)
									{
										frame_ = 0;
										value1_ = 99;
									}
								}
							}
						}
						else if (value1_ == 99)
						{
							// Filled slots become horse_.factors_. The growth status screen is
							// pushed and this one closes.
							if (canvas_.CheckKeyPulse(KEYBIT_SELECT))
							{
								Vector vec = new Vector();
								for (int i = 0; i < qlist2_.Length; i++)
								{
									if (qlist2_[i][0] != -1)
									{
										vec.AddElement(new int[] { qlist2_[i][0], qlist2_[i][1] });
									}
								}
								horse_.factors_ = new int[vec.Size()][];
								for (int i = 0; i < vec.Size(); i++)
								{
									horse_.factors_[i] = (int[])vec.ElementAt(i);
								}
								SubForm sf = new SubForm(TYPE_FOAL_GROWTH_STATUS);
								sf.horse_ = horse_;
								Push(sf);
								return Pop();
							}
						}

						// Iterates backwards so that RemoveElementAt(i) does not skip the next
						// token.
						for (int i = ary1_.Size() - 1; 0 <= i; i--)
						{
							int[] c = (int[])ary1_.ElementAt(i);
							if (c[11] > 0)
							{
								c[11]--;
							}
							else if (c[9] == 0)
							{
								// State 0 eases y from [5] over 12 steps and then stops.
								int procId = 0;
								int end = 12;
								c[3] = Graph.Easing(c[5], procId, end, c[7], 80);
								c[7]++;
								if (c[7] >= 12)
								{
									c[10] = 0;
									c[9] = -1;
								}
							}
							else if (c[9] == 1)
							{
								// State 1 first backs off 3 and then 1 pixel. After that it speeds
								// up by 10 each frame, to at most 30, until it reaches the slot x.
								int targetX = qlist1_[c[8]][0];
								c[7]++;
								if (c[7] == 1)
								{
									c[2] -= 3;
								}
								else if (c[7] == 2)
								{
									c[2] -= 1;
								}
								else if (c[7] == 3)
								{
									c[2] -= 0;
								}
								else if (c[2] < targetX)
								{
									// On arrival the token snaps to the slot, adds an effect to
									// ary2_, plays sound 7 and fills qlist2_ for that slot.
									c[6] = AppData.ClampMax(c[6] + 10, 30);
									c[2] += c[6];
									if (targetX <= c[2])
									{
										c[2] = targetX;
										c[10] = 0;
										c[9] = -1;
										ary2_.AddElement(new int[] { 0, c[2] - 1, c[3] - 1, 1 });
										apdat_.PlaySe(7);
										int qlistID = c[8];
										qlist2_[qlistID][0] = c[0];
										qlist2_[qlistID][1] = c[1];
									}
								}
							}
							else if (c[9] == 2)
							{
							}
							else if (c[9] == 3)
							{
								// State 3 moves left toward its slot. other is another token
								// already aiming at the same slot.
								int targetX = qlist1_[c[8]][0];

								int[] other = null;
								for (int j = 0; j < ary1_.Size(); j++)
								{
									if (i == j)
									{
										continue;
									}
									int[] cc = (int[])ary1_.ElementAt(j);
									if (cc[8] == c[8])
									{
										other = cc;
										break;
									}
								}
								c[7]++;
								if (c[7] == 1)
								{
									c[2] += 3;
								}
								else if (c[7] == 2)
								{
									c[2] += 1;
								}
								else if (c[7] == 3)
								{
									c[2] += 0;
								}
								else if (c[2] > targetX)
								{
									int last = c[2];
									c[6] = AppData.ClampMax(c[6] + 10, 30);
									c[2] -= c[6];
									if (other != null)
									{
										// The collision is handled once, on the frame the gap
										// first drops to 12 or less. With other at 100, moving
										// from 115 to 105 triggers it.
										int gapBefore = last - other[2];
										int gapAfter = c[2] - other[2];
										if (gapAfter <= 12 && 12 < gapBefore)
										{
											// A matching factor merges: this token is removed and
											// other[1] grows. More effects are added at counts 2
											// and 3 or more, and the survivor bounces (state 5).
											if (c[0] == other[0] && c[1] == other[1])
											{
												ary1_.RemoveElementAt(i);
												other[1]++;
												if (other[1] == 2)
												{
													ary2_.AddElement(new int[] { 0, other[2] + 1, other[3] - 1 + 1, 1 });
													ary2_.AddElement(new int[] { 0, other[2] + 1 - 4, other[3] - 1 - 5, 0 });
												}
												else if (other[1] >= 3)
												{
													ary2_.AddElement(new int[] { 0, other[2] + 3, other[3] - 1, 2 });
													ary2_.AddElement(new int[] { 0, other[2] + 1 - 4, other[3] - 1 + 4, 1 });
													ary2_.AddElement(new int[] { 0, other[2] + 1 - 7, other[3] - 1 - 5, 0 });
												}
												apdat_.PlaySe(7);
												other[9] = 5;
												other[7] = 0;
												other[5] = other[3];
												int qlistID = other[8];
												qlist2_[qlistID][0] = other[0];
												qlist2_[qlistID][1] = other[1];
											}
											else
											{
												// A different factor shifts every token in a slot at
												// or below this one down one slot (state 4). Slot
												// values are moved the same way, and the contested
												// slot is emptied first.
												for (int j = 0; j < ary1_.Size(); j++)
												{
													int[] nci = (int[])ary1_.ElementAt(j);
													if (nci == c || nci[8] == -1 || c[8] < nci[8])
													{
														continue;
													}

													if (nci[8] == c[8])
													{
														int qlistID = nci[8];
														qlist2_[qlistID][0] = -1;
														qlist2_[qlistID][1] = -1;
													}
													int next = nci[8] - 1;
													nci[8] = next;
													nci[9] = 4;  // fade out
													nci[7] = 0;
													nci[2] = nci[2] - (12 - gapAfter);
													nci[6] = c[6] / 2;
													if (next != -1)
													{
														nci[2] = AppData.ClampMin(nci[2], qlist1_[next][0]);
														qlist2_[next][0] = nci[0];
														qlist2_[next][1] = nci[1];
													}
												}
												other = null;
											}
										}
									}
									// With no merge pending, the token stops at its slot and fills
									// it, as in state 1.
									if (other == null && c[2] <= targetX)
									{
										c[2] = targetX;
										c[10] = 0;
										c[9] = -1;
										ary2_.AddElement(new int[] { 0, c[2] - 1, c[3] - 1, 1 });
										apdat_.PlaySe(7);
										int qlistID = c[8];
										qlist2_[qlistID][0] = c[0];
										qlist2_[qlistID][1] = c[1];
									}
								}
							}
							else if (c[9] == 4)
							{
								// State 4 slides to the new slot. Without a slot it falls and is
								// removed after 20 frames.
								int id = c[8];
								if (id != -1)
								{
									int target = qlist1_[id][0];
									c[2] -= c[6];
									if (c[2] <= target)
									{
										c[2] = target;
										c[10] = 0;
										c[9] = -1;
									}
								}
								else
								{
									c[2] -= c[6];
									c[3] += c[7];
									c[7]++;
									if (c[7] >= 20)
									{
										ary1_.RemoveElementAt(i);
									}
								}
							}
							else if (c[9] == 5)
							{
								// State 5 bounces up to 8 pixels over 10 frames. Then event 160
								// runs once, naming the factor.
								c[7]++;
								c[3] = Util.Easing2(c[5], c[5] - 8, 5, c[7], 80);
								if (c[7] >= 10)
								{
									c[9] = -1;
									c[10] = 0;
									if (!apdat_.CheckAlreadyEvent(160))
									{
										apdat_.ExecEvent(160, data.BloodData.GetFactorName(c[0]));
									}
								}
							}
						}
					}
				}
				else if (type_ == TYPE_TACTICS)
				{
					// Returning from horse info, the cursor follows the info page.
					if (dialog_ != null)
					{
						select_ = dialog_.page_;
						dialog_ = null;
					}

					if (canvas_.CheckKeyRepeat(KEYBIT_UP))
					{
						select_ = (select_ - 1 + list1_.Length) % list1_.Length;
					}
					else if (canvas_.CheckKeyRepeat(KEYBIT_DOWN))
					{
						select_ = (select_ + 1 + list1_.Length) % list1_.Length;
					}

					// list1_ indexes qlist1_ rows, and element [1] of each row is the horse index.
					data.HorseData horse = (data.HorseData)apdat_.horseData_.ElementAt(qlist1_[list1_[select_]][1]);
					if (canvas_.CheckKeyRepeat(KEYBIT_LEFT))
					{
						// Left and right cycle tactics_ over 0 to 3. Left increments.
						horse.tactics_ = (horse.tactics_ + 1 + 4) % 4;
					}
					else if (canvas_.CheckKeyRepeat(KEYBIT_RIGHT))
					{
						horse.tactics_ = (horse.tactics_ - 1 + 4) % 4;
					}
					else if (canvas_.CheckKeyPulse(KEYBIT_SELECT))
					{
						// Info opens with arg1_ 1, so select there closes it again.
						dialog_ = new SubForm(TYPE_HORSE_INFO);
						dialog_.list1_ = new int[list1_.Length];
						for (int i = 0; i < list1_.Length; i++)
						{
							dialog_.list1_[i] = qlist1_[list1_[i]][1];
						}
						dialog_.page_ = select_;
						dialog_.arg1_ = 1;
						dialog_.entry_ = entry_;
						return Push(dialog_);
					}
					else if (apdat_.IsPushSoftLabel(2))
					{
						return Pop();
					}
				}
				else if (type_ == TYPE_NEWGAME)
				{
					// Mode 0 rows: 0 is the name, 1 cycles value1_ over 0 to 8, 2 cycles value2_
					// over 0 to 15, 3 starts.
					if (mode_ == 0)
					{
						int sel = 0;
						int tlen = 1;
						int tlvl = 2;
						int tstart = 3;
						int max = 4;
						frame_ = (frame_ + 1) % int.MaxValue;
						if (canvas_.CheckKeyRepeat(KEYBIT_UP))
						{
							select_ = (select_ - 1 + max) % max;
						}
						else if (canvas_.CheckKeyRepeat(KEYBIT_DOWN))
						{
							select_ = (select_ + 1 + max) % max;
						}
						if (select_ == sel)
						{
							// Soft labels are blanked while the name panel is open. The callback
							// receives null when no name is entered, and then text_ stays
							// unchanged.
							if (canvas_.CheckKeyPulse(KEYBIT_SELECT))
							{
								SetSoftLabel(string.Empty, string.Empty, null, null);
								canvas_.UpdateSoftLabel();
								int ls = 14;
								string explain = LT("牧場の名前");
								try
								{
									MainPanel panel = new MainPanel(explain, text_, ls);
									panel.Show(canvas_, delegate (string name)
									{
										if (name != null)
										{
											data.StreamingData sd = data.StreamingData.GetInstance();
											// A name with a banned word shows a message and keeps
											// the previous text_.
											if (sd.CheckIfHaveBanWord(name))
											{
												Push("不可使用禁用词，请重试");
												return;
											}

											text_ = name;
										}
									});
								}
								finally
								{
									// Soft labels are restored even if the panel throws.
									SetSoftlabel();
								}
								formMan_.DrawAllForms();
							}
						}
						else if (select_ == tlen)
						{
							if (canvas_.CheckKeyRepeat(KEYBIT_LEFT))
							{
								value1_ = (value1_ - 1 + 9) % 9;
							}
							else if (canvas_.CheckKeyRepeat(KEYBIT_RIGHT))
							{
								value1_ = (value1_ + 1 + 9) % 9;
							}
						}
						else if (select_ == tlvl)
						{
							if (canvas_.CheckKeyRepeat(KEYBIT_LEFT))
							{
								value2_ = (value2_ - 1 + 16) % 16;
							}
							else if (canvas_.CheckKeyRepeat(KEYBIT_RIGHT))
							{
								value2_ = (value2_ + 1 + 16) % 16;
							}
						}
						else if (select_ == tstart && canvas_.CheckKeyPulse(KEYBIT_SELECT))
						{
							// With no items to carry over, the screen closes with 1. Otherwise
							// mode 1 opens, and a tip is shown while sysSave_.ints[14] is 0.
							if (takeItemTable_.Length == 0)
							{
								return Pop(1);
							}
							mode_ = 1;
							if (apdat_.sysSave_.ints[14] == 0)
							{
								Push(MakeTalkForm(0, "ゲーム中に手に入れた一部の<br>アイテムを持っていけますよ。", string.Empty));
							}
						}
						if (apdat_.IsPushSoftLabel(2))
						{
							return Pop();
						}
					}
					else
					{
						// Mode 1 pages the item list, 6 items per page.
						if (pagesNum_ > 0)
						{
							if (canvas_.CheckKeyRepeat(KEYBIT_LEFT))
							{
								page_ = (page_ - 1 + pagesNum_) % pagesNum_;
							}
							else if (canvas_.CheckKeyRepeat(KEYBIT_RIGHT))
							{
								page_ = (page_ + 1 + pagesNum_) % pagesNum_;
							}
						}
						// Rows 0 to 5 are items and row 6 is the finish button, so the cursor
						// cycles over 7.
						if (canvas_.CheckKeyRepeat(KEYBIT_UP))
						{
							takeItemSelect_ = (takeItemSelect_ - 1 + 6 + 1) % (6 + 1);
						}
						else if (canvas_.CheckKeyRepeat(KEYBIT_DOWN))
						{
							takeItemSelect_ = (takeItemSelect_ + 1 + 6 + 1) % (6 + 1);
						}
						if (canvas_.CheckKeyPulse(KEYBIT_SELECT))
						{
							if (takeItemSelect_ == 6)
							{
								return Pop(1);
							}

							// The item index is page * 6 + row. Checking an item is refused once
							// takeItemTotal_[0] reaches the limit in takeItemTotal_[1].
							int sel = page_ * 6 + takeItemSelect_;
							if (sel < takeItemCheck_.Length)
							{
								if (takeItemCheck_[sel])
								{
									takeItemCheck_[sel] = false;
									takeItemTotal_[0]--;
								}
								else
								{
									if (takeItemTotal_[0] >= takeItemTotal_[1])
									{
										return Push("これ以上は持っていけません");
									}
									takeItemCheck_[sel] = true;
									takeItemTotal_[0]++;
								}
							}
						}
						else if (apdat_.IsPushSoftLabel(2))
						{
							mode_ = 0;
						}
					}
				}
				else if (type_ == TYPE_SORT_MENU)
				{
					// Menu ids 32 to 37 map to sort kinds 0 to 5: price, statuses 2, 3, 5 and 4,
					// then blood. Any other id sorts by price.
					int[] ret = FrameMenu();
					if (ret != null)
					{
						int v = ret[0];
						int kind = 0;
						if (v == 32)
						{
							kind = 0;
						}
						else if (v == 33)
						{
							kind = 1;
						}
						else if (v == 34)
						{
							kind = 2;
						}
						else if (v == 35)
						{
							kind = 3;
						}
						else if (v == 36)
						{
							kind = 4;
						}
						else if (v == 37)
						{
							kind = 5;
						}

						// A bubble sort that swaps list1_ in place. selectList_, when present, is
						// swapped in step.
						for (int i = 0; i < list1_.Length - 1; i++)
						{
							for (int j = list1_.Length - 1; j > i; j--)
							{
								data.HorseData horse1 = (data.HorseData)apdat_.horseData_.ElementAt(list1_[j - 1]);
								data.HorseData horse2 = (data.HorseData)apdat_.horseData_.ElementAt(list1_[j]);
								int val0 = 0;
								int val1 = 0;
								if (kind == 0)
								{
									val0 = horse1.price_;
									val1 = horse2.price_;
								}
								else if (kind == 1)
								{
									val0 = horse1.GetStatus(2);
									val1 = horse2.GetStatus(2);
								}
								else if (kind == 2)
								{
									val0 = horse1.GetStatus(3);
									val1 = horse2.GetStatus(3);
								}
								else if (kind == 3)
								{
									val0 = horse1.GetStatus(5);
									val1 = horse2.GetStatus(5);
								}
								else if (kind == 4)
								{
									val0 = horse1.GetStatus(4);
									val1 = horse2.GetStatus(4);
								}
								else if (kind == 5)
								{
									val0 = horse1.blood_;
									val1 = horse2.blood_;
								}
								// With direction 0, a pair swaps when the earlier value is
								// smaller, giving descending order. Direction 1 gives ascending
								// order.
								if (list2_[kind] == 0 && val0 < val1 || list2_[kind] == 1 && val0 > val1)
								{
									Util.ArrayChange(list1_, j - 1, j);
									if (selectList_ != null)
									{
										Util.ArrayChange(selectList_, j - 1, j);
									}
								}
							}
						}
						// The chosen kind flips its direction and all others reset to 0, so
						// choosing price twice gives descending order, then ascending.
						for (int i = 0; i < list2_.Length; i++)
						{
							if (i == kind)
							{
								list2_[i] = (list2_[kind] + 1) % 2;
							}
							else
							{
								list2_[i] = 0;
							}
						}
						formMan_.DrawAllForms();
					}
				}
				else if (type_ == TYPE_HORSE_COMMAND)
				{
					// Info updates horse_ to the horse last shown there. Answer 0 from info, entry
					// list or decline closes the screen, the last two passing 0 up.
					if (dialog_ != null)
					{
						if (dialog_.type_ == TYPE_HORSE_INFO)
						{
							horse_ = (data.HorseData)apdat_.horseData_.ElementAt(dialog_.list1_[dialog_.page_]);
							if (dialog_.result_ == 0)
							{
								return Pop();
							}
						}
						else if (dialog_.type_ == TYPE_ENTRY_LIST)
						{
							if (dialog_.result_ == 0)
							{
								return Pop(0);
							}
						}
						else if (dialog_.type_ == TYPE_DECLINE)
						{
							if (dialog_.result_ == 0)
							{
								return Pop(0);
							}
						}
						dialog_ = null;
					}
					// A command grid of 5 rows. value3_ 0 means no animation is running, and only
					// then is input read.
					int max = (list1_.Length + 5 - 1) / 5;
					int rows = 5;
					if (value3_ == 0)
					{
						// On the top list (mode_ -1), left and right switch horses through
						// horseList_ and reset horseCommandClassShow_.
						if (mode_ == -1)
						{
							int idx = horseList_.IndexOf(horse_);
							if (canvas_.CheckKeyRepeat(KEYBIT_LEFT))
							{
								horseCommandClassShow_ = 0;
								idx = (idx - 1 + horseList_.Size()) % horseList_.Size();
							}
							else if (canvas_.CheckKeyRepeat(KEYBIT_RIGHT))
							{
								horseCommandClassShow_ = 0;
								idx = (idx + 1 + horseList_.Size()) % horseList_.Size();
							}
							horse_ = (data.HorseData)horseList_.ElementAt(idx);
						}
						else
						{
							if (canvas_.CheckKeyRepeat(KEYBIT_LEFT))
							{
								page_ = (page_ - 1 + max) % max;
							}
							else if (canvas_.CheckKeyRepeat(KEYBIT_RIGHT))
							{
								page_ = (page_ + 1 + max) % max;
							}
						}
						if (canvas_.CheckKeyRepeat(KEYBIT_UP))
						{
							select_ = (select_ - 1 + rows) % rows;
						}
						else if (canvas_.CheckKeyRepeat(KEYBIT_DOWN))
						{
							select_ = (select_ + 1 + rows) % rows;
						}
						// Label 15 runs Diagnosis and returns when it reports true. Label 7
						// renames. Label 6 opens info with arg1_ 2, or closes when this screen
						// came from info (arg1_ 1).
						if (apdat_.IsPushSoftLabel(15))
						{
							if (Diagnosis(horse_))
							{
								return true;
							}
						}
						else if (apdat_.IsPushSoftLabel(7))
						{
							HorseReName(horse_);
						}
						else if (apdat_.IsPushSoftLabel(6))
						{
							if (arg1_ == 1)
							{
								return Pop();
							}
							dialog_ = new SubForm(TYPE_HORSE_INFO);
							dialog_.list1_ = new int[horseList_.Size()];
							for (int i = 0; i < dialog_.list1_.Length; i++)
							{
								data.HorseData horse = (data.HorseData)horseList_.ElementAt(i);
								dialog_.list1_[i] = horse.id_;
							}
							dialog_.page_ = horseList_.IndexOf(horse_);
							dialog_.horse_ = horse_;
							dialog_.arg1_ = 2;

							Push(dialog_);
							return true;
						}
						if (mode_ == -1)
						{
							if (canvas_.CheckKeyPulse(KEYBIT_SELECT))
							{
								// Picking a command sets horseCommandClassShow_ to 1000. Command 0
								// runs Diagnosis for a horse whose health is not 0.
								int commandIndex = page_ * 5 + select_;
								if (commandIndex < list1_.Length)
								{
									int command = list1_[commandIndex];
									horseCommandClassShow_ = 1000;
									int[] subList = null;
									if (command == 0)
									{
										if (horse_.healthState_ != 0)
										{
											Diagnosis(horse_);
										}
										else
										{
											// A healthy horse sees trainings with state_ 1 and
											// target_ 1, grouped by flag 2 and flag 4. Group order
											// is 0, 1, 2, or 2, 1, 0 whenever the flag-2 group is
											// not empty.
											Vector[] groups = new Vector[3];
											groups[0] = new Vector();
											groups[1] = new Vector();
											groups[2] = new Vector();
											for (int i = 0; i < apdat_.trainingData_.Length; i++)
											{
												data.TrainingData training = apdat_.trainingData_[i];
												if (training.state_ == 1 && training.target_ == 1)
												{
													if (training.Check(2))
													{
														groups[2].AddElement(new JInteger(i));
													}
													else if (training.Check(4))
													{
														groups[1].AddElement(new JInteger(i));
													}
													else
													{
														groups[0].AddElement(new JInteger(i));
													}
												}
											}
											Vector sorted = new Vector();
											int[] order = new int[] { 0, 1, 2 };
											if (groups[2].Size() > 0)
											{
												order = new int[] { 2, 1, 0 };
											}
											for (int i = 0; i < order.Length; i++)
											{
												Vector group = groups[order[i]];
												for (int j = 0; j < group.Size(); j++)
												{
													sorted.AddElement(group.ElementAt(j));
												}
											}
											subList = Util.IntegerVectorToIntAry(sorted);
										}
									}
									else if (command == 2)
									{
										// Command 2 lists horse items. With none, event 184 runs
										// while save_.ints[67] is 0, and 183 after that.
										subList = apdat_.GetHorseItemList();
										if (subList.Length == 0)
										{
											if (apdat_.save_.ints[67] == 0)
											{
												apdat_.ExecEvent(184);
											}
											else
											{
												apdat_.ExecEvent(183);
											}
											return true;
										}
									}
									else if (command == 1)
									{
										// Command 1 needs at least one ability with state_ 2,
										// otherwise event 182 runs.
										int opened = 0;
										for (int i = 0; i < apdat_.abilityData_.Length; i++)
										{
											if (apdat_.abilityData_[i].state_ == 2)
											{
												opened++;
											}
										}
										if (opened == 0)
										{
											apdat_.ExecEvent(182);
											return true;
										}
										SubForm abilityForm = new SubForm(TYPE_HORSE_ABILITY);
										abilityForm.horse_ = horse_;
										return Push(abilityForm);
									}
									else if (command == 3)
									{
										SubForm planForm = new SubForm(TYPE_TRAIN_PLAN);
										planForm.horse_ = horse_;
										return Push(planForm);
									}
									else if (command == 4)
									{
										// Command 4 opens the decline screen while save_.ints[19]
										// is not -1. Otherwise it lists races for this horse.
										if (apdat_.save_.ints[19] != -1)
										{
											dialog_ = new SubForm(TYPE_DECLINE);
											return Push(dialog_);
										}
										int[] entries = apdat_.GetEntryList(horse_);
										if (entries.Length == 0)
										{
											return Push(MakeDialog("出られるレースが<br>ありません"));
										}
										dialog_ = new SubForm(TYPE_ENTRY_LIST);
										dialog_.list1_ = entries;
										dialog_.horse_ = horse_;
										return Push(dialog_);
									}
									// The current cursor, mode and list are pushed onto the
									// object_ stack. The sublist then replaces list1_, with mode_
									// set to the command.
									if (subList != null)
									{
										Vector aryStack = (Vector)object_;
										aryStack.AddElement(new int[][] { new int[] { page_, select_, mode_ }, list1_ });
										page_ = 0;
										select_ = 0;
										list1_ = subList;
										mode_ = command;
									}
								}
							}
							else if (apdat_.IsPushSoftLabel(2))
							{
								return Pop();
							}
						}
						else
						{
							Vector aryStack = (Vector)object_;
							if (canvas_.CheckKeyPulse(KEYBIT_SELECT))
							{
								if (mode_ == 0)
								{
									// A training is refused when status 0 cannot pay its energy.
									// Cost type 0 is money and 1 is medals from save_.ints[17].
									data.TrainingData t = null;
									if (page_ * 5 + select_ < list1_.Length)
									{
										t = apdat_.trainingData_[list1_[page_ * 5 + select_]];
										if (horse_.GetStatus(0) - t.energy_ < 0)
										{
											apdat_.ExecEvent(125);
											return true;
										}
										// A positive cost is paid up front, with money kind 5 or
										// SubPoint.
										if (t.costType_ == 0 && !apdat_.CheckMoney(t.cost_))
										{
											return Push("お金が足りません");
										}
										else if (t.costType_ == 1 && apdat_.save_.ints[17] < t.cost_)
										{
											return Push("馬メダルが足りません");
										}
										training_ = t;
										value3_ = 1;
										frame_ = 0;
										switch1_ = false;
										if (0 < t.cost_)
										{
											if (t.costType_ == 0)
											{
												apdat_.SubMoney(t.cost_, 5);
											}
											else
											{
												apdat_.SubPoint(t.cost_);
											}
										}

										// init allows the big bonus. It is set when save_.ints[39]
										// is 2, meaning two paid trainings are counted before this
										// one.
										bool init = false;
										if (t.cost_ > 0)
										{
											if (apdat_.save_.ints[39] == 2)
											{
												init = true;
											}
											// The chance grows with the streak in save_.ints[40]:
											// 2 gives 20%, 3 gives 30%, up to 50% from 5 on. A
											// streak of 3 succeeds when Util.Random(100) < 30.
											int bs = apdat_.save_.ints[40];
											int per = 0;
											if (bs >= 5)
											{
												per = 50;
											}
											else if (bs >= 4)
											{
												per = 40;
											}
											else if (bs >= 3)
											{
												per = 30;
											}
											else if (bs >= 2)
											{
												per = 20;
											}
											if (Util.Random(100) < per)
											{
												init = true;
											}
										}
										bool bonus = false;

										qlist1_ = JTool.MakeArray<int[][]>(new int[] { 16, 3 });

										// Each nonzero effect maps to a horse status through
										// HEFFIDSTATUS.
										for (int i = 0; i < t.effect_.Length; i++)
										{
											if (t.effect_[i][0] == 0)
											{
												continue;
											}
											int key = data.TrainingData.HEFFIDSTATUS[i];
											bool display = data.HorseData.STATUSPARAMS[key][0] == 1;
											int[] effect = t.effect_[i];
											int upMax = effect[1];
											int oldV = horse_.trainingUp_[i];

											// For positive gains on statuses where
											// STATUSPARAMS[key][0] is not 1, a random extra is
											// added: Util.Random(2) up to 3, Util.Random(3) up to
											// 6, and Util.Random(4) above that.
											int add = effect[0];
											if (!display && add > 0)
											{
												if (add <= 3)
												{
													add += Util.Random(2);
												}
												else if (add <= 6)
												{
													add += Util.Random(3);
												}
												else
												{
													add += Util.Random(4);
												}
											}

											int addBefore = add;
											bool prev = bonus;

											// Gains shrink as trainingUp_ nears upMax: from 100%
											// they drop to 0, from 75% they are halved, and from
											// 50% they are halved on a coin flip. With upMax 40
											// and 32 used (80%), 6 becomes 3.
											if (upMax > 0)
											{
												int rate = oldV * 100 / upMax;
												if (rate >= 100)
												{
													add = 0;
												}
												if (rate >= 75)
												{
													add /= 2;
												}
												else if (rate >= 50 && Util.Random(2) == 0)
												{
													add /= 2;
												}
												// Only an unreduced gain of 2 or more can trigger
												// the bonus, and only while init is set.
												if (addBefore == add && add >= 2)
												{
													if (init)
													{
														bonus = true;
													}
												}
											}

											// Key 1 goes through GetStrongFatigue.
											if (key == 1)
											{
												add = horse_.GetStrongFatigue(add);
											}
											// The cap is the larger of GetStatusMax and the
											// current value. Losses never take the status below 0.
											// Gains are capped only where STATUSPARAMS[key][1] is
											// 1.
											int lim = horse_.GetStatusMax(key);
											if (lim < horse_.status_[key])
											{
												lim = horse_.status_[key];
											}
											if (add < 0)
											{
												add = AppData.ClampMin(add, -horse_.status_[key]);
											}
											if (add > 0 && data.HorseData.STATUSPARAMS[key][1] == 1)
											{
												add = AppData.ClampMax(add, lim - horse_.status_[key]);
											}
											// A bonus triggered by this effect is taken back if
											// clamping left it at 0. Key 1 keeps at least 1 when a
											// gain was intended.
											if (bonus && !prev && add == 0)
											{
												bonus = false;
											}
											if (key == 1 && add == 0 && addBefore > 0)
											{
												add = 1;
											}

											qlist1_[key][1] = add;
										}

										// The bonus doubles every change that counts as positive:
										// decreases where STATUSPARAMS[i][0] is 1, increases
										// elsewhere. It resets the streak, and without it the
										// streak grows.
										if (bonus)
										{
											for (int i = 0; i < qlist1_.Length; i++)
											{
												bool f = data.HorseData.STATUSPARAMS[i][0] == 1;
												if (f ? qlist1_[i][1] < 0 : qlist1_[i][1] > 0)
												{
													qlist1_[i][1] *= 2;
												}
											}
											apdat_.save_.ints[40] = 0;
											trainingBigBonus_ = true;
										}
										else
										{
											apdat_.save_.ints[40]++;
										}

										// value2_ holds the number of positive changes, or minus
										// the number of negative ones when there are none. 0 makes
										// the animation skip to frame 52.
										int positive = 0;
										int negative = 0;
										for (int i = 0; i < qlist1_.Length; i++)
										{
											if (qlist1_[i][1] == 0)
											{
												continue;
											}
											if (data.HorseData.STATUSPARAMS[i][0] != 0 ? qlist1_[i][1] < 0 : qlist1_[i][1] > 0)
											{
												positive++;
											}
											else
											{
												negative++;
											}
										}
										value2_ = 0;
										if (positive > 0)
										{
											value2_ = positive;
										}
										else if (negative > 0)
										{
											value2_ = -negative;
										}

										// Row 0 always shows the energy spent.
										qlist1_[0][1] = -training_.energy_;

										// GetStatus is read before and after adding the change to
										// status_ temporarily. The raw value is then restored, so
										// nothing is kept until the player confirms.
										for (int i = 0; i < 16; i++)
										{
											qlist1_[i][0] = horse_.GetStatus(i);
											int beforeV = horse_.status_[i];
											horse_.status_[i] += qlist1_[i][1];
											qlist1_[i][2] = horse_.GetStatus(i);
											horse_.status_[i] = beforeV;
										}

										if (t.cost_ > 0)
										{
											// Paid trainings are counted, capped at int.MaxValue -
											// 1.
											apdat_.save_.ints[39] = AppData.ClampMax(apdat_.save_.ints[39] + 1, int.MaxValue - 1);
										}
									}
								}
								else if (mode_ == 2)
								{
									// An item needs stock. Its use spends one and increments
									// save_.ints[67].
									data.ItemData item = null;
									if (page_ * 5 + select_ < list1_.Length)
									{
										item = apdat_.itemData_[list1_[page_ * 5 + select_]];
									}
									if (item != null && item.stock_ > 0)
									{
										itemData_ = item;
										value3_ = 1;
										frame_ = 0;
										switch1_ = false;

										qlist1_ = JTool.MakeArray<int[][]>(new int[] { 16, 3 });
										item.stock_--;
										apdat_.save_.ints[67]++;

										// Rows with a status mapping get the change. ary1_ keeps
										// the effects shown separately, skipping statuses 1 and 11
										// and capped statuses.
										int[][] effect = horse_.GetItemUseEffect(itemData_);
										Vector vec = new Vector();
										for (int i = 0; i < effect.Length; i++)
										{
											if (effect[i][1] == 0)
											{
												continue;
											}
											int effectId = effect[i][0];
											int nvalue = effect[i][1];
											int nEffidStatus = data.ItemData.EFFIDSTATUS[effectId];

											if (nEffidStatus != -1)
											{
												qlist1_[nEffidStatus][1] = nvalue;
											}

											// Statuses 1 and 11 are left out of ary1_.
											if (nEffidStatus == 1 || nEffidStatus == 11)
											{
												continue;
											}
											if (nEffidStatus != -1 && data.HorseData.STATUSPARAMS[nEffidStatus][1] == 1)
											{
												continue;
											}

											vec.AddElement(effect[i]);
										}
										ary1_ = vec;

										// Same temporary before-and-after preview as for training.
										for (int i = 0; i < qlist1_.Length; i++)
										{
											int befor = horse_.status_[i];
											qlist1_[i][0] = horse_.GetStatus(i);
											horse_.status_[i] += qlist1_[i][1];
											qlist1_[i][2] = horse_.GetStatus(i);
											horse_.status_[i] = befor;
										}

										// value1_ is 1 when any row changes. That picks the sound
										// and timing of the item animation.
										value1_ = 0;
										for (int i = 0; i < qlist1_.Length; i++)
										{
											if (qlist1_[i][1] != 0)
											{
												value1_ = 1;
											}
										}

										// Item uses are counted per item id.
										horse_.itemUseNum_[itemData_.id_]++;
									}
								}
							}
							else if (apdat_.IsPushSoftLabel(2))
							{
								// Label 2 restores the cursor, mode and list saved when the
								// sublist opened.
								int[][] ret = (int[][])aryStack.LastElement();
								aryStack.RemoveElementAt(0);

								page_ = ret[0][0];
								select_ = ret[0][1];
								mode_ = ret[0][2];
								list1_ = ret[1];
							}
						}
					}
					else if (mode_ == 0)
					{
						// list5_ holds [0] position and [1] speed for the training sprite.
						frame_++;
						if (value3_ == 1)
						{
							// Animations 5 and 8 reach speed 1 and then move steadily.
							if (training_.animation_ == 5 || training_.animation_ == 8)
							{
								list5_[1] = AppData.ClampMax(list5_[1] + 1, 1);
								list5_[0] += list5_[1];
							}
							else if (training_.animation_ == 6)
							{
								// Animation 6 speeds up to at most 5 and slows down over the last
								// frames of a loop rounded up to cover 58 frames.
								int v = 2;
								int seb = training_.GetSeb();
								int seblen = AppData.HORSE_PARAMS[seb][1] * AppData.HORSE_PARAMS[seb][0];
								// With a sprite loop of 8 frames, m = ((58 + 7) / 8) * 8 - 1 = 63,
								// so slowing starts at frame 58.
								int m = ((58 + (seblen - 1)) / seblen) * seblen - 1;
								if (seb == 4 || seb == 5)
								{
									m += AppData.HORSE_PARAMS[seb][0] * 0;
								}

								if (m - 5 <= frame_)
								{
									v = -1;
								}
								list5_[1] = AppData.Clamp(list5_[1] + v, 1, 5);
								list5_[0] += list5_[1];
							}
						}
						else if (value3_ == 2)
						{
							if (training_.animation_ == 6)
							{
								list5_[1] /= 2;
								list5_[0] += list5_[1];
							}
						}
						// switch1_, set elsewhere, starts the result stage at frame 5, or at frame
						// 52 when nothing changed.
						if (value3_ == 1 && switch1_)
						{
							switch1_ = false;
							value3_ = 2;
							frame_ = 5;
							if (value2_ == 0)
							{
								frame_ = 52;
							}
						}
						if (value3_ == 2)
						{
							if (frame_ == 13)
							{
								if (value2_ > 0 || training_.cost_ < 0)
								{
									apdat_.PlaySe(7);
								}
							}
						}
						// After frame 56, on every other frame each row moves toward its result by
						// a sixth of the change. The step is at least 1 and never overshoots. A
						// change of 12 moves 2 at a time.
						if (value3_ == 2 && 56 < frame_ && frame_ % 2 == 0)
						{
							for (int i = 0; i < qlist1_.Length; i++)
							{
								if (qlist1_[i][0] == qlist1_[i][2] || data.HorseData.STATUSPARAMS[i][1] == 1)
								{
									continue;
								}
								int d = qlist1_[i][2] - qlist1_[i][0];
								int oofs = qlist1_[i][1] / 6;
								if (d < 0)
								{
									oofs = AppData.Clamp(oofs, d, -1);
								}
								if (d > 0)
								{
									oofs = AppData.Clamp(oofs, 1, d);
								}
								qlist1_[i][0] += oofs;
							}
						}
						// After frame 69, select commits. Energy is spent, never below 0, and each
						// change goes into trainingUp_ at the effect index and into AddStatus.
						if (value3_ == 2 && 69 < frame_ && canvas_.CheckKeyPulse(KEYBIT_SELECT))
						{
							horse_.status_[0] = AppData.ClampMin(horse_.status_[0] - training_.energy_, 0);
							for (int i = 0; i < qlist1_.Length; i++)
							{
								int nvalue = qlist1_[i][1];
								if (nvalue == 0)
								{
									continue;
								}
								int index = training_.SearchEffectId(i);
								if (index == -1)
								{
									continue;
								}
								horse_.trainingUp_[index] += nvalue;
								horse_.AddStatus(i, nvalue);
							}

							value3_ = 0;
							frame_ = 0;
							trainingBigBonus_ = false;
							// A horse now in state 4, the state the sale branch assigns, closes
							// the screen.
							if (horse_.state_ == 4)
							{
								return Pop();
							}
							else if (horse_.status_[1] >= horse_.GetStatusMax(1))
							{
								// Otherwise fatigue at or above its maximum is cut to 95% of it: a
								// maximum of 200 gives 190.
								horse_.status_[1] = horse_.GetStatusMax(1) * 95 / 100;
							}
						}
					}
					else if (mode_ == 2)
					{
						// When value1_ is 0 (no status change), sound 8 plays and the stage jumps
						// from frame 60 to 70. Otherwise sound 7 plays and frame 50 jumps to 13.
						frame_++;
						bool isItemUse = value1_ == 0;
						if (value3_ == 1)
						{
							if (frame_ == 40)
							{
								if (!isItemUse)
								{
									apdat_.PlaySe(7);
								}
								else
								{
									apdat_.PlaySe(8);
								}
							}
							if (isItemUse)
							{
								if (frame_ == 60)
								{
									value3_ = 2;
									frame_ = 70;
								}
							}
							else
							{
								if (frame_ == 50)
								{
									value3_ = 2;
									frame_ = 13;
								}
							}
						}

						if (value3_ == 2 && 56 < frame_ && frame_ % 2 == 0)
						{
							for (int i = 0; i < qlist1_.Length; i++)
							{
								if (qlist1_[i][0] == qlist1_[i][2] || data.HorseData.STATUSPARAMS[i][1] == 1)
								{
									continue;
								}
								int d = qlist1_[i][2] - qlist1_[i][0];
								int oofs = qlist1_[i][1] / 6;
								if (d < 0)
								{
									oofs = AppData.Clamp(oofs, d, -1);
								}
								if (d > 0)
								{
									oofs = AppData.Clamp(oofs, 1, d);
								}
								qlist1_[i][0] += oofs;
							}
						}
						// The same roll and commit as training, through AddStatus with true.
						// Nothing is added to trainingUp_.
						if (value3_ == 2 && 69 < frame_ && canvas_.CheckKeyPulse(KEYBIT_SELECT))
						{
							for (int i = 0; i < qlist1_.Length; i++)
							{
								int nvalue = qlist1_[i][1];
								if (nvalue != 0)
								{
									horse_.AddStatus(i, nvalue, true);
								}
							}
							value3_ = 0;
							frame_ = 0;
							if (horse_.state_ == 4)
							{
								return Pop();
							}
							else if (horse_.status_[1] >= horse_.GetStatusMax(1))
							{
								horse_.status_[1] = horse_.GetStatusMax(1) * 95 / 100;
							}
						}
					}
				}
				else if (type_ == TYPE_POWERUP_FACIITEM)
				{
					// The item is spent here, before the animation runs.
					ScrollControl(list1_.Length, 5);
					if (canvas_.CheckKeyPulse(KEYBIT_SELECT))
					{
						if (select_ < list1_.Length)
						{
							data.ItemData item = apdat_.itemData_[list1_[select_]];
							if (item.stock_ <= 0)
							{
								return Push("そのｱｲﾃﾑは持っていません");
							}
							item.stock_--;
							apdat_.save_.ints[67]++;
							dialog_ = new SubForm(TYPE_POWERUP_FACIEXEC);
							dialog_.chipModel_ = chipModel_;
							dialog_.mapchip_ = mapchip_;
							dialog_.itemData_ = item;
							return Push(dialog_);
						}
					}
					else if (apdat_.IsPushSoftLabel(2))
					{
						return Pop();
					}
				}
				else if (type_ == TYPE_POWERUP_FACIEXEC)
				{
					// ary1_ is consumed two entries at a time.
					frame_++;
					bool end = false;
					int[] a = (int[])ary1_.ElementAt(0);
					// Entries whose first element is 0 use a[1]: 0 plays sound 8 and moves on
					// after 55 frames while 3 or more entries remain. Otherwise sound 7 plays and
					// select is needed after 97 frames.
					if (a[0] == 0)
					{
						bool isItemUse = a[1] == 0;
						if (frame_ == 40)
						{
							if (!isItemUse)
							{
								apdat_.PlaySe(7);
							}
							else
							{
								apdat_.PlaySe(8);
							}
						}
						if (isItemUse)
						{
							if (frame_ >= 55)
							{
								if (ary1_.Size() >= 3)
								{
									frame_ = 0;
									value1_ = 0;
									ary1_.RemoveElementAt(0);
									ary1_.RemoveElementAt(0);
								}
								else
								{
									if (canvas_.CheckKeyPulse(KEYBIT_SELECT))
									{
										end = true;
									}
								}
							}
						}
						else
						{
							if (frame_ >= 97)
							{
								if (canvas_.CheckKeyPulse(KEYBIT_SELECT))
								{
									if (ary1_.Size() <= 2)
									{
										end = true;
									}
									else
									{
										frame_ = 0;
										value1_ = 0;
										ary1_.RemoveElementAt(0);
										ary1_.RemoveElementAt(0);
									}
								}
							}
						}
					}
					else
					{
						// Other entries need 60 frames and select. The screen ends when ary1_ is
						// empty.
						if (frame_ >= 60 && canvas_.CheckKeyPulse(KEYBIT_SELECT))
						{
							ary1_.RemoveElementAt(0);
							ary1_.RemoveElementAt(0);
							if (ary1_.Size() == 0)
							{
								end = true;
							}
							else
							{
								frame_ = 0;
							}
						}
					}

					if (end)
					{
						return Pop();
					}
				}
				else if (type_ == TYPE_HORSE_ACCIDENT)
				{
					// Same 17-frame gate as TYPE_EVENT. A single accept closes the form.
					if (appmain.DEBUG_CMD && canvas_.CheckKeyState(64))
					{
						frame_ = 17;
					}
					if (frame_ >= 17)
					{
						apdat_.resCom_.seb[4].Frame();
						if (canvas_.CheckKeyPulse(KEYBIT_SELECT) || appmain.DEBUG_CMD && canvas_.CheckKeyState(64))
						{
							return Pop();
						}
					}
				}
				else if (type_ == TYPE_HORSE_DIE)
				{
					if (appmain.DEBUG_CMD && canvas_.CheckKeyState(64))
					{
						frame_ = 17;
					}
					if (frame_ >= 17)
					{
						apdat_.resCom_.seb[4].Frame();
						if (canvas_.CheckKeyPulse(KEYBIT_SELECT) || appmain.DEBUG_CMD && canvas_.CheckKeyState(64))
						{
							return Pop();
						}
					}
				}
				else if (type_ == TYPE_HORSE_RECOVER)
				{
					if (appmain.DEBUG_CMD && canvas_.CheckKeyState(64))
					{
						frame_ = 17;
					}
					if (frame_ >= 17)
					{
						apdat_.resCom_.seb[4].Frame();
						if (canvas_.CheckKeyPulse(KEYBIT_SELECT) || appmain.DEBUG_CMD && canvas_.CheckKeyState(64))
						{
							return Pop();
						}
					}
				}
				else if (type_ == TYPE_HORSE_ABILITY)
				{
					// GetAbilities rows: [0] ability id (-1 empty), [2] 0 when editable, [3] free
					// slot index.
					int[][] abilities = horse_.GetAbilities();
					if (dialog_ != null)
					{
						// oldId is the free slot of the selected row.
						int oldId = abilities[select_][3];
						if (dialog_.type_ == TYPE_HORSE_ABILITY_SELECT)
						{
							if (dialog_.result_ != -1)
							{
								data.AbilityData abiData = apdat_.abilityData_[dialog_.result_];
								// A learned ability may replace one it overwrites. That ability is
								// removed from the free slots and the native list, and the rows
								// are reloaded.
								int eId = horse_.SearchOverwriteAbility(abiData.overwriteId_);
								if (eId != -1)
								{
									for (int i = 0; i < horse_.freeAbilities_.Length; i++)
									{
										if (horse_.freeAbilities_[i] == eId)
										{
											horse_.freeAbilities_[i] = -1;
										}
									}
									for (int i = 0; i < horse_.nativeAbilities_.Length; i++)
									{
										if (horse_.nativeAbilities_[i][0] != eId)
										{
											continue;
										}
										// The native array is rebuilt without row i. With 4 rows
										// and i = 1, row 0 and rows 2 and 3 are copied into a new
										// array of 3.
										int[][] abis = new int[horse_.nativeAbilities_.Length - 1][];
										int ss = i;
										int ee = horse_.nativeAbilities_.Length - ss - 1;
										if (ss > 0)
										{
											JSystem.Arraycopy(horse_.nativeAbilities_, 0, abis, 0, ss);
										}
										if (ee > 0)
										{
											JSystem.Arraycopy(horse_.nativeAbilities_, ss + 1, abis, ss, ee);
										}
										horse_.nativeAbilities_ = abis;
										abilities = horse_.GetAbilities();
										select_ = AppData.ClampMax(select_, abilities.Length - 1);
										ScrollUpdate(abilities.Length, 4);
										break;
									}
								}
								// The new ability goes into the selected free slot.
								horse_.freeAbilities_[oldId] = dialog_.result_;
							}
						}
						else if (dialog_.result_ == 0)
						{
							// A forget confirmation answered 0 empties the slot and runs event
							// 224.
							data.AbilityData abiData = apdat_.abilityData_[abilities[select_][0]];
							horse_.freeAbilities_[oldId] = -1;
							apdat_.ExecEvent(224, horse_.name_ + "\t" + abiData.name_, null);
						}
						dialog_ = null;
					}

					ScrollControl(abilities.Length, 4);

					if (canvas_.CheckKeyPulse(KEYBIT_SELECT))
					{
						// An editable empty row opens learning. With nothing learnable, event 182
						// runs if no ability has state_ 2, and 181 otherwise. A filled row asks to
						// forget it.
						int[] ability = abilities[select_];
						if (ability[2] == 0)
						{
							if (ability[0] == -1)
							{
								int[] l = apdat_.GetAcquireAbility(horse_);
								if (l.Length == 0)
								{
									bool before = true;
									for (int i = 0; i < apdat_.abilityData_.Length; i++)
									{
										if (apdat_.abilityData_[i].state_ == 2) before = false;
									}
									if (before) apdat_.ExecEvent(182);
									else apdat_.ExecEvent(181);
									return true;
								}
								dialog_ = new SubForm(TYPE_HORSE_ABILITY_SELECT);
								dialog_.list1_ = l;
								dialog_.horse_ = horse_;
								return Push(dialog_);
							}
							Push(LT("<co=60,100,200><0></co>を<br>忘れさせます", apdat_.abilityData_[ability[0]].name_), BUTTONSTR_HAI_IIE);
						}
					}
					else if (apdat_.IsPushSoftLabel(2))
					{
						return Pop();
					}
				}
				else if (type_ == TYPE_HORSE_ABILITY_SELECT)
				{
					// A try that ends with 1 passes the ability id up. An overwrite warning
					// answered 0 opens the try.
					if (dialog_ != null)
					{
						if (dialog_.type_ == TYPE_HORSE_ABILITY_TRY)
						{
							if (dialog_.result_ == 1)
							{
								return Pop(dialog_.abilityData_.id_);
							}
						}
						else if (dialog_.result_ == 0)
						{
							data.AbilityData abiData = apdat_.abilityData_[list1_[select_]];
							dialog_ = new SubForm(TYPE_HORSE_ABILITY_TRY);
							dialog_.horse_ = horse_;
							dialog_.abilityData_ = abiData;
							return Push(dialog_);
						}

						dialog_ = null;
					}

					if (canvas_.CheckKeyRepeat(KEYBIT_LEFT))
					{
						page_ = (page_ - 1 + 2) % 2;
					}
					else if (canvas_.CheckKeyRepeat(KEYBIT_RIGHT))
					{
						page_ = (page_ + 1 + 2) % 2;
					}

					ScrollControl(list1_.Length, 4);

					if (canvas_.CheckKeyPulse(KEYBIT_SELECT))
					{
						data.AbilityData abiData = apdat_.abilityData_[list1_[select_]];
						// The money check comes before the overwrite warning.
						int eId = horse_.SearchOverwriteAbility(abiData.overwriteId_);
						if (!apdat_.CheckMoney(abiData.cost_))
						{
							return Push("お金が足りません");
						}
						if (eId != -1)
						{
							return Push(LT("この技能を習得すると、<br><co=60,100,200><0></co>が外れます", apdat_.abilityData_[eId].name_), LT("続ける") + "\t" + LT("戻る"));
						}

						dialog_ = new SubForm(TYPE_HORSE_ABILITY_TRY);
						dialog_.horse_ = horse_;
						dialog_.abilityData_ = abiData;
						return Push(dialog_);
					}
					else if (apdat_.IsPushSoftLabel(2))
					{
						return Pop();
					}
				}
				else if (type_ == TYPE_HORSE_ABILITY_TRY)
				{
					// Mode 0 sets how many medals to spend.
					frame_++;
					if (mode_ == 0)
					{
						int inc = 0;
						if (canvas_.CheckKeyRepeat(KEYBIT_RIGHT))
						{
							inc = 1;
						}
						else if (canvas_.CheckKeyRepeat(KEYBIT_LEFT))
						{
							inc = -1;
						}

						if (inc == 0)
						{
							pressFrame_ = 0;
						}
						else
						{
							// Holding a direction speeds it up: double after 10 frames and five
							// times after 60.
							pressFrame_++;
							if (pressFrame_ > 60)
							{
								inc *= 5;
							}
							else if (pressFrame_ > 10)
							{
								inc *= 2;
							}
						}
						if (inc != 0)
						{
							// The medal count stays between 0 and save_.ints[17].
							value3_ = AppData.Clamp(value3_ + inc, 0, apdat_.save_.ints[17]);
						}
						if (canvas_.CheckKeyPulse(KEYBIT_SELECT))
						{
							if (!apdat_.CheckMoney(abilityData_.cost_))
							{
								return Push("お金が足りません");
							}
							apdat_.SubMoney(abilityData_.cost_, 5);
							frame_ = 0;
							// Success when Util.Random(100) < l[1] from GetAbilityAcquireRatio.
							// The medals are spent whatever the outcome.
							int[] l = horse_.GetAbilityAcquireRatio(abilityData_, value3_);

							mode_ = 1;
							frame_ = 0;
							value1_ = 0;
							if (Util.Random(100) < l[1])
							{
								value1_ = 1;
							}
							abilityMedal_ = value3_;
							apdat_.SubPoint(abilityMedal_);
							value3_ = 0;

							// save_.ints[74] counts tries and [75] counts consecutive failures. A
							// success resets [75].
							apdat_.save_.ints[74]++;
							if (value1_ == 0)
							{
								apdat_.save_.ints[75]++;
							}
							else
							{
								apdat_.save_.ints[75] = 0;
							}
						}
						else if (apdat_.IsPushSoftLabel(2))
						{
							return Pop();
						}
					}
					else if (mode_ == 1)
					{
						// Once switch1_ is set elsewhere, the result shows, with a jingle on
						// success.
						if (value2_ == 1)
						{
							value2_ = 2;
						}
						if (switch1_)
						{
							if (value3_ == 0)
							{
								if (value1_ == 1)
								{
									apdat_.PlayJingle(5);
								}
								value3_ = 1;
							}
							apdat_.resCom_.seb[4].Frame();
							if (canvas_.CheckKeyPulse(KEYBIT_SELECT))
							{
								// A failure that spent 10 or more medals gives up to 4
								// consolations per horse: 3 + Util.Random(4) to a random main
								// status, with event 241.
								if (value1_ == 0 && abilityMedal_ >= 10 && horse_.abilityFailedBonus_ < 4)
								{
									int statusId = data.HorseData.MAIN_STATUS[Util.Random(data.HorseData.MAIN_STATUS.Length)];
									int p = 3 + Util.Random(4);
									horse_.status_[statusId] += p;
									apdat_.ExecEvent(241, data.HorseData.STATUSNAME[statusId] + "\t" + p);
									horse_.abilityFailedBonus_++;
								}
								value2_ = 1;
								switch1_ = true;
								return Pop(value1_);
							}
						}
					}
				}
				else if (type_ == TYPE_REINFORCE_ABILITY)
				{
					// A confirmed reinforcement spends its points from save_.ints[17]. It stores
					// the ability id in ints[42] and resets progress in ints[43].
					if (dialog_ != null)
					{
						if (dialog_.result_ == 0)
						{
							data.AbilityData abiData = apdat_.abilityData_[list1_[select_]];
							apdat_.save_.ints[17] -= abiData.GetLevelupPoint();
							apdat_.AddPopupMessage(0, LT("技能『<co=0,0,200><0></co>』の強化開始", abiData.name_));
							apdat_.save_.ints[42] = abiData.id_;
							apdat_.save_.ints[43] = 0;
							// The target 10 * 3600 / 45 = 800 is what the action menu divides
							// progress by.
							apdat_.save_.ints[44] = 10 * 3600 / 45;
							return Pop();
						}

						dialog_ = null;
					}
					if (canvas_.CheckKeyRepeat(KEYBIT_LEFT))
					{
						page_ = (page_ - 1 + 2) % 2;
					}
					else if (canvas_.CheckKeyRepeat(KEYBIT_RIGHT))
					{
						page_ = (page_ + 1 + 2) % 2;
					}

					ScrollControl(list1_.Length, 4);
					if (canvas_.CheckKeyPulse(KEYBIT_SELECT))
					{
						data.AbilityData abiData = apdat_.abilityData_[list1_[select_]];
						// Refused at the level cap, or when medals are short.
						if (abiData.level_ >= abiData.levelMax_)
						{
							return Push("これ以上の強化は出来ません");
						}
						if (apdat_.save_.ints[17] < abiData.GetLevelupPoint())
						{
							return Push(LT("<0>が不足しています", "馬メダル"));
						}
						return Push(LT("<0>を<1>枚使い、<br>技能の強化を開始します", "馬メダル\t" + abiData.GetLevelupPoint()), BUTTONSTR_HAI_IIE);
					}
					else if (apdat_.IsPushSoftLabel(2))
					{
						return Pop();
					}
				}
				else if (type_ == TYPE_BUYHORSE_BLOOD)
				{
					// Confirming stores the blood in save_.ints[36], resets [37] and computes the
					// delay in [38].
					if (dialog_ != null)
					{
						if (dialog_.result_ == 0)
						{
							data.HorseData horse = (data.HorseData)apdat_.horseData_.ElementAt(list1_[select_]);

							apdat_.save_.ints[36] = horse.blood_;
							apdat_.save_.ints[37] = 0;

							// The search time starts at the later of now and 14400. It adds 10800
							// with no active horse and 28800 otherwise.
							int time = apdat_.GetTime();
							int search = time;
							if (search < (4 * 3600))
							{
								search = (4 * 3600);
							}
							if (apdat_.GetActiveHorse() == 0)
							{
								search += (3 * 3600);
							}
							else
							{
								search += (8 * 3600);
							}
							if ((18 * 3600) <= search)
							{
								// A result of 64800 or more wraps to 14400 plus the overshoot. A
								// result not after now adds 86400. With time 50000 and an active
								// horse: 78800 becomes 28400, which becomes 114800, a delay of
								// 64800.
								search = (4 * 3600) + (search - (18 * 3600));
							}
							if (search <= time)
							{
								search += (24 * 3600);
							}
							apdat_.save_.ints[38] = search - time;

							apdat_.ExecEvent(132, apdat_.bloodData_[horse.blood_].name_, null);
							return Pop();
						}

						dialog_ = null;
					}
					if (canvas_.CheckKeyRepeat(KEYBIT_LEFT))
					{
						tab_ = (tab_ - 1 + tabs_.Length) % tabs_.Length;
					}
					else if (canvas_.CheckKeyRepeat(KEYBIT_RIGHT))
					{
						tab_ = (tab_ + 1 + tabs_.Length) % tabs_.Length;
					}

					ScrollControl(list1_.Length, 6);

					if (canvas_.CheckKeyPulse(KEYBIT_SELECT))
					{
						data.HorseData horse = (data.HorseData)apdat_.horseData_.ElementAt(list1_[select_]);
						data.BloodData blood = apdat_.bloodData_[horse.blood_];

						Push(LT("<0>の馬を探します", blood.name_), BUTTONSTR_HAI_IIE);
					}
					else if (apdat_.IsPushSoftLabel(2))
					{
						return Pop();
					}
				}
				else if (type_ == TYPE_DECLINE)
				{
					// A confirmed change rebuilds candidacyVotes_ from the kept rows. Button 0
					// drops every row first.
					if (dialog_ != null)
					{
						if (dialog_.result_ == 0)
						{
							if (select2_ == 0)
							{
								Util.ArrayInit(list1_, 0);
							}

							Vector v = new Vector();
							for (int i = 0; i < list1_.Length; i++)
							{
								if (list1_[i] == 1)
								{
									v.AddElement(qlist1_[i]);
								}
							}
							apdat_.candidacyVotes_ = new int[v.Size()][];
							for (int i = 0; i < v.Size(); i++)
							{
								apdat_.candidacyVotes_[i] = (int[])v.ElementAt(i);
							}

							// With no votes left, the entry id goes to save_.ints[21] and the race
							// is withdrawn. Otherwise a popup confirms the new application.
							if (apdat_.candidacyVotes_.Length == 0)
							{
								apdat_.save_.ints[21] = entry_.id_;
								entry_.Retire();
							}
							else
							{
								apdat_.AddPopupMessage(0, LT("<co=0,0,200><0></co>へ再申請完了", entry_.name_));
							}
							return Pop(0);
						}

						dialog_ = null;
					}

					// One row per vote plus a button row at the end.
					int max = qlist1_.Length + 1;
					int oldP = select_;
					if (canvas_.CheckKeyRepeat(KEYBIT_UP))
					{
						select_ = (select_ - 1 + max) % max;
					}
					else if (canvas_.CheckKeyRepeat(KEYBIT_DOWN))
					{
						select_ = (select_ + 1 + max) % max;
					}
					// Entering the button row selects button 1.
					if (oldP != select_ && select_ == list1_.Length)
					{
						select2_ = 1;
					}

					if (select_ == list1_.Length)
					{
						if (canvas_.CheckKeyRepeat(KEYBIT_LEFT))
						{
							select2_ = (select2_ - 1 + 2) % 2;
						}
						else if (canvas_.CheckKeyRepeat(KEYBIT_RIGHT))
						{
							select2_ = (select2_ + 1 + 2) % 2;
						}
					}

					if (apdat_.IsPushSoftLabel(2))
					{
						return Pop();
					}
					if (canvas_.CheckKeyPulse(KEYBIT_SELECT))
					{
						if (select_ < list1_.Length)
						{
							list1_[select_] = (list1_[select_] + 1) % 2;
						}
						else
						{
							// Button 0, or no row kept, asks to withdraw. All rows kept just
							// closes. Otherwise the screen asks to apply again.
							bool allNega = select2_ == 0 || Util.Sum(list1_) == 0;
							if (allNega)
							{
								return Push("レースへの参加を<br>取り消します", BUTTONSTR_HAI_IIE);
							}
							else
							{
								if (Util.Sum(list1_) == list1_.Length)
								{
									return Pop();
								}
								return Push("この内容で再申請します", BUTTONSTR_HAI_IIE);
							}
						}
					}
				}
				else if (type_ == TYPE_TRIPLE_CROWN)
				{
					// Browse only: left and right page, and select does nothing.
					if (canvas_.CheckKeyRepeat(KEYBIT_LEFT))
					{
						page_ = (page_ - 1 + list1_.Length) % list1_.Length;
					}
					else if (canvas_.CheckKeyRepeat(KEYBIT_RIGHT))
					{
						page_ = (page_ + 1 + list1_.Length) % list1_.Length;
					}
					if (canvas_.CheckKeyPulse(KEYBIT_SELECT))
					{
					}
					else if (apdat_.IsPushSoftLabel(2))
					{
						return Pop();
					}
				}
				else if (type_ == TYPE_CUSTOMER_INFO)
				{
					// Browse only: pages and four rows, and select does nothing.
					if (canvas_.CheckKeyRepeat(KEYBIT_LEFT))
					{
						page_ = (page_ - 1 + list1_.Length) % list1_.Length;
					}
					else if (canvas_.CheckKeyRepeat(KEYBIT_RIGHT))
					{
						page_ = (page_ + 1 + list1_.Length) % list1_.Length;
					}
					int max = 4;
					if (canvas_.CheckKeyRepeat(KEYBIT_UP))
					{
						select_ = (select_ - 1 + max) % max;
					}
					else if (canvas_.CheckKeyRepeat(KEYBIT_DOWN))
					{
						select_ = (select_ + 1 + max) % max;
					}
					if (canvas_.CheckKeyPulse(KEYBIT_SELECT))
					{
					}
					else if (apdat_.IsPushSoftLabel(2))
					{
						return Pop();
					}
				}
				else if (type_ == TYPE_CUSTOMER_LIST)
				{
					// Seven rows are visible. Select replaces this list with the customer info
					// screen.
					ScrollControl(list1_.Length, 7);
					if (canvas_.CheckKeyPulse(KEYBIT_SELECT))
					{
						if (select_ < list1_.Length)
						{
							SubForm sf = new SubForm(TYPE_CUSTOMER_INFO);
							sf.list1_ = list1_;
							sf.chara_ = apdat_.characters_[list1_[select_]];
							Push(sf);
							return Pop();
						}
					}
					else if (apdat_.IsPushSoftLabel(2))
					{
						return Pop();
					}
				}
				else if (type_ == TYPE_ENTRY_LIST)
				{
					// Answer 0 passes 0 up. Otherwise the cursor follows the child's page.
					if (dialog_ != null)
					{
						if (dialog_.result_ == 0)
						{
							return Pop(0);
						}
						select_ = dialog_.page_;
						dialog_ = null;
					}
					int befp = page_;
					if (canvas_.CheckKeyRepeat(KEYBIT_LEFT))
					{
						page_ = (page_ - 1 + tabs_.Length) % tabs_.Length;
					}
					else if (canvas_.CheckKeyRepeat(KEYBIT_RIGHT))
					{
						page_ = (page_ + 1 + tabs_.Length) % tabs_.Length;
					}
					if (befp != page_)
					{
						select_ = 0;
						scrollValue_ = 0;
					}
					// tabs_[page_] picks which qlist1_ row of entry ids is listed.
					ScrollControl(qlist1_[tabs_[page_]].Length, 6);

					if (canvas_.CheckKeyPulse(KEYBIT_SELECT))
					{
						int[] ary = qlist1_[tabs_[page_]];
						if (select_ < ary.Length)
						{
							dialog_ = new SubForm(TYPE_ENTRY_RACE);
							dialog_.list1_ = ary;
							dialog_.page_ = select_;
							dialog_.horse_ = horse_;
							return Push(dialog_);
						}
					}
					else if (apdat_.IsPushSoftLabel(2))
					{
						return Pop();
					}
				}
				else if (type_ == TYPE_REINFORCE_ABILITY_END)
				{
					// stop is true when select is pressed this frame, and it cuts each phase
					// short.
					bool stop = canvas_.CheckKeyPulse(KEYBIT_SELECT);
					if (value1_ != -1)
					{
						value1_ = (value1_ + 1) % int.MaxValue;
					}
					// Phase 0 waits 30 frames. Phase 1 waits 10, plays sound 7 and starts the
					// value1_ counter.
					if (processStep_ == 0)
					{
						frame_++;
						if (30 <= frame_ || stop)
						{
							frame_ = 0;
							processStep_ = 1;
						}
					}
					else if (processStep_ == 1)
					{
						frame_++;
						if (10 <= frame_ || stop)
						{
							frame_ = 0;
							processStep_ = 2;
							apdat_.PlaySe(7);
							value1_ = 0;
						}
					}
					else if (processStep_ == 2)
					{
						// Phase 2 runs the seb[51] animation until it wraps to frame 0, then
						// queues jingle_ 5 for the next frame.
						frame_ = (frame_ + 1) % apdat_.resFarm_.seb[51].GetMaxFrame();
						if (frame_ == 0 || stop)
						{
							jingle_ = 5;
							frame_ = 0;
							processStep_ = 3;
						}
					}
					else if (processStep_ == 3)
					{
						// Each ary1_ item holds st[0] step and st[1] wait. Step 0 counts the wait
						// down to 0, then step 1 counts up to 10, then step 2 ends. stop ends them
						// all.
						bool end = true;
						for (int i = 0; i < ary1_.Size(); i++)
						{
							object[] o = (object[])ary1_.ElementAt(i);
							int[] st = (int[])o[2];
							int step = 0;
							int wait = 1;
							if (stop)
							{
								st[step] = 2;
							}
							if (st[step] != 2)
							{
								end = false;
							}
							if (st[step] == 0)
							{
								st[wait]--;
								if (st[wait] <= 0)
								{
									st[wait] = 0;
									st[step] = 1;
								}
							}
							else if (st[step] == 1)
							{
								st[wait]++;
								if (10 <= st[wait])
								{
									st[step] = 2;
								}
							}
						}
						if (end)
						{
							processStep_ = 4;
						}
					}
					else if (processStep_ == 4)
					{
						// Phase 4 raises the ability level on select and closes.
						apdat_.resCom_.seb[4].Frame();
						if (stop)
						{
							abilityData_.level_++;
							return Pop();
						}
					}

					// Returns without SetSoftlabel.
					return true;
				}
				else if (type_ == TYPE_FARM_INFO)
				{
					// Page 0 opens upkeep on select. Page 1 scrolls the reports. Like the next
					// type, this returns before SetSoftlabel.
					int max = 2;
					int befP = page_;
					if (canvas_.CheckKeyRepeat(KEYBIT_LEFT))
					{
						page_ = (page_ - 1 + max) % max;
					}
					else if (canvas_.CheckKeyRepeat(KEYBIT_RIGHT))
					{
						page_ = (page_ + 1 + max) % max;
					}
					if (befP != page_)
					{
						scrollValue_ = 0;
						select_ = 0;
					}
					if (page_ == 0 && canvas_.CheckKeyPulse(KEYBIT_SELECT))
					{
						return Push(new SubForm(TYPE_UPKEEP));
					}
					if (page_ == 1)
					{
						ScrollControl(apdat_.recordReports_.Length, 1);
					}

					if (apdat_.IsPushSoftLabel(2))
					{
						return Pop();
					}
					return true;
				}
				else if (type_ == TYPE_UPKEEP)
				{
					// Seven lines are visible.
					frame_ = (frame_ + 1) % 20;
					if (canvas_.CheckKeyRepeat(KEYBIT_UP))
					{
						// Scrolling stays between 0 and ary1_.Size() - 7.
						scrollValue_ = AppData.Clamp(scrollValue_ - 1, 0, ary1_.Size() - 7);
					}
					else if (canvas_.CheckKeyRepeat(KEYBIT_DOWN))
					{
						scrollValue_ = AppData.Clamp(scrollValue_ + 1, 0, ary1_.Size() - 7);
					}
					else if (apdat_.IsPushSoftLabel(2))
					{
						return Pop();
					}
					return true;
				}
			}
			// Every branch that did not return refreshes soft labels here.
			SetSoftlabel();
			return true;
		}
	}

}
