// Stand-in for the Java emulation layer's input byte streams: InputStream and ByteArrayInputStream.
using System;

namespace java.io
{
	public abstract class InputStream
	{
		public abstract int Read();

		public virtual void Close()
		{
		}
	}

	public class ByteArrayInputStream : InputStream
	{
		private byte[] buf_;
		private int pos_;

		public ByteArrayInputStream(byte[] buf)
		{
			buf_ = buf;
			pos_ = 0;
		}

		public override int Read()
		{
			if (pos_ >= buf_.Length) {
				return -1;
			}
			return buf_[pos_++];
		}
	}
}
