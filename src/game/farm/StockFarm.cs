using java.util;
using java.io;
using bririlin.unity.util;
using data;

namespace game.farm
{
	/// <summary>
	/// 牧場の地図(game.race.RaceTrack の牧場版): マス(FarmMapChip)の並び、建物の一覧、購入済みの区画、描画のBSP、経路.
	/// </summary>
	public class StockFarm
	{
		public const int STEP_X = 30;
		public const int STEP_Y = 15;
		public const int SIZE_W = STEP_X * 2;
		public const int SIZE_H = STEP_Y * 2 - 1;
		public const int BSP_WIDTH = 60;
		public const int BSP_HEIGHT = 45;
		/// <summary>道のモデル</summary>
		public const int ROAD_MODEL = 65;
		/// <summary>隣のマスへ行く費用: 道、道以外</summary>
		public const int ROUTE_COST = 10;
		public const int ROUTE_COST_FREE = 20;
		/// <summary>建物の種類の数(ChipModel.type_)</summary>
		public const int MODEL_TYPE_NUM = 7;

		private static main.AppData apdat_;

		public Vector[][] bspList_;
		public Vector buildings_ = new Vector();
		/// <summary>バスの通る道 {列, 行}</summary>
		public int[] busPoints_;
		public bool destructDust_ = true;
		/// <summary>人が出入りする地図の端のマス {列, 行}</summary>
		public int[][] entryPoints_;
		public Vector invalidBuildings_ = new Vector();
		public bool loading_;
		public int lotBottom_;
		public int lotLeft_;
		public int lotRight_;
		public int lotTop_;
		public FarmMapChip[][] mapchips_ = new FarmMapChip[0][];
		public int mcViewBottom_;
		public int mcViewLeft_;
		public int mcViewRight_;
		public int mcViewTop_;
		public Vector[] modelTable_;
		public Vector[] modelTypeTable_;
		public bool update_ = true;
		public Vector updateBuildings_ = new Vector();
		public int viewH_;
		public int viewW_;
		public int viewX_;
		public int viewY_;
		/// <summary>BSPの原点と大きさ {x, y, 幅, 高さ}</summary>
		public int[] worldView_;

		/// <summary>読み込み中の建物の住人(DeserializeFinal で解決)</summary>
		private Vector deserializeBuf_;
		/// <summary>門に近い順の出入口(ClearCache で作り直す)</summary>
		private FarmMapChip[] nearEntryPoints_;

		public StockFarm()
		{
			apdat_ = main.AppData.GetInstance();
		}

		//===================================================================================================
		// 読み込みと保存

