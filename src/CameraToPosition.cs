using UnityEngine;

/// <summary>
/// Moves the battle camera through its set positions: it starts at the first (the arrange
/// view) and TonextCam sends it on to the next, where it glides over the following frames.
/// </summary>
[System.Serializable]
public class CameraToPosition : MonoBehaviour
{
	public static CameraToPosition singleTon;

	public Transform camTF;
	public Transform[] camPoses;
	public float moveSpeed = 2;
	public int curIndex;

	public virtual void Awake()
	{
		singleTon = this;
	}

	public virtual void TonextCam()
	{
		if (curIndex < camPoses.Length - 1)
			curIndex++;
	}

	public virtual void LateUpdate()
	{
		if (camPoses.Length == 0)
			return;
		// Closes moveSpeed x deltaTime of the gap each frame, so the camera slows as it arrives.
		float rate = Mathf.Clamp01(Time.deltaTime * moveSpeed);
		camTF.position = Vector3.Lerp(camTF.position, camPoses[curIndex].position, rate);
		camTF.forward = Vector3.Lerp(camTF.forward, camPoses[curIndex].forward, rate);
	}
}
