// Stand-in for the vendor framework's ResourceManager: a bundle of sprites (Seb), images and sounds; art and sound are missing, so a bundle is a blank placeholder written as text.
//
// Bundle text: UTF-8, one command per line, words separated by spaces or tabs; empty lines and lines starting with '#'
// are skipped; any other line is an error (the load throws IOException).
//   images N [W H]        N blank images of W x H pixels (default 16 16); their names (list_[0]) are "0" .. "N-1"
//   sounds N              N silent sounds (SoundOGG, playing once until SetLoop(-1))
//   seb F [L [W H]]       the next seb: F frames of L layers (default 1); every sprite is {0, 0, 0, 0, W, H, 0, 0}
//                         (image 0, source 0,0, size W x H, offset 0,0; default 16 16)
//   sebs C F [L [W H]]    C such sebs in a row
// Sebs are numbered from 0 in the order they appear. A load replaces only the parts its text names (images, sounds,
// sebs): a second Load into the same manager keeps what the new text does not mention. Sprites use image 0, so a
// bundle whose sebs are drawn needs "images 1" or more (and the images a caller indexes by itself).
// Example (a boot loading screen with 5 sebs, the last one 8 frames):
//   images 1
//   sebs 4 2
//   seb 8
//
// Where the text is read from:
//   Load(byte[], mode), LoadStart(byte[], mode): the bytes themselves, or, when they are a jar (a zip, "PK" first),
//     its entry named by the constructor's first non-empty name argument (e.g. "img1.inf", "img0.inf" .. "img3.inf",
//     the names in AppData.RESBPARTSNAME); plain text is read as is whatever the names.
//   Load(JarInflater, mode), LoadReady(JarInflater), LoadStart(JarInflater, mode): the jar's entry named as above.
//   Load(string name, mode): the file data/<name> under the program's folder (e.g. "1/4"), text or jar as above.
// LoadReady reads only the image names into list_[0]; the caller may set names to null, and LoadStart then creates
// just the images whose names are left (img[i] is null for the others). Load = LoadReady + LoadStart.
// Dispose(true) releases the images but keeps the names and sebs, so that a later LoadStart reloads them;
// Dispose() releases everything. mode (always 3 in the game) is not used.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using bririlin.unity.util;

namespace bririlin.unity.ui
{
	public class ResourceManager
	{
		private const int DEFAULT_SIZE = 16;

		public Seb[] seb = new Seb[0];
		public Image[] img = new Image[0];
		public SoundBase[] sound = new SoundBase[0];
		// list_[0] = image names
		public string[][] list_ = { new string[0] };

		private string name_;

		public ResourceManager()
		{
		}

		public ResourceManager(string name)
		{
			name_ = string.IsNullOrEmpty(name) ? null : name;
		}

		// the first non-empty name is the jar entry holding the bundle
		public ResourceManager(string name1, string name2, string name3, string name4, string name5, string name6, string name7)
		{
			string[] names = { name1, name2, name3, name4, name5, name6, name7 };
			for (int i = 0; i < names.Length && name_ == null; i++) {
				name_ = string.IsNullOrEmpty(names[i]) ? null : names[i];
			}
		}

		// a blank image whose size comes from a GIF header or from the text "image W H"; null for null data
		public static Image LoadImage(byte[] data, Image.Format format, Image.Filter filter)
		{
			if (data == null) {
				return null;
			}
			if (data.Length >= 10 && data[0] == 'G' && data[1] == 'I' && data[2] == 'F') {
				return new Image(data[6] | data[7] << 8, data[8] | data[9] << 8);
			}
			string[] w = Encoding.UTF8.GetString(data).Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length != 3 || w[0] != "image") {
				throw new IOException("not an image");
			}
			return Image.CreateImage(int.Parse(w[1]), int.Parse(w[2]), format, filter);
		}

		public void Load(byte[] data, int mode)
		{
			string text = GetText(data);
			Ready(text);
			Start(text);
		}

		public void Load(JarInflater jar, int mode)
		{
			string text = GetText(jar);
			Ready(text);
			Start(text);
		}

