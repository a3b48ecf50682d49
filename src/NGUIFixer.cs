/*
 * Keeps NGUI and the Unity EventSystem from both handling the same touch. It turns off the
 * EventSystem while a press is on an NGUI object, and it can also hold the EventSystem off through
 * a lock.
 */
using UnityEngine;

public class NGUIFixer : MonoBehaviour
{
    public static NGUIFixer singleTon;
    public bool nguiSucking;
    public bool forceLock;
    public UnityEngine.EventSystems.EventSystem es;

    void Awake()
    {
        singleTon = this;
        // This makes NGUI send its generic events, including OnPress, to this object.
        UICamera.genericEventHandler = gameObject;
    }

    // Use this for initialization
    void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

    public void ForceLock(bool bol)
    {
        forceLock = bol;

        es.enabled = !bol;
    }

    /// <summary>
    /// While the lock is set, presses change nothing, so the EventSystem stays disabled until
    /// ForceLock(false) is called.
    /// </summary>
    void OnPress(bool bol)
    {
        if (forceLock)
        {
            return;
        }

        if (bol)
        {
            // Only presses on some other NGUI object count. A press that reaches this handler's
            // own object leaves the EventSystem enabled.
            if (UICamera.currentTouch.current != null && UICamera.currentTouch.current != gameObject)
            {
                nguiSucking = true;
            }
        }
        else
        {
            nguiSucking = false;
        }

        es.enabled = !nguiSucking;
    }
}
