/*
 * Each frame, rewrites a label with a fixed prefix followed by the badge value held in the shared
 * player data.
 */
using Boo.Lang.Runtime;
using UnityEngine;

[System.Serializable]
public class BadgeDisplayer : MonoBehaviour
{
	
	public BadgeDisplayer()
	{
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
        myTextMesh.text = RuntimeServices.op_Addition("勛  ", PlayerData.singleTon.playerBadge);
	}

	public virtual void Main()
	{
	}

	
	public  UILabel myTextMesh;
}
