using System;
using java.lang;
using java.util;
using bririlin.unity.graph;
using bririlin.unity.util;

namespace main
{
	/// <summary>
	/// 汎用ユーティリティ.
	/// </summary>
	public class Util
	{
		private static Random random_ = new Random();

		/// <summary>
		/// 四捨五入.
		/// </summary>
		public static int Around(float value) {
			return (int) System.Math.Floor(value + 0.5f);
		}

		/// <summary>
		/// 配列(またはVector)の要素を入れ替えます.
		/// </summary>
		public static void ArrayChange<T>(T[] array, int i, int j) {
			T tmp = array[i];
			array[i] = array[j];
			array[j] = tmp;
		}

		public static void ArrayChange(Vector v, int i, int j) {
			object tmp = v.ElementAt(i);
			v.SetElementAt(v.ElementAt(j), i);
			v.SetElementAt(tmp, j);
		}

		/// <summary>
		/// 配列を複製します(入れ子の配列も複製).
		/// </summary>
		public static T[] ArrayCopy<T>(T[] src) {
			return (src == null) ? null : (T[]) DeepCopy(src);
		}

		private static Array DeepCopy(Array src) {
			Array dst = (Array) src.Clone();
			for (int i = 0; i < dst.Length; i++) {
				if (dst.GetValue(i) is Array) {
					dst.SetValue(DeepCopy((Array) dst.GetValue(i)), i);
				}
			}
			return dst;
		}

		/// <summary>
		/// 配列の長さを変更し、増えた要素を値で埋めます.
		/// </summary>
		public static int[] ArrayExpand(int[] array, int length, int value) {
			int[] result = new int[length];
			ArrayInit(result, value);
			JSystem.Arraycopy(array, 0, result, 0, System.Math.Min(array.Length, length));
			return result;
		}

		/// <summary>
		/// 配列を値で埋めます.
		/// </summary>
		public static void ArrayInit<T>(T[] array, T value) {
			for (int i = 0; i < array.Length; i++) {
				array[i] = value;
			}
		}

		public static void ArrayInit(int[][] array, int value) {
			for (int i = 0; i < array.Length; i++) {
				ArrayInit(array[i], value);
			}
		}

		/// <summary>
		/// 指定位置の要素を除いた配列を返します.
		/// </summary>
		public static int[] ArrayRemove(int[] array, int index) {
			int[] result = new int[array.Length - 1];
			JSystem.Arraycopy(array, 0, result, 0, index);
			JSystem.Arraycopy(array, index + 1, result, index, array.Length - index - 1);
			return result;
		}

		/// <summary>
		/// Graph.Easingの始点と終点を入れ替えた曲線.
		/// </summary>
		public static int Easing2(float start, float end, float length, float frame, float type) {
			return (int) (start + end) - Graph.Easing(end, start, length, length - frame, type);
		}

		/// <summary>
		/// 円環上の差(-length/2～length/2).
		/// </summary>
		public static int GetCircularDifference(int from, int to, int length) {
			int diff = ((to - from) % length + length) % length;
			return (diff > length / 2) ? diff - length : diff;
		}

		public static float GetCircularDifference(float from, float to, int length) {
			float diff = ((to - from) % length + length) % length;
			return (diff > length / 2.0f) ? diff - length : diff;
		}

		public static float GetDistanceSq(float x1, float y1, float x2, float y2) {
			return (x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2);
		}

		/// <summary>
		/// "1,2,3" を int[] に変換します.
		/// </summary>
		public static int[] GetIntArray(string src) {
			string[] elems = StringUtil.Split(src, ",");
			int[] result = new int[elems.Length];
			for (int i = 0; i < elems.Length; i++) {
				result[i] = JInteger.ParseInt(elems[i]);
			}
			return result;
		}

		/// <summary>
		/// "1,2&3,4" を int[][] に変換します.
		/// </summary>
		public static int[][] GetInt2Array(string src) {
			string[] elems = StringUtil.Split(src, "&");
			int[][] result = new int[elems.Length][];
			for (int i = 0; i < elems.Length; i++) {
				result[i] = GetIntArray(elems[i]);
			}
			return result;
		}

		/// <summary>
		/// "1,2&3,4@5,6" を int[][][] に変換します.
		/// </summary>
		public static int[][][] GetInt3Array(string src) {
			string[] elems = StringUtil.Split(src, "@");
			int[][][] result = new int[elems.Length][][];
			for (int i = 0; i < elems.Length; i++) {
				result[i] = GetInt2Array(elems[i]);
			}
			return result;
		}

		public static int[] IntegerVectorToIntAry(Vector v) {
			int[] result = new int[v.Size()];
			for (int i = 0; i < result.Length; i++) {
				result[i] = ((JInteger) v.ElementAt(i)).IntValue();
			}
			return result;
		}

		/// <summary>
		/// 0～length-1 の乱数(length が負なら length+1～0).
		/// </summary>
		public static int Random(int length) {
			return (length < 0) ? -random_.Next(-length) : random_.Next(length);
		}

		/// <summary>
		/// 重みに従って添字を選びます(重みが全て0なら-1).
		/// </summary>
		public static int RandomChoice(int[] weights) {
			int r = Random(Sum(weights));
			for (int i = 0; i < weights.Length; i++) {
				r -= weights[i];
				if (r < 0) {
					return i;
				}
			}
			return -1;
		}

		public static void Randomize(long seed) {
			random_ = new Random((int) (seed ^ (seed >> 32)));
		}

		public static int Search(int[] list, int value) {
			for (int i = 0; i < list.Length; i++) {
				if (list[i] == value) {
					return i;
				}
			}
			return -1;
		}

		public static int Sum(int[] list) {
			int sum = 0;
			for (int i = 0; i < list.Length; i++) {
				sum += list[i];
			}
			return sum;
		}
	}
}
