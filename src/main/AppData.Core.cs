using System;
using java.lang;
using java.util;
using java.io;
using bririlin.common.cfg;
using bririlin.unity.form;
using bririlin.unity.io;
using bririlin.unity.m3d4.util3d;
using bririlin.unity.ui;
using bririlin.unity.util;
using data;
using form;
using game;
using game.farm;
using game.race;

namespace main
{
	public partial class AppData
	{
		private static AppData instance_;

		//------------------------------------------------------------
		//	定数
		//------------------------------------------------------------
		/// <summary>アプリのバージョン</summary>
		public const int APPLI_VERSION = 100;
		/// <summary>ユーザー登録(認証)の送り先</summary>
		public const string REGIST_URL = "http://localhost/regist.cgi";
		/// <summary>1時間(秒)</summary>
		public const int TIME_HOUR = 60 * 60;
		/// <summary>ゲームフラグ: 出走可能</summary>
		public const int FLAG_ENTRY = 1;
		/// <summary>画面の幅(ウィンドウの中央の2倍)</summary>
		public const int EVENT_FATIGUE_RACE_ASK = 240;
		/// <summary>save_.ints: 購入できる馬の数の基準</summary>
		public const int PROP_IDX_CTL_POS = 43;

		public const int COLOR_FONT_BLACK = (30 << 16) | (30 << 8) | 30;
		public const int COLOR_SELECT_TEXT = (255 << 16) | (255 << 8) | 255;
		public const int COLOR_SELECT_BG = (60 << 16) | (100 << 8) | 200;
		public const int COLOR_RULED_LINE = (200 << 16) | (200 << 8) | 200;

		// resCom_ のSEB
		public const int RESCOM_SEB_TEX_GAUGE = 2;
		public const int RESCOM_SEB_NOTABILITY_GAUGE = 83;
		public const int RESCOM_SEB_ABILITY_BG = 55;
		public const int RES_SEB_ICON = 35;
		public const int RES_SEB_GAUGE_FATIGUE = 87;
		public const int RES_SEB_DIGIT5_NUM_CB = 104;
		// resFarm_ のSEB
		public const int RESFARM_SEB_CALC_RESULT = 18;
		public const int FARM_SEB_REND_NUM_BEIGE = 57;
		public const int FARM_SEB_MARK_HEROE = 37;
		public const int FARM_SEB_MARK_GUTS = 38;
		public const int FARM_SEB_MARK_LUCK = 39;
		public const int FARM_SEB_MARK_TRICK = 41;
		public const int FARM_SEB_MARK_WONDER = 42;
		public const int FARM_SEB_MARK_TEMP = 43;
		public const int FARM_SEB_MARK_INTELLIGENCE = 48;
		public const int FARM_SEB_MARK_HEROE_FOAL = 49;
		public const int FARM_SEB_MARK_GUTS_FOAL = 50;
		public const int FARM_SEB_MARK_LUCK_FOAL = 51;
		public const int FARM_SEB_MARK_TRICK_FOAL = 52;
		public const int FARM_SEB_MARK_WONDER_FOAL = 55;
		public const int FARM_SEB_MARK_TEMP_FOAL = 57;
		public const int FARM_SEB_MARK_INTELLIGENCE_FOAL = 63;

		/// <summary>Zリストの数</summary>
		public const int ZLIST_NUM = 5;
		/// <summary>Zリストの種類: 3Dのエフェクト</summary>
		public const int ZTYPE_EFFECT3D = 7;
		/// <summary>エフェクトの種類</summary>
		public const int EFFECT_SURPLUS = 0;
		public const int EFFECT_FARMPOINT = 1;
		public const int EFFECT_KICK = 2;
		public const int EFFECT_SMOKE = 3;

		/// <summary>BGMとして鳴らすサウンド番号</summary>
		public static readonly int[] BGM = {0, 1, 2, 3, 4, 20};
		/// <summary>マスの上下左右(0: -Y, 1: +X, 2: +Y, 3: -X)</summary>
		public static readonly int[][] DIRECT1 = {new int[] {0, -1}, new int[] {1, 0}, new int[] {0, 1}, new int[] {-1, 0}};
		/// <summary>DIRECT1 の向きのクォータービューでの向き(Xを2倍すると画面の位置の向き)</summary>
		public static readonly int[][] DIRECT4 = {new int[] {1, -1}, new int[] {1, 1}, new int[] {-1, 1}, new int[] {-1, -1}};
		/// <summary>16方向の単位ベクトル</summary>
		public static readonly float[][] ROTATE16VECTOR = MakeRotate16Vector();
		/// <summary>疲労ゲージの色(通常、中間、危険)</summary>
		public static readonly int[][] FATIGUE_RGB = {new int[] {60, 160, 240}, new int[] {240, 200, 60}, new int[] {240, 60, 60}};
		/// <summary>馬のモーション毎の{1コマのフレーム数, 方向毎のコマ数}</summary>
		public static readonly int[][] HORSE_PARAMS = MakeHorseParams();
		public static readonly string[] NUMBER_WIDE = {"０", "１", "２", "３", "４", "５", "６", "７", "８", "９"};
		public static readonly string[] TRACKNAME = {"芝", "ダート"};
		/// <summary>コース種類のアイコン(resCom_ seb74 のフレーム)</summary>
		public static readonly int[] TRACKICON = {20, 21};
		public static readonly string[] FUKIDASHITEXT = {"!", "?", "♪", "…", "♥", "zzz", "$", "+", "-", "×"};
		/// <summary>収支レポートの項目(AddMoney/SubMoney の type)</summary>
		public static readonly string[] REPORTTEXT = {"賞金", "建築", "施設", "アイテム", "人件費", "馬", "その他"};
		/// <summary>収支レポートの項目で表示する欄(1: 収入, 2: 支出)</summary>
		public static readonly int[] REPORTFLAGS = {1, 2, 3, 2, 3, 3, 3};
		/// <summary>新しいゲームの所持金、月(4月)、週(6時から)</summary>
		public const long START_MONEY = 500000;
		public const int START_MONTH = 3;
		public const int START_WEEK = 1;
		/// <summary>馬メダルの上限</summary>
		public const int POINT_MAX = 999;
		/// <summary>人の体のパーツ(レコード15)</summary>
		public static readonly string[] RESBPARTSNAME = {"body0.inf", "body1.inf"};
		/// <summary>馬のパーツ(レコード21)</summary>
		public static readonly string[] RESHPARTSNAME = {"head.inf", "body.inf"};
		/// <summary>サウンドファイル名([ストア][レコード])</summary>
		public static readonly string[][] RSFILENAMESS = {new string[0], new string[] {"", "", "", "", "1/4"}};
		/// <summary>ソフトキーのラベル</summary>
		public static string[] softLabels_ = {"", "終了", "戻る", "ｾｰﾌﾞ", "ﾒﾆｭｰ", "ｻｲﾄ", "詳細", "名前", "決定", "回転", "切替", "ｽﾀｰﾄ", "情報", "やめる", "並替", "診断", "完了"};
		/// <summary>ソフトキー1, 2</summary>
		private static readonly int[] SOFT_KEYS = {1 << 21, 1 << 22};

