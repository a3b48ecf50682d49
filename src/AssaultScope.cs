/*
 * Keeps one on-screen marker following the transform that last called Call. Callers must call Call
 * every frame, because each call resets a two-frame countdown. LateUpdate eases the marker toward
 * the target while the countdown lasts and hides it once the countdown runs out.
 */
using System;
using UnityEngine;

[Serializable]
public class AssaultScope : MonoBehaviour
{
	[NonSerialized]
	public static AssaultScope singleTon;

	[NonSerialized]
	public static Transform target;

	[NonSerialized]
	public static int myCountDown;

	public Transform myTF;

	public GameObject myPic;

	public void Awake()
	{
		singleTon = this;
		myTF = transform;
		myCountDown = -1;
	}

	public void Start()
	{
	}

	public void LateUpdate()
	{
		if (!(null == target) && target.gameObject.activeSelf)
		{
			if (myCountDown > 0)
			{
				myCountDown--;
				myTF.position = Vector3.Lerp(myTF.position, target.position, 5f * Time.deltaTime);
			}
			else
			{
				myPic.SetActive(false);
			}
		}
	}

	public static void Call(Transform tf)
	{
		myCountDown = 2;
		target = tf;
		if (singleTon)
		{
			// The marker jumps straight to the target only when it first appears; after that,
			// LateUpdate eases it toward the target.
			if (!singleTon.myPic.activeSelf)
			{
				singleTon.myPic.SetActive(true);
				singleTon.myTF.position = target.position;
			}
		}
	}

	public virtual void Main()
	{
	}
}
