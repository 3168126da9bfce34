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

		/// <summary>BGMとして鳴らすサウンド番号</summary>
		public static readonly int[] BGM = {0, 1, 2, 3, 4, 20};
		/// <summary>上下左右(DIR_UP, DIR_RIGHT, DIR_DOWN, DIR_LEFT)</summary>
		public static readonly int[][] DIRECT4 = {new int[] {0, -1}, new int[] {1, 0}, new int[] {0, 1}, new int[] {-1, 0}};
		public static readonly int[][] DIRECT1 = DIRECT4;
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
		/// <summary>収支レポートの項目</summary>
		public static readonly string[] REPORTTEXT = {"賞金", "入場料", "売却", "購入", "建築", "維持費", "給料"};
		/// <summary>収支レポートの項目で表示する欄(1: 収入, 2: 支出)</summary>
		public static readonly int[] REPORTFLAGS = {1, 1, 1, 2, 2, 2, 2};
		/// <summary>人の体のパーツ(レコード15)</summary>
		public static readonly string[] RESBPARTSNAME = {"body0.inf", "body1.inf"};
		/// <summary>馬のパーツ(レコード21)</summary>
		public static readonly string[] RESHPARTSNAME = {"head.inf", "body.inf"};
		/// <summary>サウンドファイル名([ストア][レコード])</summary>
		public static readonly string[][] RSFILENAMESS = {new string[0], new string[] {"", "", "", "", "1/4"}};
		/// <summary>ソフトキーのラベル</summary>
		public static string[] softLabels_ = {"", "終了", "戻る", "ｼｽﾃﾑ", "ﾒﾆｭｰ", "ｻｲﾄ", "詳細", "名前", "決定", "回転", "切替", "ｽﾀｰﾄ", "情報", "やめる", "並替", "診断", "完了"};
		/// <summary>ソフトキー1, 2</summary>
		private static readonly int[] SOFT_KEYS = {1 << 21, 1 << 22};

		public static Property[] defSaveP_ = {new Property(null, new int[300], null, null, null)};
		public static int[] defSaveI_ = new int[80];
		public static long[] defSaveL_ = new long[3];
		public static string[] defSaveS_ = {"", ""};
		public static byte[][] defSaveB_ = new byte[22][];
		public static Property[] defSysSaveP_ = null;
		public static int[] defSysSaveI_ = new int[19];
		public static long[] defSysSaveL_ = null;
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
			return (v < min) ? min : ((v > max) ? max : v);
		}

		public static long Clamp(long v, long min, long max) {
			return (v < min) ? min : ((v > max) ? max : v);
		}

		public static float Clamp(float v, float min, float max) {
			return (v < min) ? min : ((v > max) ? max : v);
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

		private static int[][] MakeHorseParams() {
			int[][] p = new int[23][];
			for (int i = 0; i < p.Length; i++) {
				p[i] = new int[] {5, 4};
			}
			return p;
		}

		public void AddEffectFarmPoint(int headCenterX, int y, int value) {
			throw new NotImplementedException("effects and drawing");
		}

		public void AddEffectKick(float addPosX, float addPosY, int p2, float addSpdX, float addSpdY, float addSpdZ, int p6, int p7, int kickType) {
			throw new NotImplementedException("effects and drawing");
		}

		public void AddEffectSmoke(int p0, int p1, int p2, float vx, float vy, int p5) {
			throw new NotImplementedException("effects and drawing");
		}

		public void AddEffectSurplus(int headCenterX, int y, int money) {
			throw new NotImplementedException("effects and drawing");
		}

		public void AddErrorLog(string p0) {
			throw new NotImplementedException("new game, save and load, money");
		}

		public void AddMoney(int salePrice, int type) {
			throw new NotImplementedException("new game, save and load, money");
		}

		public void AddPoint(int value) {
			throw new NotImplementedException("new game, save and load, money");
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

		public bool CheckFukidashiPriority(int id, int drawFukidashiNo) {
			throw new NotImplementedException("people and horses on the farm");
		}

		public bool CheckMoney(long cost) {
			throw new NotImplementedException("new game, save and load, money");
		}

		public bool CheckNightTime() {
			throw new NotImplementedException("time and seasons");
		}

		public bool CheckNightTime(int oldClock) {
			throw new NotImplementedException("time and seasons");
		}

		public void ClearZSortObjects() {
			throw new NotImplementedException("effects and drawing");
		}

		public void ClearZSortObjects(int p0) {
			throw new NotImplementedException("effects and drawing");
		}

		public short[] CompositeRect(short[] rect, short[] other) {
			throw new NotImplementedException("farm map");
		}

		public ChipModel ConvertRotateModel(ChipModel model) {
			throw new NotImplementedException("farm map");
		}

		public Human CreateHuman(int p0, int id) {
			throw new NotImplementedException("people and horses on the farm");
		}

		public Vector DeserializeHumans(ByteArrayInputStream dis) {
			throw new NotImplementedException("new game, save and load, money");
		}

		public void DrawArcRect(Graphics g, int left, int top, int p3, int p4, int p5) {
			throw new NotImplementedException("effects and drawing");
		}

		public void DrawEffect(Graphics g, int p1, int p2) {
			throw new NotImplementedException("effects and drawing");
		}

		public void DrawEffect3D(int num, int num2, int[] i4) {
			throw new NotImplementedException("effects and drawing");
		}

		public void DrawFukidashi(Graphics g, int tx3, int p2, int fukiId, int frame) {
			throw new NotImplementedException("people and horses on the farm");
		}

		public void DrawFukidashiWindow(Graphics g, int px, int p2, int p3) {
			throw new NotImplementedException("people and horses on the farm");
		}

		public void DrawNumImage(Graphics g, int sprt, object value , float px2, float y, int p5, int p6) {
			throw new NotImplementedException("effects and drawing");
		}

		public void DrawNumImage(Graphics g, int p1, string p2, long p3, string empty, float p5, float p6, int p7) {
			throw new NotImplementedException("effects and drawing");
		}

		public void DrawNumImage(Graphics g, int p1, string empty, long courseMeter, string empty4, float x1, float nextY, int p7, int p8) {
			throw new NotImplementedException("effects and drawing");
		}

		public int[] DrawSeb(Graphics g, int x, int y, Seb seb, Image[] img, int frame, int scaleX, int scaleY) {
			throw new NotImplementedException("effects and drawing");
		}

		public int[] DrawSeb(Graphics g, int x, int y, Seb seb, Image[] img, int frame, int scaleX, int scaleY, int width, int p9) {
			throw new NotImplementedException("effects and drawing");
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

		public void DrawSebScale(Graphics g, int x, int y, Seb seb, int frame, int width, int height) {
			throw new NotImplementedException("effects and drawing");
		}

		public void DrawZSortObjects(Graphics g, int p1, int p2) {
			throw new NotImplementedException("effects and drawing");
		}

		public void FillArcRect(Graphics g, int p1, int p2, int p3, int p4, int p5) {
			throw new NotImplementedException("effects and drawing");
		}



		public int[][] GetCrossPoint(int x1, int y1, int x2, int y2) {
			throw new NotImplementedException("farm map");
		}

		public static float[] GetEscribedCircle(float x0, float z0, float x1, float z1, float x2, float z2, int mode) {
			throw new NotImplementedException("race day and the race");
		}

		public int[] GetEvenlyDivisionArea(int left, int right, int p2, int i, int length) {
			throw new NotImplementedException("effects and drawing");
		}

		public int[] GetFreeVisitSpace(Building towardBuilding) {
			throw new NotImplementedException("people and horses on the farm");
		}

		public int GetFreeVisitSpaceNum(Building towardBuilding) {
			throw new NotImplementedException("people and horses on the farm");
		}

		public int GetFukidashiY(int iy, int fukidashiNo, int fukidashiTime) {
			throw new NotImplementedException("people and horses on the farm");
		}

		public long GetHighScore() {
			throw new NotImplementedException("new game, save and load, money");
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

		public static float[] GetInscribedCircle(float x0, float z0, float x1, float z1, float x2, float z2) {
			throw new NotImplementedException("race day and the race");
		}




		public int GetLastQueueIndex(Building towardBuilding, int towardQueueSide) {
			throw new NotImplementedException("people and horses on the farm");
		}

		public int GetNewlyQueueIndex(Building towardBuilding, int towardQueueSide) {
			throw new NotImplementedException("people and horses on the farm");
		}

		public Human GetQueueHuman(Building building, int side, int index) {
			throw new NotImplementedException("people and horses on the farm");
		}

		public int GetQueueNum(Building get) {
			throw new NotImplementedException("people and horses on the farm");
		}

		public int GetSeason() {
			throw new NotImplementedException("time and seasons");
		}

		public int GetSeason(int p0) {
			throw new NotImplementedException("time and seasons");
		}

		public string GetTimeString(int time) {
			throw new NotImplementedException("time and seasons");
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

		public int InsertGameObject(int p0, int p1, int i, int depth, int w, int frame, int ax, int ay) {
			throw new NotImplementedException("effects and drawing");
		}

		public int InsertGameObject(int p0, int p1, int p2, int cz, int seb, int frame, int cx, int cy, int num19) {
			throw new NotImplementedException("effects and drawing");
		}

		public int InsertGameObject(int i, int type, int id, int depth, int seb, int frame, int x, int y, int flag, int fukidashiTime) {
			throw new NotImplementedException("effects and drawing");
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

		public bool IsTimeEffectEnable() {
			throw new NotImplementedException("time and seasons");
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

		public void NewGame(int selectSave, string text, int value1, int value2, int[] p4) {
			throw new NotImplementedException("new game, save and load, money");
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

		public void RemoveAllHumans() {
			throw new NotImplementedException("people and horses on the farm");
		}

		/// <summary>
		/// 一番下のフォームの上に開いているサブフォームを全て閉じます.
		/// </summary>
		public bool RemoveAllMenuForms() {
			FormManager mgr = FormManager.GetInstance();
			while (mgr.GetFormsNum() > 1 && mgr.GetTopForm().GetId() == SubForm.FORMID_SUBFORM) {
				mgr.Pop();
			}
			return true;
		}

		public void RemoveHuman(Human horseHuman) {
			throw new NotImplementedException("people and horses on the farm");
		}

		public void RemoveStableHorse(HorseData horse) {
			throw new NotImplementedException("people and horses on the farm");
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

		public Human SearchHorse(HorseData horse) {
			throw new NotImplementedException("people and horses on the farm");
		}

		public Human SearchHuman(int id) {
			throw new NotImplementedException("people and horses on the farm");
		}

		public void SerializeHumans(ByteArrayOutputStream dos, Vector allHumans) {
			throw new NotImplementedException("new game, save and load, money");
		}

		public void SetHighScore(long p0) {
			throw new NotImplementedException("new game, save and load, money");
		}

		public void SubMoney(long price, int p1) {
			throw new NotImplementedException("new game, save and load, money");
		}

		public void SubPoint(int cost) {
			throw new NotImplementedException("new game, save and load, money");
		}





		public void UpdateEffect() {
			throw new NotImplementedException("effects and drawing");
		}

		public void UpdateEffect3D() {
			throw new NotImplementedException("effects and drawing");
		}

		public void UpdateOfferList(int p0) {
			throw new NotImplementedException("people and horses on the farm");
		}

		public void UpdateResource(Vector ary3) {
			throw new NotImplementedException("effects and drawing");
		}

		public void UpdateTakeData() {
			throw new NotImplementedException("new game, save and load, money");
		}

		public void Zsort(int p0) {
			throw new NotImplementedException("effects and drawing");
		}

		public void Zsort(int x, int p1) {
			throw new NotImplementedException("effects and drawing");
		}
	}
}
