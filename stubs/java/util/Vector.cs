// Stand-in for the Java emulation layer's Vector: an untyped growable list with Java Vector semantics.
using System;
using System.Collections.Generic;

namespace java.util
{
	public class Vector
	{
		private List<object> list_ = new List<object>();

		public void AddElement(object obj)
		{
			list_.Add(obj);
		}

		public void Add(object obj)
		{
			list_.Add(obj);
		}

		public object ElementAt(int index)
		{
			return list_[index];
		}

		public object FirstElement()
		{
			return list_[0];
		}

		public object LastElement()
		{
			return list_[list_.Count - 1];
		}

		public int IndexOf(object obj)
		{
			return list_.IndexOf(obj);
		}

		public void InsertElementAt(object obj, int index)
		{
			list_.Insert(index, obj);
		}

		public void RemoveAllElements()
		{
			list_.Clear();
		}

		public bool RemoveElement(object obj)
		{
			return list_.Remove(obj);
		}

		public void RemoveElementAt(int index)
		{
			list_.RemoveAt(index);
		}

		public void SetElementAt(object obj, int index)
		{
			list_[index] = obj;
		}

		public int Size()
		{
			return list_.Count;
		}
	}
}
