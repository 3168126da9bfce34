// Stand-in for the vendor framework's BririlinMath: 2D geometry on the x/z plane, angles in degrees.
using System;
using bririlin.unity.m3d4.util3d;

namespace bririlin.unity.math
{
	public static class BririlinMath
	{
		public static float Cbrt(float v)
		{
			return (float)Math.Cbrt(v);
		}

		// angle of (x, y) in degrees 0..360, measured so that sin(angle) = x and cos(angle) = y
		public static float VecToAngle(float x, float y)
		{
			float angle = (float)(Math.Atan2(x, y) * 180.0 / Math.PI);
			return angle < 0 ? angle + 360 : angle;
		}

		// angle from the first vector to the second, degrees 0..360
		public static float VecToAngle(float x1, float y1, float x2, float y2)
		{
			float angle = VecToAngle(x2, y2) - VecToAngle(x1, y1);
			return angle < 0 ? angle + 360 : angle;
		}

		// from angle a to angle b, degrees -180..180
		public static float GetDifferenceAngle(float a, float b)
		{
			float d = (b - a) % 360;
			if (d > 180) {
				d -= 360;
			} else if (d <= -180) {
				d += 360;
			}
			return d;
		}

		public static float DotProduct(float x1, float y1, float x2, float y2)
		{
			return x1 * x2 + y1 * y2;
		}

		// (p2 - p1) . (p3 - p1)
		public static float DotProduct(float x1, float y1, float x2, float y2, float x3, float y3)
		{
			return (x2 - x1) * (x3 - x1) + (y2 - y1) * (y3 - y1);
		}

		// (p2 - p1) . (p3 - p4), the second pair given as x3, x4, y3, y4
		public static float DotProduct(float x1, float y1, float x2, float y2, float x3, float x4, float y3, float y4)
		{
			return (x2 - x1) * (x3 - x4) + (y2 - y1) * (y3 - y4);
		}

		// 1 when (px, py) is right of the line p1 -> p2 (y axis pointing down), -1 when left, 0 on it
		public static int GetLineSide(float px, float py, float x1, float y1, float x2, float y2)
		{
			float cross = (x2 - x1) * (py - y1) - (y2 - y1) * (px - x1);
			return cross > 0 ? 1 : (cross < 0 ? -1 : 0);
		}

		// crossing point of the lines p1-p2 and p3-p4 as (x, 0, y), or null when they are parallel
		public static Vector3D GetCrossLine(float x1, float y1, float x2, float y2, float x3, float y3, float x4, float y4)
		{
			float dx1 = x2 - x1;
			float dy1 = y2 - y1;
			float dx2 = x4 - x3;
			float dy2 = y4 - y3;
			float den = dx1 * dy2 - dy1 * dx2;
			if (den == 0) {
				// a point for a line of no length or lines on one another; null for distinct parallel lines
				if (dx2 == 0 && dy2 == 0) {
					return new Vector3D(x3, 0, y3);
				}
				if (dx1 == 0 && dy1 == 0 || (x3 - x1) * dy1 - (y3 - y1) * dx1 == 0) {
					return new Vector3D(x1, 0, y1);
				}
				return null;
			}
			float t = ((x3 - x1) * dy2 - (y3 - y1) * dx2) / den;
			return new Vector3D(x1 + dx1 * t, 0, y1 + dy1 * t);
		}

		public static Vector3D GetCrossLine(Vector3D p1, Vector3D p2, Vector3D p3, Vector3D p4)
		{
			return GetCrossLine(p1.x_, p1.z_, p2.x_, p2.z_, p3.x_, p3.z_, p4.x_, p4.z_);
		}

		// foot of the perpendicular from p onto the line p1-p2
		public static Vector3D GetCrossPlane(Vector3D p1, Vector3D p2, Vector3D p)
		{
			float dx = p2.x_ - p1.x_;
			float dz = p2.z_ - p1.z_;
			float len = dx * dx + dz * dz;
			if (len == 0) {
				return new Vector3D(p1);
			}
			float t = ((p.x_ - p1.x_) * dx + (p.z_ - p1.z_) * dz) / len;
			return new Vector3D(p1.x_ + dx * t, p.y_, p1.z_ + dz * t);
		}

		// whether the segments p1-p2 and p3-p4 meet; the crossing point goes to cross[0], cross[1]
		public static bool CheckHitLine(float x1, float y1, float x2, float y2, float x3, float y3, float x4, float y4, float[] cross)
		{
			float dx1 = x2 - x1;
			float dy1 = y2 - y1;
			float dx2 = x4 - x3;
			float dy2 = y4 - y3;
			float den = dx1 * dy2 - dy1 * dx2;
			if (den == 0) {
				return false;
			}
			float t = ((x3 - x1) * dy2 - (y3 - y1) * dx2) / den;
			float u = ((x3 - x1) * dy1 - (y3 - y1) * dx1) / den;
			if (t < 0 || t > 1 || u < 0 || u > 1) {
				return false;
			}
			if (cross != null) {
				cross[0] = x1 + dx1 * t;
				cross[1] = y1 + dy1 * t;
			}
			return true;
		}

		// whether the move p1-p2 crosses the wall segment p3-p4
		public static bool CheckHitLinePlane(float x1, float y1, float x2, float y2, int x3, int y3, int x4, int y4)
		{
			return CheckHitLine(x1, y1, x2, y2, x3, y3, x4, y4, null);
		}

		// whether the rectangles (x, y, w, h) overlap
		public static bool CheckHitRect(int x1, int y1, int w1, int h1, int x2, int y2, int w2, int h2)
		{
			return x1 < x2 + w2 && x2 < x1 + w1 && y1 < y2 + h2 && y2 < y1 + h1;
		}

		// whether the point (px, py) lies in the rectangle (x, y, w, h)
		public static bool CheckHitPointRect(int px, int py, int x, int y, int w, int h)
		{
			return x <= px && px < x + w && y <= py && py < y + h;
		}

		// whether (x, y) lies inside the polygon given by the x/z of its corners
		public static bool IsContainPoint(Vector3D[] polygon, int x, int y)
		{
			bool inside = false;
			for (int i = 0, j = polygon.Length - 1; i < polygon.Length; j = i++) {
				float xi = polygon[i].x_;
				float zi = polygon[i].z_;
				float xj = polygon[j].x_;
				float zj = polygon[j].z_;
				if ((zi > y) != (zj > y) && x < (xj - xi) * (y - zi) / (zj - zi) + xi) {
					inside = !inside;
				}
			}
			return inside;
		}
	}
}
