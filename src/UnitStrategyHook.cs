/*
 * Spins a pivot about Y to swing a head held at 0.55 × the unit's minRange, and destroys itself
 * once its unit is gone. Init sets the start facing from side and clockwise; a clockwise of 0
 * picks whichever facing puts the head nearer the unit.
 */
using UnityEngine;

public class UnitStrategyHook : MonoBehaviour{
	
public UnitLogic myUnit;
public Transform myTF;
public Transform myHeadTF;
public float PingPongFactor;
public float clockwise=1;
public bool forceHook;

static float maxRange = 20;
static float maxRotateSpeed = 60;

void Awake(){
}

void Start () {
	
}

void Update () {
	if(myUnit == null){
		Destroy(gameObject);
		return;
	}
	
	Vector3 distance = myUnit.myTF.position;
	distance.y = myHeadTF.position.y;
	float remainingDistance = Vector3.Distance(distance,myHeadTF.position);
	// factor is 0 when the head is maxRange or farther away, and negative when closer; e.g. at 10
	// units it is 1 - 2 = -1, turning 60 degrees per second against clockwise.
	float factor = 1- Mathf.Max(1,maxRange/remainingDistance);					
	
	
	myTF.localEulerAngles = new Vector3(0,
	                                          myTF.localEulerAngles.y + factor * maxRotateSpeed * Time.deltaTime * clockwise ,0);
	
	myHeadTF.localPosition = new Vector3(0,0,-0.55f *	 myUnit.minRange ); 
	
}

public void Init(UnitLogic unit){
	myTF.localEulerAngles = new Vector3(0,0,0);
	
	myUnit = unit;
	
	if((!myUnit.playerSide && clockwise == 1) || (myUnit.playerSide && clockwise == -1 )) {
		myTF.localEulerAngles = new Vector3(0,180,0);
	}
	
	
	if(clockwise == 0 ){
		float d1 = Vector3.Distance( myUnit.myTF.position,myHeadTF.position );
		myTF.localEulerAngles = new Vector3(0,180,0);
		float d2= Vector3.Distance( myUnit.myTF.position,myHeadTF.position );
		
		if(d1 < d2){
			myTF.localEulerAngles = new Vector3(0,0,0);
			clockwise = 1;
		}else{
			clockwise = -1;
		}
					
	}
	
	
	// Offsets the pivot randomly within 10 units on the horizontal plane.
	Vector3 s= Random.insideUnitSphere;
	s.y = 0;
	s *=10;
	
	myTF.localPosition =s;

}
	
}
