/*
 * Builds one equipment item from a hashtable of string fields merged with its templates in
 * RandomEquipManager, then formats its data as NGUI colour-tagged text. IntiDataFromWeb must run
 * first. It resolves the advance and base templates, fills the level, evolution, star and price
 * fields and the string property dictionary, and only then sets isValid and refreshes name and
 * colour. IntiAsShard wraps it for shard items. The property readers parse propDic on each call,
 * optionally applying a PropAddDic buff, and the display builders walk the base type's basicProps
 * to produce rows. The remaining members use the same fields for sort keys, rarity-indexed icons,
 * evolution buff text, experience totals and star-up checks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System;

/// <summary>
/// Stored as a ScriptableObject. Every reader returns 0 or an empty string while isValid is false,
/// so an instance that failed initialisation degrades quietly instead of throwing.
/// </summary>
[System.Serializable]
public class EquipInstance : ScriptableObject
{

    public string myName;
    public Color myColor;
    /*instance*/
    public BaseEquipData myBaseType;
    /// <summary>
    /// Both template references are looked up by key in RandomEquipManager.singleTon during
    /// IntiDataFromWeb. Most display and icon methods dereference them without a null check, so
    /// they need a successful initialisation first.
    /// </summary>
    public AdvanceEquipData myAdvanceType;
    /// <summary>
    /// Set to true only at the end of a fully successful IntiDataFromWeb. Any exception while
    /// parsing leaves it false.
    /// </summary>
    public bool isValid = false;
    /// <summary>
    /// Raised when an already valid item is initialised again while the loaded scene name is a
    /// substring of the literal tested in IntiDataFromWeb.
    /// </summary>
    public bool isNewValue = false;
    public bool isShard = false;
    public int myRarity;//1：1星普通，2：2联筹白，3：3联筹绿，4：4联筹蓝，5：5联筹紫，6：6联筹金
    /// <summary>
    /// When no "maxlv" field is present, myMaxLevel becomes 0. Any level then counts as maxed and
    /// the experience rate reads "100%".
    /// </summary>
    public int myLevel;
    public int myMaxLevel;
    public int myExp;
    public int myNextExp;
    public string myExpRate;
    public int myExpToTheMax;//强化界面所需参数
    public int myDisExp;
    public int myDisPrice;
    public int mySellPrice;
    public int myCurLevelExp;
    public string myAdvanceTypeKey;
    /// <summary>
    /// Property name to raw string value. IntiDataFromWeb fills it, and GetPropStandard parses
    /// entries as floats on each read, so a missing or unparsable entry reads as 0.
    /// </summary>
    public Dictionary<string, string> propDic =new Dictionary<string, string>();
    public bool isEquiping = false;
    
    //evolution
    public int evolutionLevel;
    public int evolutionLevelMax;
    public string evolutionType;
    /// <summary>
    /// Holds only the template buffs whose index is at or below evolutionLevel and that have a
    /// non-empty key. It stays null when the template has no evolution levels.
    /// </summary>
    List<EvolutionBuff> eBuff;
    /// <summary>
    /// The step within the current rarity tier, shown as "+N" after the name. For example, elv 7
    /// falls in the 6–9 tier, giving rarity 4 and an addition of 1.
    /// </summary>
    public int additionEvolutionLevel;
    
    //star
    public string flag = string.Empty;
    [System.NonSerialized]
    public static int starLevelMax = 5;
    public int starLevel;
    public int starExp;
    public int starExpToNext;
    
    /// <summary>
    /// Set through SetUnit. RemoveFromUnit uses it to ask the unit to detach this item.
    /// </summary>
    UnitData myUnit = null;
    
    public bool isIntiFromWeb;
    public string webId;
