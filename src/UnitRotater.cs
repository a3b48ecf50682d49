/*
 * Spins a transform about its local Y axis in unscaled time, so it keeps turning while timeScale
 * is zero. Auto spin adds rotateSpd times autoRotateRate degrees each second. A press stops it and
 * a drag turns the model directly; after release the rate eases back to 1 while the last drag
 * fades out as inertia.
 */
using UnityEngine;

[System.Serializable()]
public class UnitRotater : MonoBehaviour
{

	public float autoRotateRate = 1;
	public bool autoRotateSwitch = true;
	
	public Transform myTF;
	public static float rotateSpd = 10;
	public float manualRotateSpd = 500;
	public float lastManualDeltaRate = 0;

	// Use this for initialization
	void Start ()
	{
		if (myTF == null)
			myTF = transform;
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		
		if (autoRotateSwitch)
		{
			// With a factor of 3 times delta time, each value closes roughly three times its gap
			// per second, so a 60 fps frame moves it about 5% of the way.
			autoRotateRate = Mathf.Lerp(autoRotateRate, 1, Time.unscaledDeltaTime*3);
			lastManualDeltaRate = Mathf.Lerp(lastManualDeltaRate, 0, Time.unscaledDeltaTime*3);
			
			// Applies the decaying last drag each frame, so the model coasts in the drag's
			// direction after release.
			float j = myTF.localEulerAngles.y - (lastManualDeltaRate)*manualRotateSpd;
			Vector3  k = myTF.localEulerAngles;
			k.y = j;
			myTF.localEulerAngles = k;
		}
		
		
		float i = (myTF.localEulerAngles.y + Time.unscaledDeltaTime*rotateSpd*autoRotateRate);
		Vector3 v = myTF.localEulerAngles; 
		v.y = i;
		myTF.localEulerAngles = v;
	}

	public void OnPress(bool bol)
	{
		autoRotateSwitch = !bol;
		if (bol)
			autoRotateRate = 0;
	}

	public void OnDrag(Vector2 delta)
	{
		// Drag is measured as a fraction of screen width, so a full-width drag turns 500 degrees
		// at the default manualRotateSpd.
		float upDelta = delta.x / Screen.width;
		lastManualDeltaRate = upDelta;
		float j = myTF.localEulerAngles.y - manualRotateSpd*upDelta;
		Vector3  k = myTF.localEulerAngles;
		k.y = j;
		myTF.localEulerAngles = k;
	}
}