		/// <summary>
		/// 地図(farmNN.mab)を読み込みます.
		/// 幅, 高さ(各1バイト), 区画の左上右下, 表示するマスの左上右下(各2バイト), 出入口の数(1バイト)と {列, 行}(各2バイト),
		/// バスの道 {列, 行}(各2バイト), 行ごとの各マスのチップ(数(1バイト), モデル(1バイト、0x80 が立っていればコマ 0、
		/// でなければコマ(1バイト))が続く. 最初のチップがマスの地面で、続くチップはその上に建っている建物(右下のマスに置く)).
		/// </summary>
		public void LoadMap(byte[] mab)
		{
			loading_ = true;
			ByteArrayInputStream stream = null;
			try
			{
				stream = new ByteArrayInputStream(mab);
				int width = StreamUtil.ReadByte(stream) & 255;
				int height = StreamUtil.ReadByte(stream) & 255;
				lotLeft_ = StreamUtil.ReadShort(stream);
				lotTop_ = StreamUtil.ReadShort(stream);
				lotRight_ = StreamUtil.ReadShort(stream);
				lotBottom_ = StreamUtil.ReadShort(stream);
				mcViewLeft_ = StreamUtil.ReadShort(stream);
				mcViewTop_ = StreamUtil.ReadShort(stream);
				mcViewRight_ = StreamUtil.ReadShort(stream);
				mcViewBottom_ = StreamUtil.ReadShort(stream);
				entryPoints_ = new int[StreamUtil.ReadByte(stream)][];
				for (int i = 0; i < entryPoints_.Length; i++)
				{
					entryPoints_[i] = new int[] {StreamUtil.ReadShort(stream), StreamUtil.ReadShort(stream)};
				}
				busPoints_ = new int[] {StreamUtil.ReadShort(stream), StreamUtil.ReadShort(stream)};

				modelTable_ = new Vector[apdat_.chipModels_.Length];
				for (int i = 0; i < modelTable_.Length; i++)
				{
					modelTable_[i] = new Vector();
				}
				modelTypeTable_ = new Vector[MODEL_TYPE_NUM];
				for (int i = 0; i < modelTypeTable_.Length; i++)
				{
					modelTypeTable_[i] = new Vector();
				}
				mapchips_ = new FarmMapChip[height][];
				for (int yi = 0; yi < height; yi++)
				{
					mapchips_[yi] = new FarmMapChip[width];
					for (int xi = 0; xi < width; xi++)
					{
						mapchips_[yi][xi] = new FarmMapChip(xi, yi);
					}
				}
				UpdateViewRange();
				CreateBspList();

				for (int yi = 0; yi < height; yi++)
				{
					for (int xi = 0; xi < width; xi++)
					{
						FarmMapChip mc = mapchips_[yi][xi];
						int count = StreamUtil.ReadByte(stream);
						for (int layer = 0; layer < count; layer++)
						{
							int modelId = StreamUtil.ReadByte(stream);
							int frame = 0;
							if ((modelId & 0x80) != 0)
							{
								modelId &= 0x7f;
							}
							else
							{
								frame = StreamUtil.ReadByte(stream);
							}
							if (layer == 0)
							{
								mc.SetModelId(modelId, frame);
							}
							else
							{
								PushGround(modelId, xi, yi, frame);
								Build(modelId, xi, yi, true, frame);
							}
						}
					}
				}
				UpdateNeighborRouteCost(0, 0, width, height);
				ChangeMapChip();
			}
			finally
			{
				if (stream != null)
				{
					stream.Close();
				}
				loading_ = false;
			}
			InvalidateBuildings();
		}

		/// <summary>
		/// 建物 modelId を (xi, yi) に建てる前に、その下の地面を下積みにします.
		/// </summary>
		private void PushGround(int modelId, int xi, int yi, int frame)
		{
			ChipModel model = apdat_.chipModels_[modelId];
			for (int dy = 0; dy < model.GetHeightNum(frame); dy++)
			{
				for (int dx = 0; dx < model.GetWidthNum(frame); dx++)
				{
					FarmMapChip mc = mapchips_[yi - dy][xi - dx];
					if (mc.Check(ChipModel.FLAG_GROUND) && !mc.CheckEqualUnderStack(mc.GetModelId()))
					{
						mc.InsertUnderStack(mc.GetModelId(), mc.GetFrame(), 0);
					}
				}
			}
		}

		/// <summary>
		/// 区画、各マスの地面と下積み、建物(並びを保って)を書き込みます.
		/// </summary>
		public void Serialize(ByteArrayOutputStream dos)
		{
			StreamUtil.WriteShort(dos, (short) lotLeft_);
			StreamUtil.WriteShort(dos, (short) lotTop_);
			StreamUtil.WriteShort(dos, (short) lotRight_);
			StreamUtil.WriteShort(dos, (short) lotBottom_);
			for (int yi = 0; yi < mapchips_.Length; yi++)
			{
				for (int xi = 0; xi < mapchips_[yi].Length; xi++)
				{
					mapchips_[yi][xi].Serialize(dos);
				}
			}
			StreamUtil.WriteInt(dos, buildings_.Size());
			for (int i = 0; i < buildings_.Size(); i++)
			{
				((Building) buildings_.ElementAt(i)).Serialize(dos);
			}
		}

