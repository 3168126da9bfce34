// Stand-in for Unity's MonoBehaviour: a coroutine started here runs to its end at once; as in Unity, an exception
// stops the coroutine and is logged, not thrown to the caller.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour
	{
		public void StartCoroutine(IEnumerator routine) {
			Stack<IEnumerator> running = new Stack<IEnumerator>();
			running.Push(routine);
			while (running.Count > 0) {
				IEnumerator top = running.Peek();
				bool next;
				try {
					next = top.MoveNext();
				}
				catch (System.Exception e) {
					Debug.LogWarning("coroutine stopped: " + e);
					return;
				}
				if (!next) {
					running.Pop();
					continue;
				}
				IEnumerator nested = top.Current as IEnumerator;
				if (nested != null) {
					running.Push(nested);
				}
			}
		}
	}
}
