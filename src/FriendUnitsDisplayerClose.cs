/*
 * Closes the friend units view when clicked.
 */
using UnityEngine;

[System.Serializable]
public class FriendUnitsDisplayerClose : MonoBehaviour
{
    public void OnClick() { StartCoroutine(FriendUnitsDisplayer.singleTon.SetDisplay(false,null)); }

    public void Main() {}
}
