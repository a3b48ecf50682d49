// Stand-in for NGUI's UIButtonMessage: a button that, when tapped, sends functionName to target
// (to its own object when no target is set).
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnClick()
	{
		if (string.IsNullOrEmpty(functionName)) return;
		(target ? target : gameObject).SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}
