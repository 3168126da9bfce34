// Stand-in for the vendor framework's Vector3D: a mutable float 3D vector.
using System;

namespace bririlin.unity.m3d4.util3d
{
	public class Vector3D
	{
		public float x_;
		public float y_;
		public float z_;

		public Vector3D()
		{
		}

		public Vector3D(float x, float y, float z)
		{
			Set(x, y, z);
		}

		public Vector3D(Vector3D v)
		{
			Set(v);
		}

		public float GetX()
		{
			return x_;
		}

		public float GetY()
		{
			return y_;
		}

		public float GetZ()
		{
			return z_;
		}

		public void Set(float x, float y, float z)
		{
			x_ = x;
			y_ = y;
			z_ = z;
		}

		public void Set(Vector3D v)
		{
			Set(v.x_, v.y_, v.z_);
		}

		public void SetX(float x)
		{
			x_ = x;
		}

		public void SetZ(float z)
		{
			z_ = z;
		}

		public void Add(float x, float y, float z)
		{
			x_ += x;
			y_ += y;
			z_ += z;
		}

		public void Add(Vector3D v)
		{
			Add(v.x_, v.y_, v.z_);
		}

		// a zero vector stays zero
		public void Normalize()
		{
			float len = (float)Math.Sqrt(x_ * x_ + y_ * y_ + z_ * z_);
			if (len == 0) {
				return;
			}
			x_ /= len;
			y_ /= len;
			z_ /= len;
		}
	}
}