		/// <summary>
		/// 地図(LoadMap 済み)を保存した状態にします. 建物の住人は DeserializeFinal で結び付けます.
		/// </summary>
		public void Deserialize(ByteArrayInputStream dis)
		{
			loading_ = true;
			try
			{
				for (int i = 0; i < buildings_.Size(); i++)
				{
					((Building) buildings_.ElementAt(i)).model_.buildCount_--;
				}
				buildings_.RemoveAllElements();
				updateBuildings_.RemoveAllElements();
				invalidBuildings_.RemoveAllElements();
				for (int i = 0; i < modelTable_.Length; i++)
				{
					modelTable_[i].RemoveAllElements();
				}
				for (int i = 0; i < modelTypeTable_.Length; i++)
				{
					modelTypeTable_[i].RemoveAllElements();
				}
				lotLeft_ = StreamUtil.ReadShort(dis);
				lotTop_ = StreamUtil.ReadShort(dis);
				lotRight_ = StreamUtil.ReadShort(dis);
				lotBottom_ = StreamUtil.ReadShort(dis);
				for (int yi = 0; yi < mapchips_.Length; yi++)
				{
					for (int xi = 0; xi < mapchips_[yi].Length; xi++)
					{
						mapchips_[yi][xi].Deserialize(dis);
					}
				}
				deserializeBuf_ = new Vector();
				int n = StreamUtil.ReadInt(dis);
				for (int i = 0; i < n; i++)
				{
					Building b = new Building();
					b.Deserialize(dis, deserializeBuf_);
					AddBuilding(b);
				}
				for (int i = 0; i < buildings_.Size(); i++)
				{
					UpdateBuildingList((Building) buildings_.ElementAt(i));
				}
				UpdateNeighborRouteCost(0, 0, GetWidthNum(), GetHeightNum());
				ChangeMapChip();
			}
			finally
			{
				loading_ = false;
			}
			InvalidateBuildings();
		}

		/// <summary>
		/// 読み込んだ建物を、建て終えたときと同じく魅力度の計算待ちにします(魅力度は保存されません).
		/// </summary>
		private void InvalidateBuildings()
		{
			for (int i = 0; i < buildings_.Size(); i++)
			{
				Building b = (Building) buildings_.ElementAt(i);
				if (!b.invalidAroundInfluence_)
					invalidBuildings_.AddElement(b);
				b.invalidAroundInfluence_ = true;
			}
		}

		/// <summary>
		/// 読み込んだ建物に住人(読み込み済みの人)を結び付けます.
		/// </summary>
		public void DeserializeFinal()
		{
			for (int i = 0; i < buildings_.Size(); i++)
			{
				((Building) buildings_.ElementAt(i)).DeserializeFinal(deserializeBuf_);
			}
			deserializeBuf_ = null;
		}

		//===================================================================================================
		// マスと座標

		public int GetWidthNum()
		{
			return mapchips_.Length > 0 ? mapchips_[0].Length : 0;
		}

		public int GetHeightNum()
		{
			return mapchips_.Length;
		}

		public bool CheckDataRange(int xi, int yi)
		{
			return 0 <= yi && yi < mapchips_.Length && 0 <= xi && xi < mapchips_[yi].Length;
		}

		/// <summary>
		/// 購入済みの区画の中か.
		/// </summary>
		public bool CheckLot(int xi, int yi)
		{
			return CheckDataRange(xi, yi) && lotLeft_ <= xi && xi <= lotRight_ && lotTop_ <= yi && yi <= lotBottom_;
		}

		public bool CheckLot(FarmMapChip mapChip)
		{
			return mapChip != null && CheckLot(mapChip.xi_, mapChip.yi_);
		}

		/// <summary>
		/// 位置 (x, y) のマス {列, 行}.
		/// </summary>
		public int[] GetCellLocation(float x, float y)
		{
			int offset = 100;
			int ix = (int) x;
			int iy = (int) y;
			int a = ix + iy * STEP_X / STEP_Y - STEP_X + STEP_X * offset;
			int b = iy - ix * STEP_Y / STEP_X + STEP_Y + STEP_Y * offset;
			return new int[] {(a / STEP_X - offset) / 2, (b / STEP_Y - offset) / 2};
		}

		public FarmMapChip GetMapChip(float x, float y)
		{
			int[] cell = GetCellLocation(x, y);
			if (!CheckDataRange(cell[0], cell[1]))
			{
				return null;
			}
			return mapchips_[cell[1]][cell[0]];
		}

		/// <summary>
		/// マスの方向 dir(AppData.DIRECT1)の隣のマス(地図の外なら null).
		/// </summary>
		public FarmMapChip GetNeighbor(FarmMapChip mc, int dir)
		{
			int xi = mc.xi_ + main.AppData.DIRECT1[dir][0];
			int yi = mc.yi_ + main.AppData.DIRECT1[dir][1];
			return CheckDataRange(xi, yi) ? mapchips_[yi][xi] : null;
		}

