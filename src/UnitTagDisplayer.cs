/*
 * Builds a row of textured tag children under this object, one per texture passed to Display, and
 * replaces any previous tags.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnitTagDisplayer : MonoBehaviour {

	public bool isReverse = true;
	public bool resetRotation;
	public Vector3 tagOffset = new Vector3(0,30,0);
	public List<GameObject> tagList = new List<GameObject>();
	/// <summary>
	/// This counter is static, so every UnitTagDisplayer shares the same loop variable.
	/// </summary>
	public static int i;
	
	void Start () {
	}
	
	public void Display(List<Texture2D> list){
		
		// Old tags are destroyed first, and null entries are skipped, so repeated calls do not
		// leave tags stacked up.
		for (i = tagList.Count-1;i>=0;i--){
			if(tagList[i]){
				Destroy(tagList[i]);
			}
		}
		tagList.Clear();
		if(list!=null&&list.Count>0){
			if (isReverse){
				// List.Reverse changes the caller's list in place.
				list.Reverse();
			}
			for(i=0;i<list.Count;i++){
				Transform newObjectTF = new GameObject("NewTag").transform;
				tagList.Add(newObjectTF.gameObject);
				newObjectTF.parent = transform;
				if(resetRotation){
					newObjectTF.localEulerAngles = Vector3.zero;
				}
				// Each tag is offset tagOffset × index from this object; with the default offset,
				// the third tag sits at (0, 60, 0).
				newObjectTF.localPosition = Vector3.zero + tagOffset*i;
				newObjectTF.localScale = new Vector3(25,25,0);
				// Tags take this object's layer so the same UI camera draws them.
				newObjectTF.gameObject.layer = gameObject.layer;
				UITexture newTexture = (UITexture)newObjectTF.gameObject.AddComponent("UITexture");
				newTexture.material = new Material(Shader.Find("Unlit/Transparent Colored"));
				newTexture.mainTexture = list[i];
			}
		}
	}
}
