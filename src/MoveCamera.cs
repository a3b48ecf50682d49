/*
 * On click, eases a camera toward this object's position while shrinking its orthographic size. It
 * also sets the static zooming flag, which DisableWidgetWhileZooming reads, and destroys the
 * listed buttons.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class MoveCamera : MonoBehaviour
{
	public Transform myTF;
	public Camera myCamera;
	public float targetCamSize;
	public float moveSpeed;
	public float zoomSpeed;
	
	public float scaleRate;
	static public bool zooming;
	
	public bool bol;
	public List<GameObject> destroyButtons;
	
	public MoveCamera()
	{
		moveSpeed = 2;
		zoomSpeed = 2;
		scaleRate = 0.3f;
		destroyButtons = new List<GameObject>();
	}
	
	public virtual void Awake()
	{
		zooming = false;
		if(!myTF)myTF = transform;
	}

	
	public virtual void Update()
	{
		if(bol)
		{
			// Each frame closes a moveSpeed*deltaTime share of the remaining gap, about 2/60 ≈ 3%
			// at 60 fps, so the camera slows as it nears.
			float newX = Mathf.Lerp(myCamera.transform.position.x,myTF.position.x,moveSpeed*Time.deltaTime);
			Vector3 camPos = myCamera.transform.position;
			camPos.x = newX;
			myCamera.transform.position = camPos;
			float newY = Mathf.Lerp(myCamera.transform.position.y,myTF.position.y,moveSpeed*Time.deltaTime);
			Vector3 camPosY = myCamera.transform.position;
			camPosY.y = newY;
			myCamera.transform.position = camPosY;
			myCamera.orthographicSize = Mathf.Lerp(myCamera.orthographicSize,targetCamSize,zoomSpeed*Time.deltaTime);
		}
	}
	
	public virtual void OnClick()
	{
		bol = true;
		// The target is taken from the current size, so with scaleRate 0.3 a size of 10 targets 3,
		// and a second click would target 0.9.
		targetCamSize = myCamera.orthographicSize*scaleRate;
		zooming = true;
		
		foreach(GameObject oneB in destroyButtons)
		{
			if(oneB)Destroy(oneB);
		}
	}
}