#region INIT&OUTPUT
    /// <summary>
    /// Empty in this class. It is virtual, so subclasses can supply a string-based loader.
    /// </summary>
    public virtual void IntiDataFromString(string str){
    }
    /// <summary>
    /// Treats the hashtable as owned by this item, so the template merge below may add or replace
    /// keys in the caller's table.
    /// </summary>
    public virtual void IntiDataFromWeb(string id, Hashtable dataHash){
        IntiDataFromWeb(id,dataHash,false);
    }
    /// <summary>
    /// With staticData the entries are copied into a fresh Hashtable first. The merge step then
    /// adds template keys to the copy and leaves shared library entries unchanged.
    /// </summary>
    public virtual void IntiDataFromWeb(string id, Hashtable dataHash, bool staticData){
        Hashtable hash = null;
        if(staticData){//在模板数据或对象上初始化
            hash = new Hashtable();
            foreach (DictionaryEntry info in dataHash) {
                hash.Add(info.Key,info.Value);
            }
        }else{
            hash = dataHash;
        }
        
        // This check runs before any field is overwritten, so it sees the validity left by a
        // previous initialisation.
        if(isValid && "PartManagementUnitAssembly".Contains((Application.loadedLevelName))) isNewValue = true;
        
        // A null table invalidates the item and skips the refresh of name and colour.
        if(hash==null){
            isValid = false;
        }else{
            isIntiFromWeb = true;
            // An empty id keeps any webId that was already stored.
            if(!string.IsNullOrEmpty(id)) webId = id;
            try{
                myAdvanceTypeKey = hash["id"] as string;
                if(string.IsNullOrEmpty(myAdvanceTypeKey)){
                    isValid = false;
                    return;
                }
                // An unknown key makes the dictionary indexer throw. The catch below then logs the
                // error and leaves isValid false.
                myAdvanceType = RandomEquipManager.singleTon.advanceDatasDic[myAdvanceTypeKey];
                myBaseType = RandomEquipManager.singleTon.baseDataDic[myAdvanceType.myBaseEquipType];
                
                //比照hash和base的数据，确保有一些字段必须配置
                if(myAdvanceType.myData!=null){
                    // Template fields fill any gaps in the incoming data. Keys the incoming data
                    // already has keep their own values, except in the array case handled next.
                    foreach (DictionaryEntry info in myAdvanceType.myData){
                        if(!hash.ContainsKey(info.Key)){
                            hash.Add(info.Key,info.Value);
                        }else if(info.Value.GetType()==typeof(UnityScript.Lang.Array) && hash[info.Key].GetType()==typeof(string)){
                            //当hash中存在Array字段，但传入的是string值，执行覆盖
                            UnityScript.Lang.Array newArray = new UnityScript.Lang.Array();
                            newArray.Add(hash[info.Key] as string);
                            newArray.Add((info.Value as UnityScript.Lang.Array)[1] as string);
                            hash.Remove(info.Key as string);
                            hash.Add(info.Key as string, newArray);
                        }
                    }
                }
                
                // Starts from the template rarity. A valid "elv" field further down can override
                // it.
                myRarity = myAdvanceType.rarity;
                if(hash.ContainsKey("exp")) myExp=(int)float.Parse((string)hash["exp"]);
                // The "nextexp" field is the amount still missing, so it is added to the current
                // experience. For example, exp "30" and nextexp "70" give myNextExp 100.
                if(hash.ContainsKey("nextexp")) myNextExp=(int)(float.Parse((string)hash["nextexp"])+myExp);
                if(hash.ContainsKey("allexp")) myExpToTheMax = (int)float.Parse((string)hash["allexp"]);
                if(hash.ContainsKey("lv")) myLevel = int.Parse((string)hash["lv"]);
                if(hash.ContainsKey("maxlv")) myMaxLevel = int.Parse((string)hash["maxlv"]);
                else myMaxLevel = 0;//等级未显示的为提供式装备，等级最大为0
                // A maxed item always shows "100%". A capped rate of "100%" on an item below max
                // is lowered to "99%", so it never looks complete.
                if(myLevel>=myMaxLevel){
                    myExpRate = "100%";
                }else{
                    myExpRate = GlobalFormulaForEquipSystem.TwoFloatToRate(myExp, myNextExp, 0);
                    if(myExpRate=="100%") myExpRate="99%";
                }
                //evolution
                evolutionLevel = myAdvanceType.evolutionLevel;
                evolutionLevelMax = myAdvanceType.evolutionLevelMax;
                // Evolution fields are read only when the template allows evolution.
                if(evolutionLevelMax>0){
                    if(hash.ContainsKey("elv")) {
                        evolutionLevel = int.Parse((string)hash["elv"]);
                        // The thresholds 1, 3, 6 and 10 split evolution levels into rarities 1–5.
                        // additionEvolutionLevel is the offset from each tier's start; for
                        // example, elv 11 gives rarity 5 and +1.
                        if(evolutionLevel<1){
                            myRarity = 1;
                            additionEvolutionLevel = 0;
                        }else if(evolutionLevel<3){
                            myRarity = 2;
                            additionEvolutionLevel = evolutionLevel-1;
                        }else if(evolutionLevel<6){
                            myRarity = 3;
                            additionEvolutionLevel = evolutionLevel-3;
                        }else if(evolutionLevel<10){
                            myRarity = 4;
                            additionEvolutionLevel = evolutionLevel-6;
                        }else{
                            myRarity = 5;
                            additionEvolutionLevel = evolutionLevel-10;
                        }
                    }
                    eBuff = new List<EvolutionBuff>();
                    // The loop is inclusive of evolutionLevel, so the template list needs at least
                    // evolutionLevel+1 entries. A shorter list throws, and the catch then marks
                    // the item invalid.
                    for (int i = 0; i <= evolutionLevel; i++)
                    {
                        if(myAdvanceType.eBuff[i]!=null && !string.IsNullOrEmpty(myAdvanceType.eBuff[i].key))
                            eBuff.Add(myAdvanceType.eBuff[i]);
                    }
                }
                //discomposition
                if(hash.ContainsKey("disexp")) myDisExp=int.Parse((string)hash["disexp"]);
                if(hash.ContainsKey("upprice")) myDisPrice=int.Parse((string)hash["upprice"]);
                //sell
                if(hash.ContainsKey("price")) mySellPrice=int.Parse((string)hash["price"]);//卖价
                //star
                if(hash.ContainsKey("initstar")) starLevel = int.Parse(hash["initstar"] as string);
                if(hash.ContainsKey("starlv")) starLevel = int.Parse(hash["starlv"] as string);
                if(hash.ContainsKey("starexp")) starExp = int.Parse(hash["starexp"] as string);
                if(hash.ContainsKey("nextstarexp")) {
                    starExpToNext = int.Parse(hash["nextstarexp"] as string);
                    // The stored star experience never exceeds the amount needed for the next
                    // star.
                    if(starExp>starExpToNext) starExp = starExpToNext;
                }
                
                // Chassis items store absolute stats and per-weapon data under numbered keys.
                // Every other base type stores modifiers such as _mul and _add, with optional
                // per-level growth.
                if(myBaseType.key=="Chassic"){//基体属性
                    if(hash.ContainsKey("leading")) {
                        // One "leading" value feeds both BuildCost and BuildTime.
                        propDic["BuildCost"] = hash["leading"] as string;
                        propDic["BuildTime"] = hash["leading"] as string;
                    }
                    if(hash.ContainsKey("rpm")) propDic["C_RotateSpeed"] = hash["rpm"] as string;
                    if(hash.ContainsKey("hp")) propDic["HP"] = hash["hp"] as string;
                    if(hash.ContainsKey("amr")) propDic["Armor"] = hash["amr"] as string;
                    
                    if(hash.ContainsKey("country")) flag = hash["country"] as string;
                    /*---------------------预制件属性计算------------------------------*/
                    if(hash.ContainsKey("spd")) propDic["Speed"] = hash["spd"] as string;
                    // Each weapon adds dmgN / spdN to the total. For example, dmg1 40 with spd1 2,
                    // plus dmg2 30 with spd2 3, gives Dps "30".
                    float dpsTotal = 0;//总Dps
                    int dpsIndex = 1;
                    while(true){
                        // The loop stops at the first missing dmgN, so weapons must be numbered
                        // from 1 without gaps. A dmgN without a matching spdN makes float.Parse
                        // throw and invalidates the item.
                        if(hash.ContainsKey("dmg" + dpsIndex)){
                            propDic["damage"+dpsIndex] = hash["dmg" + dpsIndex] as string;
                            dpsTotal = dpsTotal + float.Parse((string)hash["dmg" + dpsIndex])/float.Parse((string)hash["spd" + dpsIndex]);
                        }else {break;}
                        if(hash.ContainsKey("prc" + dpsIndex)) propDic["prc"+dpsIndex] = hash["prc" + dpsIndex] as string;
                        if(hash.ContainsKey("spd" + dpsIndex)) propDic["firerate"+dpsIndex]=hash["spd" + dpsIndex] as string;
                        if(hash.ContainsKey("rpm" + dpsIndex)) propDic["rotate"+dpsIndex] = hash["rpm" + dpsIndex] as string;
                        if(hash.ContainsKey("rg" + dpsIndex)) propDic["range"+dpsIndex] = hash["rg" + dpsIndex] as string;
                        if(hash.ContainsKey("jz" + dpsIndex)) propDic["acc"+dpsIndex] = hash["jz" + dpsIndex] as string;
                        if(hash.ContainsKey("aoe" + dpsIndex)) propDic["aoe"+dpsIndex] = hash["aoe" + dpsIndex] as string;
                        
                        // Rewritten on each pass, so after the loop it holds the sum over all
                        // weapons. It is not written at all when no dmg1 exists.
                        propDic["Dps"] = string.Empty + dpsTotal;
                        dpsIndex++;
                    }
                    /*-----------------------车型计算------------------------------*/
                    string[] s = Regex.Split(myAdvanceType.key, @"-", RegexOptions.IgnoreCase);
                    propDic["VehicleType"] = s[0];
                    if(hash.ContainsKey("type")) propDic["VehicleType"] = hash["type"] as string;
                    /*-----------------------喷漆------------------------------*/
                    if(hash.ContainsKey("coat")){
                        string coatStr = hash["coat"] as string;
                        // A value such as "x_y" splits into the enable flag "x" and the colour key
                        // "y". A value without an underscore is taken as a colour key with the
                        // flag "N".
                        if(coatStr.Contains("_")){
                            string[] s2 = Regex.Split(coatStr, @"_", RegexOptions.IgnoreCase);
                            propDic["maskColorEnable"] = s2[0];//is enable
                            propDic["maskColor"] = s2[1];//color key.(if not enable,default color)
                        }else{
                            propDic["maskColorEnable"] = "N";
                            propDic["maskColor"] = coatStr;
                        }
                    }else{
                        // Without a "coat" field the item gets the flag "N" and the colour key
                        // "c1".
                        propDic["maskColorEnable"] = "N";
                        propDic["maskColor"] = "c1";
                    }
                    /*--------------------------------------------------------*/
                    
                }else{//普通装备，大都是提供属性加成的
                    // Each stat here is either a plain string or a [base, perLevel] array. The
                    // array's second element becomes the matching "_levelAdd" entry, which
                    // GetAPorpStrForPopupDisplay multiplies by the preview level.
                    if(hash.ContainsKey("hp")) if(hash["hp"].GetType()==typeof(UnityScript.Lang.Array)) {
                        propDic["HP_mul"] = (hash["hp"] as UnityScript.Lang.Array)[0] as string;
                        propDic["HP_mul_levelAdd"] = (hash["hp"] as UnityScript.Lang.Array)[1] as string;
                    } else propDic["HP_mul"] = hash["hp"] as string;
                    
                    if(hash.ContainsKey("hp_lim")) propDic["HP_lim"] = hash["hp_lim"] as string;
                    
                    if(hash.ContainsKey("amr")) if(hash["amr"].GetType()==typeof(UnityScript.Lang.Array)) {
                        propDic["Armor_add"] = (hash["amr"] as UnityScript.Lang.Array)[0] as string;
                        propDic["Armor_add_levelAdd"] = (hash["amr"] as UnityScript.Lang.Array)[1] as string;
                    } else propDic["Armor_add"] = hash["amr"] as string;
                    
                    if(hash.ContainsKey("amr_lim")) propDic["Armor_lim"] = hash["amr_lim"] as string;
                    if(hash.ContainsKey("spd")) if(hash["spd"].GetType()==typeof(UnityScript.Lang.Array)) {
                        propDic["Speed_add"] = (hash["spd"] as UnityScript.Lang.Array)[0] as string;
                        propDic["Speed_add_levelAdd"] = (hash["spd"] as UnityScript.Lang.Array)[1] as string;
                    } else propDic["Speed_add"] = hash["spd"] as string;
                    
                    if(hash.ContainsKey("spd_lim")) propDic["Speed_lim"] = hash["spd_lim"] as string;
                    if(hash.ContainsKey("dmg")) if(hash["dmg"].GetType()==typeof(UnityScript.Lang.Array)) {
                        propDic["damage1_mul"] = (hash["dmg"] as UnityScript.Lang.Array)[0] as string;
                        propDic["damage1_mul_levelAdd"] = (hash["dmg"] as UnityScript.Lang.Array)[1] as string;
                    } else propDic["damage1_mul"] = hash["dmg"] as string;
                    if(hash.ContainsKey("dmg_lim")) propDic["damage1_lim"] = hash["dmg_lim"] as string;
                    
                    if(hash.ContainsKey("prc")) if(hash["prc"].GetType()==typeof(UnityScript.Lang.Array)) {
                        propDic["prc1_add"] = (hash["prc"] as UnityScript.Lang.Array)[0] as string;
                        propDic["prc1_add_levelAdd"] = (hash["prc"] as UnityScript.Lang.Array)[1] as string;
                    } else propDic["prc1_add"] = hash["prc"] as string;
                    
                    if(hash.ContainsKey("prc_lim")) propDic["prc1_lim"] = hash["prc_lim"] as string;
                    
                    if(hash.ContainsKey("rg")) if(hash["rg"].GetType()==typeof(UnityScript.Lang.Array)) {
                        propDic["range1_add"] = (hash["rg"] as UnityScript.Lang.Array)[0] as string;
                        propDic["range1_add_levelAdd"] = (hash["rg"] as UnityScript.Lang.Array)[1] as string;
                    } else propDic["range1_add"] = hash["rg"] as string;
                    
                    if(hash.ContainsKey("rg_lim")) propDic["range1_lim"] = hash["rg_lim"] as string;
                    
                    if(hash.ContainsKey("spdx")) if(hash["spdx"].GetType()==typeof(UnityScript.Lang.Array)) {
                        propDic["firerate1_mul"] = (hash["spdx"] as UnityScript.Lang.Array)[0] as string;
                        propDic["firerate1_mul_levelAdd"] = (hash["spdx"] as UnityScript.Lang.Array)[1] as string;
                    } else propDic["firerate1_mul"] = hash["spdx"] as string;
                    
                    if(hash.ContainsKey("spdx_lim")) propDic["firerate1_lim"] = hash["spdx_lim"] as string;
                }
            }catch(Exception e){Debug.Log(e);isValid = false;return;}
            
            // Reached only when every step above ran without throwing. Name and colour depend on
            // the templates and rarity resolved above, so they refresh after that.
            isValid = true;
            RefleshName();
            RefleshColor();
        }
    }
    /// <summary>
    /// A template present in the equipment library is loaded as a copy (staticData true). Otherwise
    /// the item is built from its id alone, so only template defaults fill it. Either way it gets a
    /// "shard_" web id, and the shard flag is set after loading.
    /// </summary>
    public virtual void IntiAsShard(AdvanceEquipData data)
    {
        if(data!=null){
            if(RandomEquipManager.singleTon.equipLibrary.ContainsKey(data.key)){
                IntiDataFromWeb("shard_"+data.key,(Hashtable)RandomEquipManager.singleTon.equipLibrary[data.key],true);
            }else{
                Hashtable hash = new Hashtable();
                hash["id"] = data.key;
                IntiDataFromWeb("shard_"+data.key,hash);
            }
            isShard = true;
        }
    }
    /// <summary>
    /// Serialisation counterpart of IntiDataFromString. It returns an empty string in this class.
    /// </summary>
    public virtual string OutPutDataToString(){
        return string.Empty;
    }