		public Building GetBuilding(float x, float y)
		{
			FarmMapChip mc = GetMapChip(x, y);
			return (mc == null) ? null : mc.GetBuilding();
		}

		/// <summary>
		/// 位置 (x, y) が道の上か.
		/// </summary>
		public bool CheckRoad(float x, float y)
		{
			FarmMapChip mc = GetMapChip(x, y);
			if (mc == null)
			{
				return false;
			}
			float lx = x - mc.drawX_;
			float ly = y - mc.drawY_;
			if (mc.CheckSpace() && mc.groundModel_ == ROAD_MODEL && apdat_.chipModels_[ROAD_MODEL].CheckRoad(lx, ly, mc.groundFrame_))
			{
				return true;
			}
			return mc.GetRoad() != ChipModel.ROAD_NONE && mc.GetModel().CheckRoad(lx, ly, mc.GetFrame());
		}

		/// <summary>
		/// 位置 (x, y) をそのマスの道(isVertical なら左下の道、でなければ右下の道)に下ろした位置.
		/// </summary>
		public float[] GetRoadProjection(float x, float y, bool isVertical)
		{
			FarmMapChip mc = GetMapChip(x, y);
			float[] pos = mc.GetModel().GetRoadProjection(x - mc.drawX_, y - mc.drawY_, isVertical);
			return new float[] {pos[0] + mc.drawX_, pos[1] + mc.drawY_};
		}

		/// <summary>
		/// 位置 (x, y) の地面からの高さ(坂や池).
		/// </summary>
		public float GetAltitude(float x, float y)
		{
			Building b = GetBuilding(x, y);
			if (b == null || b.IsConstructing())
			{
				return 0;
			}
			return b.model_.GetAltitude(x - b.mapchip_.drawX_, y - b.mapchip_.drawY_, b.frame_);
		}

		public int GetHeight(int xi, int yi)
		{
			return CheckDataRange(xi, yi) ? mapchips_[yi][xi].GetHeight() : 0;
		}

		/// <summary>
		/// 画面上の位置 (px, py) のマスの高さを足したY.
		/// </summary>
		public int GetPointY(int px, int py)
		{
			FarmMapChip mc = GetMapChip(px, py);
			return (mc == null) ? py : py + mc.GetHeight();
		}

		/// <summary>
		/// カーソル(save_.ints[4], [5])のマスを求めるためのY.
		/// </summary>
		public float GetCursorY()
		{
			return GetPointY(apdat_.save_.ints[4], apdat_.save_.ints[5]);
		}

		/// <summary>
		/// モデルがフラグ flag を持つ建物.
		/// </summary>
		public Building[] GetMapChips(int flag)
		{
			Vector v = new Vector();
			for (int i = 0; i < buildings_.Size(); i++)
			{
				Building b = (Building) buildings_.ElementAt(i);
				if (b.Check(flag))
				{
					v.AddElement(b);
				}
			}
			Building[] ret = new Building[v.Size()];
			for (int i = 0; i < ret.Length; i++)
			{
				ret[i] = (Building) v.ElementAt(i);
			}
			return ret;
		}

		/// <summary>
		/// 出入口のマスを門(入口)に近い順に並べたもの.
		/// </summary>
		public FarmMapChip[] GetNearEntryPoint()
		{
			if (nearEntryPoints_ != null)
			{
				return nearEntryPoints_;
			}
			FarmMapChip gate = null;
			if (modelTypeTable_[ChipModel.TYPE_GATE].Size() > 0)
			{
				gate = ((Building) modelTypeTable_[ChipModel.TYPE_GATE].FirstElement()).mapchip_;
			}
			nearEntryPoints_ = new FarmMapChip[entryPoints_.Length];
			int[] dist = new int[entryPoints_.Length];
			for (int i = 0; i < entryPoints_.Length; i++)
			{
				nearEntryPoints_[i] = mapchips_[entryPoints_[i][1]][entryPoints_[i][0]];
				if (gate != null)
				{
					dist[i] = System.Math.Abs(gate.xi_ - entryPoints_[i][0]) + System.Math.Abs(gate.yi_ - entryPoints_[i][1]);
				}
			}
			for (int i = 0; i < dist.Length - 1; i++)
			{
				for (int j = dist.Length - 1; j > i; j--)
				{
					if (dist[j - 1] > dist[j])
					{
						main.Util.ArrayChange(dist, j - 1, j);
						main.Util.ArrayChange(nearEntryPoints_, j - 1, j);
					}
				}
			}
			return nearEntryPoints_;
		}

