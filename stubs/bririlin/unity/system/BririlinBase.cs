// Stand-in for the vendor framework's BririlinBase: the base of the game's service (start-up, its own kept data, save hooks) with no network, sign-in or billing.
using System;
using System.IO;
using java.io;
using java.lang;
using bririlin.unity.util;

namespace bririlin.unity.system
{
	// The host drives the service: Update() every frame (the first call starts it), SaveAll() when the app is suspended,
	// Finish() when it ends. Starting runs OnInit, reads the data kept by OnWrite (file "service" in the save folder,
	// GAME_SAVE_DIR or "save": int start count, then OnWrite's bytes) back through OnLoad, counts the start, writes the data
	// again, sets start_ and runs OnStart on a thread of its own (OnStart waits for the forms it opens). Finish writes the
	// data again. OnNewGame, OnLoadGame and OnWriteGame are hooks for per-game data; nothing calls them here.
	public class BririlinBase
	{
		public static BririlinBase instance_;

		protected bool start_;
		// signed in to the vendor's server: never here
		protected bool login_;
		protected int startCount_;
		protected int appliVersion_;

		// the newest version known to the server; without a server, the running one
		public int GetLatestVersion()
		{
			return appliVersion_;
		}

		// whether the user has an id on the vendor's server (given at sign-in)
		public bool CheckUserId()
		{
			return login_;
		}

		protected virtual void OnInit()
		{
		}

		public virtual void OnStart()
		{
		}

		// called after a request to the vendor's server; there is none here
		protected virtual void Connected(string cgi, byte[] send, bool split)
		{
		}

		public virtual void Update()
		{
			if (start_) {
				return;
			}
			OnInit();
			string path = GetDataPath();
			if (System.IO.File.Exists(path)) {
				ByteArrayInputStream stream = new ByteArrayInputStream(System.IO.File.ReadAllBytes(path));
				startCount_ = StreamUtil.ReadInt(stream);
				OnLoad(stream);
			}
			startCount_++;
			WriteData();
			start_ = true;
			new JThread(() => {
				try {
					OnStart();
				}
				catch (System.Exception e) {
					System.Console.Error.WriteLine(e);
				}
			}).Start();
		}

		public virtual void Finish()
		{
			if (start_) {
				WriteData();
			}
		}

		protected virtual void OnLoad(InputStream stream)
		{
		}

		protected virtual void OnWrite(OutputStream os)
		{
		}

		protected virtual void OnNewGame(bool take)
		{
		}

		protected virtual void OnLoadGame(InputStream stream)
		{
		}

		protected virtual void OnWriteGame(OutputStream os)
		{
		}

		public virtual void Save()
		{
		}

		public virtual void SaveAll()
		{
		}

		private void WriteData()
		{
			ByteArrayOutputStream os = new ByteArrayOutputStream();
			StreamUtil.WriteInt(os, startCount_);
			OnWrite(os);
			string path = GetDataPath();
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
			System.IO.File.WriteAllBytes(path, os.ToByteArray());
		}

		private static string GetDataPath()
		{
			string dir = Environment.GetEnvironmentVariable("GAME_SAVE_DIR");
			return Path.Combine(string.IsNullOrEmpty(dir) ? "save" : dir, "service");
		}
	}
}
