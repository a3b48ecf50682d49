/*
 * Moves this object away from its start position in proportion to AccManager's display offsets,
 * giving a tilt parallax; the texture is enabled one frame after Start begins.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class TextureMove : MonoBehaviour {

public Transform myTF;
public Vector3 myTFStandardPos;
public float myMaxMoveX;
public float myMaxMoveY;

public UITexture myTexture;

public void Awake() {
	myTF=transform;
	myTFStandardPos=myTF.position;
}

public IEnumerator Start () {yield return null;if (myTexture) myTexture.enabled=true;}

public void Update () {
	if (AccManager.singleTon) {
		Vector3 pos=myTF.position;
		// Offsets lie in [-1,1], so myMaxMoveX/Y are the largest shifts in world units; offset 0.5
		// with myMaxMoveX 20 moves 10 right.
		pos.x=myTFStandardPos.x+AccManager.singleTon.displayOffsetX*myMaxMoveX;
		myTF.position=pos;
		pos=myTF.position;
		pos.y=myTFStandardPos.y+AccManager.singleTon.displayOffsetY*myMaxMoveY;
		myTF.position=pos;
	}
}

}
