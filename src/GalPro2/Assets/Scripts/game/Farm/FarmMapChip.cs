using System;
using data;

namespace game.farm
{
	public class FarmMapChip
	{
		public FarmMapChip() {
		}
		public const int FLG_BLOCK1 = 0;
		public const int ROAD_ENTER = 0;
		public Building building_;
		public int drawX_;
		public int drawY_;
		public int groundFrame_;
		public int groundModel_;
		public bool inserted_;
		public int[][] neighborRouteCost_;
		public int xi_;
		public int yi_;
		public void BuildEnd(bool skip) {
			throw new NotImplementedException("farm map");
		}
		public void ChangeNeighborChips() {
			throw new NotImplementedException("farm map");
		}
		public bool Check(int p0) {
			throw new NotImplementedException("farm map");
		}
		public bool CheckDestruction() {
			throw new NotImplementedException("farm map");
		}
		public bool CheckEqualUnderStack(int modelId) {
			throw new NotImplementedException("farm map");
		}
		public bool CheckLight() {
			throw new NotImplementedException("farm map");
		}
		public bool CheckLight(int p0) {
			throw new NotImplementedException("farm map");
		}
		public bool CheckSelect() {
			throw new NotImplementedException("farm map");
		}
		public bool CheckSpace() {
			throw new NotImplementedException("farm map");
		}
		public void DestructEnd() {
			throw new NotImplementedException("farm map");
		}
		public Building GetBuilding() {
			throw new NotImplementedException("farm map");
		}
		public int[] GetCenter() {
			throw new NotImplementedException("farm map");
		}
		public int GetDepth() {
			throw new NotImplementedException("farm map");
		}
		public int GetDepth(int p0) {
			throw new NotImplementedException("farm map");
		}
		public int GetDestructCost() {
			throw new NotImplementedException("farm map");
		}
		public int GetDrawX() {
			throw new NotImplementedException("farm map");
		}
		public int GetDrawY() {
			throw new NotImplementedException("farm map");
		}
		public object GetEvadeMap() {
			throw new NotImplementedException("farm map");
		}
		public int GetFrame() {
			throw new NotImplementedException("farm map");
		}
		public int[] GetGateImmediate() {
			throw new NotImplementedException("farm map");
		}
		public int GetHeight() {
			throw new NotImplementedException("farm map");
		}
		public ChipModel GetModel() {
			throw new NotImplementedException("farm map");
		}
		public int GetModelId() {
			throw new NotImplementedException("farm map");
		}
		public int GetModelType() {
			throw new NotImplementedException("farm map");
		}
		public FarmMapChip GetParent() {
			throw new NotImplementedException("farm map");
		}
		public int GetRoad() {
			throw new NotImplementedException("farm map");
		}
		public int[] GetRoadPosition() {
			throw new NotImplementedException("farm map");
		}
		public int[] GetRoadPosition(object p0 ) {
			throw new NotImplementedException("farm map");
		}
		public void InsertUnderStack(int modelId, int frame, int p2) {
			throw new NotImplementedException("farm map");
		}
		public bool IsConstructing() {
			throw new NotImplementedException("farm map");
		}
		public bool IsEmptyChip() {
			throw new NotImplementedException("farm map");
		}
		public void MergeAround() {
			throw new NotImplementedException("farm map");
		}
		public void RemoveUnderStack(int p0) {
			throw new NotImplementedException("farm map");
		}
		public void SetModelId(int p0, int p1) {
			throw new NotImplementedException("farm map");
		}
		public void UpdateGround() {
			throw new NotImplementedException("farm map");
		}
	}
}
