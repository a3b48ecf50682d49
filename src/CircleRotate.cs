/*
 * Spins circleTF about its z axis and holds partneTF's y scale at the value read in Start.
 */
using UnityEngine;

[System.Serializable]
public class CircleRotate : MonoBehaviour
{
	public Transform circleTF;
	public Transform partneTF;
	public float ySize;
	public float rotateSpeed;
	
	public CircleRotate()
	{
		rotateSpeed = 180;
	}
	
	
	public virtual void Start()
	{
		ySize = partneTF.localScale.y;
	}
	
	public virtual void Update()
	{
		// At the default 180 degrees per second, a 60 fps frame adds 3 degrees.
		float newZ = circleTF.eulerAngles.z+rotateSpeed*Time.deltaTime;
		Vector3 angles = circleTF.eulerAngles;
		angles.z = newZ;
		circleTF.eulerAngles = angles;
		float newY = ySize;
		Vector3 scale = partneTF.localScale;
		scale.y = newY;
		partneTF.localScale = scale;
	}
}
