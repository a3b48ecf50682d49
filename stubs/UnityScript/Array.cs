// Stand-in for UnityScript.Lang.Array, UnityScript's growable untyped array (what the game's
// JSON data holds for lists). Written from the game's calls: indexer, Add, length,
// ToBuiltin and enumeration; the list itself is the base library's ArrayList.
using System;
using System.Collections;

namespace UnityScript.Lang
{
	public class Array : ArrayList
	{
		// Number of elements, as UnityScript names it.
		public int length
		{
			get { return Count; }
		}

		// Copies the elements into a built-in array of the given element type (string[] for
		// typeof(string), ...).
		public System.Array ToBuiltin(Type type)
		{
			return ToArray(type);
		}
	}
}
