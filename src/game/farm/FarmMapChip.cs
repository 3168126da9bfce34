using java.util;
using data;

namespace game.farm
{
	/// <summary>
	/// 牧場のマス. 自分の地面(モデルとコマ)を持ち、その上に建物(building_)が建つと建物のモデルになる.
	/// 建物の下になった地面や道は下積み(underStack_)に積まれ、取り壊すと戻る.
	/// </summary>
	public class FarmMapChip
	{
		/// <summary>選択できるマス(ChipModel.FLAG_SELECT)</summary>
		public const int FLG_BLOCK1 = ChipModel.FLAG_SELECT;
		/// <summary>道の位置: 入口(マスの中央)</summary>
		public const int ROAD_ENTER = 0;
		/// <summary>道の位置: 左下の道の先、道の交わる所、右下の道の先</summary>
		public const int ROAD_POS_DOWN = 1;
		public const int ROAD_POS_NODE = 2;
		public const int ROAD_POS_RIGHT = 3;
		/// <summary>経路の種類: 道, 道以外</summary>
		public const int ROUTE_ROAD = 0;
		public const int ROUTE_FREE = 1;

		/// <summary>道の位置(マスの左上からの位置)</summary>
		private static readonly int[][] ROAD_POSITIONS = {new int[] {30, 15}, new int[] {9, 16}, new int[] {30, 26}, new int[] {51, 16}};

		private static main.AppData apdat_;

		public Building building_;
		public int drawX_;
		public int drawY_;
		public int groundFrame_;
		public int groundModel_ = -1;
		public bool inserted_;
		/// <summary>[経路の種類][上右下左] 隣のマスとの行き来の費用(-1: 行けない)</summary>
		public int[][] neighborRouteCost_ = {new int[] {-1, -1, -1, -1}, new int[] {-1, -1, -1, -1}};
		public int xi_;
		public int yi_;
		/// <summary>BSPに登録した範囲 {左, 上, 幅, 高さ}(BSPのマス)</summary>
		internal int[] bspRect_;

		private int modelId_ = 3;
		private int frame_;
		/// <summary>下積み: {モデル, コマ}, 0 が一番上</summary>
		private Vector underStack_ = new Vector();

		public FarmMapChip() : this(0, 0)
		{
		}

		public FarmMapChip(int xi, int yi)
		{
			apdat_ = main.AppData.GetInstance();
			xi_ = xi;
			yi_ = yi;
			drawX_ = (xi - yi) * 30;
			drawY_ = (xi + yi) * 15;
		}

		public ChipModel GetModel()
		{
			if (building_ != null)
			{
				return building_.model_;
			}
			return apdat_.chipModels_[modelId_];
		}

		public int GetModelId()
		{
			return GetModel().id_;
		}

		public int GetModelType()
		{
			return GetModel().type_;
		}

		public int GetFrame()
		{
			if (building_ != null)
			{
				return building_.frame_;
			}
			return frame_;
		}

		/// <summary>
		/// 自分の地面を変えます(-1 は空き地).
		/// </summary>
		public void SetModelId(int id, int frame)
		{
			modelId_ = (id == -1) ? 3 : id;
			frame_ = frame;
			apdat_.stockFarm_.RegistBsp(this);
		}

		public bool Check(int flag)
		{
			return GetModel().Check(flag);
		}

		public Building GetBuilding()
		{
			return building_;
		}

		/// <summary>
		/// 建物を描画するマス(建物の右下のマス). 建物が無ければ自分.
		/// </summary>
		public FarmMapChip GetParent()
		{
			if (building_ != null)
			{
				return building_.mapchip_;
			}
			return this;
		}

		public int GetDrawX()
		{
			return drawX_;
		}

		public int GetDrawY()
		{
			return drawY_;
		}

		public int GetDepth()
		{
			return GetDepth(0);
		}

		/// <summary>
		/// 奥行き(人と同じく Y × 100).
		/// </summary>
		public int GetDepth(int ofsY)
		{
			return (drawY_ + ofsY) * 100;
		}

		public int GetHeight()
		{
			if (building_ != null)
			{
				return building_.GetHeight();
			}
			return GetModel().height_;
		}

		public int[] GetCenter()
		{
			return apdat_.GetCellCenter(xi_, yi_);
		}

		public bool IsConstructing()
		{
			return building_ != null && building_.IsConstructing();
		}

