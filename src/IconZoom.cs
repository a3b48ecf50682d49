/*
 * Pulses the scale each frame between 0.9 and 1.1 times the scale captured in Awake.
 */
using UnityEngine;
using Boo.Lang.Runtime;

[System.Serializable]
public class IconZoom : MonoBehaviour
{
    public Vector3 mySize;
    public float zoomSpeed=6;
    public virtual void Awake()
    {
        mySize=transform.localScale;
    }

    public virtual void Update()
    {
        transform.localScale = mySize * (1 + 0.1f * Mathf.Sin(Time.timeSinceLevelLoad * zoomSpeed));
    }

}
