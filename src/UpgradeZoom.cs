/*
 * Bobs the object up and down around its starting local y when zoomType is 0; any other value
 * leaves it still.
 */
using System;
using UnityEngine;

[Serializable]
public class UpgradeZoom : MonoBehaviour
{
	public int zoomType;

	public float zoomRange;

	public float zoomSpeed;

	private Transform myTF;

	private float posY;

	private float scalY;

	public UpgradeZoom()
	{
		zoomRange = 0.1f;
		zoomSpeed = 10f;
	}

	public void Awake()
	{
		myTF = gameObject.transform;
		posY = myTF.localPosition.y;
		scalY = myTF.localScale.y;
	}

	public void Update()
	{
		if (zoomType == 0)
		{
			// The amplitude scales with local y scale, so a scale of 1 and a range of 0.1 give
			// ±0.1 units. At a speed of 10 radians per second, one cycle takes about 0.63 seconds.
			float zoomY = posY + scalY * zoomRange * Mathf.Sin(Time.timeSinceLevelLoad * zoomSpeed);
			Vector3 localPosition = myTF.localPosition;
			localPosition.y = zoomY;
			myTF.localPosition = localPosition;
		}
	}

	public virtual void Main()
	{
	}
}