		public bool IsEmptyChip()
		{
			return building_ == null && GetModel().IsEmptyChip();
		}

		/// <summary>
		/// 地面が見えるマスか(建物の隙間).
		/// </summary>
		public bool CheckSpace()
		{
			if (building_ == null)
			{
				return GetModel().CheckSpace(frame_);
			}
			int[][] cells = building_.model_.spaceMapTable_[building_.frame_];
			int dy = yi_ - building_.mapchips_[0][0].yi_;
			int dx = xi_ - building_.mapchips_[0][0].xi_;
			return dy < cells.Length && dx < cells[dy].Length && cells[dy][dx] != 0;
		}

		/// <summary>
		/// このマスの道(ChipModel.ROAD_*). 建物の道は建物の右の列(右下の道)と下の行(左下の道)にあります.
		/// 下積みの道は含みません.
		/// </summary>
		public int GetRoad()
		{
			if (building_ == null)
			{
				return GetModel().GetRoad(frame_);
			}
			if (building_.IsConstructing())
			{
				return ChipModel.ROAD_NONE;
			}
			int road = building_.GetRoad();
			int w = building_.GetWidthNum();
			int h = building_.GetHeightNum();
			int dx = xi_ - building_.mapchips_[0][0].xi_;
			int dy = yi_ - building_.mapchips_[0][0].yi_;
			int ret = ChipModel.ROAD_NONE;
			if (dx == w - 1 && (road & ChipModel.ROAD_RIGHT) == ChipModel.ROAD_RIGHT)
			{
				ret |= ChipModel.ROAD_RIGHT;
			}
			if (dy == h - 1 && (road & ChipModel.ROAD_DOWN) == ChipModel.ROAD_DOWN)
			{
				ret |= ChipModel.ROAD_DOWN;
			}
			if (dx == w - 1 && dy == h - 1)
			{
				ret |= road & ChipModel.ROAD_CORNER;
			}
			return ret;
		}

		/// <summary>
		/// 歩ける道があるか(マスの道か、隙間から見える下積みの道).
		/// </summary>
		public bool IsRoad()
		{
			return GetRoad() != ChipModel.ROAD_NONE || (CheckSpace() && groundModel_ == StockFarm.ROAD_MODEL);
		}

		/// <summary>
		/// 道の交わる所の位置(経路の点と同じ).
		/// </summary>
		public int[] GetRoadPosition()
		{
			return GetRoadPosition(ROAD_POS_NODE);
		}

		/// <summary>
		/// 道を通る人の通り道の位置(道の交わる所).
		/// </summary>
		public int[] GetRoadPosition(bool lane)
		{
			return GetRoadPosition(ROAD_POS_NODE);
		}

		/// <summary>
		/// 道の位置(ROAD_ENTER: 真ん中, ROAD_POS_DOWN: 左下の道の先, ROAD_POS_NODE: 交わる所, ROAD_POS_RIGHT: 右下の道の先).
		/// </summary>
		public int[] GetRoadPosition(int pos)
		{
			return new int[] {drawX_ + ROAD_POSITIONS[pos][0], drawY_ + ROAD_POSITIONS[pos][1]};
		}

		/// <summary>
		/// 門を入ってすぐの位置: 門(このマスの建物)の奥(−Y)の隣のマスの、道の交わる所.
		/// </summary>
		public int[] GetGateImmediate()
		{
			int top = (building_ == null) ? yi_ : building_.mapchips_[0][0].yi_;
			return apdat_.stockFarm_.mapchips_[top - 1][xi_].GetRoadPosition(ROAD_POS_NODE);
		}

		/// <summary>
		/// 避けて歩く地図(建物の移動マップ). 建物でなければ null.
		/// </summary>
		public object GetEvadeMap()
		{
			if (building_ == null)
			{
				return null;
			}
			return building_.model_.moveMapTable_[building_.frame_];
		}

		public bool CheckSelect()
		{
			return Check(ChipModel.FLAG_SELECT);
		}

		public bool CheckDestruction()
		{
			return GetModel().CheckDestruction();
		}

		public int GetDestructCost()
		{
			return GetModel().removal_;
		}

		public bool CheckLight()
		{
			return CheckLight(0);
		}

