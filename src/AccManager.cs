/*
 * Turns device tilt (gyroscope gravity when the gyro is enabled, otherwise the accelerometer) and
 * arrow keys into two offsets in [-1,1] that ease back toward zero, which other scripts read
 * through the static singleTon. OnLevelWasLoaded enables it only in scenes listed in activeScene
 * and calls ResetAcc to take the current reading as the baseline. Update then adds each frame's
 * smoothed change from GetDeviceDir, clamps, eases and copies the result to displayOffsetX/Y.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class AccManager : MonoBehaviour {
	
public bool isActive;
[System.NonSerialized] public static AccManager singleTon;

public float totalOffsetX;
public float totalOffsetY;
public float displayOffsetX;
public float displayOffsetY;
public Vector3 stroageAcc;
public Vector3 curAcc;
public Vector3 lastAcc;
public float smothRate=5;
public float offsetRate=3;
public float returnRate=1.5f;

public bool supportGyro;
public List<string> activeScene=new List<string>();

public void Awake() {singleTon=this;}

public void Update() {
	if (!isActive) return;
	
    Vector3 offset0=GetDeviceDir();
    
	totalOffsetX+=offset0.x;
	totalOffsetY+=offset0.y;
	
	// Arrow keys add offsetRate per second on top of the tilt.
	if (Input.GetKey(KeyCode.LeftArrow)) totalOffsetX-=Time.deltaTime*offsetRate;
	if (Input.GetKey(KeyCode.RightArrow)) totalOffsetX+=Time.deltaTime*offsetRate;
	if (Input.GetKey(KeyCode.UpArrow)) totalOffsetY+=Time.deltaTime*offsetRate;
	if (Input.GetKey(KeyCode.DownArrow)) totalOffsetY-=Time.deltaTime*offsetRate;
	
	if (totalOffsetX>1) totalOffsetX=1;
	if (totalOffsetX<-1) totalOffsetX=-1;
	if (totalOffsetY>1) totalOffsetY=1;
	if (totalOffsetY<-1) totalOffsetY=-1;
	
	// Easing runs after clamping: with returnRate 1.5 at 60 fps each frame keeps about 97.5% of
	// the offset.
	totalOffsetX=Mathf.Lerp(totalOffsetX,0,Time.deltaTime*returnRate);
	totalOffsetY=Mathf.Lerp(totalOffsetY,0,Time.deltaTime*returnRate);
	
	displayOffsetX=totalOffsetX;
	displayOffsetY=totalOffsetY;
}

public void OnLevelWasLoaded() {
	isActive=activeScene.Contains(Application.loadedLevelName);
	
	if (isActive) {
		if (SystemInfo.supportsGyroscope) {
			Input.gyro.enabled=true;
			supportGyro=true;
		}
		else supportGyro=false;
		
		ResetAcc();
	}
}

public void ResetAcc() {
	stroageAcc=Vector3.zero;
	    
    if (Input.gyro.enabled) curAcc=Input.gyro.gravity;
    else curAcc=Input.acceleration;
    // Matching lastAcc to the current reading makes the next GetDeviceDir start from zero change.
    lastAcc=curAcc;
}

public Vector3 GetDeviceDir() {
	
    if (Input.gyro.enabled) curAcc=Input.gyro.gravity;
    else curAcc=Input.acceleration;

    // Only the change since the last reading is stored, so holding the device still at any angle
    // adds nothing.
    Vector3 nextAcc=curAcc-lastAcc;
    
    stroageAcc+=nextAcc;

    lastAcc=curAcc;
    
    // Each frame releases the fraction smothRate*deltaTime of the stored change (about 8% at 60
    // fps with 5) and keeps the rest, spreading a sudden tilt over several frames.
    Vector3 smothOffset=Vector3.Lerp(Vector3.zero,stroageAcc,smothRate*Time.deltaTime);
        
    stroageAcc-=smothOffset;
    
    return smothOffset*offsetRate;
}
}
