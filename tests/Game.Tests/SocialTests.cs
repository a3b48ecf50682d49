using System.Collections.Generic;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using UnityEngine;
using Xunit;

public class SocialTests : GameTest
{
	public SocialTests(ServerFixture f) : base(f) { }

	// A second chat user outside the game: a raw SmartFox client in the lobby room, recording
	// what reaches it.
	sealed class RawChatUser
	{
		public readonly SmartFox sfs = new SmartFox(false);
		public readonly List<string> publicMessages = new List<string>();
		public readonly List<string> extensionMessages = new List<string>();
		public bool loggedIn, joined;

		public RawChatUser(int port, string name)
		{
			sfs.AddEventListener(SFSEvent.CONNECTION, e => sfs.Send(new LoginRequest(name, string.Empty, "BasicExamples")));
			sfs.AddEventListener(SFSEvent.LOGIN, e => { loggedIn = true; sfs.Send(new JoinRoomRequest("TheLobby", string.Empty, -1)); });
			sfs.AddEventListener(SFSEvent.ROOM_JOIN, e => joined = true);
			sfs.AddEventListener(SFSEvent.PUBLIC_MESSAGE, e => publicMessages.Add((string)e.Params["message"]));
			sfs.AddEventListener(SFSEvent.EXTENSION_RESPONSE, e => extensionMessages.Add(((SFSObject)e.Params["params"]).GetUtfString("msg")));
			sfs.Connect("127.0.0.1", port);
		}

		public bool Pump(System.Func<bool> done)
		{
			sfs.ProcessEvents();
			return done();
		}
	}

	// Opens the chat window from the lobby.
	static ChatManager OpenChat()
	{
		Tap("ChatButton");
		return ChatManager.singleTon;
	}

	static void Send(string text)
	{
		ChatManager.singleTon.myInput.text = text;
		Tap("SendButton");
	}

	[Fact]
	public void ChatLobbyPublicAndPrivateMessagesReachTheirAddressees()
	{
		LoginToMenu("ChatA");
		Assert.True(RunUntil(() => SFSLobbyBinding.IsJoinedRoom("TheLobby")), "game client did not join the lobby room");

		RawChatUser bob = new RawChatUser(server.ChatPort, "ChatB");
		RawChatUser eve = new RawChatUser(server.ChatPort, "ChatE");
		Assert.True(RunUntil(() => bob.Pump(() => bob.joined) && eve.Pump(() => eve.joined)));

		// Bob speaks in the world room; the open chat window shows it with his VIP tag.
		ChatManager chat = OpenChat();
		Room lobby = bob.sfs.JoinedRooms[0];
		// A line from a client that sends no VIP level still shows, and the chat goes on.
		eve.sfs.Send(new PublicMessageRequest("{n}pubMsg{n}ChatE{n}{n}hey", null, eve.sfs.JoinedRooms[0]));
		Assert.True(RunUntil(() => chat.myLabel.text.Contains("[8888ff]ChatE:[-]hey")));
		bob.sfs.Send(new PublicMessageRequest("0\r\t\n{n}pubMsg{n}ChatB{n}2{n}hello pilots", null, lobby));
		Assert.True(RunUntil(() => chat.myLabel.text.Contains("hello pilots")));
		Assert.Contains("[ffff00][VIP2][-][8888ff]ChatB:[-]hello pilots", chat.myLabel.text);

		// The player speaks in the world room; both other users hear it.
		Send("hi all");
		Assert.Equal(string.Empty, chat.myInput.text);
		Assert.True(RunUntil(() => bob.Pump(() => bob.publicMessages.Exists(m => m.EndsWith("{n}pubMsg{n}ChatA{n}0{n}hi all")))
			&& eve.Pump(() => eve.publicMessages.Exists(m => m.Contains("hi all")))));
		Assert.True(RunUntil(() => chat.myLabel.text.Contains("ChatA:[-]hi all")));

		// A private line to Bob reaches Bob only.
		Tap("PrivateTab");
		chat.nickNameInput.text = "ChatB";
		Send("psst");
		Assert.True(RunUntil(() => bob.Pump(() => bob.extensionMessages.Contains("{n}priMsg{n}ChatA{n}ChatB{n}psst"))));
		Engine.Run(30);
		eve.sfs.ProcessEvents();
		Assert.Empty(eve.extensionMessages);

		// Bob answers privately; the player's private tab shows it.
		SFSObject answer = new SFSObject();
		answer.PutUtfString("msg", "{n}priMsg{n}ChatB{n}ChatA{n}roger");
		answer.PutUtfString("nickname", "ChatA");
		bob.sfs.Send(new ExtensionRequest("privateMessage", answer));
		Assert.True(RunUntil(() => chat.myLabel.text.Contains("roger")));
		Assert.Equal(2, chat.curGroup);
		bob.sfs.KillConnection();
		eve.sfs.KillConnection();
	}

