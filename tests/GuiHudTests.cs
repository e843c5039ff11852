using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The HUD and the table's side panels.</summary>
public class GuiHudTests
{
    // The lobby's user messages fill the name and the gold; the coin and jackpot digits
    // (one sprite per digit, leading zeros dimmed, all ten lit for a jackpot past int's range)
    // follow the coins and the server's jackpot, the experience bar and level its experience, the
    // energy bar its heat, and the network signal the time the server takes to answer a sync.
    [Fact]
    public void HudFollowsPlayerAndServer()
    {
        Isolated.Run(() =>
        {
            Lobby lobby = TestScene.Play();
            PlayerInfo local = GameStatics.instance.getLocalPlayer();
            Assert.Equal(lobby.localUser.nickName, label("playerName"));
            Assert.Equal("1000000", label("goldCoinTotal"));
            Assert.Equal("0000000500", digits("gameCoin"));
            Assert.Equal(new float[] { 1f, 0.1f }, new float[] { alpha("gameCoin", 2), alpha("gameCoin", 3) });

            lobby.localUser.gold = 123456;
            lobby.SendUserScore(lobby.localUser);
            TestScene.StepUntil(() => label("goldCoinTotal") == "123456");
            lobby.handsel = 1203;
            TestScene.StepUntil(() => digits("handsel") == "0000001203");
            Assert.Equal(new float[] { 1f, 0.1f }, new float[] { alpha("handsel", 3), alpha("handsel", 4) });
            lobby.handsel = 5000000001;
            TestScene.StepUntil(() => digits("handsel") == "5000000001");
            Assert.Equal(1f, alpha("handsel", 9));

            lobby.SendSocket(100, 1009, payload(w => { w.Write((ushort)lobby.localChair); w.Write(150); }));
            lobby.SendSocket(100, 1051, payload(w => w.Write(250)));
            TestScene.StepUntil(() => local.gameHeat == 250);
            Assert.Equal(0.25f, GameObject.Find("playerExp").GetComponent<UIFilledSprite>().fillAmount);
            Assert.Equal("1", label("playerLevel"));
            Assert.Equal(0.25f, GameObject.Find("FilledSprite (energy)").GetComponent<UIFilledSprite>().fillAmount);

            // No sync has gone out yet: an answer now is more than 0.8 s late, the signal lags.
            UIPanel signal = GameObject.Find("networkSignalPanel").GetComponent<UIPanel>();
            lobby.SendSocket(100, 1206, new byte[0]);
            TestScene.StepUntil(() => signal.clipRange.z == 1f);
            // A shot's sync is answered by the next read of the link (every 0.2 s): good or normal.
            TableKit.Press(KeyCode.Space);
            TestScene.StepUntil(() => signal.clipRange.z != 1f);
            Assert.InRange(signal.clipRange.z, 38f, 50f);
        }, Isolated.LobbyArgs());
    }

    // The other players fill the side panels (name; coins as "last sync/left" from the
    // server); a player's level-up marks his panel. Hovering a panel's head shows the detail tip
    // with his level and zone; the tip stays while the pointer moves onto it and its add-friend
    // button, which asks the lobby to befriend him; leaving the head elsewhere hides the tip.
    [Fact]
    public void TablePanelsAndPlayerTip()
    {
        Isolated.Run(() =>
        {
            Lobby lobby = TestScene.Play(table =>
            {
                table.GetUser(1).province = "Guangdong";
                table.GetUser(1).city = "Shenzhen";
            });
            Transform fundation = GameObject.Find("FundationUI").transform;
            Transform panel = fundation.Find("tablePlayerPanelWrapper_0/playerPanel");
            TestScene.StepUntil(() => panel.gameObject.activeInHierarchy);
            Assert.Equal("玩家1", panel.Find("lbName").GetComponent<UILabel>().text);
            Assert.Equal("玩家2", fundation.Find("tablePlayerPanelWrapper_1/playerPanel/lbName").GetComponent<UILabel>().text);
            Assert.False(fundation.Find("tablePlayerPanelWrapper_2").gameObject.activeSelf);

            lobby.SendSocket(100, 1011, payload(w => { w.Write((ushort)1); w.Write(250); w.Write(7); }));
            lobby.SendSocket(100, 1069, payload(w => { w.Write((ushort)1); w.Write(3u); w.Write(700); }));
            TestScene.StepUntil(() => panel.Find("TabelPlayerLU") != null);
            Assert.Equal("7/250", panel.Find("lbCoins").GetComponent<UILabel>().text);

            GameObject head = panel.Find("playerHeader").gameObject;
            Transform tip = fundation.Find("tablePlayerDetailTip");
            UICamera.Hover(head, true);
            Engine.Step(20);
            Assert.True(tip.gameObject.activeSelf);
            Assert.Equal("Level 3", tip.Find("lbGameLevel").GetComponent<UILabel>().text);
            Assert.Equal("Guangdong Shenzhen", tip.Find("lbZone").GetComponent<UILabel>().text);
            UICamera.Hover(tip.Find("background").gameObject, true);
            UICamera.Hover(tip.Find("btnAddFriend").gameObject, true);
            Engine.Step(20);
            Assert.True(tip.gameObject.activeSelf);
            UICamera.Click(tip.Find("btnAddFriend").gameObject);
            TestScene.StepUntil(() => lobby.GetFriendRequests().Contains(lobby.GetUser(1).userId));

            UICamera.Hover(head, true);
            UICamera.Hover(head, false);
            Engine.Step(20);
            Assert.False(tip.gameObject.activeSelf);
        }, Isolated.LobbyArgs());
    }

    static string label(string name)
    {
        return GameObject.Find(name).GetComponent<UILabel>().text;
    }

    static UISprite digit(string parent, int slot)
    {
        return GameObject.Find(parent).transform.Find(parent + " (" + slot + ")").GetComponent<UISprite>();
    }

    // The shown number, most significant slot (9) first, from the digit sprites' names ("hs(7)").
    static string digits(string parent)
    {
        string number = "";
        for (int slot = 9; slot >= 0; slot--)
        {
            string name = digit(parent, slot).spriteName;
            number += name[name.IndexOf('(') + 1];
        }
        return number;
    }

    static float alpha(string parent, int slot)
    {
        return digit(parent, slot).alpha;
    }

    static byte[] payload(Action<BinaryWriter> write)
    {
        MemoryStream stream = new MemoryStream();
        write(new BinaryWriter(stream));
        return stream.ToArray();
    }
}
