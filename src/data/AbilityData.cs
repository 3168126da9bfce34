namespace data
{
	using System;
	using java.io;
	using java.lang;
	using bririlin.unity.util;

/// <summary>
/// 技能データ。
/// abilities.txt の1行: 名前 \t アイコン \t 費用 \t 習得難度(賢さ) \t 最大レベル \t 上書きID \t 効果 \t 説明 \t フラグ
/// 効果は "効果種類,Lv1の値,Lv2の値,...&..." 。
/// </summary>
	public class AbilityData : BaseData
	{
	public const int FLAG_INIT_FIND = 1;

	public const int STATE_UNFINDED = 0;
	public const int STATE_FINDED = 1;
	public const int STATE_ENABLE = 2;

	public const int EFF_LASTSPURT = 16; // 終盤加速
	public const int EFF_STARTDASH = 17; // スタート加速

	public const int EFFP_STATUS = 0;

	/// <summary>効果種類ごとのパラメータ [対象の馬ステータス(-1 = なし)]</summary>
	public static readonly int[][] EFFPARAMS = new int[][]{new int[] {HorseData.STATUS_ENERGY}, new int[] {HorseData.STATUS_FATIGUE}, new int[] {HorseData.STATUS_STAMINA}, new int[] {HorseData.STATUS_SPEED}, new int[] {HorseData.STATUS_DEXTEROUS}, new int[] {HorseData.STATUS_ACCEL}, new int[] {HorseData.STATUS_SPIRIT}, new int[] {HorseData.STATUS_GATE}, new int[] {HorseData.STATUS_IQ}, new int[] {HorseData.STATUS_STRONG}, new int[] {HorseData.STATUS_CONDITION}, new int[] {HorseData.STATUS_TENSION}, new int[] {HorseData.STATUS_BADGAUGE}, new int[] {HorseData.STATUS_TURF}, new int[] {HorseData.STATUS_DIRT}, new int[] {HorseData.STATUS_MEMORY}, new int[] {- 1}, new int[] {- 1}};
	public static readonly string[] EFFNAMES = new string[]{"終盤加速", "ｽﾀｰﾄ加速"};

	/// <summary>発動時間(フレーム)</summary>
	public const int EXECUTE_TIME = 45;
	public const int EXECUTE_TIME_LEVEL = 15;
	/// <summary>強化に必要な馬メダル(レベルあたり)</summary>
	public const int LEVELUP_POINT = 10;

	private static main.AppData apdat_;

	public string name_;
	public int icon_;
	public long cost_;
	public int iq_;
	public int levelMax_;
	public int overwriteId_;
	public int[][] effects_;
	public string explain_;

	public int state_;
	public bool new_;
	public int level_;

	/// <summary>
///  コンストラクタ。
/// </summary>
/// <param name="id"> ID </param>
/// <param name="src"> ソースデータ </param>
	public AbilityData(int id, string src)
	{
	id_ = id;
	Load(src);
	}

	/// <summary>
///  ゲーム開始時に呼ばれます。
/// </summary>
	public void  NewGame()
	{
	new_ = false;
	level_ = 1;
	ChangeState(STATE_UNFINDED);
	if (Check(FLAG_INIT_FIND))
	{
	ChangeState(STATE_ENABLE);
	}
	}

	/// <summary>
///  ソースデータをロードします。
/// </summary>
/// <param name="src"> ソースデータ </param>
	public void  Load(string src)
	{
	if (apdat_ == null)
	{
	apdat_ = main.AppData.GetInstance();
	}

	int count = 0;
	string[] elems = StringUtil.Split(src, "\t");
	name_ = elems[count++];
	icon_ = JInteger.ParseInt(elems[count++]);
	cost_ = JInteger.ParseInt(elems[count++]);
	iq_ = JInteger.ParseInt(elems[count++]);
	levelMax_ = JInteger.ParseInt(elems[count++]);
	overwriteId_ = JInteger.ParseInt(elems[count++]);
	effects_ = main.Util.GetInt2Array(elems[count++]);
	explain_ = elems[count++];
	flag_ = JInteger.ParseInt(elems[count++]);
	level_ = 1;
	}

	/// <summary>
///  技能の状態を変更します。
/// </summary>
/// <param name="state"> 状態 </param>
	public void  ChangeState(int state)
	{
	if ((state_ != STATE_ENABLE) && (state == STATE_ENABLE))
	{
	new_ = true;
	}
	state_ = state;
	}

	/// <summary>
///  状態をシリアライズします。
/// </summary>
/// <param name="os"> シリアライズストリーム </param>
	public void  Serialize(OutputStream os)
	{
	StreamUtil.WriteShort(os, (short) (state_));
	StreamUtil.WriteBoolean(os, new_);
	StreamUtil.WriteByte(os, (sbyte) (level_));
	}

	/// <summary>
///  状態をデシリアライズします。
/// </summary>
/// <param name="stream"> デシリアライズストリーム </param>
	public void  Deserialize(InputStream stream)
	{
	state_ = StreamUtil.ReadShort(stream);
	new_ = StreamUtil.ReadBoolean(stream);
	level_ = StreamUtil.ReadByte(stream);
	}

	/// <summary>
///  効果の値を得ます。
/// </summary>
/// <param name="index"> 効果の番号(effects_の添字) </param>
/// <param name="level"> レベル </param>
/// <returns> 値 </returns>
	public int  GetValue(int index, int level)
	{
	int[] effect = effects_[index];
	if (effect.Length <= 1)
	{
	return 0;
	}
	return effect[main.AppData.Clamp(level, 1, effect.Length - 1)];
	}

	/// <summary>
///  効果種類の値(同じ種類の効果の合計)を得ます。
/// </summary>
/// <param name="effectType"> 効果種類 </param>
/// <param name="level"> レベル </param>
/// <returns> 値 </returns>
	public int  GetValueEffect(int effectType, int level)
	{
	int value = 0;
	for (int i = 0; i < effects_.Length; i++)
	{
	if (effects_[i][0] == effectType)
	{
	value += GetValue(i, level);
	}
	}
	return value;
	}

	/// <summary>
///  次のレベルへの強化に必要な馬メダルを得ます。
/// </summary>
/// <returns> 馬メダル </returns>
	public int  GetLevelupPoint()
	{
	return LEVELUP_POINT * level_;
	}

	/// <summary>
///  レース中の発動時間を得ます。
/// </summary>
/// <param name="level"> レベル </param>
/// <returns> フレーム数 </returns>
	public int  GetExecuteTime(int level)
	{
	return EXECUTE_TIME + (main.AppData.ClampMin(level, 1) - 1) * EXECUTE_TIME_LEVEL;
	}

	/// <summary>
///  効果種類の名称を得ます。
/// </summary>
/// <param name="effectType"> 効果種類 </param>
/// <returns> 名称 </returns>
	public static  string GetEffectName(int effectType)
	{
	int status = EFFPARAMS[effectType][EFFP_STATUS];
	if (status != - 1)
	{
	return form.MyFormBase.LT(HorseData.STATUSNAME[status]);
	}
	return form.MyFormBase.LT(EFFNAMES[effectType - EFF_LASTSPURT]);
	}
	}
}
