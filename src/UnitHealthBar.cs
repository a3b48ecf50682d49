/*
 * Keeps a filled health bar beside myUnit, colours it by remaining HP and trails an effect bar
 * behind it. It destroys itself once the unit is gone.
 */
using UnityEngine;

[System.Serializable]
public class UnitHealthBar : MonoBehaviour
{
	public Unit myUnit;
	public Transform myTF;
	public UISprite myBack;
	public UIFilledSprite myBar;
	public UIFilledSprite myBarEffect;
	
	static public float foo;
	static public int i;
	
	
	public virtual void Start()
	{
		// i is an int from 0 to 999. Depths i, i+1 and i+2 put the bar above its effect and the
		// effect above the back.
		i = UnityEngine.Random.Range(0,1000);
		myBack.depth = i;
		myBar.depth = i+2;
		myBarEffect.depth = i+1;
	}
	
	public virtual void Update()
	{
		if(myUnit)
		{
			if(myUnit.playerSide)myTF.position = new Vector3(myUnit.myTF.position.x,myTF.position.y,myUnit.myTF.position.z-myUnit.chassicSpt.myRadius*1.5f);
			else myTF.position = new Vector3(myUnit.myTF.position.x,myTF.position.y,myUnit.myTF.position.z+myUnit.chassicSpt.myRadius*1.5f);
			
			foo = myUnit.chassicSpt.GetHp()/myUnit.chassicSpt.myMaxHP;
			if(!(foo>=0))foo = 0;
			myBar.fillAmount = foo;
			
			// Above half HP the bar is green, above a quarter yellow, otherwise red; for example,
			// 0.3 shows yellow.
			if(foo>0.5f)myBar.color = Color.green;
			else if(foo>0.25f)myBar.color = Color.yellow;
			else myBar.color = Color.red;
			
			myBarEffect.fillAmount = Mathf.Lerp(myBarEffect.fillAmount,myBar.fillAmount,Time.deltaTime*3);
		}
		else
		{
			Destroy(gameObject);
		}
	}
}
