using System;
using UnityEngine;

/// <summary>
/// A drag the formation tutorial waits for: the unit in place form swapped with the one in place
/// to, shown by arrow until done.
/// </summary>
[Serializable]
public class TurtMove
{
	public int form;
	public int to;
	public GameObject arrow;
}
