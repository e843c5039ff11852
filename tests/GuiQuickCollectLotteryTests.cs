using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The gem mixer and the scratch card.</summary>
public class GuiQuickCollectLotteryTests
{
    // The gem counts of 1071 fill the labels and the bar and turn the mix buttons a set can pay
    // for into buttons; a mix sends 1072 with its set and locks the mixer until the bonus of 1073
    // has shown, which ends on the jackpot highlight.
    [Fact]
    public void GemMixerCountsMixesAndShowsTheBonus()
    {
        Isolated.Run(() =>
        {
            Lobby lobby = play(null);
            Transform mixer = GameObject.Find("quickColPanel/quickColBgPanel").transform;
            send(lobby, 1071, 3, 4, 5);
            TestScene.StepUntil(() => mixer.Find("btn3Panel/btn3") != null);
            Assert.Equal("3/9 4/9 5/9", label(mixer, "redDidLab") + " " + label(mixer, "greenDidLab") + " " + label(mixer, "blueDidLab"));
            Assert.Equal(12f / 54f, mixer.Find("progessBar").GetComponent<UISlider>().sliderValue, 4);
            Assert.Null(mixer.Find("btn9Panel"));

            UICamera.Click(mixer.Find("btn3Panel/btn3").gameObject);
            // the server has no gems: it answers with its counts only
            TestScene.StepUntil(() => mixes(lobby) == 1 && label(mixer, "redDidLab") == "0/3");
            Assert.Null(mixer.Find("btn3Panel"));
            send(lobby, 1071, 3, 3, 3);
            TestScene.StepUntil(() => mixer.Find("btn3Panel/btn3") != null);
            UICamera.Click(mixer.Find("btn3Panel/btn3").gameObject);
            Engine.Step(10);
            Assert.Equal(1, mixes(lobby));

            send(lobby, 1073, 300);
            TestScene.StepUntil(() => GameObject.Find("showBonus/scaleTextPanel/num2") != null);
            Transform digits = GameObject.Find("showBonus/scaleTextPanel").transform;
            Assert.Equal("300", sprite(digits, "num2") + sprite(digits, "num1") + sprite(digits, "num0"));
            TestScene.StepUntil(() => GameObject.Find("showBonus") == null);
            Assert.NotNull(GameObject.Find("bottomPanel/jackpotHighLight"));
            UICamera.Click(mixer.Find("btn3Panel/btn3").gameObject);
            TestScene.StepUntil(() => mixes(lobby) == 2);
        }, Isolated.LobbyArgs());
    }

    // The config (1200) lists the grades' bonuses and the factors in the panel that slides up;
    // with the card on sale (1201), a drag in the scratch area buys a ticket (1074), the result
    // (1075) draws its animals under the cover, scratching clears the cover's pixels in the atlas
    // texture until the card counts as scraped (1076) and its win is paid; switched off (1201, 0)
    // the card warns, slides away and answers with the maintenance tip.
    [Fact]
    public void ScratchCardConfigManualScratchAndMaintenance()
    {
        Isolated.Run(() =>
        {
            Lobby lobby = play(table => table.localUser.gameExp = 700);
            PlayerInfo local = GameStatics.instance.getLocalPlayer();
            Transform card = LotteryTicketBehaviour_mono.instance.transform.Find("LotteryTicket(panel)/LotteryNextTop(panel)");
            Transform main = card.Find("LotteryMainPlane(plane)");
            UICamera.Click(main.Find("LotterConfig(panel)/btnConfigUP(btn)").gameObject);
            Engine.Step(30);
            Assert.True(config().gameObject.activeInHierarchy);
            Assert.Equal("500 2000 4500 8000 12500 18000 1 1.5 2", string.Join(" ", Array.ConvertAll(config().GetComponentsInChildren<UILabel>(), l => l.text)));

            GameObject area = main.Find("oneControl(Control)").gameObject;
            Texture2D cover = (Texture2D)area.GetComponent<UISprite>().material.mainTexture;
            // dragged until the card is on sale
            TestScene.StepUntil(() =>
            {
                UICamera.Drag(area, Vector2.one);
                return lobby.HasReceived(100, 1074);
            });
            TestScene.StepUntil(() => main.Find("lotteryTicketScrapeArea(panel)") != null);
            // the brush clears 18x18 texels under the mouse in the card's screen rect (840,70)
            UICamera.Drag(area, Vector2.one);
            for (int i = 0; i < 10; i++)
            {
                Engine.MousePosition = new Vector3(840 + 18 * i, 70, 0);
                Engine.Step();
            }
            Assert.Equal(0f, cover.GetPixel(100, 10).a);
            Assert.Equal(1f, cover.GetPixel(100, 30).a);
            Assert.False(lobby.HasReceived(100, 1076));
            for (int i = 10; i < 30 && !lobby.HasReceived(100, 1076); i++)
            {
                Engine.MousePosition = new Vector3(840 + 18 * (i % 10), 70 + 18 * (i / 10), 0);
                Engine.Step();
            }
            TestScene.StepUntil(() => lobby.HasReceived(100, 1076) && local.userData.lGoldCoin == lobby.localUser.gold);
            // the ticket put away, the next one has its whole cover
            TestScene.StepUntil(() => cover.GetPixel(100, 10).a == 1f && main.Find("lotteryTicketScrapeArea(panel)") == null);

            GameObject side = card.Find("ibtnRightSide(ibtn)").gameObject;
            send(lobby, 1201, 0);
            TestScene.StepUntil(() => card.Find("m_tipPlane(plane)/tipsPlane(willColse)") != null);
            TestScene.StepUntil(() => !main.gameObject.activeSelf, 300);
            Assert.Equal(607f, card.localPosition.x);
            UICamera.Click(side);
            Engine.Step();
            Assert.NotNull(card.Find("m_tipPlane(plane)/tipsPlane(maintain)"));
            send(lobby, 1201, 1);
            TestScene.StepUntil(() => card.Find("m_tipPlane(plane)/tipsPlane(maintain)") == null, 200);
            UICamera.Click(side);
            Engine.Step(30);
            Assert.True(main.gameObject.activeSelf);
            Assert.Equal(415f, card.localPosition.x);
        }, Isolated.LobbyArgs());
    }

    // Plays until the server's start state has come in: its last messages are the scratch card's
    // config (1200, which lists the grades' bonuses) and switch (1201).
    internal static Lobby play(Action<Lobby> table)
    {
        Lobby lobby = TestScene.Play(table);
        TestScene.StepUntil(() => config().Find("Label500") != null);
        return lobby;
    }

    static Transform config()
    {
        return LotteryTicketBehaviour_mono.instance.transform.Find("LotteryTicket(panel)/LotteryNextTop(panel)/LotteryMainPlane(plane)/LotterConfig(panel)/vScrollMainPlane(panel)/vScrollPlane(panel)");
    }

    static int mixes(Lobby lobby)
    {
        return lobby.GetReceived().FindAll(p => p.Key == 100 && p.Value == 1072).Count;
    }

    static string label(Transform parent, string path)
    {
        return parent.Find(path).GetComponent<UILabel>().text;
    }

    static string sprite(Transform parent, string path)
    {
        return parent.Find(path).GetComponent<UISprite>().spriteName;
    }

    // A game server message with its payload of 32-bit integers, as the lobby relays it.
    static void send(Lobby lobby, ushort sub, params int[] values)
    {
        MemoryStream payload = new MemoryStream();
        BinaryWriter w = new BinaryWriter(payload);
        foreach (int value in values)
        {
            w.Write(value);
        }
        lobby.SendSocket(100, sub, payload.ToArray());
    }
}
