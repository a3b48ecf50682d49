using System;
using System.Collections.Generic;

/// <summary>
/// A tutorial campaign: its lessons in order, the player level it starts at and its progress
/// (0 not begun, 1 begun, 2 complete). A campaign with prossesingAsComplete is saved as complete
/// as soon as it begins.
/// </summary>
[Serializable]
public class TurtCampain
{
	public string myKey;
	public int myStartLevel;
	public List<TurtLesson> myTurtLessons = new List<TurtLesson>();
	public int myProsses;
	public bool prossesingAsComplete;
}
