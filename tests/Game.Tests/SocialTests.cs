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

	// The chat window as the lobby scene holds it, hidden until opened.
	static ChatManager BuildChat()
	{
		return Scenes.Build<ChatManager>("ChatManager", c => {
			c.myRoot = Scenes.Make("ChatRoot");
			c.myCamera = Scenes.Make<Camera>("ChatCamera", c.myRoot.transform);
			c.myLabelPanel = Scenes.Make<UIPanel>("ChatPanel", c.myRoot.transform);
			c.myLabel = Scenes.Make<UILabel>("ChatLabel", c.myLabelPanel.transform);
			c.myInput = Scenes.Make<UIInput>("ChatInput", c.myRoot.transform);
			c.nickNameObj = Scenes.Make("NickName", c.myRoot.transform);
			c.nickNameInput = Scenes.Make<UIInput>("NickNameInput", c.nickNameObj.transform);
			c.dirtyWordTextAsset = new TextAsset("badword,worse");
		});
	}

	[Fact]
	public void ChatLobbyPublicAndPrivateMessagesReachTheirAddressees()
	{
		LoginToMenu("ChatA");
		ChatManager chat = BuildChat();
		Assert.True(RunUntil(() => SFSLobbyBinding.IsJoinedRoom("TheLobby")), "game client did not join the lobby room");

		RawChatUser bob = new RawChatUser(server.ChatPort, "ChatB");
		RawChatUser eve = new RawChatUser(server.ChatPort, "ChatE");
		Assert.True(RunUntil(() => bob.Pump(() => bob.joined) && eve.Pump(() => eve.joined)));

		// Bob speaks in the world room; the open chat window shows it with his VIP tag.
		ChatManager.OpenChat(0);
		Room lobby = bob.sfs.JoinedRooms[0];
		bob.sfs.Send(new PublicMessageRequest("0\r\t\n{n}pubMsg{n}ChatB{n}2{n}hello pilots", null, lobby));
		Assert.True(RunUntil(() => chat.myLabel.text.Contains("hello pilots")));
		Assert.Contains("[ffff00][VIP2][-][8888ff]ChatB:[-]hello pilots", chat.myLabel.text);

		// The player speaks in the world room; both other users hear it.
		chat.myInput.text = "hi all";
		chat.gameObject.SendMessage("Send");
		Assert.Equal(string.Empty, chat.myInput.text);
		Assert.True(RunUntil(() => bob.Pump(() => bob.publicMessages.Exists(m => m.EndsWith("{n}pubMsg{n}ChatA{n}0{n}hi all")))
			&& eve.Pump(() => eve.publicMessages.Exists(m => m.Contains("hi all")))));
		Assert.True(RunUntil(() => chat.myLabel.text.Contains("ChatA:[-]hi all")));

		// A private line to Bob reaches Bob only.
		chat.SelectGroup(2);
		chat.nickNameInput.text = "ChatB";
		chat.myInput.text = "psst";
		chat.gameObject.SendMessage("Send");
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
	public void FriendsListShowsFriendsAndInvitersRemovesAFriendAndInvitesAnInviterFromItsArmy()
	{
		LoginToMenu("Amy");
		GameServer.Player amy = ServerPlayer();
		GameServer.Player bob = OtherPlayer("Bob"), cid = OtherPlayer("Cid");
		amy.Friends.Add(bob.Uid);
		bob.Friends.Add(amy.Uid);
		amy.FriendApplies.Add(cid.Uid);
		cid.Tanks["0"] = new System.Collections.Generic.Dictionary<string, string> { ["c"] = cid.AddPart("TANK-T01").Id };

		InviterDisplayer inviters = Scenes.Build<InviterDisplayer>("Inviters", d => d.myTextMesh = Scenes.Make<UILabel>("Label", d.transform));
		IdDisplayer id = Scenes.Build<IdDisplayer>("IdDisplayer", d => d.myTextMesh = Scenes.Make<UILabel>("Id", d.transform));
		FriendUIManager screen = Scenes.Build<FriendUIManager>("FriendUIManager", m => {
			m.friendRoot = Scenes.Make("FriendRoot", m.transform).transform;
			m.friendRootTable = m.friendRoot.gameObject.AddComponent<UITable>();
			FriendRemoveDisplayer row = Scenes.Make<FriendRemoveDisplayer>("FriendRow", m.transform);
			row.avatarSprite = Scenes.Make<UISprite>("Avatar", row.transform);
			row.nameLabel = Scenes.Make<UILabel>("Name", row.transform);
			row.infoLabel1 = Scenes.Make<UILabel>("Info1", row.transform);
			row.infoLabel2 = Scenes.Make<UILabel>("Info2", row.transform);
			row.infoLabel3 = Scenes.Make<UILabel>("Info3", row.transform);
			row.lastLogicLabel = Scenes.Make<UILabel>("LastLogin", row.transform);
			row.gameObject.SetActive(false);
			m.friendPrefab = row;
		});
		Assert.True(RunUntil(() => screen.friendRoot.childCount == 1));
		FriendRemoveDisplayer bobRow = screen.friendRoot.GetChild(0).GetComponent<FriendRemoveDisplayer>();
		Assert.Equal("Bob", bobRow.nameLabel.text);
		Assert.EndsWith("\n3", bobRow.infoLabel1.text);
		Engine.Step();
		Assert.StartsWith("1", inviters.myTextMesh.text);
		Assert.True(FriendManager.newFriendInvite);
		Assert.Equal(LocLang.GetLocString("FriendsManager_myID") + amy.Uid.ToUpper(), id.myTextMesh.text);

		// The row's remove button: the server drops the friendship both ways and the row goes.
		bobRow.gameObject.SendMessage("OnClickBut2");
		Assert.True(RunUntil(() => screen.friendRoot.childCount == 0));
		Assert.Equal(bob.Uid, server.LastRequest("friend/remove/").Form["fid"]);
		Assert.DoesNotContain(bob.Uid, amy.Friends);
		Assert.DoesNotContain(amy.Uid, bob.Friends);
		Assert.Empty(FriendManager.singleTon.friendList);

		// The inviter's army panel, over the lobby's static UI, offers a friend invite outside the friends
		// scene; accepting makes both friends, and its close button brings the static UI back.
		StaticUIManager ui = Scenes.Build<StaticUIManager>("StaticUIManager", s => s.staticUiGroup = Scenes.Make("StaticUi", s.transform));
		FriendUnitsDisplayer units = Scenes.Build<FriendUnitsDisplayer>("FriendUnitsDisplayer", d => {
			d.container = Scenes.Make("Container", d.transform);
			d.nameDisplayer = Scenes.Make<TextMesh>("Name", d.container.transform);
			d.actionButton = Scenes.Make("ActionButton", d.container.transform);
			d.actionButtonLabel = Scenes.Make<UILabel>("Label", d.actionButton.transform);
			d.unitPos = new Transform[0];
			d.unitPowerBar = new BattlePowerMetor[0];
			d.unitPoses = new FriendUnitPos[0];
		});
		FriendUnitsDisplayerClose close = Scenes.Make<FriendUnitsDisplayerClose>("CloseButton", units.container.transform);
		Engine.Step();
		FriendData cidData = FriendManager.singleTon.inviterList[0];
		Assert.Equal("Cid", cidData.nickName);
		units.StartCoroutine(units.SetDisplay(true, cidData));
		Assert.True(RunUntil(() => units.actionButton.activeSelf && !ui.staticUiGroup.activeSelf));
		Assert.Equal(cid.Uid, server.LastRequest("friend/equip/").Form["fid"]);
		Assert.True(cidData.bp > 0);
		Assert.EndsWith(LocLang.GetLocString("yao_zdl") + cidData.bp, units.nameDisplayer.text);
		Assert.Equal(LocLang.GetLocString("FriendUnitsDisplayer_Friends"), units.actionButtonLabel.text);
		units.StartCoroutine(units.ActionButtonClick());
		Assert.True(RunUntil(() => !units.actionButton.activeSelf));
		Assert.Equal(cid.Uid, server.LastRequest("friend/invite/").Form["fid"]);
		Assert.Contains(cid.Uid, amy.Friends);
		Assert.Contains(amy.Uid, cid.Friends);
		Tap(close.gameObject);
		Assert.True(RunUntil(() => !units.container.activeSelf && ui.staticUiGroup.activeSelf));
		Assert.True(ui.uiDisplaying);
	}

	[Fact]
	public void ChatBlocksListedWordsAndTellsWhenTheAddresseeIsNotOnline()
	{
		LoginToMenu("ChatC");
		ChatManager chat = BuildChat();
		Assert.True(RunUntil(() => SFSLobbyBinding.IsJoinedRoom("TheLobby")));
		ChatManager.OpenChat(0);

		chat.myInput.text = "you worse pilot";
		chat.gameObject.SendMessage("Send");
		Assert.Contains(LocLang.GetLocString("Chat_MessageIllegal"), Scenes.PopupText());
		Assert.Equal("you worse pilot", chat.myInput.text);
		Engine.Run(30);
		Assert.Empty(SFSLobbyBinding.GetPublicMessages("TheLobby", 50));
		TapPopupButton("OK");

		chat.SelectGroup(2);
		chat.nickNameInput.text = "Nobody";
		chat.myInput.text = "anyone?";
		chat.gameObject.SendMessage("Send");
		Assert.True(RunUntil(() => chat.myLabel.text.Contains("[888888]" + LocLang.GetLocString("Dou_Addon_Dou_NotOnLine") + "[-]")));
	}
}