		public static Property[] defSaveP_ = {new Property(null, new int[300], null, null, null)};
		public static int[] defSaveI_ = MakeDefSaveI();
		public static long[] defSaveL_ = new long[3];
		public static string[] defSaveS_ = {"", ""};
		public static byte[][] defSaveB_ = new byte[22][];
		public static Property[] defSysSaveP_ = null;
		public static int[] defSysSaveI_ = new int[19];
		public static long[] defSysSaveL_ = new long[1];
		public static string[] defSysSaveS_ = new string[11];
		public static byte[][] defSysSaveB_ = new byte[7][];

		/// <summary>救助アイテムのID</summary>
		public static int ITEMID_RESCUE = -1;
		public static string[] talks_;

		//------------------------------------------------------------
		//	フォーム
		//------------------------------------------------------------
		public BootForm frmBoot_;
		public TitleForm frmTitle_;
		public FarmForm frmFarm_;
		public RaceForm frmRace_;

		//------------------------------------------------------------
		//	セーブデータ
		//------------------------------------------------------------
		public Property save_;
		public Property sysSave_;
		public int currentSaveSlot_;
		public int saveLine_;
		public string platform_ = "U";

		//------------------------------------------------------------
		//	マスターデータ
		//------------------------------------------------------------
		public Character[] characters_;
		public string[] characterSource_;
		public ChipModel[] chipModels_;
		public ChipModel[] chipModelsTraining_;
		public int[] modelIdToTraining;
		public int[] customerChipModels_;
		public RaceTrackData[] circuitData_;
		public EntryData[] entryData_;
		public BloodData[] bloodData_;
		public ItemData[] itemData_;
		public TrainingData[] trainingData_;
		public AbilityData[] abilityData_;
		public EstEventData[] estEventData_;
		public TripleCrownData[] tripleCrownData_;
		public HorseData[] horseDataBase_;
		public EventData[] eventData_;
		public EventData[] updateEventData_;
		public string[] manualTexts_;
		public string[] newsTitles_;
		public string[] newsTexts_;
		public int[] newsTypes_;
		public string[] eventMsgs_;
		public int[][] mapInfo_;
		public byte[][] mapImageSource_;
		public Image mapImage_;
		public int[] mapDistRound_;
		public int[][] mapDistGateToGoal_;
		public int[] bodyHeadHeight_;

		//------------------------------------------------------------
		//	ゲームの状態
		//------------------------------------------------------------
		public Vector horseData_;
		public Vector allHumans_;
		public Vector[] humans_;
		public StockFarm stockFarm_;
		public RaceTrack raceTrack_;
		public int[] eventNum_;
		public BaseData[][] checkScriptData_;
		public int[] checkScriptIndex_;
		public int checkScriptWait_;
		public Vector delayEvents_;
		public Vector popupScriptBuffer_;
		public Vector popupMessages_;
		public Vector customerTask_;
		public Vector mateTask_;
		public Vector strTable_;
		public Vector objects_;
		public Vector effect_;
		public int[][] candidacyVotes_;
		public int[][] lastCandidacyVotes_;
		public long[][][] recordReports_;
		public int loadedChipResourceSeason_;
		public int scriptArgCharacter_;
		public EntryData scriptArgEntry_;
		public HorseData scriptArgHorse_;
		public FarmMapChip scriptArgMapChip_;
		public int scriptArgVisitMoney_;
		public int scriptArgVisitSatisfaction_;

		//------------------------------------------------------------
		//	リソース
		//------------------------------------------------------------
		public ResourceManager resCom_;
		public ResourceManager resTitle_;
		public ResourceManager resFarm_;
		public ResourceManager resFarmEx_;
		public ResourceManager resRace_;
		public ResourceManager resPrize_;
		public ResourceManager resResident_;
		public ResourceManager resBody_;
		public ResourceManager resHead_;
		public ResourceManager resHorse_;
		public ResourceManager resAudience_;
		public ResourceManager resEntrance_;
		public ResourceManager resTransport_;
		public ResourceManager resSound_;
		public ResourceManager[] resChip_;
		public ResourceManager[] resBodyParts_;
		public ResourceManager[] resHorseParts_;

		private int bgm_ = -1;
		private int se_ = -1;

		// 作業用
		public int[][][] gameObjects_;
		public int[] gameObjectSize_;
		public Human[] drawChipModel_tmp = new Human[1];
		public int[] getNearNeighborNode_list = new int[4];
		public int[] convertHorseSeb_result = new int[2];
		public int[] getSebSegmentLines_tmp1 = new int[4];
		public int[] getSebSegmentLines_tmp2 = new int[8];
		public int[] getSebZExtLines_tmp1 = new int[4];
		public int[] getSebZExtLines_tmp2 = new int[8];

		//===================================================================================================
		// クォータービュー: マップのマス(xi, yi)は幅60高さ30のひし形で、左上が((xi - yi) * 30, (xi + yi) * 15)

		public int[] GetIsometric(int xi, int yi) {
			return new int[] {GetIsometricX(xi, yi), GetIsometricY(xi, yi)};
		}

		public int GetIsometricX(int xi, int yi) {
			return (xi - yi) * 30;
		}

		public int GetIsometricY(int xi, int yi) {
			return (xi + yi) * 15;
		}

		/// <summary>
		/// マスの中心の座標.
		/// </summary>
		public int[] GetCellCenter(int xi, int yi) {
			return GetCellCenter(xi, yi, 0, 0);
		}

		public int[] GetCellCenter(int xi, int yi, int ofsX, int ofsY) {
			return new int[] {GetIsometricX(xi, yi) + 30 + ofsX, GetIsometricY(xi, yi) + 15 + ofsY};
		}

		/// <summary>
		/// クォータービューの座標を真上から見た座標(ひし形を正方形に)に変えます.
		/// </summary>
		public static int[] TransformTopView(int x, int y) {
			return new int[] {TransformTopViewX(x, y), TransformTopViewY(x, y)};
		}

		public static int TransformTopViewX(int x, int y) {
			return x + y * 2;
		}

		public static int TransformTopViewY(int x, int y) {
			return y * 2 - x;
		}

		/// <summary>
		/// 真上から見た座標をクォータービューの座標に戻します.
		/// </summary>
		public static int[] TransormIsometricView(int x, int y) {
			return new int[] {(x - y) / 2, (x + y) / 4};
		}

		public static int Clamp(int v, int min, int max) {
			return ClampMin(ClampMax(v, max), min);
		}

		public static long Clamp(long v, long min, long max) {
			return ClampMin(ClampMax(v, max), min);
		}

