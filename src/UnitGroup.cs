/*
 * Spawns one master unit at the group's transform and one slave unit at each slave position. The
 * slaves are linked to the master, and every unit is parented under the group.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnitGroup : MonoBehaviour
{
    public bool playerSide;
    public UnitLogic[] masterUnitPrefab;
    public UnitLogic[] slaveUnitPrefab;
    public List<Transform> slavePoses = new List<Transform>();

    void Start()
    {
        UnitLogic master = MainGameManager.singleTon.CreatRandomUnit(masterUnitPrefab, transform, playerSide);
        master.GroupPosTF = transform;
        master.transform.parent = transform;

        foreach (Transform slavePosTF in slavePoses)
        {
            UnitLogic slave = MainGameManager.singleTon.CreatRandomUnit(slaveUnitPrefab, slavePosTF, playerSide);
            // Slaves must be marked before anything reads isSlave, for example the 2D life bar's
            // setup.
            slave.isSlave = true;
            
            master.slaves.Add(slave);
            slave.master = master;

            slave.GroupPosTF = slavePosTF;
            slave.transform.parent = transform;
            // Slaves copy the master's speed so the group moves together.
            slave.moveSpeed = master.moveSpeed;
        }
    }

	void Update ()
	{
	    
	}
}
