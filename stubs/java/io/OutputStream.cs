// Stand-in for the Java emulation layer's output byte streams: OutputStream, ByteArrayOutputStream and DataOutputStream.
using System;
using System.Collections.Generic;

namespace java.io
{
	public abstract class OutputStream
	{
		public abstract void Write(int b);

		public virtual void Flush()
		{
		}

		public virtual void Close()
		{
		}
	}

	public class ByteArrayOutputStream : OutputStream
	{
		private List<byte> buf_ = new List<byte>();

		public override void Write(int b)
		{
			buf_.Add((byte)b);
		}

		public byte[] ToByteArray()
		{
			return buf_.ToArray();
		}
	}

	public class DataOutputStream : OutputStream
	{
		private OutputStream out_;

		public DataOutputStream(OutputStream output)
		{
			out_ = output;
		}

		public override void Write(int b)
		{
			out_.Write(b);
		}

		public override void Flush()
		{
			out_.Flush();
		}

		public override void Close()
		{
			out_.Close();
		}
	}
}
