using System;
using bririlin.unity.surface;
using bririlin.unity.ui;
using bririlin.unity.util;

namespace surface
{
	public class GameView : SurfaceBase
	{
		public int lastTouchX;
		public int lastTouchY;
		public TouchEffect AddEffect(int p0, int paintX, int paintY, int p3, TouchComponent component) {
			throw new NotImplementedException("forms and soft keys");
		}
		public static void AddTouch(int id) {
			throw new NotImplementedException("forms and soft keys");
		}
		public static void AddTouch(int id, TouchOption option) {
			throw new NotImplementedException("forms and soft keys");
		}
		public static void AddTouch(int id, int value) {
			throw new NotImplementedException("forms and soft keys");
		}
		public static void AddTouch(int id, int value, TouchOption option) {
			throw new NotImplementedException("forms and soft keys");
		}
		public static void AddTouch(Graphics g, int id, int x, int y, int w, int h) {
			throw new NotImplementedException("forms and soft keys");
		}
		public static void AddTouch(Graphics g, int id, int x, int y, int w, int h, int value) {
			throw new NotImplementedException("forms and soft keys");
		}
		public static void AddTouch(Graphics g, int id, int x, int y, int w, int h, int value, TouchOption option) {
			throw new NotImplementedException("forms and soft keys");
		}
		public static void AddTouch(Graphics g, int id, int x, int y, Seb seb, int frame, int value) {
			throw new NotImplementedException("forms and soft keys");
		}
		public static void AddTouch(Graphics g, int id, int x, int y, Seb seb, int frame, int value, TouchOption option) {
			throw new NotImplementedException("forms and soft keys");
		}
		public bool CheckFirstTouch(int p0) {
			throw new NotImplementedException("forms and soft keys");
		}
		public void ClearTouchComponent() {
			throw new NotImplementedException("forms and soft keys");
		}
		public TouchComponent GetComponent(int p0, int p1) {
			throw new NotImplementedException("forms and soft keys");
		}
		public int GetGameHeight() {
			throw new NotImplementedException("forms and soft keys");
		}
		public int GetGameWidth() {
			throw new NotImplementedException("forms and soft keys");
		}
		public static GameView GetInstance() {
			throw new NotImplementedException("forms and soft keys");
		}
		public int GetSideSoftWidth() {
			throw new NotImplementedException("forms and soft keys");
		}
		public static void Load(JarInflater e) {
			throw new NotImplementedException("forms and soft keys");
		}
	}
}
