using System;
using java.io;

namespace data
{
	public class AbilityData : BaseData
	{
		public AbilityData(int i, string p1) {
		}
		public static readonly int[][] EFFPARAMS;
		public long cost_;
		public int[][] effects_;
		public string explain_;
		public int icon_;
		public int iq_;
		public int level_;
		public int levelMax_;
		public string name_;
		public bool new_;
		public int overwriteId_;
		public int state_;
		public void Deserialize(ByteArrayInputStream dis) {
			throw new NotImplementedException("data tables");
		}
		public static string GetEffectName(int effectType) {
			throw new NotImplementedException("data tables");
		}
		public int GetExecuteTime(int level) {
			throw new NotImplementedException("data tables");
		}
		public int GetLevelupPoint() {
			throw new NotImplementedException("data tables");
		}
		public int GetValue(int j, int level) {
			throw new NotImplementedException("data tables");
		}
		public int GetValueEffect(int p0, int p1) {
			throw new NotImplementedException("data tables");
		}
		public void NewGame() {
			throw new NotImplementedException("data tables");
		}
		public void Serialize(ByteArrayOutputStream dos) {
			throw new NotImplementedException("data tables");
		}
	}
}
