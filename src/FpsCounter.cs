using UnityEngine;
using UnityEngine.UI;

public class FpsCounter : MonoBehaviour
{
    public Text myText;
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
        // Uses the smoothed frame time; 0.0167 seconds gives 59.9.
        myText.text = (1.0f / Time.smoothDeltaTime).ToString("f1");
	}
}
