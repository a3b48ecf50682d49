// Stand-in for UnityScript.Lang.UnityRuntimeServices, the UnityScript runtime that compiled
// `for (x in collection)` loops call: GetEnumerator to start the loop and Update after each
// assignment to the loop variable. Written from the game's calls.
using System.Collections;

namespace UnityScript.Lang
{
	public static class UnityRuntimeServices
	{
		// The enumerator a UnityScript for-in loop walks: over a list, one that knows its slot;
		// otherwise (Transform children, Hashtable entries) the collection's own.
		public static IEnumerator GetEnumerator(object collection)
		{
			IList list = collection as IList;
			if (list != null) return new ListEnumerator(list);
			return ((IEnumerable)collection).GetEnumerator();
		}

		// Called after each assignment to the loop variable: a list slot takes the new value; the
		// entries of other collections have no slot to store it in.
		public static void Update(IEnumerator enumerator, object newValue)
		{
			ListEnumerator slot = enumerator as ListEnumerator;
			if (slot != null) slot.list[slot.index] = newValue;
		}

		sealed class ListEnumerator : IEnumerator
		{
			internal readonly IList list;
			internal int index = -1;

			internal ListEnumerator(IList list) { this.list = list; }
			public object Current { get { return list[index]; } }
			public bool MoveNext() { return ++index < list.Count; }
			public void Reset() { index = -1; }
		}
	}
}
