// Stand-in for the vendor framework's RecordStore: store 1 is the read-only game data (file data/1/N beside the program), store 0 the saves (file N in the folder named by GAME_SAVE_DIR, default "save").
using System;
using System.IO;
using java.io;

namespace bririlin.unity.io
{
	// The game reads and writes both through the type (ReadRecord(store, rec), WriteRecord(store, rec, data)) and through
	// an opened store (ReadRecord(rec), WriteRecord(rec, data)); the two forms differ in arity, so each is one member.
	public class RecordStore
	{
		private static RecordStoreListener listener_;

		private int store_;

		private RecordStore(int store)
		{
			store_ = store;
		}

		public static void CreateRecordStore()
		{
			Directory.CreateDirectory(GetFolder(0));
		}

		public static RecordStore OpenRecordStore(int store)
		{
			return new RecordStore(store);
		}

		public static void SetListener(RecordStoreListener listener)
		{
			listener_ = listener;
		}

		// throws IOException (FileNotFoundException) for a record that does not exist
		public static byte[] ReadRecord(int store, int rec)
		{
			return System.IO.File.ReadAllBytes(GetPath(store, rec));
		}

		// writes through a DataOutputStream; when the file cannot be written the listener may free memory and retry with
		// dos.Flush(); the error is rethrown when there is no listener or it gives up
		public static void WriteRecord(int store, int rec, byte[] data)
		{
			if (store != 0) {
				throw new System.IO.IOException("record store " + store + " is read-only");
			}
			Directory.CreateDirectory(GetFolder(0));
			DataOutputStream dos = new DataOutputStream(new RecordOutputStream(GetPath(store, rec)));
			for (int i = 0; i < data.Length; i++) {
				dos.Write(data[i]);
			}
			try {
				dos.Flush();
			}
			catch (Exception e) {
				if (listener_ == null || !listener_.OnWriteRecordError(dos, e)) {
					throw;
				}
			}
		}

		public byte[] ReadRecord(int rec)
		{
			return ReadRecord(store_, rec);
		}

		public void WriteRecord(int rec, byte[] data)
		{
			WriteRecord(store_, rec, data);
		}

		// appends a record of the given size, zero-filled: it holds no valid data until it is written
		public void AddRecord(int size)
		{
			if (store_ != 0) {
				throw new System.IO.IOException("record store " + store_ + " is read-only");
			}
			Directory.CreateDirectory(GetFolder(store_));
			int rec = 0;
			while (System.IO.File.Exists(GetPath(store_, rec))) {
				rec++;
			}
			System.IO.File.WriteAllBytes(GetPath(store_, rec), new byte[size]);
		}

		public void CloseRecordStore()
		{
		}

		private static string GetFolder(int store)
		{
			if (store == 0) {
				string dir = Environment.GetEnvironmentVariable("GAME_SAVE_DIR");
				return string.IsNullOrEmpty(dir) ? "save" : dir;
			}
			return Path.Combine(AppContext.BaseDirectory, "data", store.ToString());
		}

		private static string GetPath(int store, int rec)
		{
			return Path.Combine(GetFolder(store), rec.ToString());
		}

		// collects the record's bytes; Flush writes them to the file (and can be called again to retry)
		private class RecordOutputStream : OutputStream
		{
			private string path_;
			private MemoryStream buf_ = new MemoryStream();

			public RecordOutputStream(string path)
			{
				path_ = path;
			}

			public override void Write(int b)
			{
				buf_.WriteByte((byte)b);
			}

			public override void Flush()
			{
				System.IO.File.WriteAllBytes(path_, buf_.ToArray());
			}
		}
	}
}
