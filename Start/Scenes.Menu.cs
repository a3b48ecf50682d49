// The lobby (Menu): the player's status and the lobby's windows, each inactive until its button opens it.
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void Menu()
	{
		// The chat listener is kept across scenes once the lobby has made it.
		if (!GameObject.Find("SFSLobbyEventListener")) Make<SFSLobbyEventListener>("SFSLobbyEventListener");
		Build<PlayerNameDisplayer>("PlayerName", d => d.myLabel = Make<UILabel>("Label", d.transform));
		Build<PlayerIdDisplayer>("PlayerId", d => d.myLabel = Make<UILabel>("Label", d.transform));
		ActivityScreens();
		CampaignButtons();
		WorldButtons();
		EquipmentButtons();
		MarketButtons();
	}
}
