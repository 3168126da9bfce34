using System;
using java.lang;
using java.util;
using bririlin.common.cfg;
using bririlin.unity.ui;
using bririlin.unity.util;
using data;
using form;
using game;
using surface;

namespace main
{
	public partial class AppData
	{
		//===================================================================================================
		// イベントとスクリプト
		//
		// スクリプトは int[][] で、1行が {コマンド, 引数...}(EventData.ReadScript が "op,arg&op,arg" から作る).
		// 実行スクリプトのコマンドは EventData.SCR_*、条件スクリプトは EventData.TERM_*.
		// 実行スクリプトで省略された引数は、呼び出し元が渡した数値引数(argi)を先頭から順に使います
		// (例: ExecEvent(221, text, new int[]{itemId, count}) でイベントのスクリプトが "22" なら {22, itemId, count}).
		// 文字引数(args)はタブ区切りで、会話などの <0> <1> ... を置き換えます.

		/// <summary>ポップアップメッセージの表示時間(フレーム)</summary>
		private const int POPUP_TIME = 60;
		/// <summary>ポップアップメッセージの出てくる時間(フレーム)</summary>
		private const int POPUP_SLIDE_TIME = 4;
		/// <summary>同時に表示するポップアップメッセージの数</summary>
		private const int POPUP_LINES = 3;
		/// <summary>ポップアップメッセージ1行の高さ</summary>
		private const int POPUP_HEIGHT = 20;
		/// <summary>この種類以上のポップアップは、指定されたときだけ表示する(フォーム専用の案内)</summary>
		private const int POPUP_TYPE_FORM = 100;
		/// <summary>ポップアップの種類ごとの帯の色(0 お知らせ, 1 入荷, 2 特別, 3 賞品)</summary>
		private static readonly int[][] POPUP_RGB = {new int[] {60, 100, 200}, new int[] {60, 160, 60}, new int[] {220, 120, 40}, new int[] {200, 160, 0}};

		/// <summary>遅延スクリプトIDの、データの種類の単位</summary>
		private const int DELAYID_KIND = 10000;

		/// <summary>スクリプトが開いた、まだ積んでいないフォーム</summary>
		private Vector scriptForms_ = new Vector();
		/// <summary>実行中のスクリプトの入れ子の深さ</summary>
		private int scriptDepth_;

		/// <summary>
		/// 画面に出ているポップアップメッセージ.
		/// </summary>
		private class PopupMessage
		{
			public int type_;
			public string text_;
			public int x_;
			public int y_;
			public int seb_;
			public int frame_;
			public bool front_;
			public int time_;
			public int timeMax_;
		}

		//---------------------------------------------------------------------------------------------------
		// イベント

		public void ExecEvent(int id) {
			ExecEvent(id, null, (int[]) null);
		}

		public void ExecEvent(int id, string args) {
			ExecEvent(id, args, (int[]) null);
		}

		/// <summary>
		/// 賞金と馬メダルを渡してイベントを実行します(argi = {賞金, 馬メダル}).
		/// </summary>
		public void ExecEvent(int id, string args, int prizeMoney, int prizePoint) {
			ExecEvent(id, args, new int[] {prizeMoney, prizePoint});
		}

		/// <summary>
		/// イベントを実行します. 数値引数は null、int、int[] のどれか.
		/// </summary>
		public void ExecEvent(int id, string args, object argi) {
			int[] values = null;
			if (argi is int[]) {
				values = (int[]) argi;
			}
			else if (argi is int) {
				values = new int[] {(int) argi};
			}
			else if (argi is long) {
				values = new int[] {(int) (long) argi};
			}
			else if (argi is JInteger) {
				values = new int[] {((JInteger) argi).IntValue()};
			}
			ExecEvent(id, args, values);
		}

		/// <summary>
		/// イベントを実行します. 実行回数を数え、イベントの実行スクリプトを走らせます.
		/// </summary>
		private SubForm ExecEvent(int id, string args, int[] argi) {
			eventNum_[id]++;
			EventData ev = (id < eventData_.Length) ? eventData_[id] : null;
			if (ev == null) {
				return null;
			}
			return ExecuteScript(ev.execsScript_, true, args, argi, 0);
		}

