/*
 * Runs cars forward along z from start points to an end point. The static surplusCars list pools
 * the idle cars, and curPlsyerUid holds the selected car, shared by every instance. Init must run
 * before Update, because it sets the uid, the data and the car model. Go takes a car out of the
 * pool and starts it moving. Pressing a car selects it through DartDeliveryManager, and each car
 * shows its zhunXing marker only while it is the selected one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CarBtnPrefab : MonoBehaviour
{
	public Transform myTF;

	public Transform carPic;

	public Transform[] carPics;

	public GameObject zhunXing;

	public Transform[] startPoint;

	public Transform endPoint;

	public int carLevel;

	public Transform carTF;

	private float moveSpeed;

	private string myUid;

	private bool canMove;

	private Hashtable myData;

	[NonSerialized]
	public static string curPlsyerUid;

	[NonSerialized]
	public static List<CarBtnPrefab> surplusCars;

	public CarBtnPrefab()
	{
		moveSpeed = 1f;
	}

	static CarBtnPrefab()
	{
		curPlsyerUid = string.Empty;
		surplusCars = new List<CarBtnPrefab>();
	}

	public void Start()
	{
	}

	public void Init(Hashtable carData)
	{
		curPlsyerUid = string.Empty;
		if (myTF == null)
		{
			myTF = gameObject.transform;
		}
		myTF.position = startPoint[1].position;
		myData = carData;
		myUid = carData["uid"] as string;
		// rob_scale is parsed as an integer and used directly as an index into carPics, so it must
		// fall within that array.
		carLevel = int.Parse(carData["rob_scale"] as string);
		carTF = (Transform)UnityEngine.Object.Instantiate(carPics[carLevel]);
		carTF.transform.parent = carPic.transform;
		carTF.transform.localScale = new Vector3(3f, 3f, 3f);
		carTF.transform.localPosition = Vector3.zero;
		surplusCars.Add(this);
	}

	public void Update()
	{
		zhunXing.SetActive(curPlsyerUid == myUid);
		// When a car reaches endPoint's z, it goes back to startPoint[1], rejoins the idle pool
		// and stops. If it was the selected car, the selection and the manager's display are
		// cleared.
		if (myTF.position.z >= endPoint.position.z)
		{
			myTF.position = startPoint[1].position;
			surplusCars.Add(this);
			canMove = false;
			if (curPlsyerUid == myUid)
			{
				curPlsyerUid = string.Empty;
				zhunXing.SetActive(false);
				DartDeliveryManager.singleTon.JieBiaoXianShi(false);
			}
		}
		if (canMove)
		{
			Vector3 position = myTF.position;
			// Moves the car only along z, at moveSpeed units per second; for example, 1 unit per
			// second at the default speed.
			position.z = myTF.position.z + Time.deltaTime * moveSpeed;
			myTF.position = position;
		}
	}

	public void Go(int posIndex)
	{
		if (myTF == null)
		{
			myTF = gameObject.transform;
		}
		myTF.position = startPoint[posIndex].position;
		surplusCars.Remove(this);
		canMove = true;
	}

	public void OnPress(bool isDown)
	{
		if (isDown)
		{
			curPlsyerUid = myUid;
			DartDeliveryManager.singleTon.SelectCar(myData);
			DartDeliveryManager.singleTon.JieBiaoXianShi(true);
		}
	}

	public virtual void Main()
	{
	}
}
