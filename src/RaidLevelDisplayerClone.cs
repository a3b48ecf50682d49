/*
 * Has the same fields as RaidLevelDisplayer, but Inti and OnClick have empty bodies, so it fills
 * no labels and ignores clicks.
 */
using UnityEngine;
using System;

[Serializable]
public class RaidLevelDisplayerClone : MonoBehaviour
{
	public Transform myTF;
	
	private RaidLevelData myRaidLevel;
	
	public UILabel nameLabel;
	public UILabel leftLabel;
	public UILabel costLabel;
	public UILabel diffLabel;
	
	[NonSerialized]
	public static float foo = default(System.Single);
	
	public virtual void  Inti ( RaidLevelData level  ){}
	public virtual void  OnClick ()
	{
	}
	public virtual void  Main (){}
}