		/// <summary>
		/// イベントを終わらせます. 待っている続き(遅延イベント)を捨てます.
		/// </summary>
		public void EndEvent(int id) {
			if (eventNum_[id] == 0) {
				eventNum_[id] = 1;
			}
			EventData ev = (id < eventData_.Length) ? eventData_[id] : null;
			if (ev == null || delayEvents_ == null) {
				return;
			}
			for (int i = delayEvents_.Size() - 1; i >= 0; i--) {
				DelayEvent de = (DelayEvent) delayEvents_.ElementAt(i);
				if (de.script_ == ev.execsScript_) {
					delayEvents_.RemoveElementAt(i);
				}
			}
		}

		/// <summary>
		/// イベントがもう起きたか.
		/// </summary>
		public bool CheckAlreadyEvent(int id) {
			return eventNum_[id] > 0;
		}

		//---------------------------------------------------------------------------------------------------
		// 実行スクリプト

		public SubForm ExecuteScript(int[][] script, bool popup) {
			return ExecuteScript(script, popup, null, null, 0);
		}

		/// <summary>
		/// preserve: 表示するか(false なら効果だけ).
		/// </summary>
		public SubForm ExecuteScript(int[][] script, bool preserve, string args) {
			return ExecuteScript(script, preserve, args, null, 0);
		}

		/// <summary>
		/// 1行だけのスクリプト(ポップアップ用バッファのコマンド)を実行します. 空のコマンドは何もしません.
		/// </summary>
		public SubForm ExecuteScript(int[] command, bool popup, string args, int[] argi) {
			if (command == null || command.Length == 0) {
				return null;
			}
			return ExecuteScript(new int[][] {command}, popup, args, argi, 0);
		}

		/// <summary>
		/// スクリプトを line 行目から実行します.
		/// popup が false なら画面には何も出さず、効果だけ起こします.
		/// ディレイ(SCR_DELAY)では遅延イベントを作って止まり、完了待ち(SCR_WAIT)では開いたフォームが閉じたときに続きます.
		/// 開いたフォームは書いた順に表示されるように積み、最初のフォームを返します(無ければnull).
		/// </summary>
		public SubForm ExecuteScript(int[][] script, bool popup, string args, int[] argi, int line) {
			if (script == null) {
				return null;
			}
			int first = scriptForms_.Size();
			int[] argiPos = new int[1];
			SubForm result = null;
			scriptDepth_++;
			try {
				for (int i = line; i < script.Length; i++) {
					int[] cmd = script[i];
					if (cmd == null || cmd.Length == 0) {
						continue;
					}
					if (cmd[0] == EventData.SCR_DELAY) {
						int wait = ScriptArg(cmd, 0, argi, argiPos, 0);
						int hour = (cmd.Length > 2) ? cmd[2] : -1;
						AddDelayEvent(new DelayEvent(script, i + 1, wait, hour, save_.ints[8], save_.ints[9], args, RestArgi(argi, argiPos[0])));
						break;
					}
					if (cmd[0] == EventData.SCR_WAIT) {
						if (scriptForms_.Size() > first) {
							SubForm last = (SubForm) scriptForms_.ElementAt(scriptForms_.Size() - 1);
							last.delayEvent_ = new DelayEvent(script, i + 1, 0, -1, save_.ints[8], save_.ints[9], args, RestArgi(argi, argiPos[0]));
							break;
						}
						continue;
					}
					ExecuteCommand(script, cmd, popup, args, argi, argiPos);
				}
				if (scriptForms_.Size() > first) {
					result = (SubForm) scriptForms_.ElementAt(first);
				}
			}
			finally {
				scriptDepth_--;
				if (scriptDepth_ == 0) {
					// 開いた順に積む(同じフレームで積んだものは最初のものが一番上)
					FormManager mgr = FormManager.GetInstance();
					for (int i = 0; i < scriptForms_.Size(); i++) {
						mgr.Push((SubForm) scriptForms_.ElementAt(i));
					}
					scriptForms_.RemoveAllElements();
				}
			}
			return result;
		}

