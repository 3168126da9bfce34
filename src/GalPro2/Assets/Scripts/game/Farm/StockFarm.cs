using System;
using java.util;
using java.io;

namespace game.farm
{
	public class StockFarm
	{
		public StockFarm() {
		}
		public Vector[][] bspList_;
		public Vector buildings_;
		public int[] busPoints_;
		public bool destructDust_;
		public int[][] entryPoints_;
		public Vector invalidBuildings_;
		public bool loading_;
		public int lotBottom_;
		public int lotLeft_;
		public int lotRight_;
		public int lotTop_;
		public FarmMapChip[][] mapchips_;
		public int mcViewBottom_;
		public int mcViewLeft_;
		public int mcViewRight_;
		public int mcViewTop_;
		public Vector[] modelTable_;
		public Vector[] modelTypeTable_;
		public bool update_;
		public Vector updateBuildings_;
		public int viewH_;
		public int viewW_;
		public int viewX_;
		public int viewY_;
		public int[] worldView_;
		public FarmMapChip Build(int buildNo, int xi2, int yi2, bool p3) {
			throw new NotImplementedException("farm map");
		}
		public FarmMapChip Build(int id, int xi, int yi, bool p3, int buildFrame) {
			throw new NotImplementedException("farm map");
		}
		public void ChangeMapChip() {
			throw new NotImplementedException("farm map");
		}
		public bool CheckDataRange(int p0, int p1) {
			throw new NotImplementedException("farm map");
		}
		public bool CheckLot(FarmMapChip mapChip) {
			throw new NotImplementedException("farm map");
		}
		public bool CheckLot(int xi, int yi) {
			throw new NotImplementedException("farm map");
		}
		public bool CheckRoad(float x, float y) {
			throw new NotImplementedException("farm map");
		}
		public void ClearCache() {
			throw new NotImplementedException("farm map");
		}
		public void Deserialize(ByteArrayInputStream dis) {
			throw new NotImplementedException("farm map");
		}
		public void DeserializeFinal() {
			throw new NotImplementedException("farm map");
		}
		public void Destruct(FarmMapChip chip) {
			throw new NotImplementedException("farm map");
		}
		public void Destruct(FarmMapChip chip, bool p1) {
			throw new NotImplementedException("farm map");
		}
		public float GetAltitude(float x, float y) {
			throw new NotImplementedException("farm map");
		}
		public Building GetBuilding(float x, float y) {
			throw new NotImplementedException("farm map");
		}
		public int[] GetCellLocation(float x, float y) {
			throw new NotImplementedException("farm map");
		}
		public float GetCursorY() {
			throw new NotImplementedException("farm map");
		}
		public int GetHeight(int xi, int yi) {
			throw new NotImplementedException("farm map");
		}
		public int GetHeightNum() {
			throw new NotImplementedException("farm map");
		}
		public FarmMapChip GetMapChip(float p0, float p1) {
			throw new NotImplementedException("farm map");
		}
		public Building[] GetMapChips(int p0) {
			throw new NotImplementedException("farm map");
		}
		public int GetMergeFrame(int xi, int yi, int p2) {
			throw new NotImplementedException("farm map");
		}
		public FarmMapChip[] GetNearEntryPoint() {
			throw new NotImplementedException("farm map");
		}
		public int GetPointY(int px, int py) {
			throw new NotImplementedException("farm map");
		}
		public float[] GetRoadProjection(float x, float y, bool isVertival) {
			throw new NotImplementedException("farm map");
		}
		public RouteNode[][] GetRouteMap(int fromColumn, int fromRow, int toColumn, int toRow, int dir, bool p5) {
			throw new NotImplementedException("farm map");
		}
		public RouteNode[][] GetRouteMapDFS(int p0, int p1) {
			throw new NotImplementedException("farm map");
		}
		public RouteNode[][] GetRouteMapDFS(int p0, int p1, int p2, object p3) {
			throw new NotImplementedException("farm map");
		}
		public int GetWidthNum() {
			throw new NotImplementedException("farm map");
		}
		public void LoadMap(byte[] mab) {
			throw new NotImplementedException("farm map");
		}
		public void PurchaseLot() {
			throw new NotImplementedException("farm map");
		}
		public void Serialize(ByteArrayOutputStream dos) {
			throw new NotImplementedException("farm map");
		}
		public void UpdateAlpha() {
			throw new NotImplementedException("farm map");
		}
		public void UpdateBuildingList(Building building) {
			throw new NotImplementedException("farm map");
		}
		public void UpdateNeighborRouteCost(int xi, int yi, int p2, int p3) {
			throw new NotImplementedException("farm map");
		}
	}
}
