/*
 * Moves a selection marker onto the first, second or third color transform for keys c1, c2 or c3;
 * any other key leaves it in place.
 */
using UnityEngine;

[System.Serializable()]
public class SelectSet : MonoBehaviour
{

	public Transform selected;
	public Transform[] colorTF;

	public static ChooseColor singleTon;

	public void Seleced (string key)
	{
		if (key == "c1")
			selected.position = colorTF[0].position;
		if (key == "c2")
			selected.position = colorTF[1].position;
		if (key == "c3")
			selected.position = colorTF[2].position;
	}

	void Update ()
	{
	
	}
}