		/// <summary>
		/// スクリプトの1行を実行します(ディレイと完了待ち以外).
		/// </summary>
		private void ExecuteCommand(int[][] script, int[] cmd, bool popup, string args, int[] argi, int[] argiPos) {
			switch (cmd[0]) {
			case EventData.SCR_MONEY: {
				int money = ScriptArg(cmd, 0, argi, argiPos, 0);
				if (money > 0) {
					AddMoney(money, 6);
				}
				else if (money < 0) {
					SubMoney(-money, 6);
				}
				break;
			}
			case EventData.SCR_EVENT: {
				int id = ScriptArg(cmd, 0, argi, argiPos, -1);
				if (id >= 0) {
					ExecEvent(id, args, RestArgi(argi, argiPos[0]));
				}
				break;
			}
			case EventData.SCR_TALK: {
				int id = ScriptArg(cmd, 0, argi, argiPos, 0);
				if (popup) {
					AddScriptForm(SubForm.MakeTalkForm(id, args));
				}
				break;
			}
			case EventData.SCR_NEWS: {
				int id = ScriptArg(cmd, 0, argi, argiPos, 0);
				if (popup) {
					AddScriptForm(SubForm.MakeNews(id, args));
				}
				break;
			}
			case EventData.SCR_EVTMSG: {
				int id = ScriptArg(cmd, 0, argi, argiPos, 0);
				if (popup) {
					AddScriptForm(SubForm.MakeEvent(eventMsgs_[id], args));
				}
				break;
			}
			case EventData.SCR_FLAG_ON:
				On(ScriptArg(cmd, 0, argi, argiPos, 0));
				break;
			case EventData.SCR_FLAG_OFF:
				Off(ScriptArg(cmd, 0, argi, argiPos, 0));
				break;
			case EventData.SCR_ABILITY: {
				// 技能を覚えられるようにする
				AbilityData ability = abilityData_[ScriptArg(cmd, 0, argi, argiPos, 0)];
				if (ability.state_ != AbilityData.STATE_ENABLE) {
					ability.ChangeState(AbilityData.STATE_ENABLE);
					if (popup) {
						SubForm form = new SubForm(SubForm.TYPE_GETITEM);
						form.list1_ = new int[] {1, ability.id_};
						AddScriptForm(form);
					}
				}
				break;
			}
			case EventData.SCR_ITEM: {
				// 店に並ぶようにする
				ItemData item = itemData_[ScriptArg(cmd, 0, argi, argiPos, 0)];
				if (item.state_ == ItemData.STATE_UNFINDED) {
					item.Find(popup);
				}
				break;
			}
			case EventData.SCR_HORSE: {
				// 馬が牧場の所属になる
				HorseData horse = (HorseData) horseData_.ElementAt(ScriptArg(cmd, 0, argi, argiPos, 0));
				if (horse.state_ != HorseData.STATE_OWN) {
					horse.ChangeState(HorseData.STATE_OWN);
					if (popup) {
						SubForm form = new SubForm(SubForm.TYPE_GETITEM);
						form.list1_ = new int[] {0, horse.id_};
						AddScriptForm(form);
					}
				}
				break;
			}
			case EventData.SCR_POINT: {
				int point = ScriptArg(cmd, 0, argi, argiPos, 0);
				if (point > 0) {
					AddPoint(point);
				}
				else if (point < 0) {
					SubPoint(-point);
				}
				break;
			}
			case EventData.SCR_ENTRY: {
				// レースが出走できるようになる
				EntryData entry = entryData_[ScriptArg(cmd, 0, argi, argiPos, 0)];
				if (entry != null && entry.state_ == EntryData.STATE_UNFINDED) {
					entry.Find();
				}
				break;
			}
			case EventData.SCR_TRAINING: {
				TrainingData training = trainingData_[ScriptArg(cmd, 0, argi, argiPos, 0)];
				if (training.state_ == TrainingData.STATE_UNFINDED) {
					training.Find();
				}
				break;
			}
			case EventData.SCR_CHARACTER: {
				// 人物と知り合いになる
				Character chara = characters_[ScriptArg(cmd, 0, argi, argiPos, 0)];
				if (chara.state_ == Character.STATE_UNFINDED) {
					chara.ChangeState(Character.STATE_FINDED);
				}
				if (popup) {
					AddPopupMessage(0, MyFormBase.LT("<co=0,0,200><0></co>と知り合いになりました", chara.name_));
				}
				break;
			}
			case EventData.SCR_BUILD: {
				// 施設が建てられるようになる(数があれば手持ちに加える)
				ChipModel model = chipModels_[ScriptArg(cmd, 0, argi, argiPos, 0)];
				if (model.state_ != ChipModel.STATE_FINDED) {
					model.ChangeState(ChipModel.STATE_FINDED);
					if (popup) {
						AddPopupMessage(0, MyFormBase.LT("<co=0,0,200><0></co>が建てられるようになりました", model.name_));
					}
				}
				model.haveNum_ += ScriptArg(cmd, 1, argi, argiPos, 0);
				break;
			}
			case EventData.SCR_SALE: {
				// 店で売り出す
				ItemData item = itemData_[ScriptArg(cmd, 0, argi, argiPos, 0)];
				if (item.state_ == ItemData.STATE_UNFINDED) {
					item.Find(popup);
				}
				item.product_ = true;
				if (item.saleNum_ <= 0) {
					item.saleNum_ = item.purchaseData_[ItemData.PURCHASE_NUM];
				}
				break;
			}
			case EventData.SCR_PRODUCT: {
				// 血統が生産できるようになる
				BloodData blood = bloodData_[ScriptArg(cmd, 0, argi, argiPos, 0)];
				if (blood.state_ == BloodData.STATE_UNFINDED) {
					SubForm form = blood.Find();
					if (popup) {
						if (form == null) {
							form = new SubForm(SubForm.TYPE_NEW_BLOOD);
							form.blood_ = blood;
							form.horse_ = (HorseData) horseData_.ElementAt(blood.horse_);
						}
						AddScriptForm(form);
					}
				}
				break;
			}
			case EventData.SCR_GIFT: {
				ItemData item = itemData_[ScriptArg(cmd, 0, argi, argiPos, 0)];
				int count = ScriptArg(cmd, 1, argi, argiPos, 1);
				GiftItem(item, count, popup);
				break;
			}
			case EventData.SCR_ARRIVAL_MAX: {
				ItemData item = itemData_[ScriptArg(cmd, 0, argi, argiPos, 0)];
				item.arrivalData_[ItemData.ARRIVAL_MAX] = ScriptArg(cmd, 1, argi, argiPos, item.arrivalData_[ItemData.ARRIVAL_MAX]);
				break;
			}
			case EventData.SCR_ARRIVAL_SPEED: {
				ItemData item = itemData_[ScriptArg(cmd, 0, argi, argiPos, 0)];
				item.arrivalData_[ItemData.ARRIVAL_INTERVAL] = ScriptArg(cmd, 1, argi, argiPos, item.arrivalData_[ItemData.ARRIVAL_INTERVAL]);
				break;
			}
			case EventData.SCR_POWERUP: {
				// 育成馬の能力を上げる
				HorseData horse = (HorseData) horseData_.ElementAt(ScriptArg(cmd, 0, argi, argiPos, 0));
				int status = ScriptArg(cmd, 1, argi, argiPos, 0);
				int gain = ScriptArg(cmd, 2, argi, argiPos, 0);
				horse.status_[status] = Clamp(horse.status_[status] + gain, 0, horse.GetStatusMax(status));
				if (popup) {
					AddPopupMessage(0, MyFormBase.LT("<co=0,0,200><0></co>の<co=0,0,200><1></co>が <co=0,0,200>+<2></co> アップ", horse.name_ + "\t" + HorseData.STATUSNAME[status] + "\t" + gain));
				}
				break;
			}
			case EventData.SCR_SPECIAL_TALK: {
				// 評価イベントの会話(EstEventData が先頭に足したコマンド)
				EstEventData est = SearchEstEvent(script);
				if (est != null) {
					save_.ints[8] = est.chara_;
					if (popup && est.talkText_ != null) {
						string[] texts = new string[est.talkText_.Length];
						JSystem.Arraycopy(est.talkText_, 0, texts, 0, texts.Length);
						AddScriptForm(SubForm.MakeTalkForm(est.chara_, texts, args));
					}
				}
				break;
			}
			default:
				// SCR_RACE, SCR_STABLING, SCR_RESEARCH, SCR_ADDRACEHORSE, SCR_TRIPLE, SCR_SPECIAL: この版のデータでは使わない
				if (Config.PRINT) {
					Log.Info("ExecuteScript: skip command " + cmd[0], null);
				}
				break;
			}
		}

