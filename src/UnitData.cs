/*
 * Models a unit as a list of equipment slots, where slot 0 is the main part whose properties and
 * evolution buffs set the unit's stats and later slots add extra properties through a PropAddDic.
 * A unit is loaded from a "{part}"-delimited string, from a single part, or from a hashtable keyed
 * "c" and "1" to "5", and ExportUnitData writes the string form back. ReCountUnitRawData rebuilds
 * rawHP, rawDPS, myType and myAddProp from the current slots, and the battle-rank methods call it
 * after binding each part to this unit with SetUnit. ChangePart and RemoveAPart edit slots without
 * recounting.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityScript.Lang;
[System.Serializable]
public class UnitData
{
    public string myName;
    public List<EquipInstance> myParts;
    [NonSerialized]
    public static float bpValueHP = 0.5f;
    [NonSerialized]
    public static float bpValueDPS = 2.5f;
    public bool isValid;
    public float buildTime;
    public float buildCost;
    public float rawHP;
    public float rawDPS;
    public string myType;
    /// <summary>
    /// Modifiers gathered from the main part's buffs and from every secondary part;
    /// ReCountUnitRawData clears and refills it.
    /// </summary>
    public PropAddDic myAddProp;
    public UnitData()
    {
        myParts = new System.Collections.Generic.List<EquipInstance>();
        myAddProp = new PropAddDic();
    }
    /// <summary>
    /// Expects the name, then one "{part}"-separated chunk per slot, matched without regard to
    /// case; "Tank{part}A{part}B" gives the name "Tank" and two slots.
    /// </summary>
    public virtual void ImportUnitData(string str)
    {
        isValid = false;
        if (string.IsNullOrEmpty(str))
            return;
        string[] pieces = null;
        pieces = Regex.Split(str, "{part}", RegexOptions.IgnoreCase);
        // With no "{part}" separator there is no part text, so the unit stays invalid.
        if (pieces.Length < 2)
            return;
        myName = pieces[0];
        int index = default(int);
        EquipInstance part = null;
        try
        {
            index = 1;
            while (index < pieces.Length)
            {
                part = (EquipInstance)ScriptableObject.CreateInstance(typeof(EquipInstance));
                part.IntiDataFromString(pieces[index]);
                if (part.isValid)
                {
                    part.SetUnit(this);
                    myParts.Add(part);
                }
                else
                    myParts.Add(null);
                ++index;
            }
        }
        catch (Exception)
        {
            // Any exception while parsing leaves isValid false, and parts added before the failure
            // stay in the list.
            return;
        }
        // At least two slots are required, so "Name{part}X" stays invalid and its stats are never
        // computed.
        if (myParts.Count < 2)
            return;
        ReCountUnitRawData();
        isValid = true;
    }
    /// <summary>
    /// Replaces every slot with the one part and marks the unit valid, without binding the part or
    /// recounting stats.
    /// </summary>
    public virtual void ImportUnitData(EquipInstance equip)
    {
        myParts.Clear();
        myParts.Add(equip);
        isValid = true;
    }
    public virtual void ImportUnitData(Hashtable hash, List<EquipInstance> partList)
    {
        isValid = false;
        if (hash == null)
            return;
        myParts.Clear();
        // Seven null slots are created up front so indexes 0 to 6 exist; only 0 ("c") and 1 to 5
        // are filled, leaving slot 6 null.
        int nullSlot = 0;
        while (nullSlot < 7)
        {
            myParts.Add(null);
            ++nullSlot;
        }
        if (partList != null)
        {
            // With a part list, each value is a webId and the matching part is taken out of the
            // list, so one instance cannot fill two slots.
            if (hash.Contains("c"))
                myParts[0] = ExtractAPartFromPartList(hash["c"] as string, partList);
            int slot = 1;
            while (slot < 6)
            {
                // Slot keys are the strings "1" to "5", built by joining the number onto an empty
                // string.
                if (hash.Contains(string.Empty + slot))
                    myParts[slot] = ExtractAPartFromPartList(hash[string.Empty + slot] as string, partList);
                ++slot;
            }
        }
        else
        {
            EquipInstance part = null;
            if (hash.Contains("c"))
            {
                part = (EquipInstance)ScriptableObject.CreateInstance(typeof(EquipInstance));
                // Without a part list, a value is either a nested Hashtable of part data or a
                // string key into RandomEquipManager's equipLibrary.
                if (hash["c"].GetType() == typeof(Hashtable))
                    part.IntiDataFromWeb(null, hash["c"] as Hashtable);
                else
                    part.IntiDataFromWeb(null, RandomEquipManager.singleTon.equipLibrary[hash["c"] as string] as Hashtable, true);
                myParts[0] = part;
            }
            int slot = 1;
            while (slot < 6)
            {
                if (hash.Contains(string.Empty + slot))
                {
                    part = (EquipInstance)ScriptableObject.CreateInstance(typeof(EquipInstance));
                    if (hash[string.Empty + slot].GetType() == typeof(Hashtable))
                        part.IntiDataFromWeb(null, hash[string.Empty + slot] as Hashtable);
                    else
                        part.IntiDataFromWeb(null, RandomEquipManager.singleTon.equipLibrary[hash[string.Empty + slot] as string] as Hashtable, true);
                    myParts[slot] = part;
                }
                ++slot;
            }
        }
        // Set even when no key matched or an id was not found; such slots simply stay null.
        isValid = true;
        int partIndex = 0;
        while (partIndex < myParts.Count)
        {
            // The Unity object truth test skips null slots.
            if (myParts[partIndex])
                myParts[partIndex].SetUnit(this);
            ++partIndex;
        }
    }
    /// <summary>
    /// Linear search that removes and returns the first part whose webId matches, or returns null;
    /// partList must not be null.
    /// </summary>
    public virtual EquipInstance ExtractAPartFromPartList(string partID, List<EquipInstance> partList)
    {
        int index = 0;
        while (index < partList.Count)
        {
            if (partList[index].webId == partID)
            {
                EquipInstance part = partList[index];
                partList.RemoveAt(index);
                return part;
            }
            ++index;
        }
        return null;
    }
    public virtual void ReCountUnitRawData()
    {
        int buffIndex = default(int);
        rawHP = 0;
        rawDPS = 0;
        myAddProp.Clear();
        // Without a main part only the zeroed stats and cleared modifiers remain, and myType keeps
        // its old value.
        if (myParts.Count > 0 && myParts[0])
        {
            myType = myParts[0].GetPropStr("VehicleType");
            List<EvolutionBuff> ebuffs = myParts[0].GetEBuff();
            if (ebuffs != null)
            {
                buffIndex = 0;
                while (buffIndex < ebuffs.Count)
                {
                    EvolutionBuff evolutionBuff = ebuffs[buffIndex];
                    if (evolutionBuff.key.Contains("DmgUp"))
                        myAddProp.Push("damage1_add", evolutionBuff.amount);
                    else if (evolutionBuff.key.Contains("HpUp"))
                        myAddProp.Push("HP_add", evolutionBuff.amount);
                    else if (evolutionBuff.key.Contains("PrcUp"))
                        myAddProp.Push("prc1_add", evolutionBuff.amount);
                    else if (evolutionBuff.key.Contains("AmrUp"))
                        myAddProp.Push("Armor_add", evolutionBuff.amount);
                    else if (evolutionBuff.key.Contains("DmgAdd"))
                        myAddProp.Push("damage1_mul", evolutionBuff.amount);
                    else if (evolutionBuff.key.Contains("HpAdd"))
                        myAddProp.Push("HP_mul", evolutionBuff.amount);
                    else if (evolutionBuff.key.Contains("AmrAdd"))
                        myAddProp.Push("Armor_mul", evolutionBuff.amount);
                    else if (evolutionBuff.key.Contains("PrcAdd"))
                        myAddProp.Push("prc1_mul", evolutionBuff.amount);
                    else if (evolutionBuff.key.Contains("SpdxUp"))
                        myAddProp.Push("firerate1_mul", -evolutionBuff.amount);
                    else if (evolutionBuff.key.Contains("RgUp"))
                        myAddProp.Push("range1_mul", evolutionBuff.amount);
                    else if (evolutionBuff.key.Contains("Klr"))
                        myAddProp.Push(evolutionBuff.key.Substring(evolutionBuff.key.Length - 1), evolutionBuff.amount);
                    else if (evolutionBuff.key.Contains("Wkn"))
                        myAddProp.Push(evolutionBuff.key.Substring(evolutionBuff.key.Length - 1), evolutionBuff.amount);
                    else if (evolutionBuff.key.Contains("Ftwod"))
                        myAddProp.Push("LowHpArmorAdd", evolutionBuff.amount);
                    else if (evolutionBuff.key.Contains("Blood"))
                        myAddProp.Push("LowHpDamageAdd", evolutionBuff.amount);
                    else if (evolutionBuff.key.Contains("Press"))
                        myAddProp.Push("VsLowHpDamageAdd", evolutionBuff.amount);
                    else if (evolutionBuff.key.Contains("Resist"))
                        myAddProp.Push("VsHighHpDamageAdd", evolutionBuff.amount);
                    else if (evolutionBuff.key.Contains("SupAmr"))
                        myAddProp.Push("FinalDamageRes", evolutionBuff.amount);
                    ++buffIndex;
                }
            }
            // Secondary slots push every entry of their propDic into the same modifier set.
            int slot = 1;
            while (slot < myParts.Count)
            {
                if (myParts[slot])
                {
                    KeyValuePair<string, string> prop = default(KeyValuePair<string, string>);
                    IEnumerator propEnumerator = UnityRuntimeServices.GetEnumerator(myParts[slot].propDic);
                    while (propEnumerator.MoveNext())
                    {
                        prop = ((KeyValuePair<string, string>)propEnumerator.Current);
                        myAddProp.Push(prop.Key, prop.Value);
                    }
                }
                ++slot;
            }
            // The unit type is stored on the modifier set before HP and Dps are read from the main
            // part with all modifiers applied.
            myAddProp.prop = myType;
            rawHP = myParts[0].GetProp("HP", myAddProp);
            rawDPS = myParts[0].GetProp("Dps", myAddProp);
        }
    }
    /// <summary>
    /// Writes "{part}" for every slot and leaves the text empty for a null slot, so name "A" with
    /// slots [X, null] becomes "A{part}" plus X's text plus "{part}", and slot positions survive a
    /// reload.
    /// </summary>
    public virtual string ExportUnitData()
    {
        string str = myName;
        int index = 0;
        while (index < myParts.Count)
        {
            str = str + "{part}";
            if (myParts[index])
                str = str + myParts[index].OutPutDataToString();
            ++index;
        }
        return str;
    }
    public virtual string ExportPartIndexList()
    {
        // Gives the main part's webId, or an empty string when there is no valid main part.
        return myParts.Count > 0 && myParts[0] && myParts[0].isValid ? myParts[0].webId : string.Empty;
    }
    /// <summary>
    /// Returns the parts taken out, each unbound from this unit with SetUnit(null), and does not
    /// recount stats.
    /// </summary>
    public virtual List<EquipInstance> ChangePart(int partIndex, EquipInstance part)
    {
        int removedIndex = default(int);
        System.Collections.Generic.List<EquipInstance> removedParts = new System.Collections.Generic.List<EquipInstance>();
        // Clearing slot 0 dismantles the whole unit and returns every slot, including nulls.
        if (partIndex == 0 && !part)
        {
            isValid = false;
            removedParts.AddRange(myParts);
            myParts.Clear();
            removedIndex = 0;
            while (removedIndex < removedParts.Count)
            {
                if (removedParts[removedIndex])
                    removedParts[removedIndex].SetUnit(null);
                ++removedIndex;
            }
        }
        else
        {
            // Grows the list with nulls up to the target slot, so partIndex 3 on a one-slot list
            // adds three nulls.
            while (myParts.Count < partIndex + 1)
                myParts.Add(null);
            // The previous occupant, which may be null, is what the caller gets back.
            removedParts.Add(myParts[partIndex]);
            if (part)
                part.SetUnit(this);
            myParts[partIndex] = part;
            removedIndex = 0;
            while (removedIndex < removedParts.Count)
            {
                if (removedParts[removedIndex])
                    removedParts[removedIndex].SetUnit(null);
                ++removedIndex;
            }
        }
        return removedParts;
    }
    public virtual bool CheckValidForUse()
    {
        int usable = default(int);
        isValid = false;
        // A unit is usable exactly when a main part is present.
        usable = myParts.Count == 0 || !myParts[0] ? 0 : 1;
        isValid = usable > 0;
        return usable != 0;
    }
    /// <summary>
    /// Totals use each part's own values without myAddProp: HP only from "Chassic" parts, DPS only
    /// from "Turret" parts with positive Dps, and cost from all parts.
    /// </summary>
    public virtual string CalPropLite()
    {
        int totalHP = 0;
        int totalDps = 0;
        int totalCost = 0;
        float totalTime = 0;
        int battleRank = 0;
        int index = default(int);
        string str = null;
        index = 0;
        while (index < myParts.Count)
        {
            if (myParts.Count > index && myParts[index])
            {
                if (myParts[index].myBaseType.key == "Chassic")
                    totalHP = (int)(totalHP + myParts[index].GetProp("HP"));
                else if (myParts[index].myBaseType.key == "Turret" && !(myParts[index].GetProp("Dps") <= 0))
                    totalDps = (int)(totalDps + myParts[index].GetProp("Dps"));
                totalCost = (int)(totalCost + myParts[index].GetProp("BuildCost"));
                totalTime += myParts[index].GetProp("BuildTime");
            }
            ++index;
        }
        // Uses the forced rank, which rebinds parts and recounts stats whatever isValid says.
        battleRank = ForceCalBattleRank();
        // Builds four localized "label, newline, value" entries joined by "{para}".
        str = LocLang.GetLocString("Unit_Hp") + "\n" + totalHP + "{para}";
        str = str + (LocLang.GetLocString("Unit_Dps") + "\n" + totalDps + "{para}");
        str = str + (LocLang.GetLocString("Unit_BattlePower") + "\n" + battleRank + "{para}");
        str = str + (LocLang.GetLocString("Unit_Ip") + "\n" + totalCost);
        return str;
    }
    public virtual string GetAPorpStrForPopupDisplay(string key)
    {
        return !(myParts.Count > 0 && myParts[0]) ? string.Empty : myParts[0].GetAPorpStrForPopupDisplay(key, myAddProp);
    }
    public virtual List<string> GetEBuffForDisplay(bool needDisc)
    {
        return !(myParts.Count > 0 && myParts[0]) ? null : myParts[0].GetEBuffDisc(needDisc);
    }
    public virtual int CalCost()
    {
        int index = default(int);
        int cost = default(int);
        index = 0;
        while (index < myParts.Count)
        {
            if (myParts.Count > index && myParts[index])
                cost = (int)(cost + myParts[index].GetProp("BuildCost"));
            ++index;
        }
        return cost;
    }
    /// <summary>
    /// Returns 0 for an invalid unit; otherwise computes the same value as ForceCalBattleRank.
    /// </summary>
    public virtual int CalBattleRank()
    {
        int index = 0;
        int rank;
        if (!isValid)
        {
            rank = 0;
        }
        else
        {
            index = 0;
            while (index < myParts.Count)
            {
                if (myParts[index])
                    myParts[index].SetUnit(this);
                ++index;
            }
            ReCountUnitRawData();
            float dpsPower = 1 + SupportManager.singleTon.GetPower(5);
            float hpPower = 1 + SupportManager.singleTon.GetPower(6);
            // Support powers at indexes 5 and 6 scale the DPS and HP terms; rawHP 1000 and rawDPS
            // 100 with zero power give 1000 × 0.5 + 100 × 2.5 = 750.
            index = (int)(rawHP * UnitData.bpValueHP * hpPower + rawDPS * UnitData.bpValueDPS * dpsPower);
            rank = index;
        }
        return rank;
    }
    /// <summary>
    /// Ignores isValid; with no main part ReCountUnitRawData leaves both stats at zero, so the rank
    /// is 0.
    /// </summary>
    public virtual int ForceCalBattleRank()
    {
        int index = 0;
        index = 0;
        while (index < myParts.Count)
        {
            if (myParts[index])
                myParts[index].SetUnit(this);
            ++index;
        }
        ReCountUnitRawData();
        float dpsPower = 1 + SupportManager.singleTon.GetPower(5);
        float hpPower = 1 + SupportManager.singleTon.GetPower(6);
        index = (int)(rawHP * UnitData.bpValueHP * hpPower + rawDPS * UnitData.bpValueDPS * dpsPower);
        return index;
    }
    public virtual int GetRarity()
    {
        // Rarity comes from a valid main part on a valid unit; otherwise it is 0.
        return !isValid || myParts.Count == 0 || !myParts[0] || !myParts[0].isValid ? 0 : myParts[0].myRarity;
    }
    public virtual List<Texture2D> GetTagTextures()
    {
        // Returns null when there is no main part or it has no advance type.
        return myParts.Count > 0 && myParts[0] && myParts[0].myAdvanceType != null ? myParts[0].myAdvanceType.GetTagTextures() : null;
    }
    /// <summary>
    /// Sets the first slot holding the part to null, keeping slot positions, without unbinding the
    /// part or recounting stats.
    /// </summary>
    public virtual void RemoveAPart(EquipInstance part)
    {
        int index = myParts.IndexOf(part);
        if (index < 0)
            return;
        myParts[index] = null;
    }
}