		public static float Clamp(float v, float min, float max) {
			return ClampMin(ClampMax(v, max), min);
		}

		public static int ClampMax(int v, int max) {
			return (v > max) ? max : v;
		}

		public static long ClampMax(long v, long max) {
			return (v > max) ? max : v;
		}

		public static float ClampMax(float v, float max) {
			return (v > max) ? max : v;
		}

		public static int ClampMin(int v, int min) {
			return (v < min) ? min : v;
		}

		public static long ClampMin(long v, long min) {
			return (v < min) ? min : v;
		}

		public static float ClampMin(float v, float min) {
			return (v < min) ? min : v;
		}

		public static int Max(int a, int b) {
			return (a > b) ? a : b;
		}

		public static int Min(int a, int b) {
			return (a < b) ? a : b;
		}

		/// <summary>
		/// 3桁毎にカンマで区切ります.
		/// </summary>
		public static string CommaSeparate(long value) {
			return MyFormBase.Comma(value);
		}

		public static void Gc() {
			GC.Collect();
		}

		public static AppData GetInstance() {
			if (instance_ == null) {
				instance_ = new AppData();
			}
			return instance_;
		}

		private AppData() {
			resChip_ = new ResourceManager[2];
			resBodyParts_ = new ResourceManager[RESBPARTSNAME.Length];
			resHorseParts_ = new ResourceManager[RESHPARTSNAME.Length];
			humans_ = new Vector[Human.TYPE_END];
			allHumans_ = new Vector();
			objects_ = new Vector();
			effect_ = new Vector();
			popupMessages_ = new Vector();
			frmBoot_ = new BootForm();
			frmTitle_ = new TitleForm();
		}

		public string Replace(string text, string arg) {
			return MyFormBase.Replace(text, arg);
		}

		private static float[][] MakeRotate16Vector() {
			float[][] v = new float[16][];
			for (int i = 0; i < v.Length; i++) {
				v[i] = new float[] {FastMath.Sin(i * 22.5f), FastMath.Cos(i * 22.5f)};
			}
			return v;
		}

		/// <summary>
		/// セーブデータの数値の初期値(ints[14]: セーブデータの形式、1 は馬の数を4バイトで書く).
		/// </summary>
		private static int[] MakeDefSaveI() {
			int[] ints = new int[80];
			ints[14] = 1;
			return ints;
		}

		private static int[][] MakeHorseParams() {
			int[][] p = new int[23][];
			for (int i = 0; i < p.Length; i++) {
				p[i] = new int[] {5, 4};
			}
			return p;
		}

		/// <summary>
		/// 頭の上に獲得した馬メダルを浮かべます(座標はマップ上).
		/// </summary>
		public void AddEffectFarmPoint(int headCenterX, int y, int value) {
			effect_.AddElement(new int[] {EFFECT_FARMPOINT, headCenterX, y, value, 0});
		}

		/// <summary>
		/// 蹴り上げた土(座標はマップ上、zは高さ、kickTypeは馬場の種類: 3 なら舞い上がらない).
		/// </summary>
		public void AddEffectKick(float x, float y, int z, float vx, float vy, float vz, int p6, int p7, int kickType) {
			if (kickType == 3) {
				vx = vy = vz = 0;
			}
			objects_.AddElement(new float[] {EFFECT_KICK, x, y, z, vx, vy, vz, 0, kickType});
		}

		/// <summary>
		/// 土煙(座標はマップ上、zは高さ).
		/// </summary>
		public void AddEffectSmoke(int x, int y, int z, float vx, float vy, int vz) {
			objects_.AddElement(new float[] {EFFECT_SMOKE, x, y, z, vx, vy, vz, 0, 0});
		}

		/// <summary>
		/// 頭の上に収支(マイナスもある)を浮かべます(座標はマップ上).
		/// </summary>
		public void AddEffectSurplus(int headCenterX, int y, int money) {
			effect_.AddElement(new int[] {EFFECT_SURPLUS, headCenterX, y, money, 0});
		}

		/// <summary>
		/// エラーの記録(システムデータ)に書き足します(最後の1024文字を残す).
		/// </summary>
		public void AddErrorLog(string log) {
			sysSave_.strs[10] += log;
			if (StringEx.Length(sysSave_.strs[10]) > 1024) {
				sysSave_.strs[10] = StringEx.SubstringJ(sysSave_.strs[10], StringEx.Length(sysSave_.strs[10]) - 1024);
			}
		}

		/// <summary>
		/// 入金します(type: 収支レポートの項目).
		/// </summary>
		public void AddMoney(long money, int type) {
			save_.lngs[0] += money;
			AddReport(0, type, money);
		}

		/// <summary>
		/// 馬メダルを増やします(999まで).
		/// </summary>
		public void AddPoint(int value) {
			save_.ints[17] = ClampMax(save_.ints[17] + value, POINT_MAX);
		}

		/// <summary>
		/// 収支レポートの今月と今年に足します(dir 0: 収入, 1: 支出).
		/// </summary>
		private void AddReport(int dir, int type, long money) {
			for (int period = 0; period < recordReports_.Length; period++) {
				recordReports_[period][dir][type] += money;
			}
		}

		/// <summary>
		/// データリストをIDで引けるように並べ直します(長さ = 最大ID + 1, 欠番はnull).
		/// kind: 0 キャラクター, 1 チップ, 2 イベント, 3 サーキット, 4 エントリー.
		/// </summary>
		public BaseData[] AdjustDataList(BaseData[] list, int kind) {
			int max = -1;
			for (int i = 0; i < list.Length; i++) {
				if (list[i] != null && list[i].id_ > max) {
					max = list[i].id_;
				}
			}
			BaseData[] result;
			switch (kind) {
			case 0:
				result = new Character[max + 1];
				break;
			case 1:
				result = new ChipModel[max + 1];
				break;
			case 2:
				result = new EventData[max + 1];
				break;
			case 3:
				result = new RaceTrackData[max + 1];
				break;
			case 4:
				result = new EntryData[max + 1];
				break;
			default:
				result = (BaseData[]) Array.CreateInstance(list.GetType().GetElementType(), max + 1);
				break;
			}
			for (int i = 0; i < list.Length; i++) {
				if (list[i] != null) {
					result[list[i].id_] = list[i];
				}
			}
			return result;
		}

		/// <summary>
		/// ユーザー登録(認証)を行います. 失敗したら例外.
		/// </summary>
		public byte[] CgiRegist(string userId, string friendId) {
			byte[] result = Http.Post(REGIST_URL, System.Text.Encoding.UTF8.GetBytes("ver=" + APPLI_VERSION + "&uid=" + userId + "&fid=" + friendId));
			if (result == null) {
				throw new Exception("regist error " + Http.GetErrorCode());
			}
			return result;
		}

		/// <summary>
		/// 所持金が足りるか.
		/// </summary>
		public bool CheckMoney(long cost) {
			return save_.lngs[0] >= cost;
		}

