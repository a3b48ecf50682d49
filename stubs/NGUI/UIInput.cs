// Stand-in for NGUI's UIInput: a text field; text is what the player has typed (the host and
// tests type by setting it), the game reads and clears it.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public string text = "";
}
