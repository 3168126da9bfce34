// Stand-in for the Java emulation layer's Thread and Runnable: a real background thread.
using System;
using System.Threading;

namespace java.lang
{
	public interface JRunnable
	{
		void Run();
	}

	public class JThread
	{
		private Thread thread_;

		public JThread(JRunnable runnable) : this(runnable.Run)
		{
		}

		public JThread(Action action)
		{
			thread_ = new Thread(() => action());
			thread_.IsBackground = true;
		}

		public void Start()
		{
			thread_.Start();
		}

		public static void Sleep(int millis)
		{
			Thread.Sleep(millis);
		}
	}
}