#endregion
#region BASE_PROP
    /// <summary>
    /// Falls back to "UNKNOWN!" when the template has no name. Shards wrap that name in a localised
    /// pattern through its {name} placeholder, with a separate pattern for "Driver" items.
    /// </summary>
    public virtual string RefleshName(){
        myName = myAdvanceType.GetName();
        if(string.IsNullOrEmpty(myName)) myName = "UNKNOWN!";
        if(isShard) {
            if(myBaseType.key!="Driver") myName = LocLang.GetLocString("_ShardOfPart").Replace("{name}", myName);
            else myName = LocLang.GetLocString("_ShardOfOfficer").Replace("{name}", myName);
        }
        return myName;
    }
    public virtual string RefleshNguiColorName()
    {
        return RefleshNguiColorName(false);
    }
    /// <summary>
    /// Produces an NGUI colour tag, an optional "Lv" prefix, the name and a "+N" evolution suffix,
    /// then closes the tag with "[-]". For example, level 5 with addition 1 gives roughly "[hex]Lv5
    /// Name+1[-]".
    /// </summary>
    public virtual string RefleshNguiColorName(bool withLevel){
        string str = GlobalFormulaForEquipSystem.ColorToHexForNgui(myColor);
        if(withLevel) str = str + "Lv" + myLevel + " ";
        str = str + RefleshName();
        if(additionEvolutionLevel>0) str = str + "+" + additionEvolutionLevel;
        str = str + "[-]";
        return str;
    }
    /// <summary>
    /// myRarity indexes rarityColor directly, so rarity must lie within that table; an
    /// evolution-derived rarity can reach 5.
    /// </summary>
    public virtual void RefleshColor(){
        myColor = RandomEquipManager.singleTon.rarityColor[myRarity];
    }
    public virtual string GetPropStr(string popName){
        if(!propDic.ContainsKey(popName)) return string.Empty;
        return propDic[popName];
    }
    public virtual float GetProp(string popName){
        return GetPropStandard(popName);
    }
    /// <summary>
    /// The buff is applied as value*(1+mul)+add. For example, 100 with mul 0.1 and add 5 gives 115.
    /// "Dps" is instead recomputed from damage1 and firerate1 with their own buffs; damage1 40 with
    /// mul 0.5 over firerate1 2 gives 30.
    /// </summary>
    public virtual float GetProp(string popName,PropAddDic buff){
        float value = GetPropStandard(popName);
        if(buff!=null){
            if(popName=="Dps"){
                value = GetPropStandard("damage1") * (1 + buff.Get("damage1_mul")) + buff.Get("damage1_add");
                value = value / (GetPropStandard("firerate1") * (1 + buff.Get("firerate1_mul")) + buff.Get("firerate1_add"));
            }else{
                value = value * (1 + buff.Get(popName + "_mul")) + buff.Get(popName + "_add");
            }
        }
        return value;
    }
    /// <summary>
    /// A missing key throws KeyNotFoundException, and an unparsable value throws too. The catch
    /// turns both into 0, which the display methods treat as "no value".
    /// </summary>
    public virtual float GetPropStandard(string popName){
        if(!isValid) return 0;
        float value;
        try{
            value = float.Parse(propDic[popName]);
        }catch(Exception){
            value = 0;
        }
        return value;
    }
    /// <summary>
    /// Currently gives the same result as GetPropStandard, including the 0 for invalid items.
    /// </summary>
    public virtual float GetPropTotal(string popName){
        if(!isValid) return 0;
        float value;
        try{
            value = 0;
            float v1 = 0;
            float v2 = 0;
            
            value = GetPropStandard(popName);
            
        }catch(Exception e){value = 0;}
        return value;
    }

    /// <summary>
    /// A shard gets a red header with the number of shards needed, then one line per basic property
    /// built from a localised "PartPorpF_" template with a {value} placeholder.
    /// </summary>
    public virtual string CountProp(int level){
        if(!isValid) return string.Empty;
        string value = string.Empty;
        if(isShard) {
            value = value + "[ff0000]"+LocLang.GetLocString("PartPorpF_ShardNeed").Replace("{value}", "" + myAdvanceType.shardNeed) + "[-]\n\n";
        }
        BaseProp prop;
        string displayName;
        string countValue;
        float thisV = 0;
        float originV = 0;
        float abV = 0;
        string backgroundStr;
        for (int i = 0; i < myBaseType.basicProps.Length; i++) {
            backgroundStr = value;
            prop = myBaseType.basicProps[i];
            if(isIntiFromWeb) {
                try{
                thisV = GetProp(prop.key);
                originV = GetPropStandard(prop.key);
                }catch(Exception e){thisV=0;}
            }
            if(!string.IsNullOrEmpty(prop.displayKey)) displayName = LocLang.GetLocString("PartPorpF_" + prop.displayKey);
            else displayName = LocLang.GetLocString("PartPorpF_" + prop.key);
            
            // prop.floatEnable sets the decimal places through the "f" format; for example, 1
            // gives "12.0". A differing value shows the difference, as in "12.0 (+2.0)".
            if(thisV==originV) countValue = thisV.ToString("f" + prop.floatEnable);
            else {
                abV = thisV-originV;
                if(abV>=0) countValue = thisV.ToString("f" + prop.floatEnable) + " (+" + abV.ToString("f" + prop.floatEnable) + ")";
                else  countValue = thisV.ToString("f" + prop.floatEnable) + " (" + abV.ToString("f" + prop.floatEnable) + ")";
            }
            
            if(prop.propColor!=Color.white) displayName = GlobalFormulaForEquipSystem.ColorToHexForNgui(prop.propColor) + displayName + "[-]";
            value = value + displayName.Replace("{value}",countValue);
            value = value + "\n";
            // A hidden property rolls the text back to its state before this row, so it leaves
            // nothing behind.
            if(prop.isHide) value = backgroundStr;
        }
        // Drops the single trailing newline added after the last visible row.
        if(value[value.Length-1]=="\n"[0]) value = value.Remove(value.Length-1,1);
        return value;
    }
    public virtual string GetAPorpStrForPopupDisplay(string propKey){
        return GetAPorpStrForPopupDisplay(propKey, null, 0);
    }
    public virtual string GetAPorpStrForPopupDisplay(string propKey, PropAddDic buff){
        return GetAPorpStrForPopupDisplay(propKey, buff, 0);
    }
    public virtual string GetAPorpStrForPopupDisplay(string propKey, int levelPreview){
        return GetAPorpStrForPopupDisplay(propKey, null, levelPreview);
    }
    /// <summary>
    /// When several basic props share the key, the last one wins. A key with no basic prop gives an
    /// empty string.
    /// </summary>
    public virtual string GetAPorpStrForPopupDisplay(string propKey, PropAddDic buff, int levelPreview){
        string s = null;
        float value = 0;
        BaseProp prop = null;
        for (int i = 0; i < myBaseType.basicProps.Length; i++) {
            if(myBaseType.basicProps[i].key==propKey) prop = myBaseType.basicProps[i];
        }
        if(prop==null) return string.Empty;
        value = GetProp(propKey, buff);
        // A level preview adds levels times the per-level growth. For example, HP_mul 0.2 with
        // growth 0.05 and preview 3 gives 0.35, which displayAsRate with 0 decimals shows as
        // "+35%".
        if(levelPreview>0) value += levelPreview * GetProp(propKey + "_levelAdd");
        // A zero value greys out the name and shows "-" in place of a number.
        if(value==0) s = "[888888]";//当没有属性值的时候，属性名为灰色
        else s = string.Empty;
        if(!string.IsNullOrEmpty(prop.displayKey)) s = s + LocLang.GetLocString("PartPorp_" + prop.displayKey);
        else s = s + LocLang.GetLocString("PartPorp_" + prop.key);
        if(value==0) s = s + "  -[-]";
        else if(prop.displayAsRate) {
            if(value>0) s = s + "  [00ff00]+" +  (value*100).ToString("f"+prop.floatEnable) + "%[-]";
            else s = s + "  [00ff00]" +  (value*100).ToString("f"+prop.floatEnable) + "%[-]";
        }else s = s + "  [00ff00]" +  value.ToString("f"+prop.floatEnable) + "[-]";
        return s;
    }
    /// <summary>
    /// Lists only properties with a non-zero unbuffed value, in basicProps order.
    /// </summary>
    public virtual List<string> GetPorpStrListForPopupDisplay(){
        List<string> backV = new List<string>();
        for (int i = 0; i < myBaseType.basicProps.Length; i++) {
            if(GetProp(myBaseType.basicProps[i].key)!=0) backV.Add(GetAPorpStrForPopupDisplay(myBaseType.basicProps[i].key));
        }
        return backV;
    }
    /// <summary>
    /// Returns the keys of the same non-zero properties, in the same order as
    /// GetPorpStrListForPopupDisplay.
    /// </summary>
    public virtual List<string> GetPropKeyList(){
        List<string> backL = new List<string>();
        for (int i = 0; i < myBaseType.basicProps.Length; i++) {
            if(GetProp(myBaseType.basicProps[i].key)!=0) backL.Add(myBaseType.basicProps[i].key);
        }
        return backL;
    }
    /// <summary>
    /// Row labels come from the property's multi-language name, cut at the current language index
    /// by the "{l}" separator. Web-initialised items show only the current value; other items show
    /// two formatted values joined by an arrow.
    /// </summary>
    public virtual string CountPropWithExpectLevel(int level){
        if(!isValid) return string.Empty;
        string value = string.Empty;
        BaseProp prop;
        string displayName;
        string countValue;
        string thisV = null;
        string originV = null;
        float thisV_float = 0;
        float originV_float = 0;
        
        string backgroundStr;
        for (int i = 0; i < myBaseType.basicProps.Length; i++) {
            backgroundStr = value;
            prop = myBaseType.basicProps[i];
            if(isIntiFromWeb) {
                try{
                thisV_float = GetProp(prop.key);
                }catch(Exception e){thisV_float=0;}
            }
            
            displayName = GlobalFormulaForEquipSystem.GetACutFormString(prop.name, "{l}", GlobalOption.langIndex);
            
            originV = thisV_float.ToString("f" + prop.floatEnable);
            thisV = originV_float.ToString("f" + prop.floatEnable);
            if(isIntiFromWeb) countValue = originV;
            else countValue = originV + " → " + thisV;
            
            value = value + displayName.Replace("{value}",countValue);
            // A newline is placed between rows rather than after each one. A hidden last row is
            // rolled back along with its text.
            if(i!=myBaseType.basicProps.Length-1) value = value + "\n";
            
            if(prop.isHideForLevelUp) value = backgroundStr;
        }
        if(value[value.Length-1]=="\n"[0]) value = value.Remove(value.Length-1,1);
        return value;
    }
    /// <summary>
    /// Each row shows this item's value, then a green arrow, then the other item's value. For
    /// example, 10 against 12 with 0 decimals gives "10 [00ff00]→ 12[-]". Rows follow this item's
    /// base type, so both items should share it. another must not be null.
    /// </summary>
    public virtual string CompareWithAnother(EquipInstance another){
        if(!isValid) return string.Empty;
        string value = string.Empty;
        BaseProp prop;
        string displayName;
        string countValue;
        string thisV = null;
        string originV = null;
        float thisV_float = 0;
        float originV_float = 0;
        
        string backgroundStr;
        for (int i = 0; i < myBaseType.basicProps.Length; i++) {
            backgroundStr = value;
            prop = myBaseType.basicProps[i];
            
            thisV_float = GetProp(prop.key);
            originV_float = another.GetProp(prop.key);
            
            displayName = GlobalFormulaForEquipSystem.GetACutFormString(prop.name, "{l}", GlobalOption.langIndex);
            
            originV = thisV_float.ToString("f" + prop.floatEnable);
            thisV = originV_float.ToString("f" + prop.floatEnable);
            
            countValue = originV + " [00ff00]→ " + thisV + "[-]";
            
            value = value + displayName.Replace("{value}",countValue);
            if(i!=myBaseType.basicProps.Length-1) value = value + "\n";
            
            if(prop.isHideForLevelUp) value = backgroundStr;
        }
        if(value[value.Length-1]=="\n"[0]) value = value.Remove(value.Length-1,1);
        
        return value;
    }