		/// <summary>
		/// アイテムを贈ります. 研究品は研究が終わった状態になり、それ以外は在庫が増えます.
		/// </summary>
		private void GiftItem(ItemData item, int count, bool popup) {
			if (item.GetResearchData() > 0) {
				if (item.state_ == ItemData.STATE_COMPLETE) {
					return;
				}
				item.ChangeState(ItemData.STATE_COMPLETE);
				if (item.execsScript_.Length == 0 && item.purchaseScript_.Length > 0) {
					ExecuteScript(item.purchaseScript_, popup);
				}
				else {
					ExecuteScript(item.execsScript_, popup);
				}
			}
			else {
				if (item.state_ == ItemData.STATE_UNFINDED) {
					item.ChangeState(ItemData.STATE_FINDED);
				}
				item.stock_ += count;
				if (item.Check(ItemData.FLAG_UNIQUE)) {
					item.stock_ = ClampMax(item.stock_, 1);
				}
			}
			if (popup) {
				if (count > 1) {
					AddPopupMessage(3, MyFormBase.LT("『<co=0000C8><0></co>』<1>個獲得", item.name_ + "\t" + count));
				}
				else {
					AddPopupMessage(3, MyFormBase.LT("『<co=0000C8><0></co>』獲得", item.name_));
				}
			}
		}

