// Stand-in for the vendor framework's JarInflater: reads entries of a jar (a standard zip, stored or deflated) held in memory.
using System;
using System.IO;
using System.IO.Compression;
using java.io;

namespace bririlin.unity.util
{
	public class JarInflater
	{
		private ZipArchive zip_;

		// throws InvalidDataException when the bytes are not a zip
		public JarInflater(byte[] data)
		{
			zip_ = new ZipArchive(new MemoryStream(data, false), ZipArchiveMode.Read);
		}

		public bool Exist(string name)
		{
			return zip_.GetEntry(name) != null;
		}

		// null for a missing entry
		public byte[] GetData(string name)
		{
			ZipArchiveEntry entry = zip_.GetEntry(name);
			if (entry == null) {
				return null;
			}
			MemoryStream ms = new MemoryStream();
			using (Stream s = entry.Open()) {
				s.CopyTo(ms);
			}
			return ms.ToArray();
		}

		// null for a missing entry
		public InputStream GetInputStream(string name)
		{
			byte[] data = GetData(name);
			return data == null ? null : new ByteArrayInputStream(data);
		}

		public void Close()
		{
			zip_.Dispose();
		}
	}
}
