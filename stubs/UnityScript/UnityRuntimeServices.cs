// Stand-in for UnityScript.Lang.UnityRuntimeServices, the UnityScript runtime that compiled
// `for (x in collection)` loops call: GetEnumerator to start the loop and Update to write the
// loop variable back into the collection. Written from the game's calls.
using System.Collections;

namespace UnityScript.Lang
{
	public static class UnityRuntimeServices
	{
		// The enumerator a UnityScript for-in loop walks. A list is walked by index so that Update
		// can store a changed loop variable back in its slot; anything else enumerable (Transform
		// children, Hashtable entries, dictionaries) through its own enumerator.
		public static IEnumerator GetEnumerator(object collection)
		{
			if (collection is IList list && !list.IsReadOnly) return new ListUpdateableEnumerator(list);
			if (collection is IEnumerator enumerator) return enumerator;
			return ((IEnumerable)collection).GetEnumerator();
		}

		// Called after each assignment to the loop variable: stores the new value in the list
		// slot being visited. Enumerators of other collections have no slot to write back to.
		public static void Update(IEnumerator enumerator, object newValue)
		{
			if (enumerator is ListUpdateableEnumerator listEnumerator) listEnumerator.Update(newValue);
		}

		class ListUpdateableEnumerator : IEnumerator
		{
			readonly IList list;
			int index = -1;

			public ListUpdateableEnumerator(IList list)
			{
				this.list = list;
			}

			public object Current
			{
				get { return list[index]; }
			}

			public bool MoveNext()
			{
				index++;
				return index < list.Count;
			}

			public void Reset()
			{
				index = -1;
			}

			public void Update(object newValue)
			{
				if (!Equals(list[index], newValue)) list[index] = newValue;
			}
		}
	}
}
