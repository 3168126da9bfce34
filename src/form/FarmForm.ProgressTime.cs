/*
 * Advances the farm clock by add seconds and applies every rule tied to time passing. The day
 * counter in save_.ints[3] carries into the week, month and year counters in save_.ints[2], [1]
 * and [0]. The clock, hour, minute and date are read before the advance, so later blocks can fire
 * once when a boundary is crossed by comparing old values with new ones. Some blocks run on a day,
 * month or year rollover, such as horse condition, upkeep, ageing and shop restocking. Others run
 * when a set hour or minute is crossed, such as events, triple crown entry and results, day plans
 * and race transport. Countdowns, gate frames, foal and mating progress and customer arrivals are
 * checked on every call, and several blocks rely on earlier blocks in the same call having already
 * run.
 */
using UnityEngine;
using form;
using main;
using java.lang;
using bririlin.unity.graph;
using java.util;
using game.farm;
using data;
using game;
using c = UnityEngine.Color;
using Graph = bririlin.unity.graph.Graph;

namespace form
{
    public partial class FarmForm : MyFormBase
    {
        /// <summary>
        /// add is the number of seconds to advance. A value larger than one day is handled, because
        /// the rollover loop below repeats once per whole day.
        /// </summary>
        public void ProgressTime(int add, int frameCount)
        {
            // These reads must come before the counter is changed at the next step. Every crossing
            // test below compares them with the values after the advance, so reading them later
            // would make those tests never match.
            int oldTime = apdat_.save_.ints[3];
            int oldClock = apdat_.GetTime();
            int oldDateYear = apdat_.save_.ints[0];
            int oldDateMonth = apdat_.save_.ints[1];
            int oldDateWeek = apdat_.save_.ints[2];

            int oldHour = apdat_.GetHour();
            int oldMinute = apdat_.GetMinute();
            // Whole days are carried into the week counter, and the remainder stays as seconds of
            // the day. For example, 86000 plus 800 gives 86800, which becomes week plus one and
            // 400 seconds. The loop runs again if the remainder still reaches 86400.
            apdat_.save_.ints[3] += add;
            while (apdat_.save_.ints[3] >= 24 * 60 * 60)
            {
                apdat_.save_.ints[2]++;
                apdat_.save_.ints[3] -= 24 * 60 * 60;
                // Once per day, each entry with state_ 1 and a positive appearWeeksWait_ counts
                // its wait down by one, stopping at zero. The two entries whose ids are held in
                // save_.ints[20] and save_.ints[19] are skipped and keep their wait.
                for (int i = 0; i < apdat_.entryData_.Length; i++)
                {
                    EntryData entryData = apdat_.entryData_[i];
                    if (entryData.id_ == apdat_.save_.ints[20] ||
                        entryData.id_ == apdat_.save_.ints[19])
                    {
                        continue;
                    }
                    if (entryData.state_ == 1 &&
                        entryData.appearWeeksWait_ > 0)
                    {
                        entryData.appearWeeksWait_--;
                    }
                }
                // The week counter wraps at 4 into the month counter. Only on that wrap are horse
                // conditions updated and the month checked for a year rollover. Horses that are
                // not in state 2, and foals, are left unchanged.
                if (apdat_.save_.ints[2] >= 4)
                {
                    apdat_.save_.ints[2] = 0;
                    apdat_.save_.ints[1]++;
                    for (int i = 0; i < apdat_.horseData_.Size(); i++)
                    {
                        HorseData horse = (HorseData)apdat_.horseData_.ElementAt(i);
                        if (horse.state_ != 2 ||
                            horse.foal_ == true)
                        {
                            continue;
                        }
                        // The monthly step is +20 while condUp_ is set, halved to +10 when the
                        // horse's stabler is found with no house_, and -20 otherwise. It is then
                        // scaled by Util.Easing2 of condCount_ as a percentage, with integer
                        // division. For example, +10 with an easing of 50 gives +5, and the result
                        // is clamped to 0..100.
                        int to = 0;
                        if (horse.condUp_ == true)
                        {
                            to = 20;
                            Human man = apdat_.SearchHorse(horse);
                            if (man != null && man.house_ == null)
                            {
                                to = to / 2;
                            }
                        }
                        else
                        {
                            to = -20;
                        }
                        to = to * Util.Easing2(25, 100, 7, horse.condCount_, 80) / 100;
                        horse.status_[HorseData.STATUS_CONDITION] = AppData.Clamp(horse.status_[HorseData.STATUS_CONDITION] + to, 0, 100);
                        // condCount_ runs 0..7. On reaching 8 it resets and condUp_ flips, so
                        // condition moves in one direction for eight months and then in the other
                        // direction for eight.
                        horse.condCount_++;
                        if (horse.condCount_ >= 8)
                        {
                            horse.condCount_ = 0;
                            horse.condUp_ = (horse.condUp_ == false);
                        }
                    }
                    // The year advances only inside the month rollover, when the month index
                    // reaches 12 and wraps to 0.
                    if (apdat_.save_.ints[1] >= 12)
                    {
                        apdat_.save_.ints[1] = 0;
                        apdat_.save_.ints[0]++;
                    }
                }
            }

            // Both values are GetTime divided by 3600, taken from the week and seconds before and
            // after the advance. autoSave_ is set only when the new value is lower than the old
            // one, and it is never cleared here.
            int prevWeekSeg = (apdat_.GetTime(oldDateWeek, oldTime) / (60 * 60));
            int currWeekSeg = (apdat_.GetTime() / (60 * 60));
            if (currWeekSeg < prevWeekSeg)
            {
                autoSave_ = true;
            }

            // Countdowns in save_.ints[24]-[27] are loaded on an hour change (40), on crossing 9
            // o'clock (80), on a month change (120) and on months 0, 3, 6 and 9 (160). They are
            // decremented below in the same call, so a countdown loaded with 40 reaches 0 on the
            // 40th call, counting this one.
            if (oldHour != apdat_.GetHour())
            {
                apdat_.save_.ints[24] = 40;
            }

            if (oldHour < 9 && 9 <= apdat_.GetHour())
            {
                apdat_.save_.ints[25] = 80;
            }

            if (oldDateMonth != apdat_.save_.ints[1])
            {
                apdat_.save_.ints[26] = 120;
                if (apdat_.save_.ints[1] % 3 == 0)
                {
                    apdat_.save_.ints[27] = 160;
                }
            }

            // Each countdown that reaches zero resets its matching checkScriptIndex_ slot (2 to 5)
            // once. A countdown already at 0 is left alone, so the reset does not repeat.
            if (apdat_.save_.ints[24] > 0)
            {
                if (--apdat_.save_.ints[24] <= 0)
                {
                    apdat_.checkScriptIndex_[2] = 0;
                }
            }
            if (apdat_.save_.ints[25] > 0)
            {
                if (--apdat_.save_.ints[25] <= 0)
                {
                    apdat_.checkScriptIndex_[3] = 0;
                }
            }
            if (apdat_.save_.ints[26] > 0)
            {
                if (--apdat_.save_.ints[26] <= 0)
                {
                    apdat_.checkScriptIndex_[4] = 0;
                }
            }
            if (apdat_.save_.ints[27] > 0)
            {
                if (--apdat_.save_.ints[27] <= 0)
                {
                    apdat_.checkScriptIndex_[5] = 0;
                }
            }

            // Until event 104 has run, rackMoneyCount_ counts calls while save_.lngs[0] is below
            // 30000, and it resets to 0 as soon as the value is 30000 or more. On the 80th counted
            // call, event 104 runs with 100000 and a popup reports the amount.
            if (apdat_.CheckAlreadyEvent(104) == false)
            {
                if (apdat_.save_.lngs[0] < 30000)
                {
                    rackMoneyCount_++;
                    if (rackMoneyCount_ >= 80)
                    {
                        int money = 100000;
                        apdat_.ExecEvent(104, null, money);
                        apdat_.AddPopupMessage(0, LT("臨時収入 <co=000080><0></co>を入手しました", YEN(money)));
                    }
                }
                else
                {
                    rackMoneyCount_ = 0;
                }
            }

            // While save_.ints[36] holds a blood index, save_.ints[37] gathers elapsed seconds,
            // capped at save_.ints[38]. When the cap is reached, the buy list for that blood is
            // built, event 134 receives its name and size, the list form is pushed, and the index
            // is set back to -1 so this happens once.
            if (apdat_.save_.ints[36] != -1)
            {
                apdat_.save_.ints[37] = AppData.ClampMax(apdat_.save_.ints[37] + add, apdat_.save_.ints[38]);
                if (apdat_.save_.ints[37] >= apdat_.save_.ints[38])
                {
                    BloodData bloodData = apdat_.bloodData_[apdat_.save_.ints[36]];
                    Vector list = apdat_.MakeBuyHorseList(bloodData);

                    apdat_.ExecEvent(134, bloodData.name_ + "\t" + list.Size());
                    SubForm srf = new SubForm(SubForm.TYPE_HORSEBUYLIST);
                    srf.ary1_ = list;
                    Push(srf);
                    apdat_.save_.ints[36] = -1;
                }
            }

            // When CheckNightTime gives different answers for the old and new clock, the offscreen
            // image is rebuilt and seasonFrame_ restarts from 0.
            if (apdat_.CheckNightTime(oldClock) != apdat_.CheckNightTime(apdat_.GetTime()))
            {
                ResetOffscreen();
                seasonFrame_ = 0;
            }
            // On a month change, the first set of record reports is zeroed, save_.ints[15] is
            // counted up and the offer list is refreshed with 4.
            if (oldDateMonth != apdat_.save_.ints[1])
            {
                for (int i = 0; i < apdat_.recordReports_[0].Length; i++)
                {
                    for (int j = 0; j < apdat_.recordReports_[0][i].Length; j++)
                    {
                        apdat_.recordReports_[0][i][j] = 0;
                    }
                }
                apdat_.save_.ints[15]++;
                apdat_.UpdateOfferList(4);

                int facilityUpkeep = apdat_.GetFacilityUpkeep();
                int stablersUpkeep = apdat_.GetStablersUpkeep();
                int upkeepThisMonth = facilityUpkeep + stablersUpkeep;
                // Facility and stabler upkeep are charged separately under categories 2 and 4,
                // with one popup for their sum. Nothing is charged or shown when the sum is 0 or
                // less.
                if (upkeepThisMonth > 0)
                {
                    apdat_.SubMoney(facilityUpkeep, 2);
                    apdat_.SubMoney(stablersUpkeep, 4);
                    apdat_.AddPopupMessage(0, LT("維持費が <0> ひかれました", YEN(upkeepThisMonth)));
                }
            }
            // save_.ints[45] is cleared only when it is 1, the step crosses 20 o'clock and the
            // month index is 3 or later.
            if (apdat_.save_.ints[45] == 1 &&
                oldHour < 20 && 20 <= apdat_.GetHour() &&
                3 <= apdat_.save_.ints[1])
            {
                apdat_.save_.ints[45] = 0;
            }

            // On a year change, the second set of record reports is zeroed and every horse's
            // winningRace_ is cleared. Horses in state 2 or 3 age by one year. Events 227 and 228
            // run the first time a state 2 horse turns 3 or 10.
            if (oldDateYear != apdat_.save_.ints[0])
            {
                for (int i = 0; i < apdat_.recordReports_[1].Length; i++)
                {
                    for (int j = 0; j < apdat_.recordReports_[1][i].Length; j++)
                    {
                        apdat_.recordReports_[1][i][j] = 0;
                    }
                }
                // ageUp1Horse limits health changes from old age to one horse per year. After one
                // horse of age 20 or more is hit, later horses are rolled only if their
                // Graph.Easing chance is exactly 100. oneMore records that any horse aged, which
                // drives the single popup.
                bool ageUp1Horse = false;
                bool oneMore = false;
                for (int i = 0; i < apdat_.horseData_.Size(); i++)
                {
                    HorseData horse = (HorseData)apdat_.horseData_.ElementAt(i);
                    Util.ArrayInit(horse.winningRace_, 0);
                    if (horse.state_ == 2 ||
                        horse.state_ == 3)
                    {
                        horse.age_++;
                        oneMore = true;

                        if (horse.state_ == 2)
                        {
                            if (horse.age_ == 3 &&
                                apdat_.CheckAlreadyEvent(227) == false)
                            {
                                apdat_.ExecEvent(227, horse.name_);
                            }
                            if (horse.age_ == 10 &&
                                apdat_.CheckAlreadyEvent(228) == false)
                            {
                                apdat_.ExecEvent(228, horse.name_);
                            }
                        }
                        
                        if (horse.age_ >= 20)
                        {
                            // The chance grows with the years past 20 and is compared with
                            // Util.Random(100). A hit changes the horse's health state to 3.
                            int rand = Graph.Easing(0, 100, 20, horse.age_ - 20, 0);
                            if (rand == 100 ||
                                ageUp1Horse == false)
                            {
                                if (Util.Random(100) < rand)
                                {
                                    horse.ChangeHealthState(3, false);
                                    ageUp1Horse = true;
                                }
                            }
                        }
                    }
                }
                if (oneMore == true)
                {
                    apdat_.AddPopupScriptBuffer(null, 0, "お馬達の年齢が上がりました");
                }
                // Every triple crown entry ticket and save_.ints[73] are cleared at the year
                // change, before the entry checks later in the year set them again.
                for (int i = 0; i < apdat_.tripleCrownData_.Length; i++)
                {
                    apdat_.tripleCrownData_[i].entryTicket_ = false;
                }
                apdat_.save_.ints[73] = 0;
            }

            // This block runs after the year block, so on the rollover call the ages it checks are
            // already the new ones. Only the first state 2 horse aged 4 or more triggers event
            // 214, once, when month 0 crosses 7 o'clock.
            if (apdat_.CheckAlreadyEvent(214) == false &&
                apdat_.save_.ints[1] == 0 &&
                oldHour < 7 && 7 <= apdat_.GetHour())
            {
                for (int i = 0; i < apdat_.horseData_.Size(); i++)
                {
                    HorseData horseData = (HorseData)apdat_.horseData_.ElementAt(i);
                    if (horseData.state_ == 2 &&
                        horseData.age_ >= 4)
                    {
                        apdat_.ExecEvent(214, horseData.name_ + "\t" + horseData.age_);
                        break;
                    }
                }
            }

            // Like the block above, but it crosses 6 o'clock and needs a state 2 horse aged
            // exactly 3. The horse's name and age are passed tab-separated.
            if (apdat_.CheckAlreadyEvent(215) == false &&
                apdat_.save_.ints[1] == 0 &&
                oldHour < 6 && 6 <= apdat_.GetHour())
            {
                for (int i = 0; i < apdat_.horseData_.Size(); i++)
                {
                    HorseData horseData = (HorseData)apdat_.horseData_.ElementAt(i);
                    if (horseData.state_ == 2 &&
                        horseData.age_ == 3)
                    {
                        apdat_.ExecEvent(215, horseData.name_ + "\t" + horseData.age_);
                        break;
                    }
                }
            }

            // This runs on the year change after ageing, so it reaches state 2 horses that have
            // just turned 3. Each main status cap drops to 70 percent with integer division; for
            // example, a cap of 150 becomes 105.
            if (oldDateYear != apdat_.save_.ints[0])
            {
                for (int i = 0 ; i < apdat_.horseData_.Size(); i++)
                {
                    HorseData pHorse = (HorseData)apdat_.horseData_.ElementAt(i);
                    if (pHorse.state_ == 2 &&
                        pHorse.age_ == 3)
                    {
                        for (int j = 0; j < HorseData.MAIN_STATUS.Length; j++)
                        {
                            int st = HorseData.MAIN_STATUS[j];
                            pHorse.statusMax_[st] = (pHorse.statusMax_[st] * 70 / 100);
                        }
                        apdat_.AddPopupScriptBuffer(null, 0, LT("<co=60,100,200><0></co>が三歳馬になりました", pHorse.name_));
                    }
                }
            }

            // TRIPLECROWN_UPDATE is raised on every hour change and is never lowered here.
            if (oldHour != apdat_.GetHour())
            {
                TRIPLECROWN_UPDATE = true;
            }

            //一冠予登録・エントリー処理
            if (oldHour < 14 && 14 <= apdat_.GetHour() &&
                apdat_.save_.ints[1] == 1 &&
                apdat_.CheckAlreadyEvent(243) == false)
            {
                // In month 1, on crossing 14 o'clock, and only while save_.ints[59] is positive,
                // every triple crown runs Find, event 243 runs and the triple crown form is
                // pushed.
                if (apdat_.save_.ints[59] > 0)
                {
                    for (int i = 0; i < apdat_.tripleCrownData_.Length; i++)
                    {
                        apdat_.tripleCrownData_[i].Find();
                    }

                    apdat_.ExecEvent(243);
                    SubForm sfORehabilitation = new SubForm(SubForm.TYPE_TRIPLE_CROWN);
                    Push(sfORehabilitation);
                }
            }
            // In month 2, on crossing 10 o'clock, each series counts the state 2 horses that
            // qualify for its first race. qualifyAry marks a horse that qualifies for any series,
            // so a horse is counted once in cnt even if it qualifies for several.
            if (oldHour < 10 && 10 <= apdat_.GetHour() &&
                apdat_.save_.ints[1] == 2 &&
                apdat_.tripleCrownData_[0].state_ == 1)
            {
                int[] recordAry = new int[apdat_.tripleCrownData_.Length];
                bool[] qualifyAry = new bool[apdat_.horseData_.Size()];

                for (int i = 0; i < apdat_.tripleCrownData_.Length; i++)
                {
                    TripleCrownData tcData = apdat_.tripleCrownData_[i];
                    for (int j = 0; j < apdat_.horseData_.Size(); j++)
                    {
                        HorseData hd = (HorseData)apdat_.horseData_.ElementAt(j);
                        if (hd.state_ != 2)
                        {
                            continue;
                        }
                        if (tcData.races_[0].CheckQualification(hd) == true)
                        {
                            recordAry[i]++;
                            qualifyAry[j] = true;
                        }
                    }
                }

                // Only the first two series are checked here, so tripleCrownData_ needs at least
                // two items. tmp is 0, 1 or 2 depending on how many of them have a qualifier.
                int tmp = 0;
                if (recordAry[0] > 0)
                {
                    tmp++;
                }
                if (recordAry[1] > 0)
                {
                    tmp++;
                }

                if (tmp == 0)
                {
                    //不成立
                    apdat_.ExecEvent(245);
                }
                else 
                {
                    int cnt = 0;
                    for (int i = 0; i < qualifyAry.Length; i++)
                    {
                        if (qualifyAry[i] == true)
                        {
                            cnt++;
                        }
                    }
                    // Event 246 receives the number of distinct qualifying horses. Every series
                    // with a qualifier then gets an entry ticket, and its name is added to a
                    // tab-separated list.
                    apdat_.ExecEvent(246, JString.ValueOf(cnt));

                    string tmp2 = string.Empty;
                    for (int i = 0; i < recordAry.Length; i++)
                    {
                        if (recordAry[i] > 0)
                        {
                            TripleCrownData tcData = apdat_.tripleCrownData_[i];
                            tcData.entryTicket_ = true;

                            if (tmp2.Length > 0)
                            {
                                tmp2 += "\t";
                            }
                            tmp2 += tcData.name_;
                        }
                    }
                    // The event id depends on how many of the first two series have a qualifier:
                    // 257 for one and 258 for two.
                    apdat_.ExecEvent(257 + tmp -1, tmp2);
                }
            }

            // On crossing 18 o'clock, while save_.ints[19] is -1, event 261 runs if any ticketed
            // series has its first race in the next month, that is, its first race month minus 1
            // equals the current month index.
            if (oldHour < 18 && 18 <= apdat_.GetHour() &&
                apdat_.save_.ints[19] == -1)
            {
                bool entry = false;
                for (int i = 0; i < apdat_.tripleCrownData_.Length; i++)
                {
                    TripleCrownData tcData = apdat_.tripleCrownData_[i];
                    if (tcData.entryTicket_ == false)
                    {
                        continue;
                    }
                    if (tcData.races_[0].GetFirstRaceMonth() - 1 == apdat_.save_.ints[1])
                    {
                        entry = true;
                        break;
                    }
                }
                if (entry == true)
                {
                    apdat_.ExecEvent(261);
                }
            }

            // In hour 8, on crossing minute 15 of month index 10, the results for the first
            // ticketed series are settled, but only if save_.ints[73] is positive.
            if (apdat_.GetHour() == 8 &&
                oldMinute < 15 && 15 <= apdat_.GetMinute() &&
                apdat_.save_.ints[1] + 1 == 11)
            {
                TripleCrownData tcData = null;
                for (int i = 0; i < apdat_.tripleCrownData_.Length; i++)
                {
                    if (apdat_.tripleCrownData_[i].entryTicket_ == true)
                    {
                        tcData = apdat_.tripleCrownData_[i];
                        break;
                    }
                }
                if (tcData != null &&
                    apdat_.save_.ints[73] > 0)
                {
                    // The horse with the highest count this year wins. The test is strictly
                    // greater, so a tie keeps the earlier horse, and a best count of 0 leaves
                    // victowHorse null, which the record 0 branch does not touch.
                    int record = 0;
                    HorseData victowHorse = null;
                    for (int i = 0; i < apdat_.horseData_.Size(); i++)
                    {
                        HorseData hd = (HorseData)apdat_.horseData_.ElementAt(i);
                        int record2 = hd.GetThisYearConquest(tcData);
                        if (record < record2)
                        {
                            record = record2;
                            victowHorse = hd;
                        }
                    }

                    apdat_.ExecEvent(266, tcData.name_);
                    if (record == 0)
                    {
                        apdat_.ExecEvent(248, tcData.name_);
                    }
                    else if (record < 3)
                    {
                        string tmp = string.Empty;
                        if (record == 1)
                        {
                            tmp = LT("一冠");
                        }
                        else if (record == 2)
                        {
                            tmp = LT("二冠");
                        }

                        apdat_.ExecEvent(249, victowHorse.name_ + "\t" + tmp);
                    }
                    else if (record == 3)
                    {
                        // With three wins the horse gets the crown flag and the prize money. Its
                        // price rises by a third of the prize, rounded down to hundreds; for
                        // example, 1000000 gives 333333, which becomes 333300.
                        victowHorse.tripleCrowns_[tcData.id_] = true;
                        victowHorse.acquirePrize_ += tcData.prizeMoney_;
                        victowHorse.price_ += tcData.prizeMoney_ / 3 / 100 * 100;
                        apdat_.ExecEvent(250, victowHorse.name_ + "\t" + tcData.name_);
                        apdat_.ExecEvent(267, YEN(tcData.prizeMoney_) + "\t" + tcData.prizePoint_,
                                         tcData.prizeMoney_, tcData.prizePoint_);

                        // Each prize item row holds an item index and a count. A count above 1
                        // selects the message that shows the number, and the item, the count and
                        // the message go into the popup script buffer together.
                        for (int j = 0; j < tcData.prizeItems_.Length; j++)
                        {
                            ItemData item = apdat_.itemData_[tcData.prizeItems_[j][0]];

                            string tmp = string.Empty;
                            if (tcData.prizeItems_[j][1] > 1)
                            {
                                tmp = LT("副賞『<co=0000C8><0></co>』<1>個獲得", item.name_ + "\t" + tcData.prizeItems_[j][1]);
                            }
                            else
                            {
                                tmp = LT("副賞『<co=0000C8><0></co>』獲得", item.name_ + "\t" + tcData.prizeItems_[j][1]);
                            }

                            apdat_.AddPopupScriptBuffer(new int[] { 22, tcData.prizeItems_[j][0], tcData.prizeItems_[j][1] }, 3, tmp);
                        }
                        apdat_.ExecuteScript(tcData.winnerScript_, true, tcData.name_ + "\t" + victowHorse.name_);
                        tcData.winnerCount_++;
                        apdat_.ExecEvent(268, victowHorse.name_);

                        // Events 262 and 263 run only the first time series 0 or series 1 is won.
                        if (tcData.id_ == 0 &&
                            apdat_.CheckAlreadyEvent(262) == false)
                        {
                            apdat_.ExecEvent(262, victowHorse.name_);
                        }
                        if (tcData.id_ == 1 &&
                            apdat_.CheckAlreadyEvent(263) == false)
                        {
                            apdat_.ExecEvent(263, victowHorse.name_);
                        }
                    }
                }
                // Tickets and save_.ints[73] are cleared after the hour 8 settlement even when no
                // series was ticketed or save_.ints[73] was 0.
                for (int i = 0; i < apdat_.tripleCrownData_.Length; i++)
                {
                    apdat_.tripleCrownData_[i].entryTicket_ = false;
                }
                apdat_.save_.ints[73] = 0;
            }

            // save_.ints[68] is read as an index into horseData_, while it is written from
            // horseData.id_ in the foal block below, so the two must match. It is reset to -1 only
            // inside this block, so once event 222 has run the value stays set.
            if (oldHour < 12 && 12 <= apdat_.GetHour() &&
                apdat_.CheckAlreadyEvent(222) == false &&
                apdat_.save_.ints[68] != -1)
            {
                HorseData horseDataMated = (HorseData)apdat_.horseData_.ElementAt(apdat_.save_.ints[68]);
                if (horseDataMated.state_ == 2)
                {
                    apdat_.ExecEvent(222, horseDataMated.name_);
                }
                apdat_.save_.ints[68] = -1;
            }

            // On crossing 13 o'clock, the first state 2 horse with health state 1 or 2 triggers
            // event 169. It passes the horse's name and its localised health name, trimmed.
            if (oldHour < 13 && 13 <= apdat_.GetHour() &&
                apdat_.CheckAlreadyEvent(169) == false)
            {
                for (int i = 0; i < apdat_.horseData_.Size(); i++)
                {
                    HorseData hd = (HorseData)apdat_.horseData_.ElementAt(i);
                    if (hd.state_ == 2)
                    {
                        if (hd.healthState_ == 1 ||
                            hd.healthState_ == 2)
                        {
                            apdat_.ExecEvent(169, hd.name_ + "\t" + LT(HorseData.HEALTHNAMES[hd.healthState_] + " ").Trim());
                            break;
                        }
                    }
                }
            }

            // This tests the hour before the advance, not a crossing, so event 137 can fire on any
            // call from 9 to 15 o'clock once the date, active horse and event checks pass. It also
            // sets bit 2048 in save_.ints[6].
            if (apdat_.CheckAlreadyEvent(137) == false &&
                apdat_.CheckDate(1, 4) >= 1 &&
                9 <= oldHour && oldHour < 16 &&
                apdat_.GetActiveHorse() > 0)
            {
                apdat_.ExecEvent(137);
                apdat_.save_.ints[6] |= 2048;
            }

            //門の開閉
            int oldMinute3 = (apdat_.GetTime() / 60) % 60;
            // The right-hand value is the minute after the advance. Both tests use only the
            // minute, so a step that wraps past the hour, say from 50 to 20, matches neither test.
            if ((oldMinute < 15 && 15 <= oldMinute3) || 
                (oldMinute < 45 && 45 <= oldMinute3))
            {
                // A gate building in frame 0 outside the gate open time moves to frame 1 only when
                // no customers are inside and no human stands on any map chip of that building.
                for (int i = 0; i < apdat_.stockFarm_.modelTable_[70].Size(); i++)
                {
                    Building building = (Building)apdat_.stockFarm_.modelTable_[70].ElementAt(i);

                    if (building.frame_ == 0)
                    {
                        if (apdat_.CheckGateOpenTime() == false)
                        {
                            bool ok = apdat_.GetInsideCustomers() == 0;
                            if (ok == false)
                            {
                                continue;
                            }

                            for (int j = 0; j < apdat_.allHumans_.Size(); j++)
                            {
                                Human human = (Human)apdat_.allHumans_.ElementAt(j);
                                FarmMapChip fmc = human.GetMapChip();
                                if (fmc == null)
                                {   
                                    continue;
                                }
                                if (fmc.GetBuilding() == building)
                                {
                                    ok = false;
                                    break;
                                }
                            }
                            if (ok == true)
                            {
                                building.SetFrame(1);
                            }
                        }
                    }
                    else if (building.frame_ == 1 ||
                             building.frame_ == 2)
                    {
                        // A gate in frame 1 or 2 goes back to frame 0 when CheckGateOpenTime is
                        // true.
                        if (apdat_.CheckGateOpenTime() == true)
                        {
                            building.SetFrame(0);
                        }
                    }
                }
            }
            //門のフレーム進行
            for (int i = 0; i < apdat_.stockFarm_.modelTable_[70].Size(); i++)
            {
                // On every call, each gate not in frame 0 checks whether a human in either group
                // stands on its building in the building's own map row. Frame 1 moves to 2 while
                // someone is there, and frame 2 moves back to 1 once nobody is.
                Building building = (Building)apdat_.stockFarm_.modelTable_[70].ElementAt(i);

                if (building.frame_ == 0)
                {
                    continue;
                }
                bool ok = false;
                if (ok == false)
                {
                    for (int j = 0; j < apdat_.humans_[1].Size(); j++)
                    {
                        Human human = (Human)apdat_.humans_[1].ElementAt(j);
                        FarmMapChip fmc = human.GetMapChip();
                        if (fmc == null)
                        {   
                            continue;
                        }
                        if (fmc.GetBuilding() == building &&
                            fmc.yi_ == building.mapchip_.yi_)
                        {
                            ok = true;
                            break;
                        }
                    }
                }
                if (ok == false)
                {
                    for (int j = 0; j < apdat_.humans_[0].Size(); j++)
                    {
                        Human human = (Human)apdat_.humans_[0].ElementAt(j);
                        FarmMapChip fmc = human.GetMapChip();
                        if (fmc == null)
                        {   
                            continue;
                        }
                        if (fmc.GetBuilding() == building &&
                            fmc.yi_ == building.mapchip_.yi_)
                        {
                            ok = true;
                            break;
                        }
                    }
                }

                if (building.frame_ == 1 && 
                    ok != false)
                {
                    building.SetFrame(2);
                }
                else if (building.frame_ == 2 && 
                         ok == false)
                {
                    building.SetFrame(1);
                }
            }

            //1時間ごとに実行
            if (oldHour != apdat_.GetHour())
            {
                // These steps run once per hour change, whatever the size of the step, and only
                // for horses in state 2.
                for (int i = 0; i < apdat_.horseData_.Size(); i++)
                {
                    HorseData horseData = (HorseData)apdat_.horseData_.ElementAt(i);
                    if (horseData.state_ != 2)
                    {
                        continue;
                    }

                    //スタブラーが同じ厩舎にいる場合は、疲労が回復しない。
                    bool residence = false;
                    Human staffHorseman = apdat_.SearchHorse(horseData);
                    if (staffHorseman != null && staffHorseman.house_ == null)
                    {
                        residence = true;
                    }
                    // Fatigue is status 1. Each hour a twenty-fourth of GetFatigueHeal is added to
                    // a float buffer, and only its whole part is removed from fatigue, so
                    // fractions carry over. For example, a heal of 30 gives 1.25 per hour: fatigue
                    // drops by 1 each hour and the fifth unit comes from the carried quarters.
                    // Fatigue never goes below 0.
                    if (horseData.status_[1] > 0 && residence == false)
                    {
                        horseData.healFatigueBuffer_ += horseData.GetFatigueHeal() / 24f;
                        int fatigue = (int)horseData.healFatigueBuffer_;
                        if (fatigue > 0)
                        {
                            horseData.status_[1] = AppData.ClampMin(horseData.status_[1] - fatigue, 0);
                        }
                        horseData.healFatigueBuffer_ -= fatigue;
                    }

                    // While the stabler is resident, the same buffer moves down by
                    // GetStrongFatigue(5)/24. Its negative whole part is added to fatigue, and the
                    // cast rounds toward zero, so -1.7 adds 1 and leaves -0.7 to carry. The buffer
                    // is shared with healing, so leftovers carry between the two cases.
                    if (residence == true)
                    {
                        horseData.healFatigueBuffer_ -= horseData.GetStrongFatigue(5) / 24f;
                        int fatigue = (int)horseData.healFatigueBuffer_;
                        if (fatigue < 0)
                        {
                            horseData.AddStatus(1, - fatigue);
                        }
                        horseData.healFatigueBuffer_ -= fatigue;
                    }

                    // Any non-zero health state lowers status 12 through its own buffer, using the
                    // same whole-part scheme as fatigue.
                    if (horseData.healthState_ != 0)
                    {
                        horseData.healBadStatusBuffer_ += (horseData.GetBadStatusHeal() / 24f);
                        int heal = (int)horseData.healBadStatusBuffer_;
                        if (heal > 0)
                        {
                            horseData.AddStatus(12, - heal);
                        }
                        horseData.healBadStatusBuffer_ -= heal;
                    }

                    // Event 188 runs once, the first time a horse's fatigue reaches 70 percent of
                    // its status 1 maximum, using integer division.
                    if (apdat_.CheckAlreadyEvent(188) == false &&
                        horseData.status_[1] >= horseData.GetStatusMax(1) * 70 / 100)
                    {
                        apdat_.ExecEvent(188, horseData.name_);
                    }
                }
            }

            // save_.ints[51] counts hour 4 crossings of minute 30 while a stabler is employed.
            // From the second one on, the first state 2 character whose Human has a house_ is
            // stored in save_.ints[8] and triggers event 150.
            if (apdat_.CheckAlreadyEvent(150) == false && 
                apdat_.GetHour() == 4 && oldMinute < 30 && 30 <= apdat_.GetMinute() &&
                apdat_.GetEmployStabler() > 0)
            {
                apdat_.save_.ints[51]++;
                if (apdat_.save_.ints[51] >= 2)
                {
                    for (int i = 0; i < apdat_.characters_.Length; i++)
                    {
                        Character character = apdat_.characters_[i];
                        if (character.state_ == 2)
                        {
                            Human man = apdat_.SearchHuman(character.id_);
                            if (man != null && man.house_ != null)
                            {
                                apdat_.save_.ints[8] = character.id_;
                                apdat_.ExecEvent(150);
                                break;
                            }
                        }
                    }
                }
            }

            // save_.ints[33] counts down once per call. While it is positive, no further foal
            // growth form is opened.
            if (apdat_.save_.ints[33] > 0)
            {
                apdat_.save_.ints[33]--;
            }
            for (int i = 0; i < apdat_.horseData_.Size(); i++)
            {
                HorseData horseData = (HorseData)apdat_.horseData_.ElementAt(i);
                if (horseData.foal_ == false ||
                    horseData.state_ != 2)
                {
                    continue;
                }
                // Foal time is capped at its maximum, so a foal held back by the countdown waits
                // at full time. When one starts, save_.ints[33] is set to 60, so the other foals
                // in the same loop wait for it as well.
                horseData.foalTime_ = AppData.ClampMax(horseData.foalTime_ + add, horseData.foalTimeMax_);
                if (horseData.foalTime_ >= horseData.foalTimeMax_ && apdat_.save_.ints[33] <= 0)
                {
                    apdat_.ExecEvent(223, horseData.name_, null);
                    SubForm sf = new SubForm(SubForm.TYPE_FOAL_GROWTH);
                    sf.horse_ = horseData;
                    Push(sf);
                    apdat_.save_.ints[68] = horseData.id_;
                    apdat_.save_.ints[33] = 60;
                }
            }

            // save_.ints[31] is the matching per-call countdown for birth forms. The start test
            // below needs it to be exactly 0.
            if (apdat_.save_.ints[31] > 0)
            {
                apdat_.save_.ints[31]--;
            }
            for (int i = 0; i < apdat_.mateTask_.Size(); i++)
            {
                // Each mate task holds a horse index, a blood index, elapsed seconds, the target
                // seconds and a stage. Elapsed time is capped at the target, and a task that has
                // not reached the target does nothing else.
                int[] mateTask = (int[]) apdat_.mateTask_.ElementAt(i);
                mateTask[2] = AppData.ClampMax(mateTask[2] + add, mateTask[3]);
                if (mateTask[2] < mateTask[3])
                {
                    continue;
                }
                // Stage 0 waits for the birth cooldown. A stage of 1 or more counts once per call,
                // and when it reaches 40 (39 calls after the form opened) the foal is created from
                // the mother and the blood data and added to horseData_.
                if (mateTask[4] != 0)
                {
                    if (++mateTask[4] < 40)
                    {
                        continue;
                    }

                    HorseData pHorse = (HorseData)apdat_.horseData_.ElementAt(mateTask[0]);
                    pHorse.mating_ = false;
                    HorseData horseDataFoal = HorseData.CreateFoal(pHorse, apdat_.bloodData_[mateTask[1]]);
                    apdat_.horseData_.AddElement(horseDataFoal);
                    HorseData pHorseFather = horseDataFoal.GetParent();
                    // The popup depends on whether the foal's parent is a state 2 horse on the
                    // farm. save_.ints[32] counts the foals that arrive.
                    if (pHorseFather != null && pHorseFather.state_ == 2)
                    {
                        apdat_.AddPopupMessage(0, LT("<co=60,100,200><0></co>が仔馬と戻りました", pHorse.name_));
                    }
                    else
                    {
                        apdat_.AddPopupMessage(0, LT("仔馬 <co=60,100,200><0></co>がやって来ました", horseDataFoal.name_));
                    }
                    apdat_.save_.ints[32]++;
                    // Removing the task shifts the later tasks down, so the index steps back to
                    // avoid skipping the next one.
                    apdat_.mateTask_.RemoveElementAt(i);
                    i--;
                }
                else 
                {
                    // Only one birth form can start per 60 calls. The task moves to stage 1 and
                    // the form gets the mother and the blood data.
                    if (apdat_.save_.ints[31] == 0)
                    {
                        apdat_.save_.ints[31] = 60;
                        mateTask[4] = 1;
                        SubForm sf = new SubForm(SubForm.TYPE_BIRTH_FOAL);
                        sf.horse_ = (HorseData)apdat_.horseData_.ElementAt(mateTask[0]);
                        sf.blood_ = apdat_.bloodData_[mateTask[1]];
                        Push(sf);
                    }
                }
            }

            //4週ごとに実行
            if (oldDateMonth != apdat_.save_.ints[1] &&
                Check(apdat_.save_.ints[6], 128))
            {
                // These runs happen on each month change while bit 128 of save_.ints[6] is set.
                // arrival asks for the general stock popup, and arrival2 holds it back once an
                // item has shown its own message.
                bool arrival = false;
                bool arrival2 = false;
                Vector vee1 = new Vector(); //4週ごとの入荷
                Vector vee2 = new Vector(); //通販
                errLine_ = 10013;
                // Stockable items age by one month. An item with a set withdraw month that is
                // reached while it has stock, and without flag 128, loses its stock. All other
                // stockable items are split into mail-order items (flag 256, vee2) and shop items
                // (vee1).
                for (int i = 0; i < apdat_.itemData_.Length; i++)
                {
                    ItemData item = apdat_.itemData_[i];
                    if (item.Check(32) == false ||
                        item.state_ == 0 || 
                        item.purchaseData_[2] == 0)
                    {
                        continue;
                    }

                    item.arrivalMonth_++;

                    if (item.arrivalData_[2] > 0 &&
                        item.arrivalMonth_ == item.arrivalData_[2] &&
                        item.saleNum_ > 0 &&
                        item.Check(128) == false)
                    {
                        item.saleNum_ = 0;
                    }
                    else
                    {
                        if (item.Check(256) == true)
                        {
                            vee2.AddElement(new JInteger(i));
                        }
                        else
                        {
                            vee1.AddElement(new JInteger(i));
                        }
                    }
                }

                errLine_ = 10014;
                for (int i = 0; i < vee1.Size(); i++)
                {
                    // Any exception for one shop item is caught, so that item is left as it is and
                    // the loop goes on to the next one.
                    try
                    {
                        ItemData item = apdat_.itemData_[((JInteger)vee1.ElementAt(i)).IntValue()];
                        int savesales = item.arrivalData_[0] + apdat_.save_.ints[62];

                        bool ok = true;
                        // A shop item is skipped when its buy and sale count reaches
                        // arrivalData_[4], or its stock reaches arrivalData_[6]; each limit
                        // applies only if it is positive.
                        if (item.arrivalData_[4] > 0)
                        {
                            int sumsales = item.buyNum_ + item.saleNum_;
                            if (sumsales >= item.arrivalData_[4])
                            {
                                ok = false;
                            }
                        }
                        if (item.arrivalData_[6] > 0 &&
                            item.stock_ >= item.arrivalData_[6])
                        {
                            ok = false;
                        }
                        if (ok == false)
                        {
                            continue;
                        }

                        // An item with no stock that has waited more than arrivalData_[1] months
                        // is restocked. Flag 128 gives exactly arrivalData_[0]. Otherwise rarity
                        // 0, 1 or 2 gives a 100, 30 or 10 percent chance, and any other rarity
                        // never passes.
                        int random = item.arrivalData_[1];
                        if (item.arrivalMonth_ > random && item.saleNum_ == 0)
                        {
                            if (item.Check(128) == true)
                            {
                                item.saleNum_ = item.arrivalData_[0];
                                if (item.saleNum_ > 0)
                                {
                                    arrival = true;
                                }
                            }
                            else
                            {
                                int rarity = item.arrivalData_[3];
                                int digitfai = 0;
                                if (rarity == 0)
                                {
                                    digitfai = 100;
                                }
                                else if (rarity == 1)
                                {
                                    digitfai = 30;
                                }
                                else if (rarity == 2)
                                {
                                    digitfai = 10;
                                }
                                if (Util.Random(100) < digitfai)
                                {
                                    // The quantity is 1 plus Util.Random of arrivalData_[0] plus
                                    // save_.ints[62]. When save_.ints[62] is 2, the base is 2 and
                                    // the range is one less; for example, arrivalData_[0] 3 gives
                                    // 2 plus Util.Random(4).
                                    int minialex = 1;
                                    
                                    if (apdat_.save_.ints[62] == 2)
                                    {
                                        minialex++;
                                        savesales -= 1;
                                    }

                                    int asasa = minialex + Util.Random(savesales);
                                    item.saleNum_ = asasa;
                                    if (item.saleNum_ > 0)
                                    {
                                        arrival = true;
                                    }
                                }
                            }

                            // A stocked item restarts its month count. An item with flag 4 shows
                            // its own popup and clears arrival, which a later item can set again.
                            if (item.saleNum_ > 0)
                            {
                                item.arrivalMonth_ = 0;
                                if (item.Check(4) == true)
                                {
                                    apdat_.AddPopupScriptBuffer(null, 1, LT("<co=000080><0></co>を入荷", item.name_));
                                    arrival = false;
                                    arrival2 = true;
                                }
                            }
                        }
                    }
                    catch (System.Exception)
                    {
                    }
                }
                // A stockable, unflagged shop item with no stock and a positive arrivalData_[5]
                // becomes a candidate after that many months without stock. Buying 30 or more
                // lowers the threshold by one, and 60 or more lowers it by another; for example, 6
                // months with 45 bought becomes 5. One random candidate gets 1 plus
                // Util.Random(arrivalData_[0]).
                Vector vec2 = new Vector();
                for (int i = 0; i < apdat_.itemData_.Length; i++)
                {
                    ItemData item = apdat_.itemData_[i];
                    if (item.saleNum_ > 0 || 
                        item.arrivalData_[5] <= 0)
                    {
                        continue;
                    }
                    int adjustals = item.arrivalData_[5];
                    if (item.buyNum_ >= 30)
                    {
                        adjustals--;
                    }
                    if (item.buyNum_ >= 60)
                    {
                        adjustals--;
                    }
                    if (item.state_ == 1 && 
                        item.Check(32) == true &&
                        item.Check(128) == false &&
                        item.notArrivalMonth_ >= adjustals)
                    {
                        vec2.AddElement(item);
                    }
                }
                if (vec2.Size() > 0)
                {
                    ItemData item = (ItemData) vec2.ElementAt(Util.Random(vec2.Size()));
                    int asasa = item.arrivalData_[0];
                    int minialex = 1;
                    int asasa2 = minialex + Util.Random(asasa);
                    item.saleNum_ = asasa2;
                    if (item.saleNum_ > 0)
                    {
                        arrival = true;
                    }
                }

                errLine_ = 10015;
                // Shop items in category 2, without flag 128 and still without stock, that have
                // waited at least arrivalData_[1] plus one months are gathered for a fixed
                // restock.
                Vector vee3 = new Vector();
                for (int i = 0; i < vee1.Size(); i++)
                {
                    ItemData item = apdat_.itemData_[((JInteger)vee1.ElementAt(i)).IntValue()];
                    if (item.saleNum_ > 0 || 
                        item.category_ != 2)
                    {
                        continue;
                    }
                    if (item.Check(128) == true)
                    {
                        continue;
                    }
                    if (item.arrivalMonth_ >= item.arrivalData_[1] + 1)
                    {
                        vee3.AddElement(vee1.ElementAt(i));
                    }
                }
                errLine_ = 10016;

                if (vee3.Size() > 0)
                {
                    // The list is shuffled and then bubble sorted by months waited, longest first.
                    // Swaps happen only on strictly less, so ties keep their shuffled order, and
                    // the first two items each get a stock of 2.
                    int[] range = Util.IntegerVectorToIntAry(vee3);
                    for (int i = 0; i < range.Length; i++)
                    {
                        int rand = Util.Random(range.Length);
                        if (i == rand)
                        {
                            continue;
                        }
                        int swapBuff = range[rand];
                        range[rand] = range[i];
                        range[i] = swapBuff;
                    }

                    for (int i = 0; i < range.Length - 1; i++)
                    {
                        for (int j = range.Length - 1; j > i; j--)
                        {
                            if (apdat_.itemData_[range[j - 1]].arrivalMonth_ < apdat_.itemData_[range[j]].arrivalMonth_)
                            {
                                int a = range[j];
                                range[j] = range[j - 1];
                                range[j - 1] = a;
                            }
                        }
                    }

                    for (int i = 0; i < 2 && i < range.Length; i++)
                    {
                        apdat_.itemData_[range[i]].saleNum_ = 2;
                        apdat_.itemData_[range[i]].arrivalMonth_ = 0;
                        arrival = true;
                    }
                }
                errLine_ = 10017;

                Vector vec3 = null;
                if (vee2.Size() > 0)
                {
                    // Mail-order items are rolled in up to 100 rounds. Each round adds an id and
                    // quantity pair for every roll that passes, and the same item can be added in
                    // several rounds, since its stock is not set until later. Reaching the stock
                    // cap sets its chance to 0.
                    for (int j = 0; j < 100; j++)
                    {
                        for (int i = 0; i < vee2.Size(); i++)
                        {
                            ItemData item = apdat_.itemData_[((JInteger)vee2.ElementAt(i)).IntValue()];
                            int savesales = item.arrivalData_[0] + apdat_.save_.ints[62];
                            if (item.arrivalMonth_ > item.arrivalData_[1] &&
                                item.saleNum_ == 0)
                            {
                                int rarity = item.arrivalData_[3];
                                int rarityRate = 0;
                                if (rarity == 0)
                                {
                                    rarityRate = 100;
                                }
                                else if (rarity == 1)
                                {
                                    rarityRate = 30;
                                }
                                else if (rarity == 2)
                                {
                                    rarityRate = 10;
                                }
                                if (item.arrivalData_[6] > 0 &&
                                    item.stock_ >= item.arrivalData_[6])
                                {
                                    rarityRate = 0;
                                }
                                if (Util.Random(100) < rarityRate)
                                {
                                    int basicvalue = 1;
                                    if (apdat_.save_.ints[62] == 2)
                                    {
                                        basicvalue++;
                                        savesales -= 1;
                                    }
                                    int max2 = basicvalue + Util.Random(savesales);
                                    if (vec3 == null)
                                    {
                                        vec3 = new Vector();
                                    }
                                    vec3.AddElement(new int[2] { item.id_, max2 });
                                }
                            }

                        }
                        // The rounds stop once there are two pairs, or a single pair with a
                        // quantity of 2 or more.
                        if (vec3 != null)
                        {
                            if (vec3.Size() >= 2)
                            {
                                break;
                            }
                            else if (((int[])vec3.ElementAt(0))[1] >= 2)
                            {
                                break;
                            }
                        }
                    }
                }
                errLine_ = 10018;
                if (vec3 != null)
                {
                    // The package size is 2, or 3 from four pairs, or 4 from seven pairs, capped
                    // by the pair count. Random pairs are dropped until that size is left; for
                    // example, five pairs leave three.
                    int minPackage = 2;
                    if (vec3.Size() >= 7)
                    {
                        minPackage = 4;
                    }
                    else if (vec3.Size() >= 4)
                    {
                        minPackage = 3;
                    }
                    minPackage = AppData.ClampMax(minPackage, vec3.Size());
                    while (minPackage < vec3.Size())
                    {
                        int rand = Util.Random(vec3.Size());
                        vec3.RemoveElementAt(rand);
                    }

                    for (int i = 0; i < vec3.Size(); i++)
                    {
                        // item.id_ is used as the index into itemData_, and when an item appears
                        // twice the later pair's quantity overwrites the earlier one.
                        int[] id_sales = (int[])vec3.ElementAt(i);
                        ItemData item = apdat_.itemData_[id_sales[0]];
                        item.saleNum_ = id_sales[1];
                        if (item.saleNum_ > 0)
                        {
                            item.arrivalMonth_ = 0;
                        }
                        if (item.saleNum_ > 0)
                        {
                            arrival = true;
                        }
                    }
                }

                // The general popup shows only when something arrived and no flag 4 item showed
                // its own message.
                if (arrival == true && arrival2 == false)
                {
                    apdat_.AddPopupScriptBuffer(null, 1, "商品を入荷しました");
                }
                // Stockable, unflagged items with state 1 count months without stock, and any
                // stock resets the count. This count feeds the candidate threshold in the next
                // month's run.
                for (int i = 0; i < apdat_.itemData_.Length; i++)
                {
                    ItemData item = apdat_.itemData_[i];
                    if (item.state_ == 1 &&
                        item.Check(32) == true &&
                        item.Check(128) == false)
                    {
                        if (item.saleNum_ == 0)
                        {
                            item.notArrivalMonth_++;
                        }
                        else
                        {
                            item.notArrivalMonth_ = 0;
                        }
                    }
                }

                errLine_ = 10019;
            }


            // A waiting customer task is started when its time falls after the old clock and no
            // later than the new one. A step that wraps midnight compares the raw GetTime values.
            for (int i = 0; i < apdat_.customerTask_.Size(); i++)
            {
                AppData.CustomerTask customerTask = (AppData.CustomerTask) apdat_.customerTask_.ElementAt(i);
                if (customerTask.start_ == true)
                {
                    continue;
                }
                if (oldClock < customerTask.time_ && customerTask.time_ <= apdat_.GetTime())
                {
                    customerTask.start_ = true;
                }
            }
            errLine_ = 10011;

            //客進入準備
            for (int i = apdat_.customerTask_.Size() - 1; i >= 0; i--)
            {
                // The list is walked from its end, and only the first started task found is
                // spawned and removed, so each call spawns at most one group and the others wait
                // for later calls.
                AppData.CustomerTask customerTask = (AppData.CustomerTask) apdat_.customerTask_.ElementAt(i);
                if (customerTask.start_ == false)
                {
                    continue;
                }
                if (customerTask.type_ == 0)
                {
                    errLine_ = 10012;
                    // entryType follows the view edge of the nearest entry chip: bottom 0, left 1,
                    // top 2 and right 3. A chip on none of the edges keeps 0.
                    FarmMapChip[] mcaentryPoint = apdat_.stockFarm_.GetNearEntryPoint();
                    FarmMapChip mc = mcaentryPoint[0];
                    int entryType = 0;
                    if (mc.yi_ == apdat_.stockFarm_.mcViewTop_)
                    { 
                        entryType = 2;
                    }
                    else if (mc.yi_ == apdat_.stockFarm_.mcViewBottom_)
                    {
                        entryType = 0;
                    }
                    else if (mc.xi_ == apdat_.stockFarm_.mcViewLeft_)
                    { 
                        entryType = 1;
                    }
                    else if (mc.xi_ == apdat_.stockFarm_.mcViewRight_)
                    { 
                        entryType = 3;
                    } 
                    // The road offset comes from DIRECT4 at the next direction round, (entryType +
                    // 1) % 4, with its x part doubled.
                    int roadX2 = AppData.DIRECT4[(entryType + 1) % 4][0] * 2;
                    int roadY2 = AppData.DIRECT4[(entryType + 1) % 4][1];

                    errLine_ = 10013;
                    for (int j = 0; j < customerTask.charas_.Size(); j++)
                    {
                        Character character = apdat_.characters_[((JInteger)customerTask.charas_.ElementAt(j)).IntValue()];
                        Human human = apdat_.CreateHuman(Human.TYPE_CUSTOMER, character.id_); 
                        FarmMapChip fmc2 = null;
                        // fmc2 is the chip on the opposite edge in the same row or column.
                        // exitPoint_ becomes the index of the entry point at that chip, or 0 when
                        // none matches; if several match, the last one is used.
                        if (entryType == 3)
                        {
                            fmc2 = apdat_.stockFarm_.mapchips_[mc.yi_][apdat_.stockFarm_.mcViewLeft_];
                        }
                        else if (entryType == 1)
                        {
                            fmc2 = apdat_.stockFarm_.mapchips_[mc.yi_][apdat_.stockFarm_.mcViewRight_];
                        }
                        else if (entryType == 0)
                        {
                            fmc2 = apdat_.stockFarm_.mapchips_[apdat_.stockFarm_.mcViewTop_][mc.xi_];
                        }
                        else if (entryType == 2)
                        {
                            fmc2 = apdat_.stockFarm_.mapchips_[apdat_.stockFarm_.mcViewBottom_][mc.xi_];
                        }

                        human.exitPoint_ = 0;
                        for (int k = 0; k < apdat_.stockFarm_.entryPoints_.Length; k++)
                        {
                            int[] entryPoint = apdat_.stockFarm_.entryPoints_[k];
                            if (entryPoint[0] == fmc2.xi_ && entryPoint[1] == fmc2.yi_)
                            {
                                human.exitPoint_ = k;
                            }
                        }

                        int[] position = mc.GetRoadPosition(true);
                        human.SetPosition(position[0] + roadX2, position[1] + roadY2, entryType);
                        // Each member of the group waits 20 times its position first (0, 20, 40
                        // and so on), so they walk to the gate of the first type 3 building one
                        // after another. Flag bit 4 is then set on each customer.
                        human.AddCommandWait(j * 20);
                        FarmMapChip fmc3 = ((Building)apdat_.stockFarm_.modelTypeTable_[3].FirstElement()).GetGateMapChip();
                        position = fmc3.GetGateImmediate();
                        human.AddCommandMove(position[0] + roadX2, position[1] + roadY2);
                        human.AddCommandEnterEvent();
                        human.flag_ |= 4;
                    }
                    errLine_ = 10014;
                }
                else if (customerTask.type_ == 1)
                {
                    errLine_ = 10015;
                    // A bus task starts a bus at the left view edge on the row in busPoints_[1],
                    // carrying the character ids. It drives to the gate's column on that row,
                    // waits, lets passengers off, waits again, drives to the right edge and is
                    // removed.
                    int index1 = apdat_.stockFarm_.mcViewLeft_;
                    int index2 = apdat_.stockFarm_.busPoints_[1];
                    FarmMapChip fmc1 = apdat_.stockFarm_.mapchips_[index2][index1];

                    Human bus = apdat_.CreateHuman(Human.TYPE_BUS, -1);
                    int[] position = fmc1.GetRoadPosition(true);
                    bus.SetPosition(position[0], position[1], 1);
                    bus.passengers_ = new Vector();
                    for (int j = 0; j < customerTask.charas_.Size(); j++)
                    {
                        Character character = apdat_.characters_[((JInteger)customerTask.charas_.ElementAt(j)).IntValue()];
                        bus.passengers_.AddElement(new JInteger(character.id_));
                    }
                    
                    FarmMapChip fmc2 = ((Building)apdat_.stockFarm_.modelTypeTable_[3]
                                        .FirstElement()).GetGateMapChip();
                    fmc2 = apdat_.stockFarm_.mapchips_[index2][fmc2.xi_];
                    position = fmc2.GetRoadPosition(2);
                    bus.AddCommandMoveBus(position[0], position[1], 4, 0);
                    bus.AddCommandWait(20);
                    bus.AddCommandGetOff();
                    bus.AddCommandWait(20);
                    FarmMapChip fmc3 = apdat_.stockFarm_.mapchips_[index2][apdat_.stockFarm_.mcViewRight_];
                    position = fmc3.GetRoadPosition(true);
                    bus.AddCommandMoveBus(position[0], position[1], 4, 1);
                    bus.AddCommandRemove();

                    errLine_ = 10016;
                }
                errLine_ = 10017;
                apdat_.customerTask_.RemoveElementAt(i);
                break;
            }
            errLine_ = 10018;

            // This second night test reruns ResetOffscreen only when IsTimeEffectEnable also
            // returns true.
            if (apdat_.CheckNightTime(oldClock) != apdat_.CheckNightTime() && apdat_.IsTimeEffectEnable() == true)
            {
                ResetOffscreen();
            }
            // Day plan 0 resets on crossing 4 o'clock, and day plan 1 on crossing 12 o'clock.
            if (oldHour < 4 && 4 <= apdat_.GetHour())
            {
                apdat_.ResetDayPlan(0);
            }
            if (oldHour < 12 && 12 <= apdat_.GetHour())
            {
                apdat_.ResetDayPlan(1);
            }

            errLine_ = 10019;
            // While save_.ints[18] is -1 and the old hour is 8 or 9, the entry in save_.ints[20]
            // is checked before the one in save_.ints[19], and a slot of -1 is skipped.
            if (apdat_.save_.ints[18] == -1 &&
                8 <= oldHour && oldHour <= 9)
            {
                for (int i = 0; i < 2; i++)
                {
                    int entryId = -1;
                    if (i == 0)
                    {
                        entryId = apdat_.save_.ints[20];
                    }
                    else
                    {
                        entryId = apdat_.save_.ints[19];
                    }
                    if (entryId == -1)
                    {
                        continue;
                    }
                    EntryData entryData = apdat_.entryData_[entryId];

                    // Type 1 entries need at least 7200 on the seconds-of-day counter, and type 0
                    // entries need 14400, that is, two and four hours' worth of the 86400 per day.
                    if (entryData.type_ == 1 &&
                        apdat_.save_.ints[3] < 7200)
                    {
                        continue;
                    }
                    if (entryData.type_ == 0 &&
                        apdat_.save_.ints[3] < 7200 * 2)
                    {
                        continue;
                    }

                    // The entry is acted on only in the month of its next circuit. Its id is
                    // stored in save_.ints[21] before the votes are checked.
                    if (apdat_.save_.ints[1] == entryData.raceMonth_[entryData.nextCircuit_])
                    {
                        string raceName = entryData.GetRaceTrack().name_;
                        if (entryData.type_ == 0)
                        {
                            raceName = entryData.name_;
                        }
                        apdat_.save_.ints[21] = entryData.id_;
                        bool messate = false;
                        bool messate2 = false;
                        Vector vec = new Vector();
                        // A vote pair is kept only when its horse is in state 2 and its character
                        // has flag 8 or is in state 2. Dropped pairs are set to -1, and the
                        // reasons are noted for the message.
                        for (int j = 0; j < apdat_.candidacyVotes_.Length; j++)
                        {
                            int[] horseAndCharacter = apdat_.candidacyVotes_[j];
                            if (horseAndCharacter[0] == -1 || 
                                horseAndCharacter[1] == -1)
                            {
                                continue;
                            }
                            HorseData horcy = (HorseData)apdat_.horseData_.ElementAt(horseAndCharacter[0]);
                            Character character = apdat_.characters_[horseAndCharacter[1]];
                            bool test = horcy.state_ == 2;
                            bool test2 = (character.Check(8) || character.state_ == 2);
                            if (test && test2 != false)
                            {
                                vec.AddElement(horseAndCharacter);
                            }
                            else
                            {
                                horseAndCharacter[0] = -1;
                                horseAndCharacter[1] = -1;
                                if (test == false)
                                {
                                    messate = true;
                                }
                                if (test2 == false)
                                {
                                    messate2 = true;
                                }
                            }
                        }
                        // candidacyVotes_ is replaced by a new array holding only the kept pairs,
                        // in their original order.
                        apdat_.candidacyVotes_ = new int[vec.Size()][];
                        for (int j = 0; j < apdat_.candidacyVotes_.Length; j++)
                        {
                            apdat_.candidacyVotes_[j] = (int[])vec.ElementAt(j);
                        }

                        // With any pair left, event 108 runs and the transport form is pushed.
                        // Otherwise the entry is retired, and a missing horse takes precedence
                        // over a missing jockey in the message. If there were no votes at all,
                        // neither happens.
                        if (apdat_.candidacyVotes_.Length > 0)
                        {
                            apdat_.ExecEvent(108, entryData.name_, null);
                            SubForm sf = new SubForm(SubForm.TYPE_TRANSPORT_READY);
                            sf.entry_ = entryData;
                            Push(sf);
                        }
                        else
                        {
                            if (messate)
                            {
                                entryData.Retire();
                                Push(SubForm.MakeTalkForm(0, "登録した競走馬がいないので、出走取消になりました", null));
                            } 
                            else if (messate2)
                            {
                                entryData.Retire();
                                Push(SubForm.MakeTalkForm(0, "登録した騎手がいないので、出走取消になりました", null));
                            }
                        }
                        // Only one entry is handled per call once its race month matches. The
                        // other slot is not checked in that call.
                        break;
                    }
                }
            }
            errLine_ = 10020;
        }
    }
}