		/// <summary>
		/// 夜か(19時から6時まで).
		/// </summary>
		public bool CheckNightTime() {
			return CheckNightTime(GetTime());
		}

		public bool CheckNightTime(int time) {
			int h = time / TIME_HOUR % 24;
			return h < 6 || 19 <= h;
		}

		/// <summary>
		/// 全てのZリストを空にします.
		/// </summary>
		public void ClearZSortObjects() {
			for (int i = 0; i < ZLIST_NUM; i++) {
				ClearZSortObjects(i);
			}
		}

		public void ClearZSortObjects(int list) {
			if (gameObjects_ == null) {
				gameObjects_ = new int[ZLIST_NUM][][];
				gameObjectSize_ = new int[ZLIST_NUM];
				for (int i = 0; i < ZLIST_NUM; i++) {
					gameObjects_[i] = new int[64][];
				}
			}
			gameObjectSize_[list] = 0;
			main.zext.ZExtension.Clear(list);
		}

		/// <summary>
		/// 二つの範囲 {x, y, 幅, 高さ} を合わせた範囲(null は無し).
		/// </summary>
		public short[] CompositeRect(short[] rect, short[] other) {
			if (rect == null) {
				return (other == null) ? null : (short[]) other.Clone();
			}
			if (other == null) {
				return rect;
			}
			int left = Min(rect[0], other[0]);
			int top = Min(rect[1], other[1]);
			int right = Max(rect[0] + rect[2], other[0] + other[2]);
			int bottom = Max(rect[1] + rect[3], other[1] + other[3]);
			return new short[] {(short) left, (short) top, (short) (right - left), (short) (bottom - top)};
		}

		/// <summary>
		/// 向きを変えたモデル. 向きはコマで持つので、モデルはそのまま.
		/// </summary>
		public ChipModel ConvertRotateModel(ChipModel model) {
			return model;
		}

		/// <summary>
		/// 角の丸い四角の枠(r: 角の大きさ).
		/// </summary>
		public void DrawArcRect(Graphics g, int x, int y, int w, int h, int r) {
			if (w <= 0 || h <= 0) {
				return;
			}
			g.DrawLine(x + r, y, x + w - r, y, 1f);
			g.DrawLine(x + r, y + h, x + w - r, y + h, 1f);
			g.DrawLine(x, y + r, x, y + h - r, 1f);
			g.DrawLine(x + w, y + r, x + w, y + h - r, 1f);
			g.DrawLine(x, y + r, x + r, y, 1f);
			g.DrawLine(x + w - r, y, x + w, y + r, 1f);
			g.DrawLine(x, y + h - r, x + r, y + h, 1f);
			g.DrawLine(x + w - r, y + h, x + w, y + h - r, 1f);
		}

		/// <summary>
		/// 2Dのエフェクト(収支、馬メダル)を描画します(camX, camY: カメラの位置).
		/// </summary>
		public void DrawEffect(Graphics g, int camX, int camY) {
			for (int i = 0; i < effect_.Size(); i++) {
				int[] e = (int[]) effect_.ElementAt(i);
				int x = e[1] - camX;
				int y = e[2] - camY - bririlin.unity.graph.Graph.Easing(0, 12, 10, e[4], 80);
				if (e[0] == EFFECT_SURPLUS) {
					DrawNumImage(g, e[3] < 0 ? 23 : 24, e[3] < 0 ? "" : ";", System.Math.Abs((long) e[3]), "", x, y, 0, 2);
				} else {
					resCom_.DrawSeb(g, x - 12, y, 45, 1);
					DrawNumImage(g, 44, ";", e[3], "", x, y, 0, 0);
				}
			}
		}

		/// <summary>
		/// 3Dのエフェクト(土、土煙)をZリスト0に入れます(ofsX, ofsY: 画面の位置へのずらし, clip: 表示範囲).
		/// </summary>
		public void DrawEffect3D(int ofsX, int ofsY, int[] clip) {
			if (resRace_ == null) {
				return;
			}
			for (int i = 0; i < objects_.Size(); i++) {
				float[] e = objects_.ElementAt(i) as float[];
				if (e == null) {
					continue;
				}
				int seb = (e[0] == EFFECT_KICK) ? 30 : 36;
				int frame = ClampMax((int) e[7] / 2, resRace_.seb[seb].GetMaxFrame() - 1);
				int x = (int) e[1] + ofsX;
				int y = (int) (e[2] - e[3]) + ofsY;
				if (x < clip[0] - 30 || clip[0] + clip[2] + 30 < x || y < clip[1] - 30 || clip[1] + clip[3] + 30 < y) {
					continue;
				}
				InsertGameObject(0, ZTYPE_EFFECT3D, i, (int) e[2] * 100 + 50, seb, frame, x, y);
			}
		}

		/// <summary>
		/// フキダシ(resCom_ seb30 のコマ fukiId)を描画します. 出てから(frame)数フレームは弾んで出てきます.
		/// </summary>
		public void DrawFukidashi(Graphics g, int x, int y, int fukiId, int frame) {
			int scale = bririlin.unity.graph.Graph.Easing(500, 1000, 4, frame, 80);
			DrawSeb(g, x, y, resCom_.seb[30], resCom_.img, fukiId, scale, scale);
		}

		/// <summary>
		/// 数字の画像(resCom_ の seb: コマ = 文字 - '0'、':' は 10、';' は 11)で値を描画します.
		/// </summary>
		/// <param name="space">文字の間隔</param>
		/// <param name="anchor">2: 中央揃え, 4: 右揃え</param>
		public void DrawNumImage(Graphics g, int seb, object value, float x, float y, int space, int anchor) {
			DrawNumImage(g, seb, string.Empty, 0, string.Empty, x, y, space, anchor, value.ToString());
		}

		public void DrawNumImage(Graphics g, int seb, string prefix, long value, string suffix, float x, float y, int anchor) {
			DrawNumImage(g, seb, prefix, value, suffix, x, y, 0, anchor);
		}

		public void DrawNumImage(Graphics g, int seb, string prefix, long value, string suffix, float x, float y, int space, int anchor) {
			DrawNumImage(g, seb, prefix, value, suffix, x, y, space, anchor, null);
		}

		private void DrawNumImage(Graphics g, int sebNo, string prefix, long value, string suffix, float x, float y, int space, int anchor, string text) {
			if (text == null) {
				text = prefix + System.Math.Abs(value) + suffix;
			}
			Seb seb = resCom_.seb[sebNo];
			int[] sp = seb.GetSprite(0, 0);
			int w = sp[4] + space;
			int total = text.Length * w - space;
			if ((anchor & 2) != 0) {
				x -= total / 2;
			} else if ((anchor & 4) != 0) {
				x -= total;
			}
			for (int i = 0; i < text.Length; i++) {
				int frame = text[i] - '0';
				if (0 <= frame && frame < seb.GetMaxFrame()) {
					seb.DrawFrame(g, x, y, resCom_.img, frame);
				}
				x += w;
			}
		}

