/*
 * Counts the colliders overlapping a placement tile, shows a material for empty, single or
 * multiple occupancy, and keeps a shared count of over-occupied tiles.
 */
using UnityEngine;

public class PrepareTile : MonoBehaviour
{
    public Renderer myRenderer;
    public Material emptyMat;
    public Material oneMat;
    public Material moreMat;

	public int curTriggerCount;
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
	
	}

    void OnTriggerEnter()
    {
        TriggerChange(1);
    }

    void OnTriggerExit()
    {
        TriggerChange(-1);
    }

    /// <summary>
    /// The shared count changes only when the tile crosses from one occupant to two or more, or
    /// back again. For example, going from 1 to 2 adds one and going from 2 to 1 removes one, while
    /// going from 0 to 1 leaves it unchanged.
    /// </summary>
    void TriggerChange(int change)
    {
        if (curTriggerCount <= 1 && curTriggerCount + change > 1)
        {
            PerpareManager.occupiedTiles++;
        }
        else if (curTriggerCount > 1 && curTriggerCount + change <= 1)
        {
            PerpareManager.occupiedTiles--;
        }

        curTriggerCount += change;

        // A count of two or more uses moreMat.
        if (curTriggerCount == 0)
        {
            myRenderer.material = emptyMat;
        }
        else if (curTriggerCount == 1)
        {
            myRenderer.material = oneMat;
        }
        else
        {
            myRenderer.material = moreMat;
        }
    }
}
