/*
 * Shows the build state of one unit slot of a player, chosen by myIndex. Start sets the price
 * label once. Each frame, Update colours the price by affordability, shows the queue count and
 * fills a mask for build progress. A click asks the player to build that unit.
 */
using System;
using System.Runtime.CompilerServices;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Object = UnityEngine.Object;

[Serializable]
public class BuildUnitIcon : MonoBehaviour
{
	public Player player;

	public int myIndex;

	public UITexture myIcon;

	public UISprite myMask;

	public UILabel myPriceLabel;

	public UILabel myQueueLabel;

	public virtual void Start()
	{
		myPriceLabel.text = RuntimeServices.op_Addition(string.Empty, player.myUnitBuildCost[myIndex]);
	}

	public virtual void Update()
	{
		if (!(player.GetResource() < player.myUnitBuildCost[myIndex]))
		{
			myPriceLabel.color = Color.yellow;
		}
		else
		{
			myPriceLabel.color = Color.red;
		}
		if (player.myUnitBuildQueue[myIndex] > 0)
		{
			// Shows the queued value plus one, so a queue value of 2 displays "3"; at 0 the label
			// is blank.
			myQueueLabel.text = RuntimeServices.op_Addition(string.Empty, player.myUnitBuildQueue[myIndex] + 1);
		}
		else
		{
			myQueueLabel.text = string.Empty;
		}
		// The fill is progress divided by build time, so 1.5 of 3 gives 0.5.
		myMask.fillAmount = player.myUnitBuildProgress[myIndex] / player.myUnitBuildTime[myIndex];
	}

	public virtual void OnClick()
	{
		player.BuildUnit(myIndex);
	}

	public virtual void Main()
	{
	}
}