		/// <summary>
		/// スプライトを拡大縮小して描画し、描画範囲 {x, y, 幅, 高さ} を返します(g が null なら範囲だけ).
		/// </summary>
		/// <param name="scaleX">横の倍率(1000 で等倍)</param>
		public int[] DrawSeb(Graphics g, int x, int y, Seb seb, Image[] img, int frame, int scaleX, int scaleY) {
			return DrawSeb(g, x, y, seb, img, frame, scaleX, scaleY, -1, -1);
		}

		/// <param name="width">描画する幅(-1: 倍率どおり)</param>
		public int[] DrawSeb(Graphics g, int x, int y, Seb seb, Image[] img, int frame, int scaleX, int scaleY, int width, int height) {
			short[] r = seb.GetBoundingRect(frame);
			float sx = (width == -1 || r[2] == 0) ? scaleX / 1000f : (float) width / r[2];
			float sy = (height == -1 || r[3] == 0) ? scaleY / 1000f : (float) height / r[3];
			int[] rect = {x + (int) (r[0] * sx), y + (int) (r[1] * sy), (int) (r[2] * sx), (int) (r[3] * sy)};
			if (g != null) {
				int[][] sprites = seb.GetSprites(frame);
				for (int i = 0; i < sprites.Length; i++) {
					int[] sp = sprites[i];
					if (sp[1] < 0 || sp[1] >= img.Length) {
						continue;
					}
					g.DrawScaledImage(img[sp[1]], (int) (x + sp[6] * sx), (int) (y + sp[7] * sy), (int) (sp[4] * sx), (int) (sp[5] * sy), sp[2], sp[3], sp[4], sp[5]);
				}
			}
			return rect;
		}

		/// <summary>
		/// ウィンドウの中の枠付きの箱を描画します(type 0: 白地).
		/// </summary>
		public void DrawBox(Graphics g, int x1, int y1, int x2, int y2, int type) {
			g.SetColor(255, 255, 255);
			g.FillRect(x1, y1, x2 - x1 + 1, y2 - y1 + 1);
			g.SetColor(42, 42, 42);
			g.DrawRect2(x1 - 1, y1 - 1, x2 - x1 + 3, y2 - y1 + 3);
		}

		/// <summary>
		/// スプライトを幅 width、高さ height(-1: そのまま)に伸ばして描画します.
		/// </summary>
		public void DrawSebScale(Graphics g, int x, int y, Seb seb, int frame, int width, int height) {
			DrawSeb(g, x, y, seb, seb.GetManager().img, frame, 1000, 1000, width, height);
		}

		/// <summary>
		/// Zリスト list の物を並んだ順に描画します(mask: 描画する種類のビット).
		/// </summary>
		public void DrawZSortObjects(Graphics g, int list, int mask) {
			for (int i = 0; i < gameObjectSize_[list]; i++) {
				int[] go = gameObjects_[list][i];
				if ((mask & (1 << go[0])) != 0) {
					DrawGameObject(g, go);
				}
			}
		}

		private void DrawGameObject(Graphics g, int[] go) {
			switch (go[0]) {
			case 0://フキダシ
				DrawFukidashi(g, go[5], go[6], go[4], go[8]);
				break;
			case 1://人
				DrawHuman(g, go[5], go[6], go[3], go[4], go[1]);
				break;
			case 2://人(自分のリソース)
				ResourceManager res = ((Human) allHumans_.ElementAt(go[1])).GetResource();
				res.seb[go[3]].DrawFrame(g, go[5], go[6], res.img, go[4], go[8]);
				break;
			case 3://チップ
				Seb seb = resChip_[go[3] / 1000].seb[go[3] % 1000];
				int start = 0;
				int end = seb.GetLayersNum();
				if (go[8] != -1) {
					start = go[8] >> 16;
					end = go[8] & 0xffff;
				}
				for (int j = start; j < end; j++) {
					seb.DrawFrame(g, go[5], go[6], resChip_[go[3] / 1000].img, go[4], j);
				}
				break;
			case 4://レース
				resRace_.seb[go[3]].DrawFrame(g, go[5], go[6], resRace_.img, go[4], go[8]);
				break;
			case 5://牧場
				resFarm_.seb[go[3]].DrawFrame(g, go[5], go[6], resFarm_.img, go[4], go[8]);
				break;
			case 6://共通
				resCom_.seb[go[3]].DrawFrame(g, go[5], go[6], resCom_.img, go[4], go[8]);
				break;
			case 11://馬
				DrawHorse(g, go[5], go[6], (HorseData) horseData_.ElementAt(go[1]), go[3], go[4]);
				break;
			case 13://観客
				int[][] sprites = resAudience_.seb[go[3]].GetSprites(go[4]);
				for (int j = 0; j < sprites.Length; j++) {
					int[] sp = sprites[j];
					if (go[1] < 0) {
						resAudience_.seb[go[3]].DrawFrame(g, go[5], go[6], resAudience_.img, go[4], j);
					} else {
						g.DrawImage(resAudience_.img[go[1]], go[5] + sp[6], go[6] + sp[7], sp[2], sp[3], sp[4], sp[5]);
					}
				}
				break;
			case 14://ハロン棒
				resRace_.seb[go[3]].DrawFrame(g, go[5], go[6], resRace_.img, go[4]);
				DrawNumImage(g, 0, (long) go[1], go[5], go[6] - 10, 0, 2);
				break;
			case 15://チップのスプライト
				resChip_[go[3] / 1000].seb[go[3] % 1000].DrawFrame(g, go[5], go[6], resChip_[go[3] / 1000].img, go[4], go[8]);
				break;
			case 16://調教中
				resCom_.seb[go[3]].DrawFrame(g, go[5], go[6], resCom_.img, go[4]);
				break;
			case 17://馬の能力アップ
				Human horse = (Human) allHumans_.ElementAt(go[1]);
				int[] up = (int[]) horse.paramUpTask_.FirstElement();
				int icon = HorseData.GetStatusIcon(up[0]);
				if (icon != -1) {
					resCom_.DrawSeb(g, go[5] - 20, go[6], 74, icon);
				}
				DrawNumImage(g, 24, ";", up[1], "", go[5], go[6], 0, 0);
				break;
			case 18://家の中
				DrawFukidashi(g, go[5], go[6], 5, 20);
				break;
			case 20://客の満足度
				resFarm_.DrawSeb(g, go[5], go[6], 63, go[4]);
				break;
			case 22://施設の能力アップ
				Building building = (Building) stockFarm_.buildings_.ElementAt(go[1]);
				int[] task = (int[]) building.paramUpTask_.FirstElement();
				DrawNumImage(g, 24, ";", task[1], "", go[5], go[6], 0, 2);
				break;
			case ZTYPE_EFFECT3D://土、土煙
				resRace_.seb[go[3]].DrawFrame(g, go[5], go[6], resRace_.img, go[4]);
				break;
			}
		}

