using UnityEngine;

public class ForceTarget : MonoBehaviour
{
    public Transform myTF;
    public Transform childTF;
    public Transform CameraTF;

	// Use this for initialization
	void Awake ()
	{
	
	}
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void LateUpdate ()
	{
        // The marker child is shown only while a forced-attack target exists.
        childTF.gameObject.SetActive(MainGameManager.singleTon.forceAttackEnemyUnit != null);

	    if (childTF.gameObject.activeSelf)
	    {
            myTF.position = MainGameManager.singleTon.forceAttackEnemyUnit.myTF.position;
            childTF.LookAt(CameraTF.position);
        }
        else
        {
             // Moved far away while hidden.
             myTF.position = Vector3.one*999;
        }
	}
}
