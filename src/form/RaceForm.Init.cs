/*
 * Builds a race scene from the current entry. It seeds the random generator from the clock and
 * stores the seed in the save. It frees farm resources and loads race, audience and chip
 * resources, then either hands off to the championship ceremony or builds the whole race. The
 * track is inflated from a record archive, its chips are re-skinned and its season images swapped
 * in. Entrant horses and jockeys are cloned from the entry and appended to the shared horse and
 * character tables, while the global human lists are backed up and replaced with fresh ones.
 * horseInfo_ rows are then built, shuffled into gates and ranked for popularity, after which
 * orchestra, audience, distance markers, gate tractor, starter and camera points are placed.
 */
namespace form {
	using java.lang;
	using java.util;
	using bririlin.common.cfg;
	using bririlin.unity.graphics;
	using bririlin.unity.io;
	using bririlin.unity.ui;
	using bririlin.unity.util;
	using main;
	using main.zext;
	using game;
	using game.race;
	using bririlin.unity.m3d4.util3d;
	using bririlin.unity.math;
	using data;
    
    public partial class RaceForm :  MyFormBase {
        /// <summary>
        /// Returns true on both paths. The ceremony path returns as soon as the chip resources are
        /// loaded, before the track, offscreens, horses or jockeys are created.
        /// </summary>
        public override bool Init() {
            base.Init();
            // The clock-based seed is written into save lngs[1] before Util.Randomize uses it, so
            // the gate shuffle and audience fill below all follow from that stored value.
            randomSeed_ = JSystem.CurrentTimeMillis();
            apdat_.save_.lngs[1] = randomSeed_;
            Util.Randomize(randomSeed_);
            frameSkip_ = false;
            // The entry is the one at the index held in save ints[21], and track_ is taken from
            // it.
            entry_ = apdat_.entryData_[apdat_.save_.ints[21]];
            track_ = entry_.GetRaceTrack();
            // mode_ and modeFrame_ are assigned more than once in this block; the value mode_
            // keeps is -1, from the last assignment.
            mode_ = 0;
            modeFrame_ = 0;
            prelimRacers_ = new Vector();
            resultRacers_ = new Vector();
            state_ = -1;
            frame_ = 0;
            loopCounter_ = 0;
            mode_ = 0;
            modeFrame_ = 0;
            celemonyFrame_ = 0;
            rapFrame_ = 0;
            celemonyEnd_ = false;
            mode_ = -1;
            focusIndex_ = 0;
            focusChange_ = -1;
            lvupList_ = null;
            levelupWait_ = 0;
            fadeFrame_ = 0;
            fadeType_ = 0;
            focusGoal_ = false;
            focusGoalWait_ = 0;
            raceFrame_ = 0;
            zawazawa_ = false;
            hidumeVolume_ = int.MaxValue;
            hidumeTempo_ = int.MaxValue;
            notabilityEventCount_ = 0;
            // Empties the shared object list before the race adds its own humans and scene
            // content.
            apdat_.objects_.RemoveAllElements();
            ++entry_.entryCount_;
            // For a triple-crown entry (tripleCrown_ not -1), save ints[73] is incremented and the
            // entryTicket_ of every other triple-crown slot is cleared; only this entry's own slot
            // is left as it was.
            if (entry_.tripleCrown_ != -1) {
                ++apdat_.save_.ints[73];
                for (int _partition = 0; _partition < apdat_.tripleCrownData_.Length; _partition++) {
                    if (entry_.tripleCrown_ != _partition) {
                        apdat_.tripleCrownData_[_partition].entryTicket_ = false;
                    }
                }
            }
            // Farm resources are disposed and nulled before race data is loaded. On platforms
            // whose name starts with "P", both body-part sets are released too; they are rebuilt
            // under the same platform test near the end of this method.
            if (apdat_.resFarm_ != null) {
                apdat_.resFarm_.Dispose();
            }
            apdat_.resFarm_ = null;
            if (apdat_.resFarmEx_ != null) {
                apdat_.resFarmEx_.Dispose();
            }
            apdat_.resFarmEx_ = null;
            if (apdat_.platform_.StartsWith("P")) {
                if (apdat_.resBodyParts_[0] != null) {
                    apdat_.resBodyParts_[0].Dispose();
                }
                apdat_.resBodyParts_[0] = null;
                if (apdat_.resBodyParts_[1] != null) {
                    apdat_.resBodyParts_[1].Dispose();
                }
                apdat_.resBodyParts_[1] = null;
            }
            AppData.Gc();
            // Race and audience resources are built only when absent, so they carry over from an
            // earlier race. Chip set 0 is disposed and rebuilt every time, from two records loaded
            // into the same manager.
            if (apdat_.resRace_ == null) {
                apdat_.resRace_ = new ResourceManager(null, null, null, null, null, null, null);
                apdat_.resRace_.Load(RecordStore.ReadRecord(1, 9), 3);
            }
            if (apdat_.resAudience_ == null) {
                apdat_.resAudience_ = new ResourceManager(null, null, null, null, null, null, null);
                apdat_.resAudience_.Load(RecordStore.ReadRecord(1, 22), 3);
            }
            if (apdat_.resChip_[0] != null) {
                apdat_.resChip_[0].Dispose();
            }
            AppData.Gc();
            apdat_.resChip_[0] = new ResourceManager(null, null, null, null, null, null, null);
            apdat_.resChip_[0].Load(RecordStore.ReadRecord(1, 7), 3);
            apdat_.resChip_[0].Load(RecordStore.ReadRecord(1, 16), 3);
            // championshipCelemony_ must be set before Init is called. When it is true, control
            // passes to ChampionshipCelemony and none of the race setup below runs.
            if (championshipCelemony_) {
                ChampionshipCelemony();
                return true;
            }
            byte[] _mab_data = null;
            RecordStore _store = null;
            JarInflater _inf = null;
            // Track data is the entry with the track's file name plus ".mab" inside an archive
            // inflated from record 10. The finally block closes the inflater first and then the
            // store, even when the lookup throws, and any exception still propagates.
            try {
                _store = RecordStore.OpenRecordStore(1);
                _inf = new JarInflater(_store.ReadRecord(10));
                _mab_data = _inf.GetData(track_.GetFileName() + ".mab");
            }finally {
                _inf?.Close();_inf = null;
                _store?.CloseRecordStore();_store = null;
            }
            apdat_.raceTrack_ = new RaceTrack();
            apdat_.raceTrack_.Init(_mab_data);
            // The raw bytes are dropped once parsed, so the Gc call can reclaim them before Setup,
            // which receives race info items 3 and 4.
            _mab_data = null;
            AppData.Gc();
            apdat_.raceTrack_.Setup(entry_.GetRaceInfo(3), entry_.GetRaceInfo(4));
            // When race info item 1 is not -1, every chip in every non-null cell with model id 9
            // is switched to that model id and keeps its current frame.
            int _entry_oraen = entry_.GetRaceInfo(1);
            if (_entry_oraen != -1) {
                for (int _y = 0; _y < apdat_.raceTrack_.mapchips_.Length; ++_y) {
                    for (int _x = 0; _x < apdat_.raceTrack_.mapchips_[_y].Length; ++_x) {
                        if (apdat_.raceTrack_.mapchips_[_y][_x] == null) continue;
                        for (int _i = 0; _i < apdat_.raceTrack_.mapchips_[_y][_x].Length; ++_i) {
                            RaceMapChip _c = apdat_.raceTrack_.mapchips_[_y][_x][_i];
                            if (_c.GetModelId() == 9) {
                                _c.SetModelId(_entry_oraen, _c.GetFrame());
                            }
                        }
                    }
                }
            }
            // Chip images are overlaid twice: first with the set for the entry's season (race info
            // item 8), then with the set for the current game season. Where both supply an image
            // for an index, the second one wins. Only non-null images replace existing ones, and
            // each replaced image is disposed first. Each set is indexed straight into
            // resChip_[0].img, so neither may be longer than it.
            int _season = entry_.GetRaceInfo()[8];
            Image[] _imgs = apdat_.resChip_[0].img;
            ResourceManager _res = new ResourceManager($"img{_season}.inf", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
            _res.Load(RecordStore.ReadRecord(1, 24), 3);
            for (int _i = 0; _i < _res.img.Length; ++_i) {
                if (_res.img[_i] == null) continue;
                if (_imgs[_i] != null) {
                    _imgs[_i].Dispose();
                }
                _imgs[_i] = _res.img[_i];
            }
            _res = new ResourceManager($"img{apdat_.GetSeason()}.inf", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
            _res.Load(RecordStore.ReadRecord(1, 8), 3);
            for (int _i = 0; _i < _res.img.Length; ++_i) {
                if (_res.img[_i] == null) continue;
                if (_imgs[_i] != null) {
                    _imgs[_i].Dispose();
                }
                _imgs[_i] = _res.img[_i];
            }
            AppData.Gc();
            scale_ = 100; pinchScaleValue_ = 120;
            // Both offscreens share GameScreenLayout but draw through different render callbacks.
            // InitOffscreen runs only after both exist.
            offGameScreen_ = Offscreen.CreateOffscreen(RenderGameScreen, null, GameScreenLayout, 0);
            offCrossFade_ = Offscreen.CreateOffscreen(RenderGameScreen2, null, GameScreenLayout, 0);

            InitOffscreen();

            menu_ = new SubForm(SubForm.TYPE_RACE_MENU, 5, 25);
            
            // State 0 is STATE_ENTRANCE. modeStack_ and script_ are created only after this call.
            ChangeState(0);
            modeStack_ = new Vector();
            script_ = new Vector();
            // The global human lists are kept in bkAllHumans_ and bkHumans_ and replaced with
            // empty vectors, with the same number of groups, so only the race humans created below
            // fill them.
            bkAllHumans_ = apdat_.allHumans_;
            bkHumans_ = apdat_.humans_;
            apdat_.allHumans_ = new Vector();
            apdat_.humans_ = new Vector[apdat_.humans_.Length];
            for (int _i = 0; _i < apdat_.humans_.Length; ++_i) {
                apdat_.humans_[_i] = new Vector();
            }
            // Save ints[4] and ints[5] are copied into bkCursor_, and save ints[28] is
            // incremented.
            bkCursor_[0] = apdat_.save_.ints[4];
            bkCursor_[1] = apdat_.save_.ints[5];
            apdat_.save_.ints[28]++;
            // MakeHorseIndexList gives the entry slots that run. Each slot becomes a new HorseData
            // and a new Character appended to the shared tables, and their ids go into _horseList
            // and _jockeyList at the same list position. charaBackup_ holds the character array as
            // it was before any race jockey was appended.
            int[] _horseIndices = entry_.MakeHorseIndexList();
            int[] _horseList = new int[_horseIndices.Length];
            int[] _jockeyList = new int[_horseIndices.Length];
            makeHorses_ = new Vector();
            charaBackup_ = apdat_.characters_;
            for (int _listIndex = 0; _listIndex < _horseIndices.Length; ++_listIndex) {
                int _i = _horseIndices[_listIndex];
                HorseData _same_horse;
                // A horseId_ of -1 means there is no stored horse. A copy is made from the horse
                // of bloodline horseBlood_ (clamped to at least 0), given gender 0 and no native
                // abilities, with statuses 2, 13 and 14 set to 100 and status 10 set to 50. In
                // both branches the new id is the current horseData_ size, which matches the slot
                // AddElement fills below.
                if (entry_.horseId_[_i] == -1) {
                    int _blood = AppData.ClampMin(entry_.horseBlood_[_i], 0);
                    HorseData _origin = (HorseData)(apdat_.horseData_.ElementAt(apdat_.bloodData_[_blood].horse_));
                    _same_horse = (new HorseData(apdat_.horseData_.Size(), _origin));
                    _same_horse.gender_ = 0;
                    _same_horse.nativeAbilities_ = new int[0][];
                    _same_horse.status_[2] = 100;
                    _same_horse.status_[13] = 100;
                    _same_horse.status_[14] = 100;
                    _same_horse.status_[10] = 50;
                }else {
                    HorseData _origin = (HorseData)(apdat_.horseData_.ElementAt(entry_.horseId_[_i]));
                    _same_horse = new HorseData(apdat_.horseData_.Size(), _origin);
                }
                // The entry name replaces the copied name only when it is non-empty.
                if (StringEx.Length(entry_.horseNames_[_i]) > 0) {
                    _same_horse.name_ = entry_.horseNames_[_i];
                }
                // Only positive entry values override a status, at the index that
                // ENTRYHORSE_STATUS maps to. A zero or negative value keeps the copied status.
                for (int _statusIndex = 0; _statusIndex < entry_.horseStatus_[_i].Length; ++_statusIndex) {
                    int _status = entry_.horseStatus_[_i][_statusIndex];
                    if (_status > 0) {
                        _same_horse.status_[EntryData.ENTRYHORSE_STATUS[_statusIndex]] = _status;
                    }
                }
                // For generated horses, status 2 is recomputed after the overrides as the integer
                // mean of statuses 3, 5 and 4. For example, 90, 60 and 61 give 211 / 3 = 70.
                if (entry_.horseId_[_i] == -1) {
                    _same_horse.status_[2] = (_same_horse.status_[3] + _same_horse.status_[5] + _same_horse.status_[4]) / 3;
                }
                // In a triple-crown race, each of the first MAIN_STATUS.Length status slots gains
                // 40 per winnerCount_. For example, 2 winners add 80 to each slot.
                if (entry_.tripleCrown_ != -1) {
                    TripleCrownData _tc_data = apdat_.tripleCrownData_[entry_.tripleCrown_];
                    for (int _statusIndex = 0; _statusIndex < HorseData.MAIN_STATUS.Length; ++_statusIndex) _same_horse.status_[_statusIndex] += 40 * _tc_data.winnerCount_;
                }
                // The entry's leg type wins unless it is -1. If the horse still has -1 afterwards,
                // GetChoiseLegType picks one.
                if (entry_.horseLegType_[_i] != -1) {
                    _same_horse.legType_ = entry_.horseLegType_[_i];
                }
                if (_same_horse.legType_ == -1) {
                    _same_horse.legType_ = _same_horse.GetChoiseLegType();
                }
                // All but the last horseRes_ element are looks: 0 is body color, 1 hair, 2 bridle,
                // 3 hood and 4 face mark. A value of -1 keeps the copied look, and indexes above 4
                // change nothing.
                for (int _j = 0; _j < entry_.horseRes_[_i].Length - 1; ++_j) {
                    int _resValue = entry_.horseRes_[_i][_j];
                    if (_resValue == -1) continue;
                    if (_j == 0) {
                        _same_horse.color_ = _resValue;
                    }
                    if (_j == 1) {
                        _same_horse.hairColor_ = _resValue;
                    }
                    if (_j == 2) {
                        _same_horse.bridleColor_ = _resValue;
                    }
                    if (_j == 3) {
                        _same_horse.hoodColor_ = _resValue;
                    }
                    if (_j == 4) {
                        _same_horse.faceMark_ = _resValue;
                    }
                }
                // The last horseRes_ element is a bit mask over legMarks_, where bit j sets mark
                // j. For example, 5 (binary 101) sets marks 0 and 2 and clears the others. A mask
                // of 0 leaves the copied marks untouched.
                int _value = entry_.horseRes_[_i][entry_.horseRes_[_i].Length - 1];
                if (_value != 0) {
                    for (int _j = 0; _j < _same_horse.legMarks_.Length; ++_j) {
                        _same_horse.legMarks_[_j] = ((_value & (1 << _j)) != 0);
                    }
                }
                // Ability rows whose first value is -1 are skipped. If any rows remain they
                // replace nativeAbilities_; otherwise the copied list stays, which for a generated
                // horse is empty.
                Vector _abilities = new Vector();
                for (int _j = 0; _j < entry_.horseAbility_[_i].Length; ++_j) {
                    if (entry_.horseAbility_[_i][_j][0] != -1) {
                        _abilities.AddElement(entry_.horseAbility_[_i][_j]);
                    }
                }
                if (_abilities.Size() > 0) {
                    _same_horse.nativeAbilities_ = new int[_abilities.Size()][];
                    for (int _j = 0; _j < _abilities.Size(); ++_j) {
                        _same_horse.nativeAbilities_[_j] = (int[])_abilities.ElementAt(_j);
                    }
                }
                // Paint info is refreshed only after every look field is set. The horse then joins
                // both horseData_ and makeHorses_.
                _same_horse.UpdatePaintInfo();
                (apdat_.horseData_).AddElement(_same_horse);
                (makeHorses_).AddElement(_same_horse);
                _horseList[_listIndex] = _same_horse.id_;
                // A listed jockeyId_ supplies a source character. The new character's id is the
                // current array length, and the enlarged array below puts it exactly at that
                // index.
                Character _jockey = null;
                if (entry_.jockeyId_[_i] != -1) {
                    _jockey = apdat_.characters_[entry_.jockeyId_[_i]];
                }
                Character _chara = new Character(apdat_.characters_.Length);
                _chara.name_ = entry_.jockeyName_[_i];
                _chara.omit_ = entry_.jockeyOmit_[_i];
                _chara.head_ = entry_.jockeyRes_[_i][0];
                _chara.body_ = new int[3]; 
                Util.ArrayInit(_chara.body_, entry_.jockeyRes_[_i][1]);
                _chara.gender_ = 0;
                _chara.talk_ = -1;
                _chara.statusDefine_ = JTool.MakeArray<int[][]>(new int[]{5,2});
                Util.ArrayInit(_chara.statusDefine_, 1);
                _chara.termsScript_ = new int[0][];
                _chara.execsScript_ = new int[0][];
                // flag_ stays 32 unless a source jockey exists that lacks flag 32.
                _chara.flag_ = 32;
                if ((_jockey != null) && (!_jockey.Check(32))) {
                    _chara.flag_ = 0;
                }
                // NewGame runs before the source jockey's name, looks, talk and script fields are
                // copied in, so those copies replace whatever NewGame set for them.
                _chara.NewGame();
                if (_jockey != null) {
                    _chara.name_ = _jockey.name_;
                    _chara.omit_ = _jockey.omit_;
                    _chara.head_ = _jockey.head_;
                    _chara.body_ = Util.ArrayCopy(_jockey.body_);
                    // A source jockey counts as disguised when its state_ is 2, or when its name
                    // matches the jockey of any candidacy vote that has one. A disguised jockey
                    // named like character 29 or 30, or like one of two fixed names, gets a fixed
                    // substitute name and short name instead.
                    bool _disguise = _jockey.state_ == 2;
                    if (!_disguise) {
                        for (int _voteIndex = 0; _voteIndex < apdat_.candidacyVotes_.Length; ++_voteIndex) {
                            int[] _j = apdat_.candidacyVotes_[_voteIndex];
                            if (_j[1] == -1) {
                                continue;
                            }
                            Character _k = apdat_.characters_[_j[1]];
                            if (_chara.name_.Equals(_k.name_)) {
                                _disguise = true;
                            }
                        }
                    }
                    if (_disguise) {
                        if (_chara.name_.Equals(apdat_.characters_[29].name_)) {
                            _chara.name_ = LT("ｷｸﾞﾙﾐｰ子");
                            _chara.omit_ = LT("ｷｸﾞﾙ");
                        }
                        if (_chara.name_.Equals(apdat_.characters_[30].name_)) {
                            _chara.name_ = LT("謎の国王");
                            _chara.omit_ = LT("国王");
                        }
                        if (_chara.name_.Equals(LT("チンパンＧ"))) {
                            _chara.name_ = LT("謎のﾁﾝﾊﾟﾝ");
                            _chara.omit_ = LT("ﾁﾝﾊﾟ");
                        }
                        if (_chara.name_.Equals(LT("カイロくん"))) {
                            _chara.name_ = LT("謎のﾛﾎﾞｯﾄ");
                            _chara.omit_ = LT("ﾛﾎﾞK");
                        }
                    }
                    _chara.gender_ = 0;
                    _chara.talk_ = _jockey.talk_;
                    _chara.statusDefine_ = JTool.MakeArray<int[][]>(new int[]{5,2});
                    Util.ArrayInit(_chara.statusDefine_, 1);
                    _chara.termsScript_ = new int[0][];
                    _chara.execsScript_ = new int[0][];
                }
                // Arrays have a fixed size, so each jockey grows characters_ by one: the old
                // entries are copied into a longer array and the new character is put last.
                Character[] _characters = new Character[apdat_.characters_.Length + 1];
                JSystem.Arraycopy(apdat_.characters_, 0, _characters, 0, apdat_.characters_.Length);
                _characters[_characters.Length - 1] = _chara;
                apdat_.characters_ = _characters;
                _jockeyList[_listIndex] = _chara.id_;
            }
            // There is one player per candidacyVotes_ row. horseInfo_ holds the players first,
            // then the entry horses, with ten columns each as named by the HORSEINFO_ constants.
            int _playerCount = apdat_.candidacyVotes_.Length;
            players_ = new Human[_playerCount];
            horseInfo_ = JTool.MakeArray<int[][]>(new int[]{_horseList.Length + _playerCount, 10});
            for (int _i = 0; _i < horseInfo_.Length; ++_i) {
                HorseData _same_horse = null;
                int _jockey = -1;
                horseInfo_[_i][4] = -1;
                int _dataRank = -1;
                // Player rows take the horse from vote[0] and the jockey from vote[1]. That
                // jockey's status 0 is filled to its maximum and its entry count is incremented.
                // Non-player rows use the list position as _dataRank and store the entry slot in
                // the RINFO_INDEX column; player rows keep -1 there.
                if (_i < _playerCount) {
                    int[] _vote = apdat_.candidacyVotes_[_i];
                    _same_horse = (HorseData)(apdat_.horseData_.ElementAt(_vote[0]));
                    _jockey = _vote[1];
                    apdat_.characters_[_jockey].status_[0] = apdat_.characters_[_jockey].GetStatusMax(0);
                    ++apdat_.characters_[_jockey].entryCount_;
                }else {
                    int _j = _i - _playerCount;
                    _dataRank = _j;
                    _jockey = _jockeyList[_j];
                    _same_horse = (HorseData)(apdat_.horseData_.ElementAt(_horseList[_j]));
                    horseInfo_[_i][4] = _horseIndices[_j];
                }
                ++_same_horse.entryCount_;
                // HUMAN_INDEX is read as allHumans_.Size() - 1 right after CreateHuman, so the new
                // human is taken to be the last element.
                Human _h = apdat_.CreateHuman(1, 1000 + _same_horse.id_);
                _h.own_ = _i < _playerCount;
                _h.jockey_ = _jockey;
                _h.dir_ = -1;
                _h.dataRank_ = _dataRank;
                _h.entry_ = entry_;
                _h.SetHorse(_same_horse);
                _h.thisLap_ = 0;
                _h.SetTargetSection(1);
                _h.ChangeState(1);
                // Own humans fill the first empty players_ slot. Since players come first in the
                // row order, players_ ends up in vote order.
                if (_h.own_) {
                    for (int _j = 0; _j < players_.Length; ++_j) {
                        if (players_[_j] != null) continue;
                        players_[_j] = _h;
                        break;
                    }
                }
                int[] _hi = horseInfo_[_i];
                _hi[3] = apdat_.allHumans_.Size() - 1;
                _hi[1] = _same_horse.id_;
                _hi[2] = _jockey;
                _hi[0] = ((!_h.own_) ? 0 : 1);
                // A horse with no tactics gets GetJustTactics. This change is made on the shared
                // HorseData object.
                if (_same_horse.tactics_ == -1) {
                    _same_horse.tactics_ = _same_horse.GetJustTactics();
                }
            }
            // Every position j is swapped with a row picked by Util.Random(horseInfo_.Length),
            // which mixes players and entry horses. The shuffled order then becomes each human's
            // gateIndex_.
            for (int _j = 0; _j < horseInfo_.Length; ++_j) {
                int _i = Util.Random(horseInfo_.Length);
                if (_j != _i) {
                    Util.ArrayChange(horseInfo_, _j, _i);
                }
            }
            for (int _i = 0; _i < horseInfo_.Length; ++_i) {
                int[] _hi = horseInfo_[_i];
                Human _h = (Human)(apdat_.allHumans_.ElementAt(_hi[3]));
                _h.gateIndex_ = _i;
            }

            // Only non-player rows are restyled by gate. Jockeys with flag 32 get a head from
            // ZEICHEN_HEAD, the bridle comes from ZEICHEN_HARNESS, and the hood is recolored only
            // when the horse has one (not -1). Both tables must have at least as many entries as
            // horseInfo_ has rows.
            for (int _i = 0; _i < horseInfo_.Length; ++_i) {
                if (horseInfo_[_i][0] == 1) continue;
                HorseData _same_horse = (HorseData)(apdat_.horseData_.ElementAt(horseInfo_[_i][1]));
                Character _jockey = apdat_.characters_[horseInfo_[_i][2]];
                if (_jockey.Check(32)) {
                    _jockey.head_ = Character.ZEICHEN_HEAD[_i];
                }
                _same_horse.bridleColor_ = HorseData.ZEICHEN_HARNESS[_i];
                if (_same_horse.hoodColor_ != -1) {
                    _same_horse.hoodColor_ = HorseData.ZEICHEN_HARNESS[_i];
                }
                _same_horse.UpdatePaintInfo();
            }
            // Each _calcRankBaseList pair is a horseInfo_ row and the popularity points it has
            // gathered.
            int[][] _calcRankBaseList = JTool.MakeArray<int[][]>(new int[]{horseInfo_.Length,2});
            for (int _i = 0; _i < _calcRankBaseList.Length; ++_i) {
                _calcRankBaseList[_i][0] = _i;
                _calcRankBaseList[_i][1] = 0;
            }
            int[][] _calcRankRevList = JTool.MakeArray<int[][]>(new int[]{horseInfo_.Length,2});
            // Three scoring rounds run: round 0 uses sta + spd, round 1 uses sta/2 + pow/2, and
            // round 2 uses sta/3 + ten*2 + str. Player rows also add the jockey's bonus to pow,
            // sta, spd and str, and scale sta and spd by the track-ratio percentage. Health state
            // 1 scales power and health state 2 scales stamina, by the HEALTHPARAMS percentage.
            for (int _i = 0; _i < 3; ++_i) {
                for (int _j = 0; _j < _calcRankRevList.Length; ++_j) {
                    HorseData _same_horse = (HorseData)(apdat_.horseData_.ElementAt(horseInfo_[_j][1]));
                    Character _jockey = apdat_.characters_[horseInfo_[_j][2]];
                    int _pow = _same_horse.GetStatus(2);
                    int _sta = _same_horse.GetStatus(3);
                    int _spd = _same_horse.GetStatus(5);
                    int _str = _same_horse.GetStatus(4);
                    int _ten = _same_horse.GetStatus(6);
                    if (horseInfo_[_j][0] == 1) {
                        _pow += _jockey.GetAdditionalHorseStatus(_same_horse, 2);
                        _sta += _jockey.GetAdditionalHorseStatus(_same_horse, 3);
                        _spd += _jockey.GetAdditionalHorseStatus(_same_horse, 5);
                        _str += _jockey.GetAdditionalHorseStatus(_same_horse, 4);
                    }
                    if (_same_horse.healthState_ == 1) {
                        _pow = _pow * HorseData.HEALTHPARAMS[_same_horse.healthState_][0] / 100;
                    }
                    if (_same_horse.healthState_ == 2) {
                        _sta = _sta * HorseData.HEALTHPARAMS[_same_horse.healthState_][0] / 100;
                    }
                    if (horseInfo_[_j][0] == 1) {
                        int _rd = _same_horse.GetTrackRatio(entry_.GetTrackType(), entry_.GetTrackLevel());
                        _sta = _sta * _rd / 100;
                        _spd = _spd * _rd / 100;
                    }
                    _calcRankRevList[_j][0] = _j;
                    _calcRankRevList[_j][1] = 0;
                    if (_i == 0) {
                        _calcRankRevList[_j][1] = _sta + _spd;
                    } if (_i == 1) {
                        _calcRankRevList[_j][1] = _sta / 2 + _pow / 2;
                    } if (_i == 2) {
                        _calcRankRevList[_j][1] = _sta / 3 + _ten * 2 + _str;
                    }
                }
                // Bubble sort, highest score first. The strict comparison leaves equal scores in
                // row order.
                for (int _j = 0; _j < _calcRankRevList.Length - 1; ++_j) {
                    for (int _k = _calcRankRevList.Length - 1; _k > _j; --_k) {
                        if (_calcRankRevList[_k - 1][1] < _calcRankRevList[_k][1]) {
                            Util.ArrayChange(_calcRankRevList, _k - 1, _k);
                        }
                    }
                }
                // The top four of each round get their place (1 to 4) packed into the EXPECTATION
                // column, one byte per round: round 0 in bits 0-7, round 1 in bits 8-15, round 2
                // in bits 16-23. They also gain 100, 54, 32 or 21 points. For example, a row that
                // is 1st in round 0 and 3rd in round 2 holds 1 | 3<<16 = 196609 and has 132
                // points. Rows outside the top four leave that byte at 0.
                for (int _j = 0; _j < _calcRankRevList.Length && _j < 4; ++_j) {
                    int _k = _calcRankRevList[_j][0];
                    horseInfo_[_k][5] |= (_j + 1) << (_i * 8 & 0x1f);
                    int _rankPoint = 0;
                    if (_j == 0) {
                        _rankPoint = 100;
                    }if (_j == 1) {
                        _rankPoint = 54;
                    }if (_j == 2) {
                        _rankPoint = 32;
                    }if (_j == 3) {
                        _rankPoint = 21;
                    }
                    _calcRankBaseList[_k][1] += _rankPoint;
                }
            }
            // Totals are sorted highest first, and POPURALITY becomes the position reached, so 0
            // is the most popular. Ties keep the lower row first.
            for (int _i = 0; _i < _calcRankBaseList.Length - 1; ++_i) {
                for (int _j = _calcRankBaseList.Length - 1; _j > _i; --_j) {
                    if (_calcRankBaseList[_j - 1][1] < _calcRankBaseList[_j][1]) {
                        Util.ArrayChange(_calcRankBaseList, _j - 1, _j);
                    }
                }
            }
            for (int _i = 0; _i < _calcRankBaseList.Length; ++_i) {
                horseInfo_[_calcRankBaseList[_i][0]][6] = _i;
            }
            // The starting RESULT_RANK and each human's rank_ both equal the gate order.
            for (int _i = 0; _i < horseInfo_.Length; ++_i) {
                horseInfo_[_i][8] = _i;
                Human _h = (Human)(apdat_.allHumans_.ElementAt(horseInfo_[_i][3]));
                _h.rank_ = _i;
            }
            if (Config.DEBUG) {
                if (DEBUG_INDEX != -1) {
                    ((Human)(apdat_.allHumans_.ElementAt(DEBUG_INDEX))).debug_ = true;
                }else {
                    for (int _i = 0; _i < players_.Length; ++_i) {
                        players_[_i].debug_ = true;
                    }
                }
            }
            // _g2t_v3 is where the goal line crosses the outside edge of the goal straight, in the
            // x/z plane. _inversion becomes -1 when that straight runs toward positive x, which
            // mirrors the orchestra offsets below.
            Vector3D[] _goalLine = apdat_.raceTrack_.goalLine_;
            RaceTrack.StraightNode _straight = (RaceTrack.StraightNode)(apdat_.raceTrack_.course_[apdat_.raceTrack_.goalSection_]);
            Vector3D[] _outside = _straight.outside_;
            Vector3D _g2t_v3 = BririlinMath.GetCrossLine(_goalLine[0].GetX(), _goalLine[0].GetZ(), _goalLine[1].GetX(), _goalLine[1].GetZ(), _outside[0].GetX(), _outside[0].GetZ(), _outside[1].GetX(), _outside[1].GetZ());
            int _inversion = 1;
            if(((RaceTrack.StraightNode)(apdat_.raceTrack_.course_[apdat_.raceTrack_.goalSection_])).vector_.GetX() > 0)  {
                _inversion = -_inversion;
            }
            // The stand chip (model 51, frame up to 2) nearest to that crossing is found by
            // squared distance between the chip's draw coordinates and the point's x and y. If the
            // cell two columns left and two rows up starts with a similar stand chip, _wallDirect
            // becomes 2, and the camera base point moves back 50 in z instead of 10.
            int _wallDirect = 1;
            RaceMapChip _track_stand = null;
            float _length_dis = float.PositiveInfinity;
            for (int _j = 0; _j < apdat_.raceTrack_.modelTable_[51].Length; ++_j) {
                RaceMapChip _c = apdat_.raceTrack_.modelTable_[51][_j];
                if (_c.GetFrame() > 2) continue;
                float _pe = _c.GetDrawX() - _g2t_v3.GetX();
                float _pf = _c.GetDrawY() - _g2t_v3.GetY();
                float _r = _pe * _pe + _pf * _pf;
                if (_r < _length_dis) {
                    _length_dis = _r;
                    _track_stand = _c;
                }
            }
            if (_track_stand != null) {
                int _wx = _track_stand.GetXi() - 2;
                int _wy = _track_stand.GetYi() - 2;
                if ((0 <= _wy) && (_wy < apdat_.raceTrack_.mapchips_.Length) && (0 <= _wx) && (_wx < apdat_.raceTrack_.mapchips_[_wy].Length) && (apdat_.raceTrack_.mapchips_[_wy][_wx] != null) && (apdat_.raceTrack_.mapchips_[_wy][_wx].Length > 0)) {
                    RaceMapChip _c = apdat_.raceTrack_.mapchips_[_wy][_wx][0];
                    if ((_c.GetModelId() == 51) && (_c.GetFrame() <= 2)) {
                        _wallDirect = 2;
                    }
                }
            }
            Vector3D _g2t = new Vector3D(_g2t_v3);
            if (_wallDirect == 1) {
                _g2t.SetZ(_g2t.GetZ() - 10);
            }else {
                _g2t.SetZ(_g2t.GetZ() - 50);
            }
            // audienceVec_ is the reversed direction of the goal straight. Camera points step
            // along it from _g2t.
            audienceVec_ = new float[]{-_straight.vector_.GetX(), -_straight.vector_.GetZ()};
            // fanfare_[2] musicians are spread over stages of three. The stage count is (n+2)/3,
            // so 7 gives 3 stages holding 3, 3 and 1. Stages sit 60 apart in x, mirrored by
            // _inversion, and 26 above the crossing. A single musician stands at the stage centre,
            // two stand at ±10, and larger groups use -20, 0 and +20 until all n are placed. A
            // count of 0 gives no stages.
            int _orchestra_ = entry_.fanfare_[2];
            orchestraStage_ = JTool.MakeArray<int[][]>(new int[]{(_orchestra_ + 2) / 3,2});
            orchestras_ = JTool.MakeArray<int[][]>(new int[]{_orchestra_,2});
            int _count = 0;
            for (int _i = 0; _i < orchestraStage_.Length; ++_i) {
                orchestraStage_[_i][0] = (int)(_g2t_v3.GetX() + audienceVec_[0] * 0) + 60 * _i * _inversion;
                orchestraStage_[_i][1] = (int)(_g2t_v3.GetZ() + audienceVec_[1] * 0) - 26;
                if (_orchestra_ == 1) {
                    if (_count < _orchestra_) {
                        orchestras_[_count][0] = orchestraStage_[_i][0] + 0 * _inversion;
                        orchestras_[_count][1] = orchestraStage_[_i][1];
                        _count++;
                    }
                }else if (_orchestra_ == 2) {
                    if (_count < _orchestra_) {
                        orchestras_[_count][0] = orchestraStage_[_i][0] + -10 * _inversion;
                        orchestras_[_count][1] = orchestraStage_[_i][1];
                        _count++;
                    }
                    if (_count < _orchestra_) {
                        orchestras_[_count][0] = orchestraStage_[_i][0] + 10 * _inversion;
                        orchestras_[_count][1] = orchestraStage_[_i][1];
                        _count++;
                    }
                }else {
                    if (_count < _orchestra_) {
                        orchestras_[_count][0] = orchestraStage_[_i][0] + -20 * _inversion;
                        orchestras_[_count][1] = orchestraStage_[_i][1];
                        _count++;
                    }
                    if (_count < _orchestra_) {
                        orchestras_[_count][0] = orchestraStage_[_i][0] + 0 * _inversion;
                        orchestras_[_count][1] = orchestraStage_[_i][1];
                        _count++;
                    }
                    if (_count < _orchestra_) {
                        orchestras_[_count][0] = orchestraStage_[_i][0] + 20 * _inversion;
                        orchestras_[_count][1] = orchestraStage_[_i][1];
                        _count++;
                    }
                }
            }
            orchestraFrame_ = 0;
            camVX_ = 0;
            camVY_ = 0;
            // The fanfare area spans from the first stage's x to the last stage's x, flipped to a
            // positive width if needed and widened by 30 on each side. Audience placed inside it
            // below is marked -99. With no stages the area stays at 0, 0, 0.
            int _fanfareY = 0;
            int _fanfareX = 0;
            int _fanfareW = 0;
            if (orchestraStage_.Length > 0) {
                _fanfareY = orchestraStage_[0][1];
                _fanfareX = orchestraStage_[0][0];
                _fanfareW = orchestraStage_[orchestraStage_.Length - 1][0] - _fanfareX;
                if (_fanfareW < 0) {
                    _fanfareX += _fanfareW;
                    _fanfareW = -_fanfareW;
                }
                _fanfareX -= 30;
                _fanfareW += 60;
            }
            apdat_.UpdateResource(apdat_.allHumans_);
            showAllRankWait_ = 100;
            SoundPlayer _sp = SoundPlayer.GetInstance();
            _sp.StopAll();
            // calcRankBuf_ gets one row of three longs per element of humans_[1].
            calcRankBuf_ = JTool.MakeArray<long[][]>(new int[]{apdat_.humans_[1].Size(),3});
            windowSize_ = horseInfo_.Length;
            UpdateRelativeDistance();
            // Race info item 11 is the fill percentage: a seat is kept when Util.Random(100) is
            // below it, so 0 fills nothing and 100 fills every seat. Stand cells with frame 0 or 1
            // hold 3 rows of 4 seats, spaced 14 apart in x and 18 in y. The x offset is 12 for
            // frame 0 and 7 for frame 1. Depth is (drawY + 16) * 100 + 10 + row * 20 + seat.
            int _fillRatio = entry_.GetRaceInfo(11);
            Vector _v = new Vector();
            for (int _i = 0; _i < apdat_.raceTrack_.mapchips_.Length; ++_i) {
                for (int _x = 0; _x < apdat_.raceTrack_.mapchips_[_i].Length; ++_x) {
                    if ((apdat_.raceTrack_.mapchips_[_i][_x] == null) || (apdat_.raceTrack_.mapchips_[_i][_x].Length == 0)) continue;
                    RaceMapChip _c = apdat_.raceTrack_.mapchips_[_i][_x][0];
                    if (_c.GetModelId() != 51) continue;
                    int _frame = _c.GetFrame();
                    switch (_frame) {
                    case 0:
                    case 1:
                        break;
                    default:
                        continue;
                    }
                    for (int _j = 0; _j < 3; ++_j) {
                        for (int _k = 0; _k < 4; ++_k) {
                            int _audienceX = _c.GetDrawX() + ((_frame != 0) ? 7 : 12) + _k * 14;
                            int _y = _c.GetDrawY() - 23 + _j * 18;
                            if (Util.Random(100) >= _fillRatio) continue;
                            (_v).AddElement(new int[]{ChoiseAudience(),_audienceX,_y,(_c.GetDrawY() + 15 + 1) * 100 + 10 + _j * 20 + _k,-1,Util.Random(20)});
                        }
                    }
                }
            }
            // Half of the model 35 chips are skipped by a coin flip. Each remaining chip can add
            // two people, 12 left and 12 right of a point 5 below its centre, with jitter of -7..7
            // in x and -2..2 in y. People within 20 of the fanfare row and inside its x span get
            // state -99.
            RaceMapChip[] _chips = apdat_.raceTrack_.modelTable_[35];
            for (int _i = 0; _i < _chips.Length; ++_i) {
                RaceMapChip _c = _chips[_i];
                if (Util.Random(2) == 0) continue;
                int[] _center = _c.GetCenter();
                _center[1] += 5;
                for (int _j = 0; _j < 2; ++_j) {
                    if (Util.Random(100) >= _fillRatio) continue;
                    int _audienceX = _center[0] + Util.Random(15) - 7;
                    int _y = _center[1] + Util.Random(5) - 2;
                    if (_j == 0) {
                        _audienceX -= 12;
                    }else {
                        _audienceX += 12;
                    }
                    int[] _vv = (new int[]{ChoiseAudience(),_audienceX,_y,_y * 100 + 10,-1,0});
                    if (((_fanfareY - 20 <= _y) && (_y <= _fanfareY + 20)) && ((_fanfareX <= _audienceX) && (_audienceX <= _fanfareX + _fanfareW))) {
                        _vv[4] = -99;
                    }
                    _vv[5] = Util.Random(20);
                    _v.AddElement(_vv);
                }
            }
            // The model 35 chips are removed once their audience is recorded, so only the list
            // entries remain to be drawn for them.
            for (int _i = 0; _i < _chips.Length; ++_i) {
                apdat_.raceTrack_.Destrcut(_chips[_i], false);
            }
            // Each model 36 chip yields two AUDIENCECHARA_MOLE entries, at (-8, -4) and (+8, +4)
            // from its centre, and the chip itself is removed.
            _chips = apdat_.raceTrack_.modelTable_[36];
            for (int _i = 0; _i < _chips.Length; ++_i) {
                RaceMapChip _c = _chips[_i];
                int[] _center = _c.GetCenter();
                (_v).AddElement(new int[]{-1,_center[0] - 8,_center[1] - 4,(_center[1] - 4) * 100 + 10,-1,Util.Random(20)});
                (_v).AddElement(new int[]{-1,_center[0] + 8,_center[1] + 4,(_center[1] + 4) * 100 + 10,-1,Util.Random(20)});
            }
            for (int _i = 0; _i < _chips.Length; ++_i) {
                apdat_.raceTrack_.Destrcut(_chips[_i], false);
            }
            audienceList_ = new int[_v.Size()][];
            for (int _i = 0; _i < audienceList_.Length; ++_i) {
                audienceList_[_i] = (int[])(_v.ElementAt(_i));
            }
            _v.RemoveAllElements();
            // Model 37 chips are removed from the track as well.
            _chips = apdat_.raceTrack_.modelTable_[37];
            for (int _i = 0; _i < _chips.Length; ++_i) {
                RaceMapChip _c = _chips[_i];
                int[] _center = _c.GetCenter();
                (_v).AddElement(new int[]{30,_center[0],_center[1],_center[1] * 100 + 10,-1,Util.Random(20)});
            }
            for (int _i = 0; _i < _chips.Length; ++_i) {
                apdat_.raceTrack_.Destrcut(_chips[_i], false);
            }
            (_v).RemoveAllElements();
            // Markers are laid every 1000 units of course, walking backward from the goal.
            // _goalCross is where the inside edge of the goal straight meets the line through the
            // goal point along the normal; if the two lines do not cross, no markers are made.
            // _goalDis is how far that point lies from inside_[1] along the reversed direction.
            _straight = (RaceTrack.StraightNode)(apdat_.raceTrack_.course_[apdat_.raceTrack_.goalSection_]);
            Vector3D _goalCross = apdat_.raceTrack_.goalLine_[0];
            _goalCross = BririlinMath.GetCrossLine(_straight.inside_[0].GetX(), _straight.inside_[0].GetZ(), _straight.inside_[1].GetX(), _straight.inside_[1].GetZ(), _goalCross.GetX(), _goalCross.GetZ(), _goalCross.GetX() - _straight.normal_.GetX(), _goalCross.GetZ() - _straight.normal_.GetZ());
            Vector _harons = new Vector();
            if (_goalCross != null) {
                int _goalDis = (int)BririlinMath.DotProduct(-_straight.vector_.GetX(), -_straight.vector_.GetZ(), _goalCross.GetX() - _straight.inside_[1].GetX(), _goalCross.GetZ() - _straight.inside_[1].GetZ());
                int _cnt = 0;
                int _gourl = 0;
                // The walk steps two course nodes at a time, wrapping by modulo, and reads each
                // node as a straight. The first pass starts _goalDis into the goal straight. The
                // final pass (j = course length) reaches the goal straight again, limited to
                // _goalDis - 250.
                for (int _j = 0; _j < apdat_.raceTrack_.course_.Length + 2; _j += 2) {
                    _straight = (RaceTrack.StraightNode)(apdat_.raceTrack_.course_[(apdat_.raceTrack_.goalSection_ - _j + apdat_.raceTrack_.course_.Length * 2) % apdat_.raceTrack_.course_.Length]);
                    float _xx = _straight.inside_[1].GetX() - _straight.inside_[0].GetX();
                    float _yy = _straight.inside_[1].GetZ() - _straight.inside_[0].GetZ();
                    var _length = (int)JMath.Sqrt(_xx * _xx + _yy * _yy);
                    var _padding = 0;
                    if (_j == 0) {
                        _padding = _goalDis;
                        _length -= _goalDis;
                    } else if (_j == (apdat_.raceTrack_.course_.Length + 2 - 2)) {
                        _length = _goalDis - 250;
                    }
                    while(_length > 0) {
                        // Each step goes only to the next multiple of 1000. For example, with
                        // _gourl at 800 and 500 left, it steps 200, reaches 1000 and places a
                        // marker, then covers the remaining 300. Markers sit 25 along the negative
                        // normal from the inside edge, are numbered from 1, and use y * 100 as
                        // their depth.
                        float _step = AppData.ClampMax(1000 - (_gourl % 1000), _length);
                        _length -= (int)(_step);
                        _gourl += (int)(_step);
                        _padding += (int)(_step);
                        if (_gourl % 1000 == 0) {
                            int[] _vvv = new int[4];
                            _vvv[0] = (int)(_straight.inside_[1].GetX() - _straight.vector_.GetX() * _padding - _straight.normal_.GetX() / 1 * 25);
                            _vvv[1] = (int)(_straight.inside_[1].GetZ() - _straight.vector_.GetZ() * _padding - _straight.normal_.GetZ() / 1 * 25);
                            _vvv[2] = _vvv[1] * 100;
                            _vvv[3] = ++_cnt;
                            (_harons).AddElement(_vvv);
                        }
                    }
                }
            }
            harons_ = new int[_harons.Size()][];
            for (int _i = 0; _i < harons_.Length; ++_i) {
                harons_[_i] = (int[])(_harons.ElementAt(_i));
            }
            // The gate has 8 stalls. tractorDir_ is chosen by the signs of the gate normal: x > 0
            // gives 2 for negative z and 3 for positive z; otherwise positive z gives 0 and
            // negative z gives 1. It then indexes DIRECT4, scaled by 50 in x and 25 in y.
            gateOffsetX_ = 0f;
            gateOffsetY_ = 0f;
            gateNum_ = 8;
            gateFenceVisible_ = true;
            int[] _t2g = null;
            Vector3D _gw = apdat_.raceTrack_.gateStraight_.normal_;
            if (_gw.x_ > 0) {
                if (_gw.z_ < 0) {
                    tractorDir_ = 2;
                }
                if (_gw.z_ > 0) {
                    tractorDir_ = 3;
                }
            }else {
                if (_gw.z_ > 0) {
                    tractorDir_ = 0;
                }
                if (_gw.z_ < 0) {
                    tractorDir_ = 1;
                }
            }
            tractorOffsetX_ = AppData.DIRECT4[tractorDir_][0] * 2 * 25;
            tractorOffsetY_ = AppData.DIRECT4[tractorDir_][1] * 1 * 25;
            tractorFrame_ = 0;
            tractorRapid_ = 0;
            _t2g = apdat_.raceTrack_.GetGateGridPosition(0);
            int _x1 = _t2g[0];
            int _y1 = _t2g[1];
            _t2g = apdat_.raceTrack_.GetGateGridPosition(gateNum_ - 1);
            int _x2 = _t2g[0];
            int _y2 = _t2g[1];
            // gatePut is the offset from the last stall to the first, plus a DIRECT4 step of 40 in
            // x and 20 in y. The tractor velocity is its negation scaled to unit length.
            gatePutX_ = _x1 - _x2 + AppData.DIRECT4[tractorDir_][0] * 2 * 20;
            gatePutY_ = _y1 - _y2 + AppData.DIRECT4[tractorDir_][1] * 1 * 20;
            tractorVx_ = -gatePutX_;
            tractorVy_ = -gatePutY_;
            float _len = FastMath.Sqrt(tractorVx_ * tractorVx_ + tractorVy_ * tractorVy_);
            tractorVx_ /= _len;
            tractorVy_ /= _len;
            _t2g = apdat_.raceTrack_.GetGateGridPosition(0);
            // The cells between the shifted first stall and the last stall are clamped to the map
            // and ordered. Inside them, chips without flag 4 are either recorded as movable fences
            // (model type 0) or removed.
            int[] _cell = apdat_.raceTrack_.GetCellLocation((int)(_t2g[0] + gatePutX_ + tractorOffsetX_), (int)(_t2g[1] + gatePutY_ + tractorOffsetY_));
            _x1 = AppData.Clamp(_cell[0], 0, apdat_.raceTrack_.GetWidthNum() - 1);
            _y1 = AppData.Clamp(_cell[1], 0, apdat_.raceTrack_.GetHeightNum() - 1);
            _t2g = apdat_.raceTrack_.GetGateGridPosition(gateNum_ - 1);
            _cell = apdat_.raceTrack_.GetCellLocation(_t2g[0], _t2g[1]);
            _x2 = AppData.Clamp(_cell[0], 0, apdat_.raceTrack_.GetWidthNum() - 1);
            _y2 = AppData.Clamp(_cell[1], 0, apdat_.raceTrack_.GetHeightNum() - 1);
            if (_x1 > _x2) {
                int _tmp = _x1;
                _x1 = _x2;
                _x2 = _tmp;
            }
            if (_y1 > _y2) {
                int _tmp = _y1;
                _y1 = _y2;
                _y2 = _tmp;
            }
            Vector _fences = new Vector();
            for (int _i = _y1; _i <= _y2; ++_i) {
                for (int _j = _x1; _j <= _x2; ++_j) {
                    RaceMapChip[] _cs = apdat_.raceTrack_.mapchips_[_i][_j];
                    if (_cs != null) {
                        for (int _k = _cs.Length - 1; _k >= 0; --_k) {
                            if (_cs[_k].Check(4)) continue;
                            if (_cs[_k].GetModelType() == 0) {
                                (_fences).AddElement(new int[]{_j,_i,_cs[_k].GetModelId(),_cs[_k].GetFrame()});
                            } else {
                                apdat_.raceTrack_.Destrcut(_cs[_k], false);
                            }
                        }
                    }
                }
            }
            tractorMoveFence_ = new int[_fences.Size()][];
            for (int _i = 0; _i < tractorMoveFence_.Length; ++_i) {
                tractorMoveFence_[_i] = (int[])(_fences.ElementAt(_i));
            }
            // Markers that fall inside the gate rectangle are set to null, so harons_ may hold
            // null entries.
            for (int _i = 0; _i < harons_.Length; ++_i) {
                int[] _cl = apdat_.raceTrack_.GetCellLocation(harons_[_i][0], harons_[_i][1]);
                if ((_x1 <= _cl[0]) && (_cl[0] <= _x2) && (_y1 <= _cl[1]) && (_cl[1] <= _y2)) {
                    harons_[_i] = null;
                }
            }
            // Gate mode 1 is GATEMODE_READY.
            ChangeGateMode(1);
            starter_ = new int[2];
            starterFrame_ = 0;
            starterStart_ = -1;
            // gateDirection_ 1 puts the starter 72 right of and 4 below the gate's inside point.
            // When the normal's z is negative, that point first moves to where the normal line
            // meets the outside edge. Direction 2 mirrors this in x, using a negative normal x.
            // Any other direction leaves starter_ at 0 and keeps the gate rectangle for the
            // clearing pass below.
            int[] _gateInside = Util.ArrayCopy(apdat_.raceTrack_.gateInside_);
            Vector3D _normal = apdat_.raceTrack_.gateStraight_.normal_;
            if (apdat_.raceTrack_.gateDirection_ == 1) {
                if (_normal.GetZ() < 0) {
                    Vector3D[] _gateOutside = apdat_.raceTrack_.gateStraight_.outside_;
                    Vector3D _cross = BririlinMath.GetCrossLine(_gateInside[0], _gateInside[1], _gateInside[0] + _normal.GetX(), _gateInside[1] + _normal.GetZ(), _gateOutside[0].GetX(), _gateOutside[0].GetZ(), _gateOutside[1].GetX(), _gateOutside[1].GetZ());
                    _gateInside[0] = (int)_cross.GetX();
                    _gateInside[1] = (int)_cross.GetZ();
                }
                starter_[0] = _gateInside[0] + 32 + 40;
                starter_[1] = _gateInside[1] - 16 + 20;
                _cell = apdat_.raceTrack_.GetCellLocation(starter_[0] - 10, starter_[1] - 5);
                _x1 = _cell[0];
                _y1 = _cell[1];
                _cell = apdat_.raceTrack_.GetCellLocation(starter_[0] + 40, starter_[1] + 20);
                _x2 = _cell[0];
                _y2 = _cell[1];
            }else if (apdat_.raceTrack_.gateDirection_ == 2) {
                if (_normal.GetX() < 0) {
                    Vector3D[] _gateOutside = apdat_.raceTrack_.gateStraight_.outside_;
                    Vector3D _cross = BririlinMath.GetCrossLine(_gateInside[0], _gateInside[1], _gateInside[0] + _normal.GetX(), _gateInside[1] + _normal.GetZ(), _gateOutside[0].GetX(), _gateOutside[0].GetZ(), _gateOutside[1].GetX(), _gateOutside[1].GetZ());
                    _gateInside[0] = (int)_cross.GetX();
                    _gateInside[1] = (int)_cross.GetZ();
                }
                starter_[0] = _gateInside[0] - 32 - 40;
                starter_[1] = _gateInside[1] - 16 + 20;
                _cell = apdat_.raceTrack_.GetCellLocation(starter_[0] + 10, starter_[1] - 5);
                _x1 = _cell[0];
                _y1 = _cell[1];
                _cell = apdat_.raceTrack_.GetCellLocation(starter_[0] - 40, starter_[1] + 20);
                _x2 = _cell[0];
                _y2 = _cell[1];
            }
            if (_x1 > _x2) {
                int _tmp = _x1;
                _x1 = _x2;
                _x2 = _tmp;
            }
            if (_y1 > _y2) {
                int _tmp = _y1;
                _y1 = _y2;
                _y2 = _tmp;
            }
            // Around the starter, every chip that is neither flagged 4 nor of model type 0 is
            // removed.
            for (int _i = _y1; _i <= _y2; ++_i) {
                for (int _j = _x1; _j <= _x2; ++_j) {
                    RaceMapChip[] _cs = apdat_.raceTrack_.mapchips_[_i][_j];
                    if (_cs != null) {
                        for (int _k = _cs.Length - 1; _k >= 0; --_k) {
                            if ((_cs[_k].Check(4)) || (_cs[_k].GetModelType() == 0)) continue;
                            apdat_.raceTrack_.Destrcut(_cs[_k], false);
                        }
                    }
                }
            }
            // STARTER_BEGIN and STARTER_END both hold the starter position. STAND_BEGIN and
            // STAND_END lie 50 and 300 along audienceVec_ from the shifted goal point. The gate
            // rows keep 0, and the cursor starts at the starter.
            camTable_ = JTool.MakeArray<int[][]>(new int[]{6,2});
            camTable_[1][0] = starter_[0];
            camTable_[1][1] = starter_[1];
            camTable_[0][0] = starter_[0];
            camTable_[0][1] = starter_[1];
            camTable_[2][0] = (int)(_g2t.GetX() + audienceVec_[0] * 50);
            camTable_[2][1] = (int)(_g2t.GetZ() + audienceVec_[1] * 50);
            camTable_[3][0] = (int)(_g2t.GetX() + audienceVec_[0] * 300);
            camTable_[3][1] = (int)(_g2t.GetZ() + audienceVec_[1] * 300);
            SetCursor(camTable_[0][0], camTable_[0][1]);
            candidacyTableFrame_ = 0;
            candidacyTableAction_ = 0;
            flipBuffer_ = null;
            footprintIndex_ = 0;
            // -1 in the type column marks a free footprint slot.
            for (int _i = 0; _i < footprintList_.Length; ++_i) {
                footprintList_[_i][0] = -1;
            }
            ZExtension.SetEnable(true);
            // Each audience id from the entry sets a 1 in system save bins[2]. Ids outside the
            // table are clamped, so they mark its first or last slot.
            int[] _audienceTable = entry_.GetAudienceTable();
            for (int _i = 0; _i < _audienceTable.Length; ++_i) {
                apdat_.sysSave_.bins[2][AppData.Clamp(_audienceTable[_i], 0, apdat_.sysSave_.bins[2].Length - 1)] = 1;
            }
            AppData.Gc();
            // Only body parts that are needed get loaded. Set 0 flags body_[1] of race jockeys and
            // of characters in state 2, plus body_[0] of watching characters without flag 64.
            // Unflagged list_[0] entries are nulled before LoadStart. Set 1 starts from cleared
            // flags and takes only watching characters with flag 64. Body ids must be below 256,
            // and the inflater is closed even on failure.
            if (apdat_.platform_.StartsWith("P")) {
                _inf = null;
                try {
                    int[][] _yosoChara = entry_.GetWatchCharacters();
                    _inf = new JarInflater(RecordStore.ReadRecord(1, 15));
                    bool[] _yousouBody = new bool[256];
                    for (int _i = 0; _i < apdat_.allHumans_.Size(); ++_i) {
                        Human _h = (Human)(apdat_.allHumans_.ElementAt(_i));
                        if (_h.jockey_ == -1) continue;
                        Character _jockey = apdat_.characters_[_h.jockey_];
                        _yousouBody[_jockey.body_[1]] = true;
                    }
                    for (int _i = 0; _i < _yosoChara.Length; ++_i) {
                        Character _chara = apdat_.characters_[_yosoChara[_i][0]];
                        if (!_chara.Check(64) && (_chara.body_[0] != -1)) {
                            _yousouBody[_chara.body_[0]] = true;
                        }
                    }
                    for (int _i = 0; _i < apdat_.characters_.Length; ++_i) {
                        Character _chara = apdat_.characters_[_i];
                        if ((_chara.state_ == 2) && (_chara.body_[1] != -1)) {
                            _yousouBody[_chara.body_[1]] = true;
                        }
                    }
                    apdat_.resBodyParts_[0] = new ResourceManager(AppData.RESBPARTSNAME[0], null, null, null, null, null, null);
                    apdat_.resBodyParts_[0].LoadReady(_inf);
                    for (int _i = 0; _i < apdat_.resBodyParts_[0].list_[0].Length; ++_i) {
                        if (!_yousouBody[_i]) {
                            apdat_.resBodyParts_[0].list_[0][_i] = null;
                        }
                    }
                    apdat_.resBodyParts_[0].LoadStart(_inf, 3);
                    for (int _i = 0; _i < _yousouBody.Length; ++_i) {
                        _yousouBody[_i] = false;
                    }
                    for (int _i = 0; _i < _yosoChara.Length; ++_i) {
                        Character _chara = apdat_.characters_[_yosoChara[_i][0]];
                        if (_chara.Check(64) && (_chara.body_[0] != -1)) {
                            _yousouBody[_chara.body_[0]] = true;
                        }
                    }
                    apdat_.resBodyParts_[1] = new ResourceManager(AppData.RESBPARTSNAME[1], null, null, null, null, null, null);
                    apdat_.resBodyParts_[1].LoadReady(_inf);
                    for (int _i = 0; _i < apdat_.resBodyParts_[1].list_[0].Length; ++_i) {
                        if (!_yousouBody[_i]) {
                            apdat_.resBodyParts_[1].list_[0][_i] = null;
                        }
                    }
                    apdat_.resBodyParts_[1].LoadStart(_inf, 3);
                }finally {
                    _inf?.Close();_inf = null;
                }
            }
            AppData.Gc();
            // Orientation comes from system save ints[16]. The touch value under key 393216 is
            // written back with what GetTouchValue returns for it, given 0 as the fallback.
            app_.SetOrientation(apdat_.sysSave_.ints[16]);
            SetTouchValue(393216, GetTouchValue(393216, 0));
            return true;
        }
    }
}
