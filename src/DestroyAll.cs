/*
 * Deletes every saved PlayerPrefs key when the component starts.
 */
using System;
using UnityEngine;

[Serializable]
public class DestroyAll : MonoBehaviour
{
	public void Start()
	{
		PlayerPrefs.DeleteAll();
	}
	public void Update()
	{
	}
	public void Main()
	{
	}
}
