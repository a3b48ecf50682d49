/*
 * Runs the tax panel for two actions: normal tax collection and gem-paid forced collection. Start
 * registers the singleton and runs OnClick. If level 11 is unlocked, OnClick fetches
 * "tollgate/get_tax/"; on a valid reply it stores the values through RefleshFromWebData and shows
 * the panel with its animation. RefleshInfo turns the stored fields into labels and group toggles
 * and publishes Timer.couldForceTax. GetTax and GetWarTax each post one request and change local
 * fields only after a valid reply, then redraw.
 */
using UnityEngine;
using System.Collections;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using System.Globalization;

[System.Serializable]
public class TaxManager : MonoBehaviour
{
	[System.NonSerialized]
	public static TaxManager singleTon;
	public GameObject taxGroup;
	public GameObject canNolmalGroup;
	public GameObject cantNormalGroup;
	public GameObject canWarGroup;
	public GameObject cantWarGroup;
	public UILabel taxMaxLabel1;
	public UILabel taxMaxLabel2;
	public UILabel taxCurLabel1;
	public UILabel taxCurLabel2;
	public UILabel warTaxLabel;
	public UILabel warTaxTimeLabel;
	public UILabel warTaxInfoLabel;
	public GameObject taxButton;
	public GameObject warTaxButton;
	public GameObject taxAnim;
	public int taxMoney;
	public int taxMaxMoney;
	public int taxFuel;
	public int taxMaxFuel;
	public int watTaxMoney;
	public int watTaxMTime;
	[System.NonSerialized]
	public static int forceTaxPrice = 75;
	
		public virtual void Start ()
	{
		TaxManager.singleTon = this;
		StartCoroutine_Auto(OnClick());
	}
	
		public virtual IEnumerator OnClick ()
	{
		if (!PlayerData.singleTon.CheckLevelUnlock(11)) {
			yield break;
		}
		WWWForm form;
		form = new WWWForm();
		NetDataHash resultHash;
		resultHash = new NetDataHash();
		yield return StartCoroutine_Auto(NetDatatransformer.singleTon.SendData("tollgate/get_tax/", form, resultHash, true));
		if (resultHash.isValid) {
			RefleshFromWebData(resultHash.hash);
			taxGroup.SetActive(true);
			taxAnim.SendMessage("Reset", null, SendMessageOptions.DontRequireReceiver);
			taxAnim.SendMessage("Play", true, SendMessageOptions.DontRequireReceiver);
		}
	}
	
		public virtual void Reflesh ()
	{
		// Refreshes only the forced-tax price text, which RefleshInfo also sets.
		warTaxInfoLabel.text = LocLang.GetLocString("TaxUI_Strongtaxation").Replace("{1}", TaxManager.forceTaxPrice.ToString());
	}
	
		public virtual void RefleshFromWebData (Hashtable hash)
	{
		if (null != hash) {
			// money_tax is parsed as an int, and a failed parse leaves 0. sp_tax is parsed as a
			// float and truncated, so "12.7" becomes 12. The invariant culture reads "." as the
			// decimal point on any device locale.
			int.TryParse(RuntimeServices.Coerce(hash["money_tax"], typeof(string)) as string, out taxMoney);
			taxFuel = (int)float.Parse(RuntimeServices.Coerce(hash["sp_tax"], typeof(string)) as string, CultureInfo.InvariantCulture);
			Array massTax;
			// all_tax holds the money maximum at index 0 and the fuel maximum at index 1.
			massTax = hash["all_tax"] as Array;
			int.TryParse(RuntimeServices.Coerce(massTax[0], typeof(string)) as string, out taxMaxMoney);
			taxMaxFuel = (int)float.Parse(RuntimeServices.Coerce(massTax[1], typeof(string)) as string, CultureInfo.InvariantCulture);
			Array forceTax;
			// force holds the forced-collection money at index 0 and the remaining uses at index
			// 1.
			forceTax = hash["force"] as Array;
			int.TryParse(RuntimeServices.Coerce(forceTax[0], typeof(string)) as string, out watTaxMoney);
			int.TryParse(RuntimeServices.Coerce(forceTax[1], typeof(string)) as string, out watTaxMTime);
		}
		// This runs even when hash is null, so the labels are redrawn from the previous values.
		RefleshInfo();
	}
	
		public virtual void RefleshInfo ()
	{
		// Only taxMoney decides which normal group is shown. For example, money 0 with fuel 5
		// still shows the unavailable group.
		if (taxMoney != 0) {
			taxMaxLabel1.text = RuntimeServices.op_Addition("/", taxMaxMoney);
			taxMaxLabel2.text = RuntimeServices.op_Addition("/", taxMaxFuel);
			taxCurLabel1.text = string.Empty + RuntimeServices.op_Addition(string.Empty, taxMoney);
			taxCurLabel2.text = string.Empty + RuntimeServices.op_Addition(string.Empty, taxFuel);
			canNolmalGroup.SetActive(true);
			cantNormalGroup.SetActive(false);
		} else {
			canNolmalGroup.SetActive(false);
			cantNormalGroup.SetActive(true);
		}
		// Forced collection is offered while uses remain, and the flag is shared through Timer.
		Timer.singleTon.couldForceTax = (watTaxMTime > 0);
		if (Timer.singleTon.couldForceTax) {
			warTaxLabel.text = string.Empty + RuntimeServices.op_Addition(string.Empty, watTaxMoney);
			warTaxTimeLabel.text = LocLang.GetLocString("TaxUI_ConscriptionNum").Replace("{1}", watTaxMTime.ToString());
			canWarGroup.SetActive(true);
			cantWarGroup.SetActive(false);
		} else {
			canWarGroup.SetActive(false);
			cantWarGroup.SetActive(true);
		}
		warTaxInfoLabel.text = LocLang.GetLocString("TaxUI_Strongtaxation").Replace("{1}", TaxManager.forceTaxPrice.ToString());
	}
	
		public virtual void Close ()
	{
		taxGroup.SetActive(false);
	}
	
		public virtual IEnumerator GetTax ()
	{
		WWWForm form;
		form = new WWWForm();
		NetDataHash resultHash;
		resultHash = new NetDataHash();
		yield return StartCoroutine_Auto(NetDatatransformer.singleTon.SendData("tollgate/tax/", form, resultHash, true));
		if (resultHash.isValid) {
			// After a valid reply both amounts are zeroed, which switches the panel to the
			// unavailable group, and the "tax" warning is removed.
			taxMoney = 0;
			taxFuel = 0;
			RefleshInfo();
			WarningManager.RemoveWarning("tax");
		}
	}
	
		public virtual IEnumerator GetWarTax ()
	{
		WWWForm form;
		form = new WWWForm();
		NetDataHash resultHash;
		resultHash = new NetDataHash();
		// The current remaining-use count is sent with the request.
		form.AddField("remain", watTaxMTime);
		// Gems are consumed locally before the request. If AddOrConsumeGem returns false, the
		// coroutine ends without contacting the server.
		if (!PlayerData.singleTon.AddOrConsumeGem(-TaxManager.forceTaxPrice)) {
			yield break;
		}
		yield return StartCoroutine_Auto(NetDatatransformer.singleTon.SendData("tollgate/force_tax/", form, resultHash, true));
		if (resultHash.isValid) {
			// Each valid reply uses up one forced collection; at 0 the redraw turns couldForceTax
			// off.
			watTaxMTime -= 1;
			RefleshInfo();
		}
	}
	
		public virtual void Main ()
	{
	}
}
