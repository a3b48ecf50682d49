/*
 * Effects a support action can trigger, such as area damage, repair, nukes, mines or sounds.
 */
using UnityEngine;
	
[System.Serializable]
public enum SupportActionType
{
	
	callAnimation,
	creatAreaDamage,
	repeatCreatAreaDamage,
	creatAreaRepair,
	dontDoAnyThing,
	creatNuke,
	shakeScreen,
	toPlayerPos,
	creatMine,
	toYZero,    //买坦克时 将坦克飞到指定位置 y坐标变为0
	playSound
}
