/*
 * Sets myColor at start to (0,0.5,0,1), the per-channel product of two colors.
 */
using UnityEngine;
[System.Serializable]
public class  ColorTest : MonoBehaviour
{
	public Color myColor;
	
	public void Start () {
		myColor = new Color(0.5f,0.5f,0f)*new Color(0.0f,1.0f,1.0f,1.0f);
	}
	
	public void Update () {
	
	}
}
