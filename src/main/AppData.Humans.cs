using System;
using java.lang;
using java.util;
using java.io;
using bririlin.common.cfg;
using bririlin.unity.form;
using bririlin.unity.io;
using bririlin.unity.m3d4.util3d;
using bririlin.unity.ui;
using bririlin.unity.util;
using data;
using form;
using game;
using game.farm;
using game.race;

namespace main
{
	public partial class AppData
	{
		//------------------------------------------------------------
		//	牧場の人と馬
		//------------------------------------------------------------

		/// <summary>
		/// 人(と馬、バス)を作って humans_[type] と allHumans_ に入れます.
		/// </summary>
		/// <param name="type">Human.TYPE_*</param>
		/// <param name="id">キャラクターの番号(馬は 1000 + 馬のID、バスは -1)</param>
		public Human CreateHuman(int type, int id) {
			Human h = new Human(type, id);
			humans_[type].AddElement(h);
			allHumans_.AddElement(h);
			return h;
		}

		/// <summary>
		/// キャラクターの番号から人を探します. いなければnull.
		/// </summary>
		public Human SearchHuman(int id) {
			for (int i = 0; i < allHumans_.Size(); i++) {
				Human h = (Human) allHumans_.ElementAt(i);
				if (h.characterIndex_ == id) {
					return h;
				}
			}
			return null;
		}

		/// <summary>
		/// 馬の人を探します. いなければnull.
		/// </summary>
		public Human SearchHorse(HorseData horse) {
			for (int i = 0; i < allHumans_.Size(); i++) {
				Human h = (Human) allHumans_.ElementAt(i);
				if (h.type_ == Human.TYPE_HORSE && h.horse_ == horse) {
					return h;
				}
			}
			return null;
		}

		/// <summary>
		/// 人を消します(住んでいた部屋も空ける).
		/// </summary>
		public void RemoveHuman(Human human) {
			human.ChangeState(Human.STATE_REMOVED);
			allHumans_.RemoveElement(human);
			humans_[human.type_].RemoveElement(human);
			if (human.house_ != null && human.house_.belongs_ != null && human.house_.belongs_[human.houseRoom_] == human) {
				human.house_.belongs_[human.houseRoom_] = null;
			}
		}

		/// <summary>
		/// 人を全て消します.
		/// </summary>
		public void RemoveAllHumans() {
			for (int i = allHumans_.Size() - 1; i >= 0; i--) {
				RemoveHuman((Human) allHumans_.ElementAt(i));
			}
		}

		/// <summary>
		/// 馬を厩舎から出します(部屋を空ける).
		/// </summary>
		public void RemoveStableHorse(HorseData horse) {
			for (int i = 0; i < stockFarm_.buildings_.Size(); i++) {
				Building b = (Building) stockFarm_.buildings_.ElementAt(i);
				if (b.belongs_ == null) {
					continue;
				}
				for (int j = 0; j < b.belongs_.Length; j++) {
					Human h = b.belongs_[j];
					if (h != null && h.horse_ == horse) {
						if (h.house_ == b) {
							h.house_ = null;
						}
						b.belongs_[j] = null;
					}
				}
			}
		}

		//------------------------------------------------------------
		//	施設の列
		//------------------------------------------------------------

		/// <summary>
		/// 施設の列の side 側の index 番目に並んでいる人. いなければnull.
		/// </summary>
		public Human GetQueueHuman(Building building, int side, int index) {
			for (int i = 0; i < allHumans_.Size(); i++) {
				Human h = (Human) allHumans_.ElementAt(i);
				if (h.towardBuilding_ == building && h.towardQueueSide_ == side && h.towardQueueIndex_ == index) {
					return h;
				}
			}
			return null;
		}

		/// <summary>
		/// 施設の列に並んでいる人数.
		/// </summary>
		public int GetQueueNum(Building building) {
			int num = 0;
			for (int i = 0; i < allHumans_.Size(); i++) {
				Human h = (Human) allHumans_.ElementAt(i);
				if (h.towardBuilding_ == building && h.towardQueueIndex_ != -1) {
					num++;
				}
			}
			return num;
		}

		/// <summary>
		/// 施設の列の side 側の最後の人の番号. 誰も並んでいなければ-1.
		/// </summary>
		public int GetLastQueueIndex(Building building, int side) {
			int last = -1;
			for (int i = 0; i < allHumans_.Size(); i++) {
				Human h = (Human) allHumans_.ElementAt(i);
				if (h.towardBuilding_ == building && h.towardQueueSide_ == side && h.towardQueueIndex_ > last) {
					last = h.towardQueueIndex_;
				}
			}
			return last;
		}