		/// <summary>
		/// そのスクリプトを持つ評価イベント.
		/// </summary>
		private EstEventData SearchEstEvent(int[][] script) {
			for (int i = 0; i < estEventData_.Length; i++) {
				if (estEventData_[i] != null && estEventData_[i].script_ == script) {
					return estEventData_[i];
				}
			}
			return null;
		}

		/// <summary>
		/// コマンドの index 番目の引数. 省略されていれば argi の次の値、それも無ければ def.
		/// </summary>
		private static int ScriptArg(int[] cmd, int index, int[] argi, int[] argiPos, int def) {
			if (index + 1 < cmd.Length) {
				return cmd[index + 1];
			}
			if (argi != null && argiPos[0] < argi.Length) {
				return argi[argiPos[0]++];
			}
			return def;
		}

		/// <summary>
		/// まだ使っていない数値引数.
		/// </summary>
		private static int[] RestArgi(int[] argi, int pos) {
			if (argi == null || pos == 0) {
				return argi;
			}
			int[] rest = new int[ClampMin(argi.Length - pos, 0)];
			if (rest.Length > 0) {
				JSystem.Arraycopy(argi, pos, rest, 0, rest.Length);
			}
			return rest;
		}

		/// <summary>
		/// スクリプトが開いたフォームを、スクリプトの終わりに積むように取っておきます.
		/// </summary>
		private void AddScriptForm(SubForm form) {
			if (form != null) {
				scriptForms_.AddElement(form);
			}
		}

		private void AddDelayEvent(DelayEvent de) {
			if (delayEvents_ == null) {
				delayEvents_ = new Vector();
			}
			delayEvents_.AddElement(de);
		}

		/// <summary>
		/// スクリプトを wait フレーム後に実行するように登録します.
		/// </summary>
		public void AddDelayScript(int[][] script, string args, int[] argi, int wait) {
			AddDelayEvent(new DelayEvent(script, 0, wait, -1, save_.ints[8], save_.ints[9], args, argi));
		}

		//---------------------------------------------------------------------------------------------------
		// 遅延イベントのスクリプトID: データのスクリプトは 種類 * DELAYID_KIND + データの番号 で保存する(-1: データに無い)

