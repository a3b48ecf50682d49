/*
 * Scrolls the renderer's main texture horizontally at offsetSpeed per second, using the material
 * fetched once in Start.
 */
using UnityEngine;

[System.Serializable]
public class TextureOffset : MonoBehaviour
{
	public float offsetSpeed;
	public Material myMat;
	
		public virtual void Start ()
	{
		myMat = renderer.material;
	}
	
		public virtual void Update ()
	{
		float x;
		Vector2 tempOffset;
		tempOffset = myMat.mainTextureOffset;
		x = myMat.mainTextureOffset.x + offsetSpeed * Time.deltaTime;
		tempOffset.x = x;
		myMat.mainTextureOffset = tempOffset;
	}
	
		public virtual void Main ()
	{
	}
}
