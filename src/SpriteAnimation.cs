/*
 * Steps a renderer's texture offset through myOffsets on a timer, starting from a random frame
 * when randomOffset is set.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class SpriteAnimation : MonoBehaviour
{
	public Renderer myRenderer;
	public int curOffset;
	public Vector2[] myOffsets;
	public float myPlayDelay;
	public bool randomOffset;
	
	public SpriteAnimation()
	{
		myPlayDelay = 0.05f;
		randomOffset = true;
	}
	
	public virtual void Awake()
	{
		// Random.Range with ints excludes the upper bound, so the index stays inside the array.
		if(randomOffset)curOffset = Random.Range(0,myOffsets.Length);
		myRenderer.material.mainTextureOffset = myOffsets[curOffset];
	}
	
	public virtual void OnEnable()
	{
		StartCoroutine(ChangeOffset());
	}
	
	public virtual IEnumerator ChangeOffset()
	{
		while(true)
		{
			// At the default 0.05 s delay, this gives 20 frames per second.
			yield return new WaitForSeconds(myPlayDelay);
			curOffset++;
			if(curOffset>=myOffsets.Length)curOffset = 0;
			
			myRenderer.material.mainTextureOffset = myOffsets[curOffset];
		}
	}
}