		/// <summary>
		/// データの種類ごとのスクリプト. 無ければnull.
		/// </summary>
		private int[][] GetDataScript(int kind, int index) {
			switch (kind) {
			case 0:
				return (index < eventData_.Length && eventData_[index] != null) ? eventData_[index].execsScript_ : null;
			case 1:
			case 2:
			case 3:
				if (index >= characters_.Length || characters_[index] == null) {
					return null;
				}
				return (kind == 1) ? characters_[index].execsScript_ : ((kind == 2) ? characters_[index].employScript_ : characters_[index].layoffScript_);
			case 4:
			case 5:
			case 6:
				if (index >= itemData_.Length || itemData_[index] == null) {
					return null;
				}
				return (kind == 4) ? itemData_[index].purchaseScript_ : ((kind == 5) ? itemData_[index].findsScript_ : itemData_[index].execsScript_);
			case 7:
			case 8:
			case 9:
				if (index >= entryData_.Length || entryData_[index] == null) {
					return null;
				}
				return (kind == 7) ? entryData_[index].findsScript_ : ((kind == 8) ? entryData_[index].champScriptTrue_ : entryData_[index].champScriptFalse_);
			case 10:
				return (index < trainingData_.Length && trainingData_[index] != null) ? trainingData_[index].execsScript_ : null;
			case 11:
			case 12:
				if (index >= tripleCrownData_.Length || tripleCrownData_[index] == null) {
					return null;
				}
				return (kind == 11) ? tripleCrownData_[index].findsScript_ : tripleCrownData_[index].winnerScript_;
			case 13:
				return (index < estEventData_.Length && estEventData_[index] != null) ? estEventData_[index].script_ : null;
			}
			return null;
		}

		private int GetDataScriptNum(int kind) {
			switch (kind) {
			case 0:
				return eventData_.Length;
			case 1:
			case 2:
			case 3:
				return characters_.Length;
			case 4:
			case 5:
			case 6:
				return itemData_.Length;
			case 7:
			case 8:
			case 9:
				return entryData_.Length;
			case 10:
				return trainingData_.Length;
			case 11:
			case 12:
				return tripleCrownData_.Length;
			case 13:
				return estEventData_.Length;
			}
			return -1;
		}

		/// <summary>
		/// 遅延させるスクリプトのID. データのスクリプトでなければ -1(スクリプトごと保存する).
		/// </summary>
		public int GetDelayId(int[][] script) {
			if (script == null) {
				return -1;
			}
			for (int kind = 0; GetDataScriptNum(kind) >= 0; kind++) {
				int num = GetDataScriptNum(kind);
				for (int i = 0; i < num; i++) {
					if (GetDataScript(kind, i) == script) {
						return kind * DELAYID_KIND + i;
					}
				}
			}
			return -1;
		}

		/// <summary>
		/// 遅延スクリプトIDのスクリプト.
		/// </summary>
		public int[][] GetDelayScript(int delayId) {
			int[][] script = GetDataScript(delayId / DELAYID_KIND, delayId % DELAYID_KIND);
			return (script != null) ? script : new int[0][];
		}

		//---------------------------------------------------------------------------------------------------
		// 条件スクリプト

		/// <summary>
		/// 条件スクリプトを調べます. 全ての行が成り立てば true(空なら true).
		/// 数を比べる条件は {条件, 最小[, 最大]} (人や物を指すものは {条件, ID, 最小[, 最大]}、最小の既定は1).
		/// </summary>
		public bool CheckTermScript(int[][] termsScript) {
			if (termsScript == null) {
				return true;
			}
			for (int i = 0; i < termsScript.Length; i++) {
				int[] t = termsScript[i];
				if (t == null || t.Length == 0) {
					continue;
				}
				if (!CheckTerm(t)) {
					return false;
				}
			}
			return true;
		}

