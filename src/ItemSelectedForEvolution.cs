/*
 * Moves a highlight texture onto whichever slot in buts has PartEvolutionManager's curItem as its
 * key. It places the highlight 30 units lower on z and hides it when no slot matches.
 */
using UnityEngine;

public class ItemSelectedForEvolution : MonoBehaviour {
	public Transform myTF;
	public UITexture myTex;
	public ItemDisplayerForPartEvolution[] buts;
	private int i;
	private int j ;
	// Use this for initialization
	public void Awake () {
		myTF = transform;
	}
	
	// Update is called once per frame
	public void Update () {
		// j stays -1 when no key matches; after the break, i equals j.
		j = -1;
		for( i = 0 ; i < buts.Length ; i++)
			if(buts[i].myKey == PartEvolutionManager.singleTon.curItem){
				j = i;
				break;
			}

		if(j == -1)
			myTex.enabled = false;
		else{
			myTex.enabled = true;
			myTF.localPosition = buts[i].transform.localPosition;
			myTF.localPosition = myTF.localPosition = new Vector3(
			                             myTF.localPosition.x,
			                             myTF.localPosition.y,
			                             myTF.localPosition.z - 30);
		}
	}
}
