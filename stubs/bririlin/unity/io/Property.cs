// Stand-in for the vendor framework's Property: the save container (nested properties, ints, longs, strings, byte blocks) with its own byte form.
using System;
using System.IO;
using System.Text;

namespace bririlin.unity.io
{
	public class Property
	{
		// byte form: MAGIC, then the property: pros (int count, each property), ints (int count, values),
		// lngs (int count, values), strs (int count, each int byte length or -1 for null, UTF-8 bytes),
		// bins (int count, each int length or -1 for null, bytes); little-endian
		private static readonly byte[] MAGIC = Encoding.ASCII.GetBytes("BPROP1");

		public Property[] pros;
		public int[] ints;
		public long[] lngs;
		public string[] strs;
		public byte[][] bins;

		// the arrays start as copies of the defaults (null = none)
		public Property(Property[] defP, int[] defI, long[] defL, string[] defS, byte[][] defB)
		{
			pros = new Property[defP == null ? 0 : defP.Length];
			for (int i = 0; i < pros.Length; i++) {
				pros[i] = defP[i] == null ? null : defP[i].Copy();
			}
			ints = defI == null ? new int[0] : (int[])defI.Clone();
			lngs = defL == null ? new long[0] : (long[])defL.Clone();
			strs = defS == null ? new string[0] : (string[])defS.Clone();
			bins = new byte[defB == null ? 0 : defB.Length][];
			for (int i = 0; i < bins.Length; i++) {
				bins[i] = defB[i] == null ? null : (byte[])defB[i].Clone();
			}
		}

		// restores from ToByteArray's bytes: loaded entries overwrite, entries the bytes lack keep their current values;
		// throws IOException for bytes that are not a Property (empty, zero-filled, truncated)
		public void Load(byte[] data)
		{
			if (data == null || data.Length < MAGIC.Length) {
				throw new IOException("not a Property");
			}
			for (int i = 0; i < MAGIC.Length; i++) {
				if (data[i] != MAGIC[i]) {
					throw new IOException("not a Property");
				}
			}
			BinaryReader r = new BinaryReader(new MemoryStream(data, MAGIC.Length, data.Length - MAGIC.Length));
			try {
				Read(r);
			}
			catch (EndOfStreamException e) {
				throw new IOException("truncated Property", e);
			}
		}

		public byte[] ToByteArray()
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter w = new BinaryWriter(ms);
			w.Write(MAGIC);
			Write(w);
			w.Flush();
			return ms.ToArray();
		}

		private Property Copy()
		{
			return new Property(pros, ints, lngs, strs, bins);
		}

		private void Write(BinaryWriter w)
		{
			w.Write(pros.Length);
			for (int i = 0; i < pros.Length; i++) {
				(pros[i] == null ? new Property(null, null, null, null, null) : pros[i]).Write(w);
			}
			w.Write(ints.Length);
			for (int i = 0; i < ints.Length; i++) {
				w.Write(ints[i]);
			}
			w.Write(lngs.Length);
			for (int i = 0; i < lngs.Length; i++) {
				w.Write(lngs[i]);
			}
			w.Write(strs.Length);
			for (int i = 0; i < strs.Length; i++) {
				WriteBlock(w, strs[i] == null ? null : Encoding.UTF8.GetBytes(strs[i]));
			}
			w.Write(bins.Length);
			for (int i = 0; i < bins.Length; i++) {
				WriteBlock(w, bins[i]);
			}
		}

		private void Read(BinaryReader r)
		{
			int n = ReadCount(r);
			if (pros.Length < n) {
				Array.Resize(ref pros, n);
			}
			for (int i = 0; i < n; i++) {
				if (pros[i] == null) {
					pros[i] = new Property(null, null, null, null, null);
				}
				pros[i].Read(r);
			}
			n = ReadCount(r);
			if (ints.Length < n) {
				Array.Resize(ref ints, n);
			}
			for (int i = 0; i < n; i++) {
				ints[i] = r.ReadInt32();
			}
			n = ReadCount(r);
			if (lngs.Length < n) {
				Array.Resize(ref lngs, n);
			}
			for (int i = 0; i < n; i++) {
				lngs[i] = r.ReadInt64();
			}
			n = ReadCount(r);
			if (strs.Length < n) {
				Array.Resize(ref strs, n);
			}
			for (int i = 0; i < n; i++) {
				byte[] b = ReadBlock(r);
				strs[i] = b == null ? null : Encoding.UTF8.GetString(b);
			}
			n = ReadCount(r);
			if (bins.Length < n) {
				Array.Resize(ref bins, n);
			}
			for (int i = 0; i < n; i++) {
				bins[i] = ReadBlock(r);
			}
		}

		private static int ReadCount(BinaryReader r)
		{
			int n = r.ReadInt32();
			if (n < 0 || n > r.BaseStream.Length) {
				throw new IOException("not a Property");
			}
			return n;
		}

		private static void WriteBlock(BinaryWriter w, byte[] b)
		{
			if (b == null) {
				w.Write(-1);
				return;
			}
			w.Write(b.Length);
			w.Write(b);
		}

		private static byte[] ReadBlock(BinaryReader r)
		{
			int n = r.ReadInt32();
			if (n == -1) {
				return null;
			}
			if (n < 0 || n > r.BaseStream.Length - r.BaseStream.Position) {
				throw new IOException("not a Property");
			}
			return r.ReadBytes(n);
		}
	}
}