		private bool CheckTerm(int[] t) {
			switch (t[0]) {
			case EventData.TERM_NG:
				return false;
			case EventData.TERM_MONEY:
				return CheckTermRange(save_.lngs[0], t, 1, 0);
			case EventData.TERM_EVENT:
				return CheckTermRange(eventNum_[TermArg(t, 1, 0)], t, 2, 1);
			case EventData.TERM_YEAR:
				return CheckTermRange(save_.ints[0] + 1, t, 1, 0);
			case EventData.TERM_MONTH:
				return CheckTermRange(save_.ints[1] + 1, t, 1, 0);
			case EventData.TERM_WEEK:
				return CheckTermRange(save_.ints[2] + 1, t, 1, 0);
			case EventData.TERM_HOUR:
				return CheckTermRange(GetHour(), t, 1, 0);
			case EventData.TERM_FIND_CHARACTER: {
				int id = TermArg(t, 1, -1);
				if (id == -1) {
					id = scriptArgCharacter_;
				}
				return id >= 0 && characters_[id].state_ != Character.STATE_UNFINDED;
			}
			case EventData.TERM_POINT:
				return CheckTermRange(save_.ints[17], t, 1, 0);
			case EventData.TERM_ENTRY: {
				EntryData entry = GetTermEntry(TermArg(t, 1, -1));
				return entry != null && CheckTermRange(entry.entryCount_, t, 2, 1);
			}
			case EventData.TERM_ABILITY:
				return abilityData_[TermArg(t, 1, 0)].state_ == AbilityData.STATE_ENABLE;
			case EventData.TERM_HORSE:
				return CheckTermRange(GetActiveHorse(), t, 1, 1);
			case EventData.TERM_WIN: {
				EntryData entry = GetTermEntry(TermArg(t, 1, -1));
				return entry != null && CheckTermRange(entry.championCount_, t, 2, 1);
			}
			case EventData.TERM_ESTIMATE: {
				int id = TermArg(t, 1, -1);
				if (id == -1) {
					id = scriptArgCharacter_;
				}
				if (id < 0) {
					return false;
				}
				Character chara = characters_[id];
				int percent = (chara.estimateMax_ > 0) ? chara.estimate_ * 100 / chara.estimateMax_ : 0;
				return CheckTermRange(percent, t, 2, 0);
			}
			case EventData.TERM_GRADE: {
				int grade = TermArg(t, 1, 0);
				if (scriptArgHorse_ != null) {
					return scriptArgHorse_.grade_ >= grade;
				}
				for (int i = 0; i < horseData_.Size(); i++) {
					HorseData horse = (HorseData) horseData_.ElementAt(i);
					if (horse.state_ == HorseData.STATE_OWN && horse.grade_ >= grade) {
						return true;
					}
				}
				return false;
			}
			case EventData.TERM_BUY:
				return CheckTermRange(itemData_[TermArg(t, 1, 0)].buyNum_, t, 2, 1);
			case EventData.TERM_BUILD:
				return CheckTermRange(stockFarm_.modelTable_[TermArg(t, 1, 0)].Size(), t, 2, 1);
			case EventData.TERM_SPECIAL: {
				// 来場者の支払い(0)、満足度(1)
				int kind = TermArg(t, 1, 0);
				int value = (kind == 0) ? scriptArgVisitMoney_ : scriptArgVisitSatisfaction_;
				return value >= 0 && CheckTermRange(value, t, 2, 0);
			}
			}
			if (Config.PRINT) {
				Log.Info("CheckTermScript: unknown term " + t[0], null);
			}
			return false;
		}

		private EntryData GetTermEntry(int id) {
			if (id == -1) {
				return scriptArgEntry_;
			}
			return (id < entryData_.Length) ? entryData_[id] : null;
		}

		private static int TermArg(int[] t, int index, int def) {
			return (index < t.Length) ? t[index] : def;
		}

		/// <summary>
		/// value が t[index] 以上(無ければ def 以上)、t[index + 1] があればそれ以下か.
		/// </summary>
		private static bool CheckTermRange(long value, int[] t, int index, int def) {
			if (value < TermArg(t, index, def)) {
				return false;
			}
			return index + 1 >= t.Length || value <= t[index + 1];
		}

		//---------------------------------------------------------------------------------------------------
		// ポップアップ用スクリプトバッファ: {int[] コマンド, JInteger 種類, string 文章, int[] {引数, 待ちフレーム}}
		// 牧場がポップアップの無いときに1つずつ取り出し、コマンドを実行して文章をポップアップに出す.

		public void AddPopupScriptBuffer(int[] command, int popupType, string message) {
			AddPopupScriptBuffer(command, popupType, message, -1, 0);
		}

		public void AddPopupScriptBuffer(int[] command, int popupType, string message, int arg, int delay) {
			if (popupScriptBuffer_ == null) {
				popupScriptBuffer_ = new Vector();
			}
			popupScriptBuffer_.AddElement(new object[] {
				(command != null) ? command : new int[0],
				new JInteger(popupType),
				(message != null) ? message : string.Empty,
				new int[] {arg, delay}});
		}

		//---------------------------------------------------------------------------------------------------
		// ポップアップメッセージ: 画面下から積み上がる短いお知らせ. 先頭の POPUP_LINES 件を表示し、表示時間が過ぎたら消す.

		public void AddPopupMessage(int popupType, string text) {
			AddPopupMessage(popupType, text, -1, -1, -1, 0, false, -1);
		}