	[Fact]
	public void FriendsListShowsFriendsAndInvitersRemovesAFriendAndInvitesABossFinderFromItsArmy()
	{
		LoginToMenu("Amy");
		GameServer.Player amy = ServerPlayer();
		GameServer.Player bob = OtherPlayer("Bob"), cid = OtherPlayer("Cid");
		amy.Friends.Add(bob.Uid);
		bob.Friends.Add(amy.Uid);
		amy.FriendApplies.Add(cid.Uid);
		cid.Tanks["0"] = new System.Collections.Generic.Dictionary<string, string> { ["c"] = cid.AddPart("TANK-T01").Id };

		Tap("FriendsButton");
		InviterDisplayer inviters = GameObject.Find("Inviters").GetComponent<InviterDisplayer>();
		IdDisplayer id = GameObject.Find("IdDisplayer").GetComponent<IdDisplayer>();
		FriendUIManager screen = FriendUIManager.singleTon;
		Assert.True(RunUntil(() => screen.friendRoot.childCount == 1));
		FriendRemoveDisplayer bobRow = screen.friendRoot.GetChild(0).GetComponent<FriendRemoveDisplayer>();
		Assert.Equal("Bob", bobRow.nameLabel.text);
		Assert.EndsWith("\n3", bobRow.infoLabel1.text);
		Engine.Step();
		Assert.StartsWith("1", inviters.myTextMesh.text);
		Assert.True(FriendManager.newFriendInvite);
		Assert.Equal(LocLang.GetLocString("FriendsManager_myID") + amy.Uid.ToUpper(), id.myTextMesh.text);

		// The row's remove button: the server drops the friendship both ways and the row goes.
		Tap("FriendRoot/" + bobRow.name + "/RemoveButton");
		Assert.True(RunUntil(() => screen.friendRoot.childCount == 0));
		Assert.Equal(bob.Uid, server.LastRequest("friend/remove/").Form["fid"]);
		Assert.DoesNotContain(bob.Uid, amy.Friends);
		Assert.DoesNotContain(amy.Uid, bob.Friends);
		Assert.Empty(FriendManager.singleTon.friendList);

		// Cid shares his boss with Amy: the boss screen's invite window names him, and a tap opens his army
		// over the screen, whose button invites him; he had invited her, so both are friends. Its close
		// button brings the screen's static UI back; the lobby's friends screen then lists him.
		GameServer.Boss boss = new GameServer.Boss { Key = cid.Uid + "_1", Level = "boss_1", Finder = cid.Uid, Escape = System.DateTime.Now.AddHours(1) };
		boss.Shared.Add(amy.Uid);
		server.Bosses[boss.Key] = boss;
		Tap("FriendsClose");
		Tap("BossButton");
		Assert.True(RunUntil(() => Application.loadedLevelName == "PveEventLevelSelect" && GameObject.Find("Inviter0") != null));
		FriendUnitsDisplayer units = FriendUnitsDisplayer.singleTon;
		Assert.Equal("Cid", GameObject.Find("Inviter0/Name").GetComponent<UILabel>().text);
		Tap("Inviter0/ArmyButton");
		Assert.True(RunUntil(() => units.actionButton.activeSelf && !StaticUIManager.singleTon.uiDisplaying));
		Assert.Equal(cid.Uid, server.LastRequest("friend/equip/").Form["fid"]);
		Assert.True(units.curData.bp > 0);
		Assert.EndsWith(LocLang.GetLocString("yao_zdl") + units.curData.bp, units.nameDisplayer.text);
		Assert.Equal(LocLang.GetLocString("FriendUnitsDisplayer_Friends"), units.actionButtonLabel.text);
		Tap(units.actionButton);
		Assert.True(RunUntil(() => !units.actionButton.activeSelf));
		Assert.Equal(cid.Uid, server.LastRequest("friend/invite/").Form["fid"]);
		Assert.Contains(cid.Uid, amy.Friends);
		Assert.Contains(amy.Uid, cid.Friends);
		Tap("ArmyClose");
		Assert.True(RunUntil(() => !units.container.activeSelf && StaticUIManager.singleTon.uiDisplaying));
		Tap("BackButton");
		Assert.True(RunUntil(() => Application.loadedLevelName == "Menu" && !ApplicationLoader.loading));
		Tap("FriendsButton");
		screen = FriendUIManager.singleTon;
		Assert.True(RunUntil(() => screen.friendRoot.childCount == 1));
		Assert.Equal("Cid", screen.friendRoot.GetChild(0).GetComponent<FriendRemoveDisplayer>().nameLabel.text);
	}

	[Fact]
	public void ChatBlocksListedWordsAndTellsWhenTheAddresseeIsNotOnline()
	{
		LoginToMenu("ChatC");
		Assert.True(RunUntil(() => SFSLobbyBinding.IsJoinedRoom("TheLobby")));
		ChatManager chat = OpenChat();

		Send("you worse pilot");
		Assert.Contains(LocLang.GetLocString("Chat_MessageIllegal"), Scenes.PopupText());
		Assert.Equal("you worse pilot", chat.myInput.text);
		Engine.Run(30);
		Assert.Empty(SFSLobbyBinding.GetPublicMessages("TheLobby", 50));
		TapPopupButton("OK");

		Tap("PrivateTab");
		chat.nickNameInput.text = "Nobody";
		Send("anyone?");
		Assert.True(RunUntil(() => chat.myLabel.text.Contains("[888888]" + LocLang.GetLocString("Dou_Addon_Dou_NotOnLine") + "[-]")));
	}
}
