// Stand-in for the vendor framework's StreamUtil: Java DataInput/DataOutput style big-endian reading and writing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using java.io;

namespace bririlin.unity.util
{
	public static class StreamUtil
	{
		private static int ReadUnsigned(InputStream stream)
		{
			int b = stream.Read();
			if (b < 0) {
				throw new EndOfStreamException();
			}
			return b;
		}

		public static sbyte ReadByte(InputStream stream)
		{
			return (sbyte)ReadUnsigned(stream);
		}

		public static int ReadShort(InputStream stream)
		{
			int high = ReadUnsigned(stream);
			return (short)((high << 8) | ReadUnsigned(stream));
		}

		public static int ReadInt(InputStream stream)
		{
			int value = 0;
			for (int i = 0; i < 4; i++) {
				value = (value << 8) | ReadUnsigned(stream);
			}
			return value;
		}

		public static long ReadLong(InputStream stream)
		{
			long value = 0;
			for (int i = 0; i < 8; i++) {
				value = (value << 8) | (long)ReadUnsigned(stream);
			}
			return value;
		}

		public static float ReadFloat(InputStream stream)
		{
			return BitConverter.Int32BitsToSingle(ReadInt(stream));
		}

		public static bool ReadBoolean(InputStream stream)
		{
			return ReadUnsigned(stream) != 0;
		}

		// 2-byte length then UTF-8 bytes, as Java's readUTF
		public static string ReadString(InputStream stream)
		{
			int high = ReadUnsigned(stream);
			int len = (high << 8) | ReadUnsigned(stream);
			byte[] data = new byte[len];
			for (int i = 0; i < len; i++) {
				data[i] = (byte)ReadUnsigned(stream);
			}
			return Encoding.UTF8.GetString(data);
		}

		// all remaining bytes
		public static byte[] Read(InputStream stream)
		{
			return Read(stream, false);
		}

		// sized: a block written by Write(os, data, true) (4-byte length, -1 for null); otherwise all remaining bytes
		public static byte[] Read(InputStream stream, bool sized)
		{
			if (sized) {
				int len = ReadInt(stream);
				if (len < 0) {
					return null;
				}
				byte[] data = new byte[len];
				for (int i = 0; i < len; i++) {
					data[i] = (byte)ReadUnsigned(stream);
				}
				return data;
			}
			List<byte> rest = new List<byte>();
			int b;
			while ((b = stream.Read()) >= 0) {
				rest.Add((byte)b);
			}
			return rest.ToArray();
		}

		public static void Write(OutputStream os, byte[] data, bool sized)
		{
			if (sized) {
				WriteInt(os, data == null ? -1 : data.Length);
			}
			if (data == null) {
				return;
			}
			for (int i = 0; i < data.Length; i++) {
				os.Write(data[i]);
			}
		}

		public static void WriteByte(OutputStream os, int value)
		{
			os.Write(value & 0xff);
		}

		public static void WriteShort(OutputStream os, int value)
		{
			os.Write((value >> 8) & 0xff);
			os.Write(value & 0xff);
		}

		public static void WriteInt(OutputStream os, int value)
		{
			for (int shift = 24; shift >= 0; shift -= 8) {
				os.Write((value >> shift) & 0xff);
			}
		}

		public static void WriteLong(OutputStream os, long value)
		{
			for (int shift = 56; shift >= 0; shift -= 8) {
				os.Write((int)((value >> shift) & 0xff));
			}
		}

		public static void WriteFloat(OutputStream os, float value)
		{
			WriteInt(os, BitConverter.SingleToInt32Bits(value));
		}

		public static void WriteBoolean(OutputStream os, bool value)
		{
			os.Write(value ? 1 : 0);
		}

		public static void WriteString(OutputStream os, string value)
		{
			byte[] data = Encoding.UTF8.GetBytes(value);
			WriteShort(os, data.Length);
			for (int i = 0; i < data.Length; i++) {
				os.Write(data[i]);
			}
		}
	}
}
