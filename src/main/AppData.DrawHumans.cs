using bririlin.unity.ui;
using data;
using game;

namespace main
{
	public partial class AppData
	{
		//===================================================================================================
		// 人と馬の描画

		/// <summary>
		/// 人のモーションのコマ.
		/// </summary>
		public int GetBodyFrame(int motion, int counter)
		{
			return counter / 4 % resBody_.seb[motion].GetMaxFrame();
		}

		/// <summary>
		/// 馬のモーションのコマ(向き dir は DIR8_*).
		/// </summary>
		public int GetHorseFrame(int motion, int counter, int dir)
		{
			int[] p = HORSE_PARAMS[motion];
			return dir * p[1] + counter / p[0] % p[1];
		}

		public void DrawHuman(Graphics g, int x, int y, int motion, int frame, int charaId)
		{
			DrawHuman(g, x, y, motion, frame, charaId, -1, -1, -1);
		}

		public void DrawHuman(Graphics g, int x, int y, int motion, int frame, int charaId, int aura)
		{
			DrawHuman(g, x, y, motion, frame, charaId, aura, -1, -1);
		}

		public void DrawHuman(Graphics g, int x, int y, int motion, int frame, Human human)
		{
			DrawHuman(g, x, y, motion, frame, human.characterIndex_, -1, -1, -1);
		}

		/// <summary>
		/// 人を描画します. 体のスプライトの画像番号 0 は頭(resHead_)、10 以上は服(resBodyParts_の色).
		/// </summary>
		/// <param name="part">服のパーツ(-1: 普段着、騎乗モーションなら勝負服)</param>
		/// <param name="color">服の色(-1: キャラクターの色)</param>
		public void DrawHuman(Graphics g, int x, int y, int motion, int frame, int charaId, int aura, int part, int color)
		{
			Character chara = characters_[charaId];
			if (part == -1) {
				part = (motion == 2) ? 1 : 0;
			}
			if (color == -1) {
				color = chara.body_[part];
			}
			if (aura != -1) {
				resCom_.DrawSeb(g, x, y, 22, aura);
			}
			int[][] sprites = resBody_.seb[motion].GetSprites(frame);
			for (int i = 0; i < sprites.Length; i++) {
				int[] sp = sprites[i];
				Image img;
				if (sp[1] == 0) {
					img = resHead_.img[chara.head_];
				} else if (sp[1] >= 10) {
					img = resBodyParts_[part].img[color];
				} else {
					continue;
				}
				g.DrawImage(img, x + sp[6], y + sp[7], sp[2], sp[3], sp[4], sp[5]);
			}
		}

		public void DrawHorse(Graphics g, int x, int y, HorseData horse, int motion, int frame)
		{
			DrawHorse(g, x, y, horse, motion, frame, -1);
		}

		public void DrawHorse(Graphics g, int x, int y, HorseData horse, int motion, int frame, int rider)
		{
			DrawHorse(g, x, y, horse, motion, frame, rider, 1);
		}

		public void DrawHorse(Graphics g, int x, int y, HorseData horse, int motion, int frame, int rider, int direction, int flag)
		{
			DrawHorse(g, x, y, horse, motion, frame, rider, direction);
		}

		/// <summary>
		/// 馬を描画します. 馬のスプライトの画像番号 0 は頭、1 は体で、馬の塗り情報のパーツを重ねます.
		/// 騎手(rider, -1: なし)がいれば鞍付きで、上に騎手を描画します. direction -1 は左右反転. 馬が無い(血統表の不明な祖先)なら描きません.
		/// </summary>
		public void DrawHorse(Graphics g, int x, int y, HorseData horse, int motion, int frame, int rider, int direction)
		{
			if (horse == null) {
				return;
			}
			int[][] paint = (rider == -1) ? horse.paintNormal_ : horse.paintMount_;
			int[][] sprites = resHorse_.seb[motion].GetSprites(frame);
			for (int i = 0; i < sprites.Length; i++) {
				int[] sp = sprites[i];
				if (sp[1] < 0 || sp[1] >= paint.Length) {
					continue;
				}
				Image[] parts = resHorseParts_[sp[1]].img;
				for (int j = 0; j < paint[sp[1]].Length; j++) {
					int id = paint[sp[1]][j];
					if (id < parts.Length && parts[id] != null) {
						int dx = (direction == -1) ? -sp[6] - sp[4] : sp[6];
						g.DrawImage(parts[id], x + dx, y + sp[7], sp[2], sp[3], sp[4], sp[5]);
					}
				}
			}
			if (rider != -1) {
				DrawHuman(g, x, y - bodyHeadHeight_[2], 2, frame % resBody_.seb[2].GetMaxFrame(), rider);
			}
		}

		/// <summary>
		/// 会話の顔(talk: 顔の番号, -1: なし).
		/// </summary>
		public void DrawResident(Graphics g, int x, int y, int seb, int frame, int talk)
		{
			if (talk < 0) {
				return;
			}
			resResident_.seb[seb].DrawFrame(g, x, y, resResident_.img, frame, talk % resResident_.seb[seb].GetLayersNum());
		}

		/// <summary>
		/// スプライトの描画範囲 {x, y, 幅, 高さ}.
		/// </summary>
		public int[] GetBRectSeb(Seb seb, int x, int y, int frame)
		{
			short[] rect = seb.GetBoundingRect(frame);
			return new int[] {x + rect[0], y + rect[1], rect[2], rect[3]};
		}
	}
}
