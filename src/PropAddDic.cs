/*
 * Collects values as strings in a list per key and sums each list on demand; Export turns every
 * key into its total.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class PropAddDic
{
	public Dictionary<string, List<string>> myDic = new Dictionary<string,List<string>>();
	[System.NonSerialized]
    public static float foo;
	public string prop;
	
	public virtual void Clear(){
		myDic.Clear();
	}
	
	/// <summary>
	/// The float becomes a string here and is parsed back in Get.
	/// </summary>
	public virtual void Push(string key, float val){
		Push(key, "" + val);
	}
	
	public virtual void Push(string key, string val){
		if(myDic.ContainsKey(key))
			myDic[key].Add(val);
		else{
			List<string> myList = new List<string>();
			myList.Add(val);
			myDic[key] = myList;
		}
	}
	
	/// <summary>
	/// Pushes of 1.5 and 2 under one key give 3.5, and an unknown key gives 0; the running sum
	/// lives in the static foo, shared by all instances.
	/// </summary>
	public virtual float Get(string key){
		if(!myDic.ContainsKey(key))
			return 0;
		
		foo = 0;
		foreach(string tempStr in myDic[key])
		{
			foo = foo + float.Parse(tempStr);
		}
		return foo;
	}
	
	public virtual Dictionary<string,float> Export(){
		Dictionary<string,float> myDictionary = new Dictionary<string,float>();
		foreach(KeyValuePair<string,List<string>> kv in myDic)
		{
			myDictionary[kv.Key] = Get(kv.Key);
		}
		return myDictionary;
	}
}
