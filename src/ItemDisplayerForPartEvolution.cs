/*
 * Shows one consumable item slot, keyed by myKey, on the part evolution screen. When enabled it is
 * locked with lockTexture and has its collider and label turned off unless both an evolution
 * target and a material are set. Otherwise its icon and text refresh whenever the text changes. A
 * click selects the item only if ItemManager.CheckItem passes for a count of one.
 */
using UnityEngine;

public class ItemDisplayerForPartEvolution : MonoBehaviour {
	public Transform myTF;
	public string myKey;
	public ConsumeItem myItem;
	public UITexture myTexture;
	public UILabel myLabel;
	public Texture lockTexture;

	public bool autoReport = false;
	
	// Use this for initialization
	public void Awake () {
		myItem = ItemManager.singleTon.myItemDic[myKey];
		myTF = transform;
	}
	
	// Update is called once per frame
	public void Update () {
		if(
			!PartEvolutionManager.singleTon.evolutionTarget ||
			!PartEvolutionManager.singleTon.evolutionMat
		)
			return;

		// Comparing first means the texture is only reassigned when the text changes.
		if(myLabel.text != IconManager.GetText(myItem)){
			myLabel.text = IconManager.GetText(myItem);
			myTexture.mainTexture = myItem.GetAutoColorIcon();
		}
	}
	
	public void OnEnable () {
		// Does nothing if the manager does not exist yet.
		if(!PartEvolutionManager.singleTon)
			return;
		
		if(
			!PartEvolutionManager.singleTon.evolutionTarget ||
		    !PartEvolutionManager.singleTon.evolutionMat
		){
			myTexture.mainTexture = lockTexture;
			collider.enabled = false;
			myLabel.enabled = false;
		}
		else{
			myTexture.mainTexture = myItem.GetAutoColorIcon();
			collider.enabled = true;
			myLabel.enabled = true;
		}
	}
	public void OnClick () {
		if(ItemManager.singleTon.CheckItem(myKey, 1, true))
			PartEvolutionManager.singleTon.SelectItem(myKey);
	}
}