		//===================================================================================================
		// 建築と取り壊し

		public FarmMapChip Build(int id, int xi, int yi, bool skip)
		{
			ChipModel model = apdat_.chipModels_[id];
			int frame = model.frame_;
			if (id == ROAD_MODEL)
			{
				frame = GetMergeFrame(xi, yi, id);
			}
			return Build(id, xi, yi, skip, frame);
		}

		/// <summary>
		/// モデル id を右下のマス (xi, yi) に建てます. 地面のモデル(空き地や区画)ならマスの地面を変えるだけです.
		/// skip なら建設を待たずに建ち終わります.
		/// </summary>
		/// <returns>右下のマス</returns>
		public FarmMapChip Build(int id, int xi, int yi, bool skip, int frame)
		{
			ChipModel model = apdat_.chipModels_[id];
			FarmMapChip anchor = mapchips_[yi][xi];
			if (model.Check(ChipModel.FLAG_GROUND) || model.IsEmptyChip())
			{
				anchor.SetModelId(id, frame);
				UpdateNeighborRouteCost(xi, yi, 1, 1);
				return anchor;
			}
			int w = model.GetWidthNum(frame);
			int h = model.GetHeightNum(frame);
			Building b = new Building(xi, yi);
			b.mapchips_ = new FarmMapChip[h][];
			for (int dy = 0; dy < h; dy++)
			{
				b.mapchips_[dy] = new FarmMapChip[w];
				for (int dx = 0; dx < w; dx++)
				{
					FarmMapChip mc = mapchips_[yi - h + 1 + dy][xi - w + 1 + dx];
					mc.building_ = b;
					b.mapchips_[dy][dx] = mc;
				}
			}
			b.mapchip_ = anchor;
			b.SetModelId(id, frame);
			AddBuilding(b);
			if (skip || model.buildWait_ <= 0)
			{
				b.BuildEnd(skip);
			}
			else
			{
				b.buildWait_ = b.buildMaxWait_ = model.buildWait_;
				UpdateBuildingList(b);
				UpdateNeighborRouteCost(xi - w + 1, yi - h + 1, w, h);
			}
			for (int dy = 0; dy < h; dy++)
			{
				for (int dx = 0; dx < w; dx++)
				{
					RegistBsp(b.mapchips_[dy][dx]);
				}
			}
			return anchor;
		}

		private void AddBuilding(Building b)
		{
			buildings_.AddElement(b);
			modelTable_[b.model_.id_].AddElement(b);
			if (b.model_.type_ != -1)
			{
				modelTypeTable_[b.model_.type_].AddElement(b);
			}
			ClearCache();
		}

		public void Destruct(FarmMapChip chip)
		{
			Destruct(chip, false);
		}

		/// <summary>
		/// マスの建物を取り壊します(建物でなければ下積みの地面に戻します).
		/// </summary>
		public void Destruct(FarmMapChip chip, bool effect)
		{
			Building b = chip.GetBuilding();
			if (b != null)
			{
				Vector cells = new Vector();
				for (int dy = 0; dy < b.mapchips_.Length; dy++)
				{
					for (int dx = 0; dx < b.mapchips_[dy].Length; dx++)
					{
						cells.AddElement(b.mapchips_[dy][dx]);
					}
				}
				b.DestructEnd();
				for (int i = 0; i < cells.Size(); i++)
				{
					RegistBsp((FarmMapChip) cells.ElementAt(i));
				}
			}
			else
			{
				chip.DestructEnd();
			}
		}

