using System;
using data;
using game.race;

namespace game
{
	public partial class Human
	{
		/// <summary>騎乗を終えて降りるところ</summary>
		public const int STATE_RIDE_OFF = 11;
		/// <summary>帰る準備</summary>
		public const int STATE_CHECK_OUT = 12;

		public bool Move(int x, int y, float speed) {
			throw new NotImplementedException("people and horses on the farm");
		}
		public static CornerInfo GetCornerInfo(int cornerSection, float x, float y, float clipLine, float inLine, float outLine, CornerInfo info, int cornerCount, float maxRadius) {
			throw new NotImplementedException("race day and the race");
		}
		public void AddCommandClearVisit() {
			throw new NotImplementedException("people and horses on the farm");
		}
		public void AddCommandEat() {
			throw new NotImplementedException("people and horses on the farm");
		}
		public void AddCommandEnterEvent() {
			throw new NotImplementedException("people and horses on the farm");
		}
		public void AddCommandGetOff() {
			throw new NotImplementedException("people and horses on the farm");
		}
		public void AddCommandMove(int x1, int y1) {
			throw new NotImplementedException("people and horses on the farm");
		}
		public void AddCommandMove(int x2, int y2, int rapid) {
			throw new NotImplementedException("people and horses on the farm");
		}
		public void AddCommandMoveBus(int p0, int p1, int p2, int p3) {
			throw new NotImplementedException("people and horses on the farm");
		}
		public void AddCommandMoveFloat(int x1, int y1, float p2) {
			throw new NotImplementedException("people and horses on the farm");
		}
		public void AddCommandMoveRoute(int[] partnerMeetPosition) {
			throw new NotImplementedException("people and horses on the farm");
		}
		public void AddCommandMoveStep(int p0, int p1) {
			throw new NotImplementedException("people and horses on the farm");
		}
		public void AddCommandMoveStep(int p0, int p1, int rapid) {
			throw new NotImplementedException("people and horses on the farm");
		}
		public void AddCommandMoveStep(int p0, int p1, int rapid, bool p3) {
			throw new NotImplementedException("people and horses on the farm");
		}
		public void AddCommandPartnerWait() {
			throw new NotImplementedException("people and horses on the farm");
		}
		public void AddCommandPhoto() {
			throw new NotImplementedException("people and horses on the farm");
		}
		public void AddCommandQueue(int towardWait) {
			throw new NotImplementedException("people and horses on the farm");
		}
		public void AddCommandRemove() {
			throw new NotImplementedException("people and horses on the farm");
		}
		public void AddCommandReturn() {
			throw new NotImplementedException("people and horses on the farm");
		}
		public void AddCommandRideOff() {
			throw new NotImplementedException("people and horses on the farm");
		}
		public void AddCommandRideOn() {
			throw new NotImplementedException("people and horses on the farm");
		}
		public void AddCommandRotate(int p0) {
			throw new NotImplementedException("people and horses on the farm");
		}
		public void AddCommandState(int p0) {
			throw new NotImplementedException("people and horses on the farm");
		}
		public void AddCommandWait(int wait) {
			throw new NotImplementedException("people and horses on the farm");
		}
		public void ChangeState(int p0) {
			throw new NotImplementedException("people and horses on the farm");
		}
		public bool Check(int p0) {
			throw new NotImplementedException("people and horses on the farm");
		}
		public void ClearScript() {
			throw new NotImplementedException("people and horses on the farm");
		}
		public int GetBodyHeight() {
			throw new NotImplementedException("people and horses on the farm");
		}
		public Character GetCharacter() {
			throw new NotImplementedException("people and horses on the farm");
		}
		public int[] GetFirstScript() {
			throw new NotImplementedException("people and horses on the farm");
		}
		public int GetFirstScriptId() {
			throw new NotImplementedException("people and horses on the farm");
		}
		public int GetHeight() {
			throw new NotImplementedException("people and horses on the farm");
		}
		public float GetMoveSpeed() {
			throw new NotImplementedException("people and horses on the farm");
		}
		public float[] GetMovingLine(int thisSection, float x, float y) {
			throw new NotImplementedException("race day and the race");
		}
		public static RaceTrack.StraightNode GetStraightNode(int thisSection, float x, float y) {
			throw new NotImplementedException("race day and the race");
		}
		public void RemakeRouteInCorner() {
			throw new NotImplementedException("race day and the race");
		}
		public void SetFukidashi(int p0, int p1) {
			throw new NotImplementedException("people and horses on the farm");
		}
		public void SetFukidashi(int p0, int p1, int p2) {
			throw new NotImplementedException("people and horses on the farm");
		}
		public void SetTargetSection(int p0) {
			throw new NotImplementedException("race day and the race");
		}
		public void UpdatePaintInfo(int setPaintInfoCamX, int setPaintInfoCamY) {
			throw new NotImplementedException("people and horses on the farm");
		}
		public bool Visible() {
			throw new NotImplementedException("people and horses on the farm");
		}
	}
}
