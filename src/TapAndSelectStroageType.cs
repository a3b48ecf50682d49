/*
 * Clicking sets the static storage type on the part management manager to this component's index.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class TapAndSelectStroageType : MonoBehaviour
{
    public Int32 myIndex;

    public virtual void OnClick()
    {
        PartManagementManager.stroageType = myIndex;
    }
}
