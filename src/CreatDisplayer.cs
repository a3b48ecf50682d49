/*
 * Animates one purchased black-market crate. Inti flies it in after a delay and builds its icon,
 * then shows the icon at once or leaves a closed crate that must be opened. When
 * BlackMarketManager.purchaseNeedManualOpen is set, OnClick or AutoOpenCreat plays the opening
 * burst; OnClick then hands off to NewFullScreenInfoDisplayer.Open, whose Close calls back
 * FullScreenInfoReturn. Revealing the item lowers BlackMarketManager.youCanContinue by one,
 * clamped at zero, in Inti, AutoOpenCreat or FullScreenInfoReturn. ContinueEmit, started from
 * OnEnable, emits particles at the flash points while continueEmit is true.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class  CreatDisplayer: MonoBehaviour {
	public  EquipInstance myEquip ;
	
	public  string flyinAnimName   ;
	public  string  stopAnimName   ;
	
	 public  GameObject  iconGroup  ;
	 
	 
	 public  GameObject  didogroup  ;
	 public  Renderer  didorender ;
	 /// <summary>
	 /// One of these is picked at random on each Inti for the closed crate.
	 /// </summary>
	 public  Texture[] didoTextures ;
	/// <summary>
	/// True once the crate is open or was never closed; OnClick uses it to choose between the
	/// equipment popup and the opening burst.
	/// </summary>
	public   bool didoAnimPlayed;
	
	 public  Transform  iconAnchor ;
	 public  UILabel  nameLabel ;
	
    
    
 
    
  
   /// <summary>
   /// True from the start of Inti until the fly-in has finished.
   /// </summary>
   public bool continueEmit;
   
   
   public  GameObject[] flash   ;
   
   
   public  bool    autoPopup  ;
	
	/// <summary>
	/// Passed as the second argument to BoxOpenEffect.Emit when a crate bursts open.
	/// </summary>
	public  float  effectSize  = 0.08f  ;
	 public  GenricIcon   myIcon  ;
	
	
	/// <summary>
	/// Starts the emitter loop each time the component is enabled.
	/// </summary>
	public  void  OnEnable () {
	    StartCoroutine(ContinueEmit ());	
	}
	
	 /// <summary>
	 /// The item is either an EquipInstance or a string[] whose first two entries go to
	 /// IntiFromWebFormat.
	 /// </summary>
	 public IEnumerator  Inti ( object item ,   float wait) {
	    
        if (!BlackMarketManager.singleTon.purchaseNeedManualOpen) {
            didoAnimPlayed = true;
            iconGroup.SetActive(true);
            didogroup.SetActive(false);
        }
        else {
            didoAnimPlayed = false;
            iconGroup.SetActive(false);
            didogroup.SetActive(true);
            // Sets the animator flags to the closed state that OnClick and AutoOpenCreat later
            // flip.
            didorender.material.mainTexture = didoTextures[Random.Range(0, didoTextures.Length)];
            (didogroup.GetComponent("Animator") as Animator).SetBool("playOnce", false);
            (didogroup.GetComponent("Animator") as Animator).SetBool("playOver", true);
        }
        
        animation.Play(flyinAnimName);
        animation.PlayQueued(stopAnimName);
        // Zero speed holds the fly-in until the wait ends; the stop clip is already queued after
        // it.
        animation[flyinAnimName].speed = 0;
        continueEmit = true;
        
        yield return new WaitForSeconds(wait);
        animation[flyinAnimName].speed = 1;

        // Replaces any icon left from an earlier Inti, so repeated calls don't stack icons under
        // iconAnchor.
        if (myIcon) Destroy(myIcon.gameObject);
        myIcon = GenricIcon.IntiAnIcon(iconAnchor);
		if ( item.GetType() == typeof(EquipInstance) ) myIcon.Inti( item as EquipInstance , false );
		else myIcon.IntiFromWebFormat( (item as string[])[0] ,  (item as string[])[1] , false );
        myIcon.info.enabled = false;
        nameLabel.text = myIcon.longInfo;

        // The clip runs at speed 1 now, so waiting its length lasts until it ends.
        yield return new WaitForSeconds(animation[flyinAnimName].length);

        // One burst of 8 at each flash point, after which the 0.1 s trickle stops.
        for (i = 0; i < flash.Length; i++) BlackMarketManager.singleTon.CallEmiterEmit(flash[i].transform.position, 8);
        continueEmit = false;
        yield return new WaitForSeconds(0.5f);
        
        
        // 上面后面会进入手动开启，刷新个数转移到点开时
        if (!BlackMarketManager.singleTon.purchaseNeedManualOpen) {
            // The clamp keeps a counter of 0 at 0 instead of -1.
            BlackMarketManager.singleTon.youCanContinue--;
            if (BlackMarketManager.singleTon.youCanContinue < 0) BlackMarketManager.singleTon.youCanContinue = 0;
        }
        
        
        // Opens the equipment popup, with no callback, as soon as the crate settles.
        if (autoPopup) {
            PopupManager.SetCallBack(null, string.Empty);
            PopupManager.CallEquipDisplayer(myEquip, "OK");
        }
	}
	
	 /// <summary>
	 /// Does nothing without myEquip. An opened crate shows the popup; a closed one bursts, waits
	 /// 0.25 s twice, then opens the full-screen view.
	 /// </summary>
	 public  IEnumerator  OnClick () {
	    if (myEquip)
	    {
	     if (didoAnimPlayed) {
	         
            PopupManager.SetCallBack(null, string.Empty);
            PopupManager.CallEquipDisplayer(myEquip, "OK");
        }
	    else {
            didoAnimPlayed = true;
            // Cleared by NewFullScreenInfoDisplayer.Open after its 0.6 s intro.
            UICamera.noFuckingControl = true;
            (didogroup.GetComponent("Animator") as Animator).SetBool("playOnce", true);
            (didogroup.GetComponent("Animator") as Animator).SetBool("playOver", false);
            yield return new WaitForSeconds(0.25f);
            BoxOpenEffect.singleTon.Emit(didogroup.transform.position + new Vector3(0, 0, -0.05f), effectSize);
            AudioManager.PlaySound(11);
            yield return new WaitForSeconds(0.25f);
            StartCoroutine( NewFullScreenInfoDisplayer.singleTon.Open(this));
        }
	    } 
	}
	    	 /// <summary>
	    	 /// Same burst and delays as OnClick, but without the full-screen view, so it lowers
	    	 /// the counter and reveals the icon itself; an open crate is left alone.
	    	 /// </summary>
	    	 public IEnumerator  AutoOpenCreat() {
            
        if (!didoAnimPlayed)
        {
            didoAnimPlayed = true;
            UICamera.noFuckingControl = true;
            (didogroup.GetComponent("Animator") as Animator).SetBool("playOnce", true);
            (didogroup.GetComponent("Animator") as Animator).SetBool("playOver", false);
            yield return new WaitForSeconds(0.25f);
            BoxOpenEffect.singleTon.Emit(didogroup.transform.position + new Vector3(0, 0, -0.05f), effectSize);
            AudioManager.PlaySound(11);
            yield return new WaitForSeconds(0.25f);
           BlackMarketManager.singleTon.youCanContinue--;
            if (BlackMarketManager.singleTon.youCanContinue < 0) BlackMarketManager.singleTon.youCanContinue = 0;
            
            iconGroup.SetActive(true);
            didogroup.SetActive(false);
            
            
            // Cleared here because no full-screen view follows to clear it.
            UICamera.noFuckingControl = false;
            
            
        }
    }
	
	 
	    	 /// <summary>
	    	 /// Called by NewFullScreenInfoDisplayer.Close after a manual open; counts the crate as
	    	 /// done and swaps the crate for the icon.
	    	 /// </summary>
	    	 public void  FullScreenInfoReturn () {
            BlackMarketManager.singleTon.youCanContinue--;
            if (BlackMarketManager.singleTon.youCanContinue < 0) BlackMarketManager.singleTon.youCanContinue = 0;
            
            
            iconGroup.SetActive(true);
            didogroup.SetActive(false);
       
 
    }
	
	[System.NonSerialized]
	public static int i;
	 /// <summary>
	 /// Endless loop: every 0.1 s, one emit of 1 at each flash point while continueEmit holds.
	 /// </summary>
	 public IEnumerator ContinueEmit() {
        for (;;) {
            yield return new WaitForSeconds(0.1f);
            if (continueEmit) {
                for (i = 0; i < flash.Length; i++) BlackMarketManager.singleTon.CallEmiterEmit(flash[i].transform.position, 1);
            }
        }
    }
	
};
