/*
 * A click starts the assembly manager's PlayerWantToBack coroutine on this component.
 */
using UnityEngine;

[System.Serializable()]
public class UnitAssemblyBack : MonoBehaviour
{

	void OnClick()
	{
		StartCoroutine(UnityAssemblyManager.singleTon.PlayerWantToBack ());
	}
}
