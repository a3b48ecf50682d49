/*
 * Sets the material alpha to 0.8 plus half a sine of time, so it swings between 0.3 and 1.3 about
 * every 2.1 seconds at flashSpeed 3.
 */
using UnityEngine;

[System.Serializable]
public class RandomFlashSin : MonoBehaviour
{
	public Material myMat;
	public float flashSpeed;
	
	public RandomFlashSin()
	{
		flashSpeed = 3;
	}
	
	public virtual void Start()
	{
		myMat = renderer.material;
	}
	
	public virtual void Update()
	{
		float newAlpha = Mathf.Sin(flashSpeed*Time.timeSinceLevelLoad)*0.5f+0.8f;
		Color matColor = myMat.color;
		matColor.a = newAlpha;
		myMat.color = matColor;
	}
}
