// Stand-in for the vendor framework's NotPermitException: the app may not start; DisplayMessage says why.
using System;

namespace bririlin.unity.ui
{
	public class NotPermitException : Exception
	{
		public string DisplayMessage;

		public NotPermitException(string displayMessage) : base(displayMessage) {
			DisplayMessage = displayMessage;
		}
	}
}
