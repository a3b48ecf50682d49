/*
 * Destroys its own GameObject as soon as Start runs, and also when clicked.
 */
using UnityEngine;

[System.Serializable]
public class PlatformButton : MonoBehaviour
{
	public UITexture myIcon;
	public Texture[] myTexture;
	
	
	public virtual void Start()
	{
		Destroy(gameObject);
	}
	
	public virtual void OnClick()
	{
		Destroy(gameObject);
	}
	
	public virtual void OnDestroy()
	{
	}
}
