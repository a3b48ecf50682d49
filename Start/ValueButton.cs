using UnityEngine;

// A button of a scene that passes a value (a day, a page, a city): a tap sends functionName with
// its value to target, where NGUI's button message would send the button itself.
public class ValueButton : MonoBehaviour
{
	public GameObject target;
	public string functionName;
	public object value;

	void OnClick()
	{
		target.SendMessage(functionName, value, SendMessageOptions.DontRequireReceiver);
	}
}
