using UnityEngine;

/// <summary>
/// A side's battle strategy. The server sends the first seven by number (LevelData). The lower
/// names are the ones 002's ChangeStrategy shows: normal is the head-on advance, clockwise the
/// right wing, anticlockwise the left wing, and the force ones the assaults.
/// </summary>
[System.Serializable]
public enum StrategyType
{
	CenterAdvance,
	LeftAdvance,
	RightAdvance,
	WingsAdvance,
	LeftAssault,
	RightAssault,
	WingsAssault,
	normal = CenterAdvance,
	clockwise = RightAdvance,
	anticlockwise = LeftAdvance,
	forceClockwise = RightAssault,
	forceAnticlockwise = LeftAssault
}
