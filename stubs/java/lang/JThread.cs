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
		// the threads started and not yet joined: the end of a test run waits for them (JoinAll), as a phone's process
		// end stops them
		private static readonly System.Collections.Generic.List<Thread> started_ = new System.Collections.Generic.List<Thread>();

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
			lock (started_)
			{
				started_.Add(thread_);
			}
			thread_.Start();
		}

		public static void JoinAll()
		{
			Thread[] threads;
			lock (started_)
			{
				threads = started_.ToArray();
				started_.Clear();
			}
			foreach (Thread thread in threads)
			{
				thread.Join();
			}
		}

		public static void Sleep(int millis)
		{
			Thread.Sleep(millis);
		}
	}
}