		/// <summary>
		/// 夜に灯りが点いているか(住む所なら、その部屋 room に住人が帰っているか).
		/// </summary>
		public bool CheckLight(int room)
		{
			if (building_ == null || building_.IsConstructing() || !apdat_.CheckNightTime())
			{
				return false;
			}
			if (building_.belongs_ == null)
			{
				return true;
			}
			if (room >= building_.belongs_.Length)
			{
				return false;
			}
			Human h = building_.belongs_[room];
			return h != null && (h.state_ == Human.STATE_HOME || h.state_ == Human.STATE_SLEEP);
		}

		public void InsertUnderStack(int modelId, int frame, int index)
		{
			underStack_.InsertElementAt(new int[] {modelId, frame}, index);
			UpdateGround();
		}

		public void RemoveUnderStack(int index)
		{
			underStack_.RemoveElementAt(index);
			UpdateGround();
		}

		/// <summary>
		/// 下積みの一番上がこのモデルか.
		/// </summary>
		public bool CheckEqualUnderStack(int modelId)
		{
			return underStack_.Size() > 0 && ((int[]) underStack_.FirstElement())[0] == modelId;
		}

		/// <summary>
		/// 隙間から見える地面を下積みの一番上にします.
		/// </summary>
		public void UpdateGround()
		{
			if (underStack_.Size() == 0)
			{
				groundModel_ = -1;
				groundFrame_ = 0;
				return;
			}
			int[] top = (int[]) underStack_.FirstElement();
			groundModel_ = top[0];
			groundFrame_ = top[1];
		}

		/// <summary>
		/// このマスと周りの道のつながり(コマ)を合わせます.
		/// </summary>
		public void MergeAround()
		{
			StockFarm farm = apdat_.stockFarm_;
			farm.MergeRoad(this);
			for (int d = 0; d < 4; d++)
			{
				FarmMapChip mc = farm.GetNeighbor(this, d);
				if (mc != null)
				{
					farm.MergeRoad(mc);
				}
			}
		}

		/// <summary>
		/// 周りのマスの描画範囲を登録し直します.
		/// </summary>
		public void ChangeNeighborChips()
		{
			StockFarm farm = apdat_.stockFarm_;
			farm.RegistBsp(this);
			for (int d = 0; d < 4; d++)
			{
				FarmMapChip mc = farm.GetNeighbor(this, d);
				if (mc != null)
				{
					farm.RegistBsp(mc);
				}
			}
		}

		/// <summary>
		/// 建物が建ち終わった.
		/// </summary>
		public void BuildEnd(bool skip)
		{
			apdat_.stockFarm_.UpdateNeighborRouteCost(xi_, yi_, 1, 1);
			apdat_.stockFarm_.RegistBsp(this);
		}

		/// <summary>
		/// 建物が取り壊された: 下積みの地面に戻します(無ければ空き地).
		/// </summary>
		public void DestructEnd()
		{
			building_ = null;
			if (underStack_.Size() > 0)
			{
				int[] top = (int[]) underStack_.FirstElement();
				underStack_.RemoveElementAt(0);
				UpdateGround();
				SetModelId(top[0], top[1]);
			}
			else
			{
				SetModelId(3, 0);
			}
			apdat_.stockFarm_.UpdateNeighborRouteCost(xi_, yi_, 1, 1);
		}

		internal void Serialize(java.io.OutputStream os)
		{
			bririlin.unity.util.StreamUtil.WriteShort(os, (short) modelId_);
			bririlin.unity.util.StreamUtil.WriteByte(os, (sbyte) frame_);
			bririlin.unity.util.StreamUtil.WriteByte(os, (sbyte) underStack_.Size());
			for (int i = 0; i < underStack_.Size(); i++)
			{
				int[] under = (int[]) underStack_.ElementAt(i);
				bririlin.unity.util.StreamUtil.WriteShort(os, (short) under[0]);
				bririlin.unity.util.StreamUtil.WriteByte(os, (sbyte) under[1]);
			}
		}

		internal void Deserialize(java.io.InputStream stream)
		{
			building_ = null;
			modelId_ = bririlin.unity.util.StreamUtil.ReadShort(stream);
			frame_ = bririlin.unity.util.StreamUtil.ReadByte(stream);
			underStack_.RemoveAllElements();
			int n = bririlin.unity.util.StreamUtil.ReadByte(stream);
			for (int i = 0; i < n; i++)
			{
				int model = bririlin.unity.util.StreamUtil.ReadShort(stream);
				underStack_.AddElement(new int[] {model, bririlin.unity.util.StreamUtil.ReadByte(stream)});
			}
			UpdateGround();
		}
	}
}
