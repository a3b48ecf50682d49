/*
 * Starts a PvP event battle: pays the energy cost for the selected event's kind, then hands the
 * opponent to PvpManager.StartBattle with game mode 4, or 5 for a robot event.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// The PvP event: challenging a player (or a robot, in a robot event) costs energy.
/// </summary>
[System.Serializable]
public class PvpEventManager : MonoBehaviour
{
	[System.NonSerialized]
	public static PvpEventManager singleTon;
	[System.NonSerialized]
	public static int pvpFuelCost;
	[System.NonSerialized]
	public static int pvrobotFuelCost;
	
	public virtual void Awake (){
		singleTon = this;
		if(GlobalOption.selectPvpEvent == null && LevelManager.singleTon.myPvpEvents.Count > 0)
			GlobalOption.selectPvpEvent = LevelManager.singleTon.myPvpEvents[0];
	}
	
	public virtual IEnumerator TapPvpApply (FriendData fd){
		bool robot = GlobalOption.selectPvpEvent != null && GlobalOption.selectPvpEvent.isRobot;
		// If the energy can't be paid, no battle starts; with no selected event, the player cost
		// and mode 4 apply.
		if(!PlayerData.singleTon.AddOrConsumeEnergy(-(robot ? pvrobotFuelCost : pvpFuelCost))) yield break;
		yield return StartCoroutine(PvpManager.StartBattle(this, fd, robot ? 5 : 4));
	}
}