		/// <summary>
		/// 角の丸い四角の塗りつぶし(r: 角の大きさ).
		/// </summary>
		public void FillArcRect(Graphics g, int x, int y, int w, int h, int r) {
			if (w <= 0 || h <= 0) {
				return;
			}
			g.FillRect(x + r, y, w - r * 2, h);
			g.FillRect(x, y + r, w, h - r * 2);
		}



		/// <summary>
		/// 2点をマスの縦横の向き(真上から見た縦横)だけで結ぶ時の曲がり角の2候補 {{x, y}, {x, y}}.
		/// </summary>
		public int[][] GetCrossPoint(int x1, int y1, int x2, int y2) {
			int tx1 = TransformTopViewX(x1, y1);
			int ty1 = TransformTopViewY(x1, y1);
			int tx2 = TransformTopViewX(x2, y2);
			int ty2 = TransformTopViewY(x2, y2);
			return new int[][] {TransormIsometricView(tx1, ty2), TransormIsometricView(tx2, ty1)};
		}

		/// <summary>
		/// 3点の三角形の傍接円 {中心x, 中心z, 半径}. mode: 接する辺(点 mode と次の点を結ぶ辺、残りの2辺は延長に接する).
		/// </summary>
		public static float[] GetEscribedCircle(float x0, float z0, float x1, float z1, float x2, float z2, int mode) {
			float[] xs = {x0, x1, x2};
			float[] zs = {z0, z1, z2};
			// 向かいの点は負の重み(辺の長さ)
			float[] w = new float[3];
			for (int i = 0; i < 3; i++) {
				w[i] = FastMath.Sqrt((xs[(i + 1) % 3] - xs[(i + 2) % 3]) * (xs[(i + 1) % 3] - xs[(i + 2) % 3]) + (zs[(i + 1) % 3] - zs[(i + 2) % 3]) * (zs[(i + 1) % 3] - zs[(i + 2) % 3]));
			}
			w[(mode + 2) % 3] = -w[(mode + 2) % 3];
			float sum = w[0] + w[1] + w[2];
			float area = FastMath.Abs((x1 - x0) * (z2 - z0) - (z1 - z0) * (x2 - x0)) / 2;
			return new float[] {(w[0] * x0 + w[1] * x1 + w[2] * x2) / sum, (w[0] * z0 + w[1] * z1 + w[2] * z2) / sum, area * 2 / sum};
		}

		/// <summary>
		/// left から right までを間隔 space で count 等分した index 番目の {左, 右, 中央}.
		/// </summary>
		public int[] GetEvenlyDivisionArea(int left, int right, int space, int index, int count) {
			int w = (right - left - space * (count - 1)) / count;
			int l = left + index * (w + space);
			return new int[] {l, l + w, l + w / 2};
		}

		/// <summary>
		/// ハイスコア(システムデータ).
		/// </summary>
		public long GetHighScore() {
			return sysSave_.lngs[0];
		}

		/// <summary>
		/// 通信エラーの説明.
		/// </summary>
		public string GetHttpErrorText() {
			if (Http.GetErrorCode() == -1) {
				return MyFormBase.LT("認証できませんでした。<br>正規版をお使いください。");
			}
			return MyFormBase.LT("通信に失敗しました。(<0>)", JString.ValueOf(Http.GetErrorCode()));
		}

		/// <summary>
		/// 3点の三角形の内接円 {中心x, 中心z, 半径}.
		/// </summary>
		public static float[] GetInscribedCircle(float x0, float z0, float x1, float z1, float x2, float z2) {
			// 各点の重みは向かいの辺の長さ
			float a = FastMath.Sqrt((x1 - x2) * (x1 - x2) + (z1 - z2) * (z1 - z2));
			float b = FastMath.Sqrt((x2 - x0) * (x2 - x0) + (z2 - z0) * (z2 - z0));
			float c = FastMath.Sqrt((x0 - x1) * (x0 - x1) + (z0 - z1) * (z0 - z1));
			float sum = a + b + c;
			float area = FastMath.Abs((x1 - x0) * (z2 - z0) - (z1 - z0) * (x2 - x0)) / 2;
			return new float[] {(a * x0 + b * x1 + c * x2) / sum, (a * z0 + b * z1 + c * z2) / sum, area * 2 / sum};
		}




		/// <summary>
		/// 季節(0: 春 3-5月, 1: 夏, 2: 秋, 3: 冬 12-2月).
		/// </summary>
		public int GetSeason() {
			return GetSeason(save_.ints[1]);
		}

		public int GetSeason(int month) {
			return (month + 10) % 12 / 3;
		}

		/// <summary>
		/// レースのタイム(ミリ秒)を「分:秒.1/10秒」にします.
		/// </summary>
		public string GetTimeString(int time) {
			int tenth = time / 100;
			int sec = tenth / 10 % 60;
			return (tenth / 600) + ":" + (sec < 10 ? "0" : "") + sec + "." + (tenth % 10);
		}

		/// <summary>
		/// システムデータを初期化します.
		/// </summary>
		public void InitSystemSaveData() {
			sysSave_ = new Property(defSysSaveP_, defSysSaveI_, defSysSaveL_, defSysSaveS_, defSysSaveB_);
			sysSave_.ints[3] = 3;
			sysSave_.ints[4] = 3;
			sysSave_.ints[5] = 30;
			for (int i = 6; i <= 9; i++) {
				sysSave_.ints[i] = -1;
			}
			sysSave_.ints[18] = 1;
			for (int i = 0; i < sysSave_.strs.Length; i++) {
				sysSave_.strs[i] = "";
			}
			for (int i = 0; i < sysSave_.bins.Length; i++) {
				sysSave_.bins[i] = new byte[0];
			}
		}

		public int InsertGameObject(int list, int type, int id, int depth, int seb, int frame, int x, int y) {
			return InsertGameObject(list, type, id, depth, seb, frame, x, y, 0, -1);
		}

		public int InsertGameObject(int list, int type, int id, int depth, int seb, int frame, int x, int y, int arg) {
			return InsertGameObject(list, type, id, depth, seb, frame, x, y, 0, arg);
		}

