/*
 * Logs a fixed message to the Unity console when clicked; nothing else runs.
 */
using UnityEngine;
using System;

[Serializable]
public class DartTruckTest : MonoBehaviour
{
	public void Start()
	{
	}
	public void Update()
	{
	}
	public void OnClick()
	{
		Debug.Log("ngui大傻逼");
	}
	public void Main()
	{
	}
}
