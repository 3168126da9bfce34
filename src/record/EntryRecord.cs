using System;
using java.io;

namespace record
{
	public class EntryRecord
	{
		public EntryRecord() {
		}
		public RaceRecord[] records_;
		public void AddRaceRecord(RaceRecord newRecord) {
			throw new NotImplementedException("race day and the race");
		}
		public void Deserialize(InputStream stream) {
			throw new NotImplementedException("race day and the race");
		}
		public void Serialize(OutputStream os) {
			throw new NotImplementedException("race day and the race");
		}
	}
}