		/// <summary>
		/// Zリスト list に描画する物を入れ、その番号を返します.
		/// </summary>
		/// <param name="type">種類(0: フキダシ, 1: 人, 3: チップ, 5: 牧場のスプライト, 11: 馬 ...)</param>
		/// <param name="depth">奥行き(小さいほど奥)</param>
		/// <param name="x">画面の位置</param>
		/// <param name="arg">チップならレイヤーの範囲(開始 &lt;&lt; 16 | 終了)、スプライトならレイヤー、フキダシなら経過時間(-1: 全て)</param>
		public int InsertGameObject(int list, int type, int id, int depth, int seb, int frame, int x, int y, int flag, int arg) {
			if (gameObjects_ == null) {
				ClearZSortObjects(list);
			}
			int n = gameObjectSize_[list];
			if (n == gameObjects_[list].Length) {
				int[][] grown = new int[n * 2][];
				JSystem.Arraycopy(gameObjects_[list], 0, grown, 0, n);
				gameObjects_[list] = grown;
			}
			int[] go = gameObjects_[list][n];
			if (go == null) {
				go = gameObjects_[list][n] = new int[10];
			}
			go[0] = type;
			go[1] = id;
			go[2] = depth;
			go[3] = seb;
			go[4] = frame;
			go[5] = x;
			go[6] = y;
			go[7] = flag;
			go[8] = arg;
			go[9] = n;
			gameObjectSize_[list] = n + 1;
			return n;
		}

		/// <summary>
		/// そのラベルのソフトキーが押されたか.
		/// </summary>
		public bool IsPushSoftLabel(int label) {
			return IsPushSoftLabel(label, 0);
		}

