using System;

/// <summary>
/// One tutorial step. TurtManager.myLessons holds every campaign's lessons in order, each
/// campaign's together, with an idle entry last; myIndexNum is the lesson's place in that list.
/// The texts are filled from LocLang ("Tut_&lt;myIndex&gt;_Begin"/"_End", lines cut at "{p}") when
/// the lesson starts.
/// </summary>
[Serializable]
public class TurtLesson
{
	public string myIndex;
	public int myIndexNum;
	public string myBelongCamp;
	public int myStartLevel;
	public string[] beginBullshit = new string[0];
	public string[] endBullshit = new string[0];
	/// <summary>
	/// The lesson starts by itself in autoScene (TurtManager's selfTurt reports it) and ends when
	/// its begin text is tapped through.
	/// </summary>
	public bool autoStart;
	public string autoScene;
	/// <summary>
	/// The lesson ends when its begin text is tapped through, without a tap on the target.
	/// </summary>
	public bool autoComplete;
	public bool noNeedArrow;
	public bool thisLessonNoNeedMask;
	public bool needPauseGame;
	/// <summary>
	/// Where the dialogue sits: -1 follows the target, 0 down to 1 up in between.
	/// </summary>
	public float forceHook = -1;
}
