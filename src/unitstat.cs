using UnityEngine;

[System.Serializable]
public enum UnitStat {
moveToBattleField,  //正在向战场中心移动
attackingEnemyBase,  //正在攻击敌方基地
grounding//正在落地
,chasingEnemy,  //正在追赶已经暴露的敌人
canNotDoAnything,  //无法进行任何动作(当原地插着死亡的敌军坦克漂浮在战场中心时)
controledByPlayer,
waitForExplod	//等待爆炸
,OK,Dead
}
