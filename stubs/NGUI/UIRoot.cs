// Stand-in for NGUI's UIRoot: the top of the UI, whose manualHeight is the virtual screen height
// the UI is laid out for.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;
}
