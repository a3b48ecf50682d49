/*
 * On click, asks PlayerCreatManager to select the faction whose index this selector holds.
 */
using UnityEngine;

[System.Serializable]
public class FactionSelecter : MonoBehaviour
{
    public int myIndex;
    public void OnClick()
    {
        // The coroutine runs on this component, so it stops if this object is disabled or
        // destroyed.
        StartCoroutine(PlayerCreatManager.singleTon.SelectAFaction(myIndex));
    }
    public void Main()
    {

    }
}
