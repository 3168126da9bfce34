// Stand-in for the vendor framework's FastVector: plain list containers, untyped and typed.
using System;
using System.Collections.Generic;

namespace bririlin.unity.util
{
	public class FastVector
	{
		private List<object> list_ = new List<object>();

		public void AddElement(object obj)
		{
			list_.Add(obj);
		}

		public object FirstElement()
		{
			return list_[0];
		}

		public object LastElement()
		{
			return list_[list_.Count - 1];
		}

		public void InsertElementAt(object obj, int index)
		{
			list_.Insert(index, obj);
		}

		public void RemoveAllElements()
		{
			list_.Clear();
		}

		public void RemoveElementAt(int index)
		{
			list_.RemoveAt(index);
		}

		public int Size()
		{
			return list_.Count;
		}
	}

	public class FastVector<T>
	{
		private List<T> list_ = new List<T>();

		public void Add(T obj)
		{
			list_.Add(obj);
		}

		public bool Contains(T obj)
		{
			return list_.Contains(obj);
		}

		public T ElementAt(int index)
		{
			return list_[index];
		}

		public void RemoveAllElementsKeep()
		{
			list_.Clear();
		}

		public bool RemoveElement(T obj)
		{
			return list_.Remove(obj);
		}

		public void RemoveElementAt(int index)
		{
			list_.RemoveAt(index);
		}

		public int Size()
		{
			return list_.Count;
		}
	}
}