		/// <summary>
		/// 新しく来た人が並ぶ番号(最後の人の後ろ). 誰も並んでいなければ-1(並ばずに入る).
		/// </summary>
		public int GetNewlyQueueIndex(Building building, int side) {
			int last = GetLastQueueIndex(building, side);
			if (last == -1) {
				return -1;
			}
			return last + 1;
		}

		/// <summary>
		/// 施設の空いている利用場所(side)の一覧(出入りの途中の人がいる場所も使用中).
		/// </summary>
		public int[] GetFreeVisitSpace(Building building) {
			Vector free = new Vector();
			for (int side = 0; side < building.model_.users_; side++) {
				bool used = false;
				for (int i = 0; i < allHumans_.Size() && !used; i++) {
					Human h = (Human) allHumans_.ElementAt(i);
					if (h.visit_ == building && h.visitSide_ == side) {
						used = true;
					}
				}
				if (!used) {
					free.AddElement(new JInteger(side));
				}
			}
			return Util.IntegerVectorToIntAry(free);
		}

		/// <summary>
		/// 施設の空いている利用場所の数.
		/// </summary>
		public int GetFreeVisitSpaceNum(Building building) {
			return GetFreeVisitSpace(building).Length;
		}

		//------------------------------------------------------------
		//	フキダシ
		//------------------------------------------------------------

		/// <summary>
		/// フキダシ id を今出ているもの(-1: なし)に替えて出せるか. 番号の大きいものほど優先.
		/// </summary>
		public bool CheckFukidashiPriority(int id, int current) {
			return current == -1 || current <= id;
		}

		/// <summary>
		/// フキダシを出す高さ(y: 頭の上). 出てから数フレームは下から弾んで出てきます.
		/// </summary>
		public int GetFukidashiY(int y, int fukidashiNo, int fukidashiTime) {
			return y + bririlin.unity.graph.Graph.Easing(6, 0, 4, fukidashiTime, 80);
		}

		/// <summary>
		/// 吹き出しの窓(幅 width、x が中央、y が下の辺で、下に向いた口が付く)を描画します.
		/// </summary>
		public void DrawFukidashiWindow(Graphics g, int x, int y, int width) {
			int height = 22;
			int left = x - width / 2;
			int top = y - height;
			g.SetColor(255, 255, 255);
			FillArcRect(g, left, top, width, height, 4);
			for (int i = 0; i < 5; i++) {
				g.FillRect(x - 4 + i, y + i, 9 - i * 2, 1);
			}
			g.SetColor(42, 42, 42);
			DrawArcRect(g, left, top, width, height, 4);
			g.DrawLine(x - 5, y, x, y + 5, 1f);
			g.DrawLine(x + 5, y, x, y + 5, 1f);
		}

		//------------------------------------------------------------
		//	雇用
		//------------------------------------------------------------

		/// <summary>
		/// 今月雇用できる騎手(発見済みのスタッフ)を num 人まで選び直します.
		/// </summary>
		public void UpdateOfferList(int num) {
			Vector candidates = new Vector();
			for (int i = 0; i < characters_.Length; i++) {
				Character chara = characters_[i];
				if (chara.state_ != Character.STATE_FINDED) {
					continue;
				}
				chara.offerWeek_ = -1;
				if (chara.Check(Character.FLAG_STAFF)) {
					candidates.AddElement(chara);
				}
			}
			for (int i = 0; i < num && candidates.Size() > 0; i++) {
				int r = Util.Random(candidates.Size());
				Character chara = (Character) candidates.ElementAt(r);
				candidates.RemoveElementAt(r);
				chara.offerWeek_ = save_.ints[2];
			}
		}

		//------------------------------------------------------------
		//	セーブ
		//------------------------------------------------------------

		/// <summary>
		/// 人を並び順のまま書き出します(建物は住人をこの並びの番号で持つ).
		/// </summary>
		public void SerializeHumans(ByteArrayOutputStream dos, Vector allHumans) {
			StreamUtil.WriteInt(dos, allHumans.Size());
			for (int i = 0; i < allHumans.Size(); i++) {
				((Human) allHumans.ElementAt(i)).Serialize(dos);
			}
		}

		/// <summary>
		/// SerializeHumans で書いた人を読みます(建物と馬は後で Human.DeserializeFinal).
		/// </summary>
		public Vector DeserializeHumans(ByteArrayInputStream dis) {
			Vector humans = new Vector();
			int n = StreamUtil.ReadInt(dis);
			for (int i = 0; i < n; i++) {
				Human h = new Human();
				h.Deserialize(dis);
				humans.AddElement(h);
			}
			return humans;
		}
	}
}