		/// <summary>
		/// ポップアップメッセージを出します.
		/// x, y: 位置(-1: 画面下から積む)、seb, frame: 左に出す牧場のアイコン(seb -1: 無し)、
		/// front: 手前に出す(DrawPopupMessage(g, y, true) で描く)、time: 表示フレーム数(-1: 既定).
		/// </summary>
		public void AddPopupMessage(int popupType, string text, int x, int y, int seb, int frame, bool front, int time) {
			if (text == null || StringEx.Length(text) == 0) {
				return;
			}
			PopupMessage pm = new PopupMessage();
			pm.type_ = popupType;
			pm.text_ = text;
			pm.x_ = x;
			pm.y_ = y;
			pm.seb_ = seb;
			pm.frame_ = frame;
			pm.front_ = front;
			pm.time_ = 0;
			pm.timeMax_ = (time > 0) ? time : POPUP_TIME;
			popupMessages_.AddElement(pm);
		}

		public void ClearPopupMessages() {
			popupMessages_.RemoveAllElements();
		}

		/// <summary>
		/// その種類のポップアップメッセージを消します.
		/// </summary>
		public void RemovePopupMessages(int popupType) {
			for (int i = popupMessages_.Size() - 1; i >= 0; i--) {
				if (((PopupMessage) popupMessages_.ElementAt(i)).type_ == popupType) {
					popupMessages_.RemoveElementAt(i);
				}
			}
		}

		/// <summary>
		/// 1フレーム進めます.
		/// </summary>
		public void UpdatePopupMessage() {
			for (int i = 0; i < popupMessages_.Size() && i < POPUP_LINES; i++) {
				PopupMessage pm = (PopupMessage) popupMessages_.ElementAt(i);
				pm.time_++;
				if (pm.time_ >= pm.timeMax_) {
					popupMessages_.RemoveElementAt(i);
					i--;
				}
			}
		}

		public void DrawPopupMessage(Graphics g, int bottomY) {
			DrawPopupMessage(g, bottomY, false, -1);
		}

		public void DrawPopupMessage(Graphics g, int bottomY, bool front) {
			DrawPopupMessage(g, bottomY, front, -1);
		}

		public void DrawPopupMessage(Graphics g, int bottomY, int formType) {
			DrawPopupMessage(g, bottomY, false, formType);
		}

		/// <summary>
		/// ポップアップメッセージを bottomY の上に積んで描きます.
		/// front: 手前のものだけ描くか、formType: POPUP_TYPE_FORM 以上の種類はこれと同じものだけ描く.
		/// </summary>
		public void DrawPopupMessage(Graphics g, int bottomY, bool front, int formType) {
			int width = GameView.GetInstance().GetGameWidth();
			int row = 0;
			for (int i = 0; i < popupMessages_.Size() && i < POPUP_LINES; i++) {
				PopupMessage pm = (PopupMessage) popupMessages_.ElementAt(i);
				if (pm.type_ >= POPUP_TYPE_FORM && pm.type_ != formType) {
					continue;
				}
				// 行は手前と奥で共通
				int y = (pm.y_ != -1) ? pm.y_ : bottomY - (row + 1) * POPUP_HEIGHT - 2;
				row++;
				if (pm.front_ != front) {
					continue;
				}
				int slide = ClampMin(POPUP_SLIDE_TIME - pm.time_, 0) * width / (POPUP_SLIDE_TIME * 2);
				int x = ((pm.x_ != -1) ? pm.x_ : 4) + slide;
				int[] rgb = POPUP_RGB[Clamp(pm.type_, 0, POPUP_RGB.Length - 1)];
				g.SetColor(20, 20, 30);
				g.FillRect(x, y, width - 8, POPUP_HEIGHT - 2);
				g.SetColor(rgb[0], rgb[1], rgb[2]);
				g.FillRect(x, y, 4, POPUP_HEIGHT - 2);
				int textX = x + 8;
				if (pm.seb_ >= 0 && resFarm_ != null && pm.seb_ < resFarm_.seb.Length) {
					resFarm_.DrawSeb(g, textX, y + 1, pm.seb_, pm.frame_);
					textX += 18;
				}
				g.SetColor(255, 255, 255);
				g.DrawString(pm.text_, textX, y + 2);
			}
		}
	}
}
