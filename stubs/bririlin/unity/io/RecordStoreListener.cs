// Stand-in for the vendor framework's RecordStoreListener: told when writing a save record fails.
using System;
using java.io;

namespace bririlin.unity.io
{
	public interface RecordStoreListener
	{
		// dos.Flush() retries the failed write; true when the listener got it written
		bool OnWriteRecordError(DataOutputStream dos, Exception err);
	}
}
