using UnityEngine;

public class RendererQueueChange : MonoBehaviour
{
    public int queueOffset;

	// Use this for initialization
	void Awake ()
	{
	    // Offsets from the transparent queue value 3000; the shared material is changed, so every
	    // object using it is affected.
	    renderer.sharedMaterial.renderQueue = 3000 + queueOffset;
        // Only this component is removed, after the queue change is applied once.
        Destroy(this);
	}
	
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
