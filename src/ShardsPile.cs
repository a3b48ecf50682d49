/*
 * A serializable record of an equipment type with current and needed counts; Inti sets only the
 * type.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[System.Serializable]
public class ShardsPile
{
	public ShardsPile()
	{
	}

	public virtual void Inti(EquipInstance shade)
	{
		shadeType = shade;
	}

	
	public  EquipInstance shadeType;

	public  int curCount;

	public  int needCount;
}
