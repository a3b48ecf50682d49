/*
 * Full-screen reveal for an item opened from a CreatDisplayer crate. Open instantiates the
 * equipment model under realEquipPos, grows it from a third of its size while moving it from the
 * crate to realEquipStandardPos over 0.6 s, fills the texts and plays the tweeners forward. Close
 * reverses the move toward the crate over 0.3 s, destroys the model and calls the crate's
 * FullScreenInfoReturn. Awake stores the instance in singleTon, through which CreatDisplayer
 * reaches it.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class  NewFullScreenInfoDisplayer: MonoBehaviour {
    [System.NonSerialized]
    public static NewFullScreenInfoDisplayer singleTon;
	public  Transform  realEquipPos ;
	public  Transform realEquipStandardPos  ;
	 public  GameObject  container  ;
    
	 public GameObject eqpModel ;
	
	 public CreatDisplayer  displayFrom ;
	 
	 public  UITweener  bgTweener ; 
	 public  UITweener  infoTweener ;
	 public  UITweener  titleTweener ;
	 public  UITweener  nameTweener ;
	
	 public  UILabel  infoText ;
	 public  UILabel  titleText ;
	 public  UILabel  nameText ;
	
	
	public  void  Awake () {
	  singleTon = this;
	} 
	
    /// <summary>
    /// Sets eqpModel and displayFrom, which Close relies on, so Open has to run before Close.
    /// </summary>
    public IEnumerator Open(CreatDisplayer from)
    {
        displayFrom = from;

        EquipInstance eqp = from.myEquip;
		
		
		
		// Model chosen for GlobalOption.playerFaction; the local transform is reset so it sits
		// exactly at realEquipPos.
		eqpModel = Instantiate( eqp.GetModel(GlobalOption.playerFaction) ) as GameObject;
		
		eqpModel.transform.parent = realEquipPos.transform;
		eqpModel.transform.localEulerAngles = Vector3.zero;
		eqpModel.transform.localScale = Vector3.one;
		eqpModel.transform.localPosition = Vector3.zero;
		
		
		
		container.SetActive(true);
		
		if ( eqp.myBaseType.key == "Chassic" ) {
		    Chassic tempChassic = eqpModel.GetComponent("Chassic") as Chassic;
		    // Chassic and Turret models are scaled by their own myIconSizeRate before display
		    // setup.
		    eqpModel.transform.localScale *= tempChassic.myIconSizeRate;
		    tempChassic.IntiForDisplay(true, null);
		}
		else if ( eqp.myBaseType.key == "Turret" ) {
            Turret tempTurret = eqpModel.GetComponent("Turret") as Turret;
            eqpModel.transform.localScale *= tempTurret.myIconSizeRate;
            tempTurret.IntiForDisplay(true, null, null);
        }
	

		
		// Keeps the model's z but starts it at the crate's x and y.
		eqpModel.transform.position = new Vector3( from.transform.position.x , from.transform.position.y , eqpModel.transform.position.z);
		iTween.MoveTo( eqpModel ,iTween.Hash("position", realEquipStandardPos.position ,  "time",0.6f));
		// Shrinks to a third, then ScaleBy 3 over 0.6 s restores it, e.g. 1.2 becomes 0.4 and
		// grows back to 1.2.
		eqpModel.transform.localScale /= 3;
		iTween.ScaleBy( eqpModel  , iTween.Hash( "amount" , new Vector3(3,3,3) , "time" , 0.6f ));
		
		
		
		infoText.text = eqp.CountProp( eqp.myLevel );
		titleText.text = LocLang.GetLocString("BlackMarket_CongYouGot");
        // Name wrapped in an NGUI color tag, closed by [-].
        nameText.text = GlobalFormulaForEquipSystem.ColorToHexForNgui(eqp.myColor) + eqp.RefleshName() + "[-]";
		
		bgTweener.Play(true);
		infoTweener.Play(true);
        titleTweener.Play(true);
        nameTweener.Play(true);
		
		yield return new WaitForSeconds(0.6f);
        // Clears the UICamera flag that CreatDisplayer.OnClick set.
        UICamera.noFuckingControl = false;
	}
	
    public IEnumerator Close()
    {
        UICamera.noFuckingControl = true;
		iTween.MoveTo( eqpModel ,iTween.Hash("position", displayFrom.transform.position ,  "time",0.3f , "easetype" , "linear"));
		// A factor of 0.333333 roughly undoes the earlier growth by 3.
		iTween.ScaleBy(eqpModel, iTween.Hash("amount", new Vector3(0.333333f, 0.333333f, 0.333333f), "time", 0.3f));
        
        bgTweener.Play(false);
        infoTweener.Play(false);
        titleTweener.Play(false);
        nameTweener.Play(false);

        yield return new WaitForSeconds(0.3f);

        UICamera.noFuckingControl = false;
     
        // The checks allow the model or crate to be gone already.
        if (eqpModel) Destroy(eqpModel);
        if (displayFrom) displayFrom.FullScreenInfoReturn();
        container.SetActive(false);
    }
}
