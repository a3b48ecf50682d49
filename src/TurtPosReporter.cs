using System;
using UnityEngine;

/// <summary>
/// Marks what a tutorial lesson points at. While enabled it reports itself to TurtManager every
/// frame (which starts its lesson when that lesson is due and keeps it shown); a tap on it
/// completes the lesson. With myMulitIndex it stands for each of those lessons in turn.
/// The zone is centred on myTF, moved by posOffset pixels and TurtZoneWidth/TurtZoneHeight
/// half-pixels wide and high, or spans advPosLeftUp to advPosRightDown when both are set;
/// haveAnotherCam is the camera that sees it when not the scene's own.
/// </summary>
[Serializable]
public class TurtPosReporter : MonoBehaviour
{
	public string myIndex;
	public string[] myMulitIndex;
	public Transform myTF;
	public Camera haveAnotherCam;
	public Transform advPosLeftUp;
	public Transform advPosRightDown;
	public Vector2 posOffset;
	public float TurtZoneWidth = 60;
	public float TurtZoneHeight = 60;

	public virtual void Awake () {
		if(!myTF) myTF = transform;
	}

	public virtual void Update () {
		if(!TurtManager.singleTon) return;
		if(myMulitIndex != null && myMulitIndex.Length > 0) {
			foreach(string index in myMulitIndex) {
				myIndex = index;
				if(TurtManager.singleTon.ReportTurt(this)) return;
			}
			return;
		}
		TurtManager.singleTon.ReportTurt(this);
	}

	public virtual void OnClick () {
		if(TurtManager.singleTon && TurtManager.singleTon.curTurtReporter == this)
			TurtManager.singleTon.ReportTurtComplete(myIndex);
	}
}
