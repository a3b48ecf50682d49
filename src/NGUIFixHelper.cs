/*
 * While enabled, locks NGUIFixer so the Unity EventSystem stays off, and releases the lock when
 * disabled.
 */
using UnityEngine;

public class NGUIFixHelper : MonoBehaviour
{
    void OnEnable()
    { 
        if (NGUIFixer.singleTon != null)
        {
            NGUIFixer.singleTon.ForceLock(true);
        }
    }

    void OnDisable()
    {
        if (NGUIFixer.singleTon != null)
        {
            NGUIFixer.singleTon.ForceLock(false);
        }
    }
}