		/// <summary>
		/// 地図が変わった後に、道のつながりと描画範囲を作り直し、画面を描き直させます.
		/// </summary>
		public void ChangeMapChip()
		{
			for (int yi = 0; yi < mapchips_.Length; yi++)
			{
				for (int xi = 0; xi < mapchips_[yi].Length; xi++)
				{
					MergeRoad(mapchips_[yi][xi]);
					RegistBsp(mapchips_[yi][xi]);
				}
			}
			if (apdat_.frmFarm_ != null)
			{
				apdat_.frmFarm_.ResetOffscreen();
			}
		}

		public void ClearCache()
		{
			nearEntryPoints_ = null;
		}

		/// <summary>
		/// 道のマスのつながり(コマ)を隣の道に合わせます.
		/// </summary>
		internal void MergeRoad(FarmMapChip mc)
		{
			if (mc.CheckSpace() && mc.groundModel_ == ROAD_MODEL)
			{
				int frame = GetMergeFrame(mc.xi_, mc.yi_, ROAD_MODEL);
				if (frame != mc.groundFrame_)
				{
					mc.RemoveUnderStack(0);
					mc.InsertUnderStack(ROAD_MODEL, frame, 0);
				}
			}
			Building b = mc.GetBuilding();
			if (b != null && b.model_.id_ == ROAD_MODEL)
			{
				b.frame_ = GetMergeFrame(mc.xi_, mc.yi_, ROAD_MODEL);
			}
		}

		/// <summary>
		/// (xi, yi) のモデル modelId を隣の同じモデルとつなぐコマ(0: 縦横, 1: 行の方向, 2: 列の方向, 3: つながり無し).
		/// </summary>
		public int GetMergeFrame(int xi, int yi, int modelId)
		{
			bool hasX = IsMergeModel(xi - 1, yi, modelId) || IsMergeModel(xi + 1, yi, modelId);
			bool hasY = IsMergeModel(xi, yi - 1, modelId) || IsMergeModel(xi, yi + 1, modelId);
			if (hasX && hasY)
			{
				return 0;
			}
			if (hasY)
			{
				return 1;
			}
			if (hasX)
			{
				return 2;
			}
			return 3;
		}

		private bool IsMergeModel(int xi, int yi, int modelId)
		{
			if (!CheckDataRange(xi, yi))
			{
				return false;
			}
			FarmMapChip mc = mapchips_[yi][xi];
			if (modelId == ROAD_MODEL)
			{
				return mc.IsRoad();
			}
			return mc.GetModelId() == modelId;
		}

		/// <summary>
		/// 区画を買った後(区画の範囲は FarmForm が広げてある): 経路と表示を作り直します.
		/// </summary>
		public void PurchaseLot()
		{
			UpdateNeighborRouteCost(0, 0, GetWidthNum(), GetHeightNum());
			ClearCache();
			ChangeMapChip();
		}

		/// <summary>
		/// 表示を作り直します(牧場の画面を開いた時).
		/// </summary>
		public void UpdateAlpha()
		{
			ChangeMapChip();
		}

		/// <summary>
		/// 建物を毎フレーム更新する一覧(建設中かフキダシを出している建物)に入れる/外す.
		/// </summary>
		public void UpdateBuildingList(Building building)
		{
			bool listed = updateBuildings_.IndexOf(building) != -1;
			if (building.IsUpdatePossible())
			{
				if (!listed)
				{
					updateBuildings_.AddElement(building);
				}
			}
			else if (listed)
			{
				updateBuildings_.RemoveElement(building);
			}
		}

		//===================================================================================================
		// 経路

		/// <summary>
		/// (xi, yi) から幅 w 高さ h のマスとその周りのマスの、隣へ行く費用を作り直します.
		/// 道と道(建物の入口を含む)の間は道の費用、歩ける地面の間は道以外の費用です.
		/// </summary>
		public void UpdateNeighborRouteCost(int xi, int yi, int w, int h)
		{
			for (int y = yi - 1; y <= yi + h; y++)
			{
				for (int x = xi - 1; x <= xi + w; x++)
				{
					if (!CheckDataRange(x, y))
					{
						continue;
					}
					FarmMapChip mc = mapchips_[y][x];
					for (int d = 0; d < 4; d++)
					{
						FarmMapChip next = GetNeighbor(mc, d);
						mc.neighborRouteCost_[FarmMapChip.ROUTE_ROAD][d] = (next != null && CheckRoadLink(mc, next)) ? ROUTE_COST : -1;
						mc.neighborRouteCost_[FarmMapChip.ROUTE_FREE][d] = (next != null && CheckFreeLink(mc, next)) ? ROUTE_COST_FREE : -1;
					}
				}
			}
		}

