/*
 * Flashes the renderer's material. A coroutine resets alpha to 1 after a random wait of 1.5 to 3
 * seconds, and Update lowers alpha by dimSpeed per second in between.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class RandomFlash : MonoBehaviour
{
	public Material myMat;
	public float dimSpeed;
	public float maxNextFlash;
	public float minNextFlash;
	
	public RandomFlash()
	{
		dimSpeed = 1;
		maxNextFlash = 3;
		minNextFlash = 1.5f;
	}
	
	public virtual IEnumerator Start()
	{
		myMat = renderer.material;
		while(true)
		{
			yield return new WaitForSeconds(Random.Range(minNextFlash,maxNextFlash));
			int fullAlpha = 1;
			Color flashColor = myMat.color;
			flashColor.a = fullAlpha;
			myMat.color = flashColor;
		}
	}
	
	public virtual void Update()
	{
		// At dimSpeed 1, a flash fades from 1 to 0 in one second.
		float newAlpha = myMat.color.a-Time.deltaTime*dimSpeed;
		Color matColor = myMat.color;
		matColor.a = newAlpha;
		myMat.color = matColor;
	}
}
