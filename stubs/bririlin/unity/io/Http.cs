// Stand-in for the vendor framework's Http: there is no network; the registration (licence) server behind Post always refuses (error code -1, result null) and no connection is ever opened.
using System;

namespace bririlin.unity.io
{
	public class Http
	{
		// 0 = no error; -1 = refused by the registration server (the game shows its "not registered" dialog for it)
		private static int errorCode_;

		public static int GetErrorCode()
		{
			return errorCode_;
		}

		public static byte[] Post(string url, byte[] data)
		{
			errorCode_ = -1;
			return null;
		}
	}
}