#endregion
#region ENTITY
    /// <summary>
    /// The three model getters hand back whatever the advance template provides.
    /// </summary>
    public virtual GameObject Get3dModel()
    {
        return myAdvanceType.Get3dModel();
    }
    public virtual GameObject GetModel(int index)
    {
        return myAdvanceType.GetModel(index);
    }
    public virtual GameObject GetSubModel(int index)
    {
        return myAdvanceType.GetSubModel(index);
    }
#endregion

#region REFIN&DIS
    /// <summary>
    /// Items not loaded through IntiDataFromWeb provide no experience and sell for nothing. The
    /// upgrade price is returned without that check.
    /// </summary>
    public virtual float GetExpProvide(){
        if(!isIntiFromWeb) return 0;
        return myDisExp;
    }
    public virtual float GetMoneyForExp(){
        return myDisPrice;
    }
    public virtual int GetMoneyForSell()
    {
        if(!isIntiFromWeb) return 0;
        return mySellPrice;
    }
    /// <summary>
    /// Both experience hooks do nothing here and can be overridden.
    /// </summary>
    public virtual void GetExp(int exp){
    }

    public virtual Vector2 ExpectLevelWithExpGet(int exp){
        return Vector2.zero;
    }
#endregion

#region ICON
    /// <summary>
    /// Icons and clip materials come from the advance template whatever the faction argument is.
    /// </summary>
    public virtual Texture GetIcon(int faction){
        return myAdvanceType.GetIcon();
    }
    public virtual Texture GetBigIcon() {
        return myAdvanceType.GetBigIcon();
    }
    public virtual Texture GetIcon()
    {
        return GetIcon(GlobalOption.playerFaction);
    }
    public virtual Material GetMatClip(int faction){
        if(myAdvanceType == null) return null;
        return myAdvanceType.GetIconMatClip();
    }
    public virtual Material GetMatClip()
    {
        return GetMatClip(GlobalOption.playerFaction);
    }
    /// <summary>
    /// The background is chosen by rarity, with separate tables for shards, so each table needs an
    /// entry for every rarity in use.
    /// </summary>
    public virtual Texture GetIconBg(){
        if(isShard)return RandomEquipManager.singleTon.rarityIconShardBg[myRarity];
        return RandomEquipManager.singleTon.rarityIconBg[myRarity];
    }
    public virtual Material GetIconBgMat(){
        if(isShard)return RandomEquipManager.singleTon.rarityIconShardBgMat[myRarity];
        return RandomEquipManager.singleTon.rarityIconBgMat[myRarity];
    }
    public virtual Material GetIconBgMatClip(){
        if(isShard)return RandomEquipManager.singleTon.rarityIconShardBgMatForClip[myRarity];
        return RandomEquipManager.singleTon.rarityIconBgMatForClip[myRarity];
    }
    /// <summary>
    /// Builds the sort weight as star*65535 + evolution*255 + level. For example, star 2, evolution
    /// 3 and level 10 give 131845, formatted as "00131845". With bigup the weight is subtracted
    /// from 99999999 to reverse the order. Prefixing the base key groups items by type when the
    /// strings are sorted.
    /// </summary>
    public virtual string GetRarityString(bool bigup){
        int sortLv = starLevel * 65535;
        sortLv += evolutionLevel * 255;
        sortLv += myLevel;
        if(bigup) sortLv = 99999999-sortLv;
        return myBaseType.key + sortLv.ToString("00000000") + myAdvanceTypeKey;
    }
