/*
 * Moves ApplicationLoader's object onto this object's layer while enabled, and back to layer 0
 * when disabled.
 */
using UnityEngine;

public class FuckApplicationLoader : MonoBehaviour
{
    public void OnEnable()
    {
	    ApplicationLoader.singleTon.gameObject.layer = gameObject.layer;
    }
    public void OnDisable()
    {
	    ApplicationLoader.singleTon.gameObject.layer = 0;
    }
}
