/*
 * Jitters the camera container around its Awake position by a static amount that Apply adds to and
 * that decays each frame.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour
{
	public static float shakeAmount;

	void Awake()
	{
		shakeAmount = 0;
		camContainerPos = camContainer.position;
	}

	void Update()
	{
		if (Time.timeScale != 0)
		{
			var magFix = Mathf.Max(shakeAmount, 1);
			// Decay is 2.5 per second, faster above 1: an amount of 4 falls by 10 per second.
			shakeAmount = Mathf.Max(shakeAmount - 2.5f*magFix*Time.unscaledDeltaTime, 0);
			var mag = Mathf.Min(shakeAmount, 1.5f);
			var result = Random.onUnitSphere * mag * camShakeRate;
			camContainer.position = camContainerPos + result;
		}
	}

	public static void SetNormalSize(float size)
	{
	}

	public Transform camContainer;

	static Vector3 camContainerPos;

	public float camShakeRate = 3;
}