		/// <summary>
		/// 建ち終わった建物のマス(道の建物を除く).
		/// </summary>
		private bool IsFacility(FarmMapChip mc)
		{
			Building b = mc.GetBuilding();
			return b != null && !b.IsConstructing() && !mc.IsRoad();
		}

		/// <summary>
		/// 道以外で歩けるマス(地面か、屋内に入れる建物).
		/// </summary>
		private bool IsWalkable(FarmMapChip mc)
		{
			Building b = mc.GetBuilding();
			return mc.IsRoad() || b == null || (!b.IsConstructing() && b.Check(ChipModel.FLAG_INTERIOR));
		}

		private bool CheckRoadLink(FarmMapChip a, FarmMapChip b)
		{
			if (a.IsRoad())
			{
				return b.IsRoad() || IsFacility(b);
			}
			if (IsFacility(a))
			{
				return b.IsRoad() || (IsFacility(b) && a.GetBuilding() == b.GetBuilding());
			}
			return false;
		}

		private bool CheckFreeLink(FarmMapChip a, FarmMapChip b)
		{
			if (IsFacility(a) && IsFacility(b))
			{
				return a.GetBuilding() == b.GetBuilding();
			}
			return (IsWalkable(a) || IsFacility(a)) && (IsWalkable(b) || IsFacility(b));
		}

		/// <summary>
		/// (fromColumn, fromRow) から (toColumn, toRow) までの経路を調べた地図. 道を優先します.
		/// </summary>
		/// <param name="dir">歩き出す人の向き</param>
		/// <param name="stop">目的地に着いたら調べるのをやめる</param>
		public RouteNode[][] GetRouteMap(int fromColumn, int fromRow, int toColumn, int toRow, int dir, bool stop)
		{
			return SearchRoute(fromColumn, fromRow, stop ? toColumn : -1, toRow, int.MaxValue);
		}

		public RouteNode[][] GetRouteMapDFS(int xi, int yi)
		{
			return SearchRoute(xi, yi, -1, -1, int.MaxValue);
		}

		/// <summary>
		/// (xi, yi) から行けるマスの費用の地図(range: 調べる距離(マス)).
		/// </summary>
		public RouteNode[][] GetRouteMapDFS(int xi, int yi, int range, object targets)
		{
			return SearchRoute(xi, yi, -1, -1, range * ROUTE_COST);
		}

		/// <summary>
		/// 費用の少ない順に広げて経路を調べます. 建物のマスには入れますが、その先へは(出発したマスでなければ)進みません.
		/// </summary>
		private RouteNode[][] SearchRoute(int fromX, int fromY, int toX, int toY, int maxCost)
		{
			int w = GetWidthNum();
			int h = GetHeightNum();
			RouteNode[][] map = new RouteNode[h][];
			for (int y = 0; y < h; y++)
			{
				map[y] = new RouteNode[w];
				for (int x = 0; x < w; x++)
				{
					map[y][x] = new RouteNode(x, y);
				}
			}
			RouteNode start = map[fromY][fromX];
			start.cost_ = 0;
			start.flag_ |= RouteNode.FLAG_REACHED;
			Vector open = new Vector();
			open.AddElement(start);
			while (open.Size() > 0)
			{
				int best = 0;
				for (int i = 1; i < open.Size(); i++)
				{
					if (((RouteNode) open.ElementAt(i)).cost_ < ((RouteNode) open.ElementAt(best)).cost_)
					{
						best = i;
					}
				}
				RouteNode node = (RouteNode) open.ElementAt(best);
				open.RemoveElementAt(best);
				if ((node.flag_ & RouteNode.FLAG_CLOSED) != 0)
				{
					continue;
				}
				node.flag_ |= RouteNode.FLAG_CLOSED;
				if (node.x_ == toX && node.y_ == toY)
				{
					break;
				}
				FarmMapChip mc = mapchips_[node.y_][node.x_];
				if (node != start && IsFacility(mc) && !IsWalkable(mc))
				{
					continue;
				}
				for (int d = 0; d < 4; d++)
				{
					int cost = Cheaper(mc.neighborRouteCost_[FarmMapChip.ROUTE_ROAD][d], mc.neighborRouteCost_[FarmMapChip.ROUTE_FREE][d]);
					if (cost < 0 || node.cost_ + cost > maxCost)
					{
						continue;
					}
					RouteNode next = map[node.y_ + main.AppData.DIRECT1[d][1]][node.x_ + main.AppData.DIRECT1[d][0]];
					if (node.cost_ + cost < next.cost_)
					{
						next.cost_ = node.cost_ + cost;
						next.fromX_ = node.x_;
						next.fromY_ = node.y_;
						next.flag_ |= RouteNode.FLAG_REACHED;
						open.AddElement(next);
					}
				}
			}
			return map;
		}

