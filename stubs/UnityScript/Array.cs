// Stand-in for UnityScript.Lang.Array, UnityScript's growable untyped array (what the game's
// JSON data holds for lists). Written from the game's calls: a CollectionBase (the game reads
// Count through it) with the indexer, Add, length, ToBuiltin and enumeration.
using System;
using System.Collections;

namespace UnityScript.Lang
{
	public class Array : CollectionBase
	{
		public object this[int index]
		{
			get { return InnerList[index]; }
			set { InnerList[index] = value; }
		}

		// Number of elements, as UnityScript names it.
		public int length
		{
			get { return InnerList.Count; }
		}

		// Appends value at the end.
		public void Add(object value)
		{
			InnerList.Add(value);
		}

		// Copies the elements into a built-in array of the given element type (string[] for
		// typeof(string), ...).
		public System.Array ToBuiltin(Type type)
		{
			return InnerList.ToArray(type);
		}
	}
}