		/// <summary>
		/// そのラベルのソフトキー、または指定のキーが押されたか.
		/// </summary>
		public bool IsPushSoftLabel(int label, int key) {
			Canvas canvas = Canvas.GetInstance();
			if (key != 0 && canvas.CheckKeyPulse(key)) {
				return true;
			}
			string[] labels = canvas.GetSoftLabels();
			for (int i = 0; i < SOFT_KEYS.Length; i++) {
				if (softLabels_[label].Equals(labels[i]) && canvas.CheckKeyPulse(SOFT_KEYS[i])) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// 時間の演出(夜)を出すか(設定の画面: 描画優先).
		/// </summary>
		public bool IsTimeEffectEnable() {
			return save_.ints[77] == 1;
		}

		public bool IsTopForm(FormBase form) {
			return FormManager.GetInstance().GetTopForm() == form;
		}

		/// <summary>
		/// コース図の情報(info.csv: 1行に1コース "番号,x,y,幅,高さ")を読み込みます.
		/// </summary>
		public void LoadChartMapInfo(string csv) {
			string[] lines = StringUtil.Split(csv, "\n");
			mapInfo_ = new int[lines.Length][];
			for (int i = 0; i < lines.Length; i++) {
				mapInfo_[i] = Util.GetIntArray(lines[i].Trim());
			}
		}

		/// <summary>
		/// システムデータを読み込みます. 無ければfalse.
		/// </summary>
		public bool LoadSystem() {
			InitSystemSaveData();
			try {
				sysSave_.Load(RecordStore.ReadRecord(0, 0));
			}
			catch (Exception e) {
				if (Config.PRINT) {
					Log.Info("LoadSystem", e);
				}
				return false;
			}
			return true;
		}

		/// <summary>
		/// ゲームを始めます(LoadGame の対). 新しい save_ と各データ、牧場の地図、最初からいるスタッフ.
		/// </summary>
		/// <param name="name">牧場名</param>
		/// <param name="bridleColor">馬具色(最初の馬に付ける)</param>
		/// <param name="silks">勝負服の色</param>
		/// <param name="takeItems">前のゲームから持ってきたアイテム</param>
		public void NewGame(int selectSave, string name, int bridleColor, int silks, int[] takeItems) {
			currentSaveSlot_ = selectSave;
			sysSave_.ints[10] = selectSave;
			SaveSystem();
			save_ = new Property(defSaveP_, defSaveI_, defSaveL_, defSaveS_, defSaveB_);
			int[] ints = save_.ints;
			ints[1] = START_MONTH;
			ints[2] = START_WEEK;
			ints[10] = 1;
			ints[14] = defSaveI_[14];
			ints[30] = 1;
			ints[35] = silks;
			ints[45] = 1;
			ints[47] = 1;
			ints[65] = 1;
			ints[77] = 1;
			foreach (int i in new int[] {18, 19, 20, 21, 36, 42, 60, 68, 69}) {
				ints[i] = -1;
			}
			save_.lngs[0] = START_MONEY;
			save_.strs[0] = name.Replace("\b", "");
			NewData();
			for (int i = 0; i < horseData_.Size(); i++) {
				((HorseData) horseData_.ElementAt(i)).NewGame();
			}
			((HorseData) horseData_.ElementAt(0)).bridleColor_ = bridleColor;
			for (int i = 0; i < characters_.Length; i++) {
				if (characters_[i].Check(Character.FLAG_INIT_MEMBER)) {
					characters_[i].ChangeState(Character.STATE_EMPLOY);
				}
			}
			for (int i = 0; i < takeItems.Length; i++) {
				GiftItem(itemData_[takeItems[i]], 1, false);
			}
			UpdateCoats();
			characters_[0].body_[1] = characters_[0].body_[0] = silks;
			JarInflater ji = new JarInflater(RecordStore.ReadRecord(1, 10));
			try {
				stockFarm_ = new StockFarm();
				stockFarm_.LoadMap(ji.GetData("farm00.mab"));
			}
			finally {
				ji.Close();
			}
			int[] center = GetCellCenter((stockFarm_.lotLeft_ + stockFarm_.lotRight_) / 2, (stockFarm_.lotTop_ + stockFarm_.lotBottom_) / 2);
			ints[4] = center[0];
			ints[5] = center[1];
			strTable_ = new Vector();
			popupScriptBuffer_ = new Vector();
			delayEvents_ = new Vector();
			mateTask_ = new Vector();
			customerTask_ = new Vector();
			allHumans_ = new Vector();
			humans_ = new Vector[Human.TYPE_END];
			for (int i = 0; i < humans_.Length; i++) {
				humans_[i] = new Vector();
			}
			eventNum_ = new int[eventData_.Length];
			recordReports_ = JTool.MakeArray<long[][][]>(new int[] {2, 2, REPORTTEXT.Length});
			candidacyVotes_ = new int[0][];
			lastCandidacyVotes_ = new int[0][];
			objects_.RemoveAllElements();
			for (int i = 0; i < horseData_.Size(); i++) {
				((HorseData) horseData_.ElementAt(i)).UpdatePaintInfo();
			}
			for (int i = 0; i < save_.bins.Length; i++) {
				save_.bins[i] = new byte[0];
			}
		}

		/// <summary>
		/// BGMを鳴らします(-1: 止める).
		/// </summary>
		public void PlayBgm(int bgm) {
			if (bgm == bgm_) {
				return;
			}
			SoundPlayer player = SoundPlayer.GetInstance();
			if (bgm_ != -1) {
				player.Stop(resSound_.sound[bgm_]);
			}
			bgm_ = bgm;
			if (bgm != -1) {
				player.Play(resSound_.sound[bgm]);
			}
		}

		/// <summary>
		/// ジングルを鳴らします(鳴っている間BGMは消音).
		/// </summary>
		public void PlayJingle(int jingle) {
			SoundBase sound = resSound_.sound[jingle];
			SoundPlayer.GetInstance().Play(sound);
			Main.SetJingle(sound, 20);
		}

		/// <summary>
		/// 効果音を予約します(フレームの終わりに鳴らす).
		/// </summary>
		public void PlaySe(int se) {
			se_ = se;
		}

		/// <summary>
		/// 予約された効果音を鳴らします.
		/// </summary>
		public void PlaySeFinal() {
			if (se_ == -1) {
				return;
			}
			SoundPlayer.GetInstance().Play(resSound_.sound[se_]);
			se_ = -1;
		}

		public void Push(SubForm form) {
			FormManager.GetInstance().Push(form);
		}

		/// <summary>
		/// 開いているメニュー(メニューのサブフォーム)を全て閉じます. メニューから開いた画面は残ります.
		/// </summary>
		public bool RemoveAllMenuForms() {
			FormManager mgr = FormManager.GetInstance();
			for (int i = mgr.GetFormsNum() - 1; i >= 1; i--) {
				SubForm form = mgr.GetForm(i) as SubForm;
				if (form != null && form.IsMenu()) {
					form.Pop();
				}
			}
			return true;
		}

		/// <summary>
		/// システムデータを書き込みます.
		/// </summary>
		public void SaveSystem() {
			RecordStore rs = RecordStore.OpenRecordStore(0);
			try {
				rs.WriteRecord(0, sysSave_.ToByteArray());
			}
			finally {
				rs.CloseRecordStore();
			}
		}

		public void SetHighScore(long score) {
			sysSave_.lngs[0] = score;
		}

		/// <summary>
		/// 支払います(足りなくても払い、所持金はマイナスになる. type: 収支レポートの項目).
		/// </summary>
		public void SubMoney(long price, int type) {
			save_.lngs[0] -= price;
			AddReport(1, type, price);
		}

		/// <summary>
		/// 馬メダルを使います.
		/// </summary>
		public void SubPoint(int cost) {
			save_.ints[17] = ClampMin(save_.ints[17] - cost, 0);
		}





		/// <summary>
		/// 2Dのエフェクトを進めます(30フレームで消える).
		/// </summary>
		public void UpdateEffect() {
			for (int i = effect_.Size() - 1; i >= 0; i--) {
				int[] e = (int[]) effect_.ElementAt(i);
				if (++e[4] >= 30) {
					effect_.RemoveElementAt(i);
				}
			}
		}

		/// <summary>
		/// 3Dのエフェクトを進めます(土は落ちて地面で、土煙はアニメーションの終わりで消える).
		/// </summary>
		public void UpdateEffect3D() {
			for (int i = objects_.Size() - 1; i >= 0; i--) {
				float[] e = objects_.ElementAt(i) as float[];
				if (e == null) {
					continue;
				}
				e[1] += e[4];
				e[2] += e[5];
				e[3] += e[6];
				e[7]++;
				if (e[0] == EFFECT_KICK) {
					e[6] -= 0.3f;
				} else {
					e[4] *= 0.8f;
					e[5] *= 0.8f;
				}
				int seb = (e[0] == EFFECT_KICK) ? 30 : 36;
				int frames = (resRace_ == null) ? 0 : resRace_.seb[seb].GetMaxFrame();
				if (e[3] < 0 || e[7] / 2 >= frames) {
					objects_.RemoveElementAt(i);
				}
			}
		}

		/// <summary>
		/// 人(と馬)の塗りのパーツを作り直します.
		/// </summary>
		public void UpdateResource(Vector humans) {
			for (int i = 0; i < humans.Size(); i++) {
				Human h = humans.ElementAt(i) as Human;
				if (h != null && h.horse_ != null) {
					h.horse_.UpdatePaintInfo();
				}
			}
		}

		/// <summary>
		/// 次のゲームに持っていけるアイテム(持っているか研究を終えた、引き継ぎフラグのアイテム)をシステムデータに記録します.
		/// </summary>
		public void UpdateTakeData() {
			for (int i = 0; i < itemData_.Length; i++) {
				ItemData item = itemData_[i];
				if (item.Check(ItemData.FLAG_TAKE) && (item.stock_ > 0 || item.state_ == ItemData.STATE_COMPLETE)) {
					sysSave_.bins[5][item.id_] = 1;
				}
			}
		}

		public void Zsort(int list) {
			Zsort(list, 0);
		}

		/// <summary>
		/// Zリストを奥から順に並べます(同じ奥行きは入れた順). 奥行きの線分が登録された物(ZExtension)とは、
		/// 線分の横の範囲にある物を線分の前か後ろかで並べ直します.
		/// </summary>
		/// <param name="ofsY100">線分の位置(マップ上のY × 100)を画面の位置にするずらし</param>
		public void Zsort(int list, int ofsY100) {
			int n = gameObjectSize_[list];
			int[][] objs = gameObjects_[list];
			for (int i = 1; i < n; i++) {
				int[] go = objs[i];
				int j = i - 1;
				while (j >= 0 && objs[j][2] > go[2]) {
					objs[j + 1] = objs[j];
					j--;
				}
				objs[j + 1] = go;
			}
			if (!main.zext.ZExtension.IsEnable()) {
				return;
			}
			Vector lines = main.zext.ZExtension.GetList(list);
			for (int k = 0; k < lines.Size(); k++) {
				object[] entry = (object[]) lines.ElementAt(k);
				int[] owner = null;
				for (int i = 0; i < n; i++) {
					if (objs[i][9] == (int) entry[3]) {
						owner = objs[i];
					}
				}
				if (owner == null) {
					continue;
				}
				int x = (int) entry[0];
				int y100 = (int) entry[1] + ofsY100;
				int[] line = (int[]) entry[2];
				for (int i = 0; i < n; i++) {
					int[] go = objs[i];
					if (go == owner || go[0] == 3 || go[0] == 15) {
						continue;
					}
					for (int s = 0; s + 3 < line.Length; s += 4) {
						int x1 = x + line[s];
						int x2 = x + line[s + 2];
						if (go[5] < Min(x1, x2) || Max(x1, x2) < go[5] || x1 == x2) {
							continue;
						}
						int lineY100 = y100 + line[s + 1] + (line[s + 3] - line[s + 1]) * (go[5] - x1) / (x2 - x1);
						MoveGameObject(objs, i, System.Array.IndexOf(objs, owner, 0, n), go[6] * 100 >= lineY100);
						break;
					}
				}
			}
		}

		/// <summary>
		/// 物 from を、物 to の前(front)か後ろに動かします(既にそうなら動かさない).
		/// </summary>
		private void MoveGameObject(int[][] objs, int from, int to, bool front) {
			if (front ? from > to : from < to) {
				return;
			}
			int[] go = objs[from];
			if (from < to) {
				JSystem.Arraycopy(objs, from + 1, objs, from, to - from);
				objs[to] = go;
			} else {
				JSystem.Arraycopy(objs, to, objs, to + 1, from - to);
				objs[to] = go;
			}
		}
	}
}