		private static int Cheaper(int a, int b)
		{
			if (a < 0)
			{
				return b;
			}
			if (b < 0)
			{
				return a;
			}
			return System.Math.Min(a, b);
		}

		//===================================================================================================
		// 表示範囲とBSP

		/// <summary>
		/// 表示するマスから、スクロールできる範囲(画素)を求めます.
		/// </summary>
		private void UpdateViewRange()
		{
			viewX_ = mapchips_[mcViewBottom_][mcViewLeft_].GetDrawX();
			viewY_ = mapchips_[mcViewTop_][mcViewLeft_].GetDrawY() - SIZE_H;
			viewW_ = mapchips_[mcViewTop_][mcViewRight_].GetDrawX() + SIZE_W - viewX_;
			viewH_ = mapchips_[mcViewBottom_][mcViewRight_].GetDrawY() + SIZE_H + 1 - viewY_;
			worldView_ = new int[] {viewX_, viewY_, viewW_, viewH_};
		}

		private void CreateBspList()
		{
			int cols = (viewW_ + BSP_WIDTH - 1) / BSP_WIDTH;
			int rows = (viewH_ + BSP_HEIGHT - 1) / BSP_HEIGHT;
			bspList_ = new Vector[rows][];
			for (int i = 0; i < rows; i++)
			{
				bspList_[i] = new Vector[cols];
			}
		}

		/// <summary>
		/// マスをBSPに登録し直します(描画範囲: マスと、建物の右下のマスなら建物の絵).
		/// </summary>
		internal void RegistBsp(FarmMapChip mc)
		{
			if (bspList_ == null)
			{
				return;
			}
			if (mc.bspRect_ != null)
			{
				int[] old = mc.bspRect_;
				for (int by = old[1]; by < old[1] + old[3]; by++)
				{
					for (int bx = old[0]; bx < old[0] + old[2]; bx++)
					{
						bspList_[by][bx].RemoveElement(mc);
					}
				}
			}
			short[] rect = {(short) mc.drawX_, (short) mc.drawY_, SIZE_W, SIZE_H + 1};
			if (mc.GetParent() == mc)
			{
				short[] bound = mc.GetModel().GetSeb().GetBoundingRect(mc.GetFrame());
				rect = apdat_.CompositeRect(rect, new short[] {(short) (bound[0] + mc.drawX_), (short) (bound[1] + mc.drawY_), bound[2], bound[3]});
			}
			int x0 = main.AppData.Clamp((rect[0] - viewX_) / BSP_WIDTH, 0, bspList_[0].Length - 1);
			int y0 = main.AppData.Clamp((rect[1] - viewY_) / BSP_HEIGHT, 0, bspList_.Length - 1);
			int x1 = main.AppData.Clamp((rect[0] + rect[2] - 1 - viewX_) / BSP_WIDTH, 0, bspList_[0].Length - 1);
			int y1 = main.AppData.Clamp((rect[1] + rect[3] - 1 - viewY_) / BSP_HEIGHT, 0, bspList_.Length - 1);
			mc.bspRect_ = new int[] {x0, y0, x1 - x0 + 1, y1 - y0 + 1};
			for (int by = y0; by <= y1; by++)
			{
				for (int bx = x0; bx <= x1; bx++)
				{
					if (bspList_[by][bx] == null)
					{
						bspList_[by][bx] = new Vector();
					}
					bspList_[by][bx].AddElement(mc);
				}
			}
		}
	}
}