#endregion
#region UNIT
    /// <summary>
    /// Passing null marks the item as no longer equipped.
    /// </summary>
    public virtual void SetUnit(UnitData unit){
        myUnit = unit;
        isEquiping = unit!=null;
    }
    /// <summary>
    /// Only asks the unit to remove this item. This method itself does not clear myUnit.
    /// </summary>
    public virtual void RemoveFromUnit(){
        if(myUnit!=null) myUnit.RemoveAPart(this);
    }
#endregion
#region EVOCUITION
    /// <summary>
    /// Returns the buffs unlocked at initialisation. The list stays null for templates without
    /// evolution.
    /// </summary>
    public virtual List<EvolutionBuff> GetEBuff(){
        return eBuff;
    }
    /// <summary>
    /// Walks every template buff, not just the unlocked ones. Buffs at or below evolutionLevel are
    /// green and the rest grey.
    /// </summary>
    public virtual List<string> GetEBuffDisc(bool needDisc){
        List<string> strList = new List<string>();
        List<EvolutionBuff> ebuffList = myAdvanceType.eBuff;
        string s = null;
        if(ebuffList==null || ebuffList.Count == 0){//defalut is null
            return strList;
        }
        for (int i = 0; i < ebuffList.Count; i++) {
            if(ebuffList[i]!=null && !string.IsNullOrEmpty(ebuffList[i].key)){
                if(evolutionLevel>=i) s = "[00ff00]";
                else s = "[888888]";
                s = s + LocLang.GetLocString("EBuffName_" + ebuffList[i].key);
                s = s + "[-]";
                if(needDisc){
                // With needDisc, a locked buff gets an unlock hint whose tier follows the same
                // thresholds used for rarity (1, 3, 6, 10). For example, index 7 gives the purple
                // tier with "+1".
                if(evolutionLevel>=i) s = s + "[ffffff]—";
                else{
                    string quality = string.Empty;
                    string addition = string.Empty;
                    if(i>=10){
                        quality = LocLang.GetLocString("RandomEquipManager_golden");
                        if(i>10) addition = addition + "+" + (i-10);
                    }else if(i>=6){
                        quality = LocLang.GetLocString("RandomEquipManager_purple");
                        if(i>6) addition = addition + "+" + (i-6);
                    }else if(i>=3){
                        quality = LocLang.GetLocString("RandomEquipManager_blue");
                        if(i>3) addition = addition + "+" + (i-3);
                    }else if(i>=1){
                        quality = LocLang.GetLocString("RandomEquipManager_green");
                        if(i>1) addition = addition + "+" + (i-1);
                    }
                    s = s + LocLang.GetLocString("Advanced_Unlock").Replace("{0}", quality).Replace("{1}", addition);
                }
                s = s + LocLang.GetLocString("EBuffDspt_" + ebuffList[i].key);
                // {val} becomes the raw amount and {rval} becomes the amount as a percentage, so
                // 0.5 shows as "50%".
                s = s.Replace("{val}",string.Empty+ebuffList[i].amount).Replace("{rval}",string.Empty+(ebuffList[i].amount*100)+"%");
                s = s + "[-]";
                }
                
                strList.Add(s);
            }
        }
        return strList;
    }
