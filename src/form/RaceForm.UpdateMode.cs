/*
 * Runs one frame of the race screen's phase machine, picking a branch by mode_. Each branch
 * advances modeFrame_ and calls NextMode once its frame count, camera motion, script playback or
 * key press says the phase is over. Camera phases move the cursor toward a target in small steps.
 * Result phases count entries in lists of int arrays down to zero or up to a frame limit, then
 * write the totals into character, horse and save data. Many phases read a key pulse and, while it
 * is set, loop inside one call so a press skips the animation. Every branch returns or is last, so
 * only one phase runs per call.
 */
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
			// errLine_ is set to a rising series of markers as each phase runs.
			errLine_ = 1100;
			if (mode_ == 2)
			{
				// modeFrame_ counts from the start of the phase, not from arrival, so the extra
				// increment below can end the phase on the first frame at the target if enough
				// frames have passed.
				modeFrame_++;
				errLine_ = 1101;
				int dx = camTable_[1][0] - apdat_.save_.ints[4];
				int dy = camTable_[1][1] - apdat_.save_.ints[5];
				if (dx == 0 && dy == 0)
				{
					errLine_ = 1102;
					// Once on target the counter gains two per frame; e.g. arriving when it reads
					// 3 makes it 4, and the next frame takes it to 6, which passes 5.
					if (++modeFrame_ >= 5)
					{
						NextMode();
					}
					errLine_ = 1103;
				}
				else
				{
					errLine_ = 1104;
					int stepX = 0;
					int stepY = 0;
					// Each axis steps toward camTable_[1] by at most 2 per frame, bounded by
					// ClampMin/ClampMax, so a distance of 5 takes three frames (2, 2, 1).
					if (dx < 0)
					{
						stepX = main.AppData.ClampMin(-2, dx);
					}
					else if (dx > 0)
					{
						stepX = main.AppData.ClampMax(2, dx);
					}
					if (dy < 0)
					{
						stepY = main.AppData.ClampMin(-2, dy);
					}
					else if (dy > 0)
					{
						stepY = main.AppData.ClampMax(2, dy);
					}
					SetCursor(apdat_.save_.ints[4] + stepX, apdat_.save_.ints[5] + stepY);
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
				int dx = camTable_[1][0] - apdat_.save_.ints[4];
				int dy = camTable_[1][1] - apdat_.save_.ints[5];
				if (dx != 0 || dy != 0)
				{
					int stepX = 0;
					int stepY = 0;
					if (dx < 0)
					{
						stepX = main.AppData.ClampMin(-2, dx);
					}
					else if (dx > 0)
					{
						stepX = main.AppData.ClampMax(2, dx);
					}
					if (dy < 0)
					{
						stepY = main.AppData.ClampMin(-2, dy);
					}
					else if (dy > 0)
					{
						stepY = main.AppData.ClampMax(2, dy);
					}
					// On diagonal moves a full vertical step of ±2 is halved to ±1 (a step of ±1
					// halves to 0 and is kept); e.g. dx=5, dy=-4 gives steps 2 and -1.
					if (stepX != 0 && stepY != 0 && stepY / 2 != 0)
					{
						stepY /= 2;
					}
					SetCursor(apdat_.save_.ints[4] + stepX, apdat_.save_.ints[5] + stepY);
				}
				errLine_ = 1108;
				int delay = 5;
				int hold = 7;
				int interval = 3;
				// animEnd = 5 + 3*6 = 23. starterFrame_ stays 0 until frame 5, runs 0..5 over
				// frames 5..22, is 6 for 23..29, 7 for 30..44, 8 for 45..47, then 9.
				int animEnd = delay + interval * 6;
				if (modeFrame_ < delay)
				{
					starterFrame_ = 0;
				}
				else if (modeFrame_ < animEnd)
				{
					starterFrame_ = (modeFrame_ - delay) / interval;
				}
				else if (modeFrame_ < animEnd + hold)
				{
					starterFrame_ = 6;
				}
				else if (modeFrame_ < animEnd + hold + 15)
				{
					starterFrame_ = 7;
				}
				else if (modeFrame_ < animEnd + hold + 18)
				{
					starterFrame_ = 8;
				}
				else
				{
					starterFrame_ = 9;
				}
				// modeEnd = 23 + 7 + 18 - 2 = 46, or 52 when save_.ints[10] is 0, which adds two
				// more intervals.
				int modeEnd = animEnd + hold + 18 - 2;
				if (apdat_.save_.ints[10] == 0)
				{
					modeEnd += interval * 2;
				}
				errLine_ = 1109;
				if (modeFrame_ >= modeEnd)
				{
					NextMode();
				}
				errLine_ = 1110;
				// Threshold is 23 + 7 + 18 + 15 = 63 frames.
				if (modeFrame_ >= animEnd + hold + 18 + 15)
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
					// The jingle fires once, on frame 5, indexed by 9 plus the entry's first
					// fanfare value.
					apdat_.PlayJingle(9 + entry_.fanfare_[0]);
				}
				if (modeFrame_ >= 5)
				{
					// The modulo keeps the counter non-negative: at int.MaxValue - 1 the next
					// value wraps to 0 instead of overflowing.
					orchestraFrame_ = (orchestraFrame_ + 1) % int.MaxValue;
				}
				standCamX_ += standCamVX_;
				standCamY_ += standCamVY_;
				// The camera drifts by a fixed velocity in float and is truncated to int for the
				// cursor.
				SetCursor((int)standCamX_, (int)standCamY_);
				errLine_ = 1113;
				// The phase ends on frame 101; the table action switches on at frame 30 and off at
				// frame 90 inside that span.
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
				bool done = true;
				// The offsets ease back to zero: 2 per frame on X and 1 on Y, halved once within a
				// distance of 10.
				float dx = 0f - gateInCamOfsX_;
				float dy = 0f - gateInCamOfsY_;
				if (dx != 0f || dy != 0f)
				{
					errLine_ = 1117;
					float stepX = 0f;
					float stepY = 0f;
					if (dx > 0f)
					{
						stepX = 2f;
					}
					else if (dx < 0f)
					{
						stepX = -2f;
					}
					if (dy > 0f)
					{
						stepY = 1f;
					}
					else if (dy < 0f)
					{
						stepY = -1f;
					}
					// Squared distance avoids a square root; e.g. offsets (-3, 0) give 9 < 100, so
					// X moves by 1 to -2.
					if (dx * dx + dy * dy < 100f)
					{
						stepX /= 2f;
						stepY /= 2f;
					}
					if (stepX > 0f)
					{
						// The clamp against 0 stops the offset from passing zero, so the last step
						// lands exactly on it.
						gateInCamOfsX_ = main.AppData.ClampMax(gateInCamOfsX_ + stepX, 0f);
					}
					else if (stepX < 0f)
					{
						gateInCamOfsX_ = main.AppData.ClampMin(gateInCamOfsX_ + stepX, 0f);
					}
					if (stepY > 0f)
					{
						gateInCamOfsY_ = main.AppData.ClampMax(gateInCamOfsY_ + stepY, 0f);
					}
					else if (stepY < 0f)
					{
						gateInCamOfsY_ = main.AppData.ClampMin(gateInCamOfsY_ + stepY, 0f);
					}
					errLine_ = 1118;
					errLine_ = 1119;
					SetCursor(gateCamBase_[0] + main.Util.Around(gateInCamOfsX_), gateCamBase_[1] + main.Util.Around(gateInCamOfsY_));
					done = false;
				}
				errLine_ = 1120;
				// Each human in group 1 with script left is updated, moved and recorded; the phase
				// ends only when the camera has settled and every script is empty.
				for (int i = 0; i < apdat_.humans_[1].Size(); i++)
				{
					game.Human human = (game.Human)apdat_.humans_[1].ElementAt(i);
					if (human.script_.Size() != 0)
					{
						human.Update(i);
						human.Move(1f);
						human.RecordPosition();
						done = false;
					}
				}
				errLine_ = 1121;
				if (done)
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
					starterFrame_ = 11;
				}
				// On frame 40 the starter is reset, frame skipping is turned on if the measured
				// fps is below 18, and the form leaves this phase and moves to state 2.
				if (modeFrame_ >= 40)
				{
					starterStart_ = 0;
					starterFrame_ = 12;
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
				// These short phases hold for 5 frames and end on the sixth.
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
				// With a key pulse the loop runs frames until 25 + 2*windowSize_ is reached in one
				// call; e.g. windowSize_ 4 ends at 33. Without one, a single frame runs.
				bool skip = canvas_.CheckKeyPulse(1048576);
				do
				{
					modeFrame_++;
					if (modeFrame_ >= 25 + windowSize_ * 2)
					{
						skip = false;
						NextMode();
					}
				}
				while (skip);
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
				bool skip = canvas_.CheckKeyPulse(1048576);
				do
				{
					modeFrame_++;
					// On frame 1 the next horseInfo_ entry is appended, picked by the current list
					// size so entries go in order.
					if (modeFrame_ == 1)
					{
						int[] hi = horseInfo_[prelimRacers_.Size()];
						prelimRacers_.AddElement(hi);
					}
					// The last racer is shown for 10 frames before the phase ends; earlier ones
					// get 20, after which the counter resets to 0 so the next call adds the next
					// entry.
					if (modeFrame_ == 10 && prelimRacers_.Size() == horseInfo_.Length)
					{
						skip = false;
						NextMode();
					}
					if (modeFrame_ == 20 && prelimRacers_.Size() < horseInfo_.Length)
					{
						modeFrame_ = 0;
					}
				}
				while (skip);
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
			if (mode_ == MODE_RESULT_NOTABILITY)
			{
				bool done = true;
				// Each entry holds a character index in [0] and the notability still to grant in
				// [1]; the phase is done when every [1] is zero.
				for (int i = 0; i < notabilityList_.Size(); i++)
				{
					int[] notabilityInfo = (int[])notabilityList_.ElementAt(i);
					if (notabilityInfo[1] > 0)
					{
						done = false;
					}
				}
				bool skip = false;
				if (!done)
				{
					skip = canvas_.CheckKeyPulse(1048576);
				}
				do
				{
					modeFrame_++;
					if (modeFrame_ >= 10)
					{
						for (int i = 0; i < notabilityList_.Size(); i++)
						{
							int[] notabilityInfo = (int[])notabilityList_.ElementAt(i);
							// Grant rate grows with the amount left: 1, 2 above 20, 3 above 30, 5
							// once the character is at its cap; it is capped at the remainder,
							// e.g. 35 left gives 3 and leaves 32.
							int add = 1;
							if (notabilityInfo[1] > 20)
							{
								add = 2;
							}
							if (notabilityInfo[1] > 30)
							{
								add = 3;
							}
							data.Character character = apdat_.characters_[notabilityInfo[0]];
							if (character.notability_ >= character.GetNotabilityMax())
							{
								add = 5;
							}
							add = main.AppData.ClampMax(add, notabilityInfo[1]);
							notabilityInfo[1] -= add;
							int before = character.notability_;
							character.notability_ = main.AppData.ClampMax(character.notability_ + add, character.GetNotabilityMax());
							// Fires only on the frame notability first reaches the cap and when
							// flag 64 is unset; each such event is scheduled 30 frames after the
							// previous one, starting at 60.
							if (character.notability_ != before && character.notability_ >= character.GetNotabilityMax() && !character.Check(64))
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
					done = true;
					for (int i = 0; i < notabilityList_.Size(); i++)
					{
						int[] notabilityInfo = (int[])notabilityList_.ElementAt(i);
						if (notabilityInfo[1] > 0)
						{
							done = false;
						}
					}
					if (done)
					{
						skip = false;
					}
					// After counting ends, a key pulse is still needed to leave the phase.
					if (done && canvas_.CheckKeyPulse(1048576))
					{
						NextMode();
					}
				}
				while (skip);
				return;
			}
			#endregion

			#region MODE_RESULT_GRADE
			if (mode_ == MODE_RESULT_CLASS)
			{
				// classInfo[1] is a per-entry animation counter; all entries must reach 60 before
				// a key press applies the results.
				int endFrame = 60;
				bool done = true;
				for (int i = 0; i < classList_.Size(); i++)
				{
					int[] classInfo = (int[])classList_.ElementAt(i);
					if (classInfo[1] < endFrame)
					{
						done = false;
					}
				}
				bool skip = false;
				if (!done)
				{
					skip = canvas_.CheckKeyPulse(1048576);
				}
				do
				{
					modeFrame_++;
					for (int i = 0; i < classList_.Size(); i++)
					{
						int[] classInfo = (int[])classList_.ElementAt(i);
						classInfo[1]++;
					}
					done = true;
					for (int i = 0; i < classList_.Size(); i++)
					{
						int[] classInfo = (int[])classList_.ElementAt(i);
						if (classInfo[1] < endFrame)
						{
							done = false;
						}
					}
					if (done)
					{
						skip = false;
					}
					if (done && canvas_.CheckKeyPulse(1048576))
					{
						for (int i = 0; i < classList_.Size(); i++)
						{
							int[] classInfo = (int[])classList_.ElementAt(i);
							data.HorseData horseData = (data.HorseData)apdat_.horseData_.ElementAt(classInfo[0]);
							// Every grade passed from max(old grade + 1, 2) up to the new grade
							// bumps its own save counter at 53 + (grade - 2); e.g. old grade 3 and
							// new 5 bump ints[55] and ints[56]. If the new grade is not higher, no
							// counter is bumped, but grade_ is still overwritten.
							int fromGrade = main.AppData.ClampMin(horseData.grade_ + 1, 2);
							for (int j = fromGrade; j <= classInfo[2]; j++)
							{
								int saveIndex = 53 + (j - 2);
								apdat_.save_.ints[saveIndex]++;
							}
							horseData.grade_ = classInfo[2];
						}
						NextMode();
					}
				}
				while (skip);
				return;
			}
			#endregion

			#region MODE_RESULT_FATIGUE
			if (mode_ == MODE_RESULT_FATIGUE)
			{
				bool done = true;
				for (int j = 0; j < fatigueList_.Size(); j++)
				{
					int[] fatigueInfo = (int[])fatigueList_.ElementAt(j);
					if (fatigueInfo[1] > 0)
					{
						done = false;
					}
				}
				bool skip = false;
				if (!done)
				{
					skip = canvas_.CheckKeyPulse(1048576);
				}
				do
				{
					modeFrame_++;
					if (modeFrame_ >= 10)
					{
						for (int j = 0; j < fatigueList_.Size(); j++)
						{
							int[] fatigueInfo = (int[])fatigueList_.ElementAt(j);
							// horseHealthFrame_ and horseHealth_ are indexed by position in
							// fatigueList_; a frame of -1 means no accident animation is running.
							if (horseHealthFrame_[j] != -1)
							{
								horseHealthFrame_[j]++;
							}
							// Rate is 1, 2 above 20, 3 above 40, and 10 once status_[1] is already
							// at its max; the rate is taken off the remainder even when the status
							// cannot rise that far.
							int add = 1;
							if (fatigueInfo[1] > 20)
							{
								add = 2;
							}
							if (fatigueInfo[1] > 40)
							{
								add = 3;
							}
							data.HorseData horseData = (data.HorseData)apdat_.horseData_.ElementAt(fatigueInfo[0]);
							int statusMax = horseData.GetStatusMax(1);
							if (horseData.status_[1] >= statusMax)
							{
								add = 10;
							}
							add = main.AppData.ClampMax(add, fatigueInfo[1]);
							fatigueInfo[1] -= add;
							// The second cap limits the gain to the room left; e.g. 25 left,
							// status 90 of 92: add 2, remainder 23, status 92.
							add = main.AppData.ClampMax(add, statusMax - horseData.status_[1]);
							int before = horseData.status_[1];
							horseData.status_[1] = main.AppData.Clamp(horseData.status_[1] + add, 0, statusMax);
							// An accident roll happens only on the frame status_[1] rises onto its
							// max.
							if (before < horseData.status_[1] && horseData.status_[1] >= statusMax)
							{
								int accident = horseData.GetAccident();
								if (accident != -1)
								{
									horseHealth_[j] = accident;
									horseHealthFrame_[j] = 0;
								}
							}
						}
					}
					done = true;
					for (int j = 0; j < fatigueList_.Size(); j++)
					{
						int[] fatigueInfo = (int[])fatigueList_.ElementAt(j);
						if (fatigueInfo[1] > 0)
						{
							done = false;
						}
					}
					if (done)
					{
						skip = false;
					}
					if (done && canvas_.CheckKeyPulse(1048576))
					{
						for (int j = 0; j < fatigueList_.Size(); j++)
						{
							// Accident results are stored on the horse only when the phase is
							// confirmed with a key press.
							if (horseHealth_[j] != -1)
							{
								int[] fatigueInfo = (int[])fatigueList_.ElementAt(j);
								data.HorseData horseData = (data.HorseData)apdat_.horseData_.ElementAt(fatigueInfo[0]);
								horseData.healthStateReserve_ = horseHealth_[j];
							}
						}
						NextMode();
					}
				}
				while (skip);
				return;
			}
			#endregion

			#region MODE_RESULT_BREEDER
			if (mode_ == MODE_RESULT_PRIZE)
			{
				if (canvas_.CheckKeyPulse(1048576))
				{
					for (int i = 0; i < horseInfo_.Length; i++)
					{
						// Only entries with [0] equal to 1 are paid: [9] goes to money, to the
						// owner character in [2], and to the running total in save_.lngs[2].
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
			if (mode_ == MODE_RESULT_TIME)
			{
				bool skip = false;
				// The skip key is read only while an entry is still being added; after the last
				// one, frames stop looping.
				if (modeFrame_ < 10)
				{
					skip = canvas_.CheckKeyPulse(1048576);
				}
				do
				{
					modeFrame_++;
					if (modeFrame_ == 1)
					{
						int[] hi = horseInfo_[resultRacers_.Size()];
						resultRacers_.AddElement(hi);
					}
					// Like the preliminary list, each result row gets 10 frames; once all are in,
					// frame 11 onward waits for a key pulse.
					if (modeFrame_ == 10 && resultRacers_.Size() < horseInfo_.Length)
					{
						modeFrame_ = 0;
					}
					if (modeFrame_ > 10)
					{
						skip = false;
						if (canvas_.CheckKeyPulse(1048576))
						{
							NextMode();
						}
					}
				}
				while (skip);
			}
			#endregion
		}
	}
}