		public void Load(string name, int mode)
		{
			Load(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "data", name)), mode);
		}

		public void LoadReady(JarInflater jar)
		{
			Ready(GetText(jar));
		}

		public void LoadStart(JarInflater jar, int mode)
		{
			Start(GetText(jar));
		}

		public void LoadStart(byte[] data, int mode)
		{
			Start(GetText(data));
		}

		public void Dispose()
		{
			Dispose(false);
		}

		// keep: keep the image names and sebs for a later LoadStart
		public void Dispose(bool keep)
		{
			for (int i = 0; i < img.Length; i++) {
				if (img[i] != null) {
					img[i].Dispose();
				}
				img[i] = null;
			}
			if (keep) {
				return;
			}
			SoundPlayer player = SoundPlayer.GetInstance();
			for (int i = 0; i < sound.Length; i++) {
				player.Stop(sound[i]);
			}
			seb = new Seb[0];
			img = new Image[0];
			sound = new SoundBase[0];
			list_ = new string[][] { new string[0] };
		}

		// draws the seb's current animation frame
		public void DrawSeb(Graphics g, float x, float y, int index)
		{
			seb[index].Draw(g, x, y, img, -1);
		}

		public void DrawSeb(Graphics g, float x, float y, int index, int frame)
		{
			seb[index].DrawFrame(g, x, y, img, frame, -1);
		}

		// anchor places the frame's bounding rect at x, y; nothing is drawn here, so it changes nothing
		public void DrawSebAnchor(Graphics g, float x, float y, int index, int anchor)
		{
			seb[index].Draw(g, x, y, img, -1);
		}

		public void DrawSebAnchor(Graphics g, float x, float y, int index, int frame, int anchor)
		{
			seb[index].DrawFrame(g, x, y, img, frame, -1);
		}

		private string GetText(byte[] data)
		{
			if (data.Length >= 2 && data[0] == 'P' && data[1] == 'K') {
				JarInflater jar = new JarInflater(data);
				try {
					return GetText(jar);
				}
				finally {
					jar.Close();
				}
			}
			return Encoding.UTF8.GetString(data);
		}

		private string GetText(JarInflater jar)
		{
			if (name_ == null) {
				throw new IOException("no bundle name for a jar");
			}
			byte[] data = jar.GetData(name_);
			if (data == null) {
				throw new IOException("no bundle " + name_ + " in the jar");
			}
			return Encoding.UTF8.GetString(data);
		}

		// reads the image names
		private void Ready(string text)
		{
			foreach (int[] c in Parse(text)) {
				if (c[0] == 0) {
					SetNames(c[1]);
				}
			}
		}

		// creates the parts the text names; images only for the names left in list_[0] (all when no LoadReady came first)
		private void Start(string text)
		{
			List<Seb> sebs = null;
			foreach (int[] c in Parse(text)) {
				if (c[0] == 0) {
					if (list_[0].Length != c[1]) {
						SetNames(c[1]);
					}
					img = new Image[c[1]];
					for (int i = 0; i < img.Length; i++) {
						img[i] = list_[0][i] == null ? null : new Image(c[2], c[3]);
					}
				}
				else if (c[0] == 1) {
					sound = new SoundBase[c[1]];
					for (int i = 0; i < sound.Length; i++) {
						sound[i] = new SoundOGG();
					}
				}
				else {
					if (sebs == null) {
						sebs = new List<Seb>();
					}
					for (int i = 0; i < c[1]; i++) {
						sebs.Add(new Seb(this, c[2], c[3], c[4], c[5]));
					}
				}
			}
			if (sebs != null) {
				seb = sebs.ToArray();
			}
		}

		private void SetNames(int n)
		{
			list_ = new string[][] { new string[n] };
			for (int i = 0; i < n; i++) {
				list_[0][i] = i.ToString();
			}
		}

		// each command as ints: {0, N, W, H} images, {1, N} sounds, {2, count, frames, layers, W, H} seb/sebs
		private static List<int[]> Parse(string text)
		{
			List<int[]> commands = new List<int[]>();
			string[] lines = text.Replace("\r", "").Split('\n');
			for (int n = 0; n < lines.Length; n++) {
				string line = lines[n].Trim();
				string shown = line.Length > 40 ? line.Substring(0, 40) + "..." : line;
				if (line.Length == 0 || line.StartsWith("#")) {
					continue;
				}
				string[] w = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
				int[] v = new int[w.Length - 1];
				for (int i = 0; i < v.Length; i++) {
					if (!int.TryParse(w[i + 1], out v[i]) || v[i] < 0) {
						throw new IOException("bad bundle line " + (n + 1) + ": " + shown);
					}
				}
				if (w[0] == "images" && (v.Length == 1 || v.Length == 3)) {
					commands.Add(new int[] { 0, v[0], Arg(v, 1, DEFAULT_SIZE), Arg(v, 2, DEFAULT_SIZE) });
				}
				else if (w[0] == "sounds" && v.Length == 1) {
					commands.Add(new int[] { 1, v[0] });
				}
				else if (w[0] == "seb" && (v.Length == 1 || v.Length == 2 || v.Length == 4)) {
					commands.Add(new int[] { 2, 1, v[0], Arg(v, 1, 1), Arg(v, 2, DEFAULT_SIZE), Arg(v, 3, DEFAULT_SIZE) });
				}
				else if (w[0] == "sebs" && (v.Length == 2 || v.Length == 3 || v.Length == 5)) {
					commands.Add(new int[] { 2, v[0], v[1], Arg(v, 2, 1), Arg(v, 3, DEFAULT_SIZE), Arg(v, 4, DEFAULT_SIZE) });
				}
				else {
					throw new IOException("bad bundle line " + (n + 1) + ": " + shown);
				}
			}
			return commands;
		}

		private static int Arg(int[] v, int i, int def)
		{
			return i < v.Length ? v[i] : def;
		}
	}
}
