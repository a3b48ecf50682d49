/*
 * Every frame, shows the linked unit's current strategy in a UI text as the title followed by a
 * fixed label for that strategy. The label is chosen by polling the unit's strategy type rather
 * than by an event, so the text changes on the frame after the strategy changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeStrategy : MonoBehaviour
{
    public string title;
    public Text myText;
    public PlayerBehavior myBehavior;
	// Use this for initialization
	void Awake ()
	{
	
	}
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
        // Only one branch can match, because strategyType holds a single value. If it is none of
        // these five, the text keeps whatever it last showed.
        if (myBehavior.strategyType == StrategyType.normal)
        {
            myText.text = title + "正面迎击";
        }

        if (myBehavior.strategyType == StrategyType.clockwise)
        {
            myText.text = title + "右翼推进";
        }
        if (myBehavior.strategyType == StrategyType.anticlockwise)
        {
            myText.text = title + "左翼推进";
        }

        if (myBehavior.strategyType == StrategyType.forceClockwise)
        {
            myText.text = title + "右翼强袭";
        }

        if (myBehavior.strategyType == StrategyType.forceAnticlockwise)
        {
            myText.text = title + "左翼强袭";
        }
	}
}
