/*
 * Drives the camera from UI sliders: one blends position and angles between two anchor transforms,
 * and one spins the container. CamDrag pans the container across the ground plane.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraManager : MonoBehaviour
{
	public static CameraManager singleTon;

	public Slider camPosSlider;

	public Slider camSizeSlider;

	public Slider camRotateSlider;

	public Transform camContainer;

	public Transform camTF;

	public Transform camFrom;

	public Transform camTo;

	public CameraShake shaker;

	void Awake()
	{
		singleTon = this;
	}

	void Update()
	{
		camTF.localPosition = Vector3.Lerp(camFrom.localPosition, camTo.localPosition, camPosSlider.value);
		camTF.localEulerAngles = Vector3.Lerp(camFrom.localEulerAngles, camTo.localEulerAngles, camPosSlider.value);
		var fc = camContainer.localEulerAngles;
		// 180 degrees per second times the slider, so a value of 0.5 turns 90 degrees per second.
		fc.y += 180 * Time.deltaTime * camRotateSlider.value;
		camContainer.localEulerAngles = fc;
	}

	public void CamDrag(Vector2 amount)
	{
		// Dividing by screen size makes a full-width drag move 10 units at any resolution.
		amount = new Vector2(amount.x / Screen.width, amount.y / Screen.height);
		var cf = camTF.forward;
		var cu = camTF.right;
		// Flattening keeps panning horizontal; without renormalising, a steeper camera pans less
		// along its forward axis.
		cf.y = 0;
		cu.y = 0;
		var cp = camContainer.position;
		cp -= cu * amount.x * 10;
		cp -= cf * amount.y * 10;
		camContainer.position = cp;
	}
}