#endregion
    public virtual string GetEquipInfoText(){
        return LocLang.GetLocString("PartDspt_" + myAdvanceType.key);
    }
    /// <summary>
    /// Adds up the experience for each level from myLevel up to one below the player level. Chassis
    /// use the levelNeedExp table and drivers use (r+1)*10*(i-1)^2+(r+1)*200. For example, a driver
    /// with rarity 2 going from level 3 to 5 needs 720+870=1590, minus current experience. Other
    /// types add nothing, so they return -myExp.
    /// </summary>
    public virtual int GetExpToMax(){
        long f = 0;
        float rarity;
        for(float i=myLevel;i<PlayerData.singleTon.playerLevel;i++){
            rarity = myRarity;
            if(myBaseType.key == "Chassic"){
                f = f + RandomEquipManager.singleTon.levelNeedExp[(int)i];
            }else if(myBaseType.key == "Driver"){
                f = (long)(f + ((myRarity+1)*10*(i-1)*(i-1)+(myRarity+1)*200));
            }
        }
        f -= myExp;
        return (int)f;
    }
    public virtual int GetTeamSize(){
        return myAdvanceType.teamSize;
    }
    
#region STAR
    
    /// <summary>
    /// All three conditions must hold: below the star cap, enough star experience, and a positive
    /// requirement. An item that never received "nextstarexp" keeps a requirement of 0 and cannot
    /// star up.
    /// </summary>
    public virtual bool CouldStarUp(){
        bool result = starLevel < starLevelMax;
        if(result){
            result = starExp>=starExpToNext;
        }
        if(result){
            result = starExpToNext > 0;
        }
        return result;
    }
    /// <summary>
    /// Star experience can only come from an item with the same advance template key, and only
    /// while this item is below the star cap.
    /// </summary>
    public virtual bool CouldAddStarExp(EquipInstance another){
        if(starLevel < starLevelMax){
            return myAdvanceTypeKey == another.myAdvanceTypeKey;
        }else return false;
    }
#endregion
}
