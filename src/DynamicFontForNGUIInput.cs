/*
 * Each frame, copies the NGUI input's text into a TextMesh, or shows the label's text in grey
 * while the input is empty.
 */
using UnityEngine;

[System.Serializable]
public class DynamicFontForNGUIInput : MonoBehaviour
{
    public TextMesh myTM;
    public UIInput myInput;
    public UILabel myLabel;
    public void Update()
    {
        if (!string.IsNullOrEmpty(myInput.text)) myTM.text = myInput.text;
        else myTM.text = "<color=#888888>" + myLabel.text + "</color>";
    }
    public void Main()
    {

    }
}
