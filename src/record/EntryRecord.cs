using bririlin.unity.util;
using java.io;

namespace record
{
	/// <summary>
	/// エントリーの記録。競争ごとにレースの記録を持つ。
	/// </summary>
	public class EntryRecord
	{
		public EntryRecord() {
		}
		public RaceRecord[] records_;	// 競争ごとの記録、未出走は horses_ が null

		/// <summary>
		/// レースの記録を未出走の最初の競争に加えます。空きがなければ末尾に加えます。
		/// </summary>
		public void AddRaceRecord(RaceRecord newRecord) {
			int n = (records_ == null) ? 0 : records_.Length;
			for (int i = 0; i < n; ++i) {
				if (records_[i] == null || records_[i].horses_ == null) {
					records_[i] = newRecord;
					return;
				}
			}
			RaceRecord[] records = new RaceRecord[n + 1];
			for (int i = 0; i < n; ++i) {
				records[i] = records_[i];
			}
			records[n] = newRecord;
			records_ = records;
		}
		public void Deserialize(InputStream stream) {
			records_ = new RaceRecord[StreamUtil.ReadShort(stream)];
			for (int i = 0; i < records_.Length; ++i) {
				records_[i] = new RaceRecord();
				int horses = StreamUtil.ReadShort(stream);
				if (horses < 0) {
					continue;
				}
				records_[i].horses_ = new int[horses][];
				for (int j = 0; j < horses; ++j) {
					records_[i].horses_[j] = new int[] { StreamUtil.ReadInt(stream), StreamUtil.ReadInt(stream), StreamUtil.ReadInt(stream) };
				}
			}
		}
		public void Serialize(OutputStream os) {
			int n = (records_ == null) ? 0 : records_.Length;
			StreamUtil.WriteShort(os, n);
			for (int i = 0; i < n; ++i) {
				int[][] horses = (records_[i] == null) ? null : records_[i].horses_;
				StreamUtil.WriteShort(os, (horses == null) ? -1 : horses.Length);
				if (horses == null) {
					continue;
				}
				for (int j = 0; j < horses.Length; ++j) {
					StreamUtil.WriteInt(os, horses[j][0]);
					StreamUtil.WriteInt(os, horses[j][1]);
					StreamUtil.WriteInt(os, horses[j][2]);
				}
			}
		}
	}
}
