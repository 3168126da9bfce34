/*
 * Runs one frame of the farm screen in a fixed order: debug shortcuts, the fade-in countdown, a
 * cleanup of building residents, and a one-time settlement of a finished race when save slot 18 is
 * not -1. After that come the soft-key shortcuts and a loop of _update steps. The settlement reads
 * the entry chosen by save slot 21. When slot 48 is 1 it also fires events, queues a visitor task
 * and adjusts horses, before advancing the entry's circuit. It then clears slots 18, 48 and 21 and
 * string slot 1, so it cannot run again on the next frame. errFunc_ and errLine_ record progress
 * for ToString, and errFunc_ is set back to -1 before every return.
 */
namespace form {
	using data;
	using game;
	using game.farm;
	using java.lang;
	using main;
	using java.util;
	using bririlin.common.cfg;
	using bririlin.unity.form;
	using bririlin.unity.util;
	using main.zext;

	public partial class FarmForm : MyFormBase {
		public override bool Update() {
			base.Update();
			this.errFunc_ = 1;
			this.errLine_ = 0;
			// The debug form is pushed before any other work, so none of the farm update runs on
			// the frame that opens it.
			if (Config.DEBUG && this.canvas_.CheckKeyPulse(1)) {
				this.errFunc_ = -1;
				return this.formMan_.Push(new DebugForm());
			}
			this.errLine_ = 2000;
			// At a target rate of 10 fps or less, each frame covers two steps of game time: the
			// fade advances by 2 and the _update loop runs twice as many steps.
			int speedScale = 1;
			if (this.formMan_.GetTargetFps() <= 10) {
				speedScale = 2;
			}
			// The fade-in returns early until frame_ passes 5. With speedScale 1, frames 1 to 5
			// return and frame 6 switches to STATE_MAIN and carries on in the same call. With
			// speedScale 2 the sequence is 2, 4, then 6 switches.
			if (this.state_ == STATE_FADEIN) {
				this.frame_ += speedScale;
				if (this.frame_ > 5) {
					this.ChangeState(STATE_MAIN);
				} else {
					this.errFunc_ = -1;
					return true;
				}
			}
			// Clears any belongs_ slot whose human now has a different house_, so a building only
			// lists residents whose house_ points back to it. Buildings with a null belongs_ and
			// empty slots are skipped.
			for (int i = 0; i < this.apdat_.stockFarm_.modelTable_[64].Size(); i++) {
				Building building = (Building)this.apdat_.stockFarm_.modelTable_[64].ElementAt(i);
				if (building.belongs_ == null) {
					continue;
				}
				for (int j = 0; j < building.belongs_.Length; j++) {
					Human human = building.belongs_[j];
					if (human != null && human.house_ != building) {
						building.belongs_[j] = null;
					}
				}
			}
			this.errLine_ = 2002;
			this.apdat_.PlayBgm(1);
			this.errLine_ = 2003;
			this.errLine_ = 2004;
			// The popup shows the state being switched to: it is built from the value read before
			// SetEnable flips it, so an enabled sort reports OFF.
			if (Config.DEBUG && !Config.PTW && this.canvas_.CheckKeyPulse(512)) {
				bool zSortEnabled = ZExtension.IsEnable();
				this.apdat_.AddPopupMessage(0, "拡張Zソート:" + ((!zSortEnabled) ? "ON" : "OFF"));
				ZExtension.SetEnable(!zSortEnabled);
			}
			this.errLine_ = 2005;
			// Slot 11 doubles the steps, but only in STATE_MAIN. Debug keys override this with 20
			// steps, or 400 when both keys are held.
			int updateCount = 1;
			if (this.apdat_.save_.ints[11] == 1) {
				updateCount = 2;
			}
			if (this.state_ != STATE_MAIN) {
				updateCount = 1;
			}
			if (Config.DEBUG && this.canvas_.CheckKeyState(16)) {
				updateCount = 20;
				if (this.canvas_.CheckKeyState(32)) {
					updateCount = 400;
				}
			}
			this.errLine_ = 2006;
			// Everything up to the circuit advance needs entryData, which is looked up through
			// save slot 21; that slot must hold a valid index whenever slot 18 is not -1.
			if (this.apdat_.save_.ints[18] != -1) {
				EntryData entryData = this.apdat_.entryData_[this.apdat_.save_.ints[21]];
				this.errLine_ = 2007;
				bool noPrize = true;
				if (this.apdat_.save_.ints[48] == 1) {
					for (int k = 0; k < this.apdat_.candidacyVotes_.Length; k++) {
						HorseData horseData = (HorseData)this.apdat_.horseData_.ElementAt(this.apdat_.candidacyVotes_[k][0]);
						// Each grade owns one bit of slot 49, so its announcement fires only the
						// first time that grade appears. For example, grade 3 gives bit 8: once
						// slot 49 has 8 set, later grade-3 results skip the event.
						int gradeBit = 1 << horseData.grade_;
						if ((this.apdat_.save_.ints[49] & gradeBit) == 0) {
							this.apdat_.save_.ints[49] |= gradeBit;
							if (horseData.grade_ == 2) {
								if (!this.apdat_.CheckAlreadyEvent(225)) {
									this.apdat_.ExecEvent(225, horseData.name_ + "\t" + MyFormBase.LT(EntryData.GRADENAMES[horseData.grade_]));
								} else {
									this.apdat_.ExecEvent(141, horseData.name_ + "\t" + MyFormBase.LT(EntryData.GRADENAMES[horseData.grade_]));
								}
							} else if (horseData.grade_ > 2) {
								this.apdat_.ExecEvent(140, horseData.name_ + "\t" + MyFormBase.LT(EntryData.GRADENAMES[horseData.grade_]));
							}
						}
					}
					// For every entry in state 0 that passes Check(2), a popup is queued if any
					// candidate horse shares the entry's grade; the inner loop stops at the first
					// match.
					for (int l = 0; l < this.apdat_.entryData_.Length; l++) {
						EntryData otherEntry = this.apdat_.entryData_[l];
						if (otherEntry.state_ != 0 || !otherEntry.Check(2)) {
							continue;
						}
						bool hasGrade = false;
						for (int m = 0; m < this.apdat_.candidacyVotes_.Length; m++) {
							HorseData horseData = (HorseData)this.apdat_.horseData_.ElementAt(this.apdat_.candidacyVotes_[m][0]);
							if (horseData.grade_ == otherEntry.grade_) {
								hasGrade = true;
							}
							if (hasGrade) {
								break;
							}
						}
						if (hasGrade) {
							this.apdat_.AddPopupScriptBuffer(new int[2]
							{
								13,
								l
							}, 0, null, -1, 200);
						}
					}
					if (!this.apdat_.CheckAlreadyEvent(166)) {
						// Only the first candidate of grade 6 or higher triggers event 166 and
						// sets bit 256 of slot 6, and CheckAlreadyEvent keeps this from repeating.
						for (int n = 0; n < this.apdat_.candidacyVotes_.Length; n++) {
							HorseData horseData = (HorseData)this.apdat_.horseData_.ElementAt(this.apdat_.candidacyVotes_[n][0]);
							if (horseData.grade_ >= 6) {
								this.apdat_.save_.ints[6] |= 256;
								this.apdat_.ExecEvent(166, horseData.name_);
								break;
							}
						}
					}
					for (int v = 0; v < this.apdat_.candidacyVotes_.Length; v++) {
						HorseData horseData = (HorseData)this.apdat_.horseData_.ElementAt(this.apdat_.candidacyVotes_[v][0]);
						// A pending health state is applied once: the reserve is cleared before
						// ChangeHealthState, and status 1 drops to 95%, for example 200 becomes
						// 190.
						if (horseData.healthStateReserve_ != -1) {
							int reserve = horseData.healthStateReserve_;
							horseData.healthStateReserve_ = -1;
							horseData.ChangeHealthState(reserve);
							horseData.status_[1] = horseData.status_[1] * 95 / 100;
						}
					}
					if (this.apdat_.save_.ints[18] == 0 && !this.apdat_.CheckAlreadyEvent(209)) {
						this.apdat_.ExecEvent(209, ((HorseData)this.apdat_.horseData_.ElementAt(this.apdat_.save_.ints[61])).name_);
					}
					if (this.apdat_.save_.ints[29] > 0) {
						// The visit time is 1800 after the current time. If that falls outside
						// 32400 to 43199 it is replaced by 32400.
						int visitTime = this.apdat_.GetTime() + 1800;
						if (visitTime < 32400 || 43200 <= visitTime) {
							visitTime = 32400;
						}
						int[][] watchCharacters = entryData.GetWatchCharacters();
						java.util.Vector visitors = new java.util.Vector();
						for (int w = 0; w < watchCharacters.Length; w++) {
							int charaId = watchCharacters[w][0];
							Character character = this.apdat_.characters_[charaId];
							if (!character.Check(64)) {
								continue;
							}
							int visitorCount = 0;
							// visitorCount is in hundredths. Below a 10% rate no visitors come. At
							// 50% it is 100 + 40*250/80 = 225, meaning 2 visitors plus a 25%
							// chance of a third. At 90% it is 350, meaning 3 plus a 50% chance.
							int notabilityRate = character.notability_ * 100 / character.GetNotabilityMax();
							if (notabilityRate >= 10) {
								visitorCount = 100 + (notabilityRate - 10) * 250 / 80;
							}
							if (visitorCount > 0) {
								int fraction = visitorCount % 100;
								visitorCount /= 100;
								if (Util.Random(100) < fraction) {
									visitorCount++;
								}
								for (int c = 0; c < visitorCount; c++) {
									// Each visitor is one JInteger holding the character id, so a
									// character with three visitors appears three times in the
									// vector.
									visitors.AddElement(new JInteger(charaId));
								}
							}
						}
						// Each position is passed to Util.ArrayChange with a random index from the
						// whole vector, to mix the arrival order of different characters.
						for (int s = 0; s < visitors.Size(); s++) {
							int swapIndex = Util.Random(visitors.Size());
							Util.ArrayChange(visitors, s, swapIndex);
						}
						if (visitors.Size() > 0) {
							AppData.CustomerTask customerTask = new AppData.CustomerTask();
							customerTask.type_ = 1;
							customerTask.charas_ = visitors;
							customerTask.time_ = visitTime;
							this.apdat_.customerTask_.AddElement(customerTask);
						}
					}
					// Events 142 and 143 are alternatives. Both counters are set to 1 afterwards,
					// so once either fires, neither fires again.
					if (!this.apdat_.CheckAlreadyEvent(142) && !this.apdat_.CheckAlreadyEvent(143)) {
						HorseData horseData = (HorseData)this.apdat_.horseData_.ElementAt(this.apdat_.candidacyVotes_[0][0]);
						if (this.apdat_.save_.ints[18] == 0) {
							this.apdat_.ExecEvent(142, horseData.name_);
						} else {
							this.apdat_.ExecEvent(143, horseData.name_);
						}
						this.apdat_.eventNum_[142] = (this.apdat_.eventNum_[143] = 1);
					}
					if (entryData.tripleCrown_ != -1) {
						TripleCrownData tripleCrownData = this.apdat_.tripleCrownData_[entryData.tripleCrown_];
						// raceOrder is the 1-based position of this entry within its triple-crown
						// series, or 0 if the entry is not among the races.
						int raceOrder = 0;
						for (int r = 0; r < tripleCrownData.races_.Length; r++) {
							if (tripleCrownData.races_[r] == entryData) {
								raceOrder = r + 1;
								break;
							}
						}
						for (int q = 0; q < this.apdat_.candidacyVotes_.Length; q++) {
							HorseData horseData = (HorseData)this.apdat_.horseData_.ElementAt(this.apdat_.candidacyVotes_[q][0]);
							int thisYearConquest = horseData.GetThisYearConquest(tripleCrownData);
							if (raceOrder == 2 && thisYearConquest == 2) {
								this.apdat_.ExecEvent(265, horseData.name_);
								break;
							}
						}
					}
					// A result of 0 resets slot 72. Any other result increments it, and after one
					// increment from 0 the test against 1 already passes, so event 264 fires.
					if (entryData.grade_ >= 6 && !this.apdat_.CheckAlreadyEvent(264)) {
						if (this.apdat_.save_.ints[18] == 0) {
							this.apdat_.save_.ints[72] = 0;
						} else {
							this.apdat_.save_.ints[72]++;
							if (this.apdat_.save_.ints[72] >= 1) {
								this.apdat_.ExecEvent(264);
							}
						}
					}
					// Slot 69 is cleared whether or not event 235 fired, so the horse it names is
					// reported at most on this frame.
					if (this.apdat_.save_.ints[69] != -1) {
						if (this.apdat_.IsTopForm(this) && !this.apdat_.CheckAlreadyEvent(235)) {
							this.apdat_.ExecEvent(235, ((HorseData)this.apdat_.horseData_.ElementAt(this.apdat_.save_.ints[69])).name_);
						}
						this.apdat_.save_.ints[69] = -1;
					}
				}
				this.errLine_ = 2013;
				// Every settlement moves the entry to its next circuit. While races remain, the
				// next race's month (stored 0-based) is announced, with the final race getting its
				// own message.
				entryData.nextCircuit_++;
				int nextCircuit = entryData.nextCircuit_;
				if (nextCircuit < entryData.raceInfo_.Length) {
					RaceTrackData raceTrack = entryData.GetRaceTrack();
					int month = entryData.raceMonth_[nextCircuit] + 1;
					if (nextCircuit == entryData.raceInfo_.Length - 1) {
						this.apdat_.AddPopupMessage(0, MyFormBase.LT("最終戦は <0>月 <1>です", month + "\t" + entryData.GetRaceName()));
					} else {
						this.apdat_.AddPopupMessage(0, MyFormBase.LT("次戦は <0>月 <1>です", month + "\t" + entryData.GetRaceName()));
					}
				} else {
					// highRank_ keeps the smallest result seen, with -1 meaning no result yet. For
					// example, a stored 3 and a new 1 give 1.
					if (entryData.highRank_ == -1 || entryData.highRank_ > this.apdat_.save_.ints[18]) {
						entryData.highRank_ = this.apdat_.save_.ints[18];
					}
					entryData.EntryFinish(this.apdat_.save_.ints[18] == 0);
					if (this.apdat_.save_.ints[18] == 0) {
						entryData.championCount_++;
						HorseData horseData = (HorseData)this.apdat_.horseData_.ElementAt(this.apdat_.save_.ints[61]);
						// Scripts and prizes are given only on the first championship; later wins
						// just raise championCount_.
						if (entryData.championCount_ == 1) {
							if (this.apdat_.CheckTermScript(entryData.champScriptTerm_)) {
								this.apdat_.ExecuteScript(entryData.champScriptTrue_, preserve: true, entryData.name_ + "\t" + horseData.name_);
							} else {
								this.apdat_.ExecuteScript(entryData.champScriptFalse_, preserve: true, entryData.name_ + "\t" + horseData.name_);
							}
							if (entryData.prizePoint_ > 0) {
								this.apdat_.AddPopupScriptBuffer(new int[2]
								{
									12,
									entryData.prizePoint_
								}, 3, MyFormBase.LT("副賞『<co=0000C8><0></co>』<1>枚獲得", "馬メダル\t" + entryData.prizePoint_));
							}
							if (entryData.prizeItems_.Length > 0) {
								for (int p = 0; p < entryData.prizeItems_.Length; p++) {
									ItemData itemData = this.apdat_.itemData_[entryData.prizeItems_[p][0]];
									// Category 5 prizes are gated by a flag in system save bins[6]
									// at 100 + entry id, which is set on award so the item is
									// granted once. Other items are skipped when they have
									// research data and a non-zero state.
									if (itemData.category_ == 5) {
										if (this.apdat_.sysSave_.bins[6][100 + entryData.id_] == 1) {
											continue;
										}
									} else if (itemData.GetResearchData() > 0 && itemData.state_ != 0) {
										continue;
									}
									if (itemData.category_ == 5) {
										this.apdat_.sysSave_.bins[6][100 + entryData.id_] = 1;
									}
									string message = string.Empty;
									if (entryData.prizeItems_[p][1] > 1) {
										message = MyFormBase.LT("副賞『<co=0000C8><0></co>』<1>個獲得", itemData.name_ + "\t" + entryData.prizeItems_[p][1]);
									} else {
										message = MyFormBase.LT("副賞『<co=0000C8><0></co>』獲得", itemData.name_);
									}
									this.apdat_.AddPopupScriptBuffer(new int[3]
									{
										22,
										entryData.prizeItems_[p][0],
										entryData.prizeItems_[p][1]
									}, 3, message);
								}
							}
							if (entryData.prizePoint_ > 0 || entryData.prizeItems_.Length > 0) {
								noPrize = false;
							}
						}
						if (entryData.Check(8)) {
							entryData.ChangeState(2);
						}
					}
				}
				// Clearing these slots ends the settlement, so the block above runs once per
				// finished race.
				this.apdat_.save_.ints[18] = -1;
				this.apdat_.save_.ints[48] = 0;
				this.apdat_.save_.ints[21] = -1;
				if (StringEx.Length(this.apdat_.save_.strs[1]) > 0) {
					// String slot 1 holds tab-separated "horseId,value" records. Each horse in
					// state 2 whose pending health state is not 3 gets a random bonus.
					string[] entries = StringUtil.Split(this.apdat_.save_.strs[1], "\t");
					foreach (string entry in entries) {
						string[] fields = StringUtil.Split(entry, ",");
						HorseData horseData = (HorseData)this.apdat_.horseData_.ElementAt(JInteger.ParseInt(fields[0]));
						if (horseData.state_ != 2 || horseData.healthStateReserve_ == 3) {
							continue;
						}
						int value = JInteger.ParseInt(fields[1]);
						// The status index is 2 to 5 and the gain is 5 to 9. A status already at
						// its maximum gets a third of the gain, but at least 1: 7 becomes 2 and 5
						// becomes 1.
						int statusIndex = 2 + Util.Random(4);
						int gain = 5 + Util.Random(5);
						if (horseData.status_[statusIndex] >= horseData.GetStatusMax(statusIndex)) {
							gain = AppData.ClampMin(gain / 3, 1);
						}
						this.apdat_.AddPopupScriptBuffer(new int[4]
						{
							26,
							horseData.id_,
							statusIndex,
							gain
						}, 0, MyFormBase.LT("<co=0,0,200><0></co>の<co=0,0,200><1></co>が <co=0,0,200>+<2></co> アップ", horseData.name_ + "\t" + HorseData.STATUSNAME[statusIndex] + "\t" + gain));
					}
				}
				this.apdat_.save_.strs[1] = string.Empty;
				FarmForm.TRIPLECROWN_UPDATE = true;
			}
			this.errLine_ = 2017;
			if (this.apdat_.IsPushSoftLabel(4)) {
				this.errFunc_ = -1;
				return this.Push(this.menu_);
			}
			if (this.apdat_.IsPushSoftLabel(3)) {
				this.errFunc_ = -1;
				return this.Push(new SubForm(SubForm.TYPE_SAVE));
			}
			if (this.apdat_.IsPushSoftLabel(2)) {
				this.ChangeState(STATE_MAIN);
			}
			// touchSkip_ applies to this frame only: it is cleared at once and limits the loop to
			// a single step, which receives the skip flag.
			bool skip = this.touchSkip_;
			this.touchSkip_ = false;
			if (skip) {
				updateCount = 1;
			}
			this.errLine_ = 2020;
			// The loop stops as soon as another form is on top. Step 0 always runs, while later
			// steps need Active() to be true.
			for (int step = 0; step < updateCount * speedScale; step++) {
				if (!this.apdat_.IsTopForm(this)) {
					break;
				}
				if (step == 0 || this.Active()) {
					this._update(step, skip);
				}
			}
			this.errFunc_ = -1;
			// Wraps to 0 when the counter would reach int.MaxValue, so it never overflows.
			this.loopCounter_ = (this.loopCounter_ + 1) % int.MaxValue;
			// An autosave request is honoured once, after the frame's update, and then cleared.
			if (this.autoSave_) {
				this.apdat_.SaveGame(auto: true);
				this.autoSave_ = false;
			}
			return true;
		}
	}
}
