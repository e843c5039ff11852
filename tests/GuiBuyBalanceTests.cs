using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The buy-coins window (1000) and the cash-out (1007).</summary>
public class GuiBuyBalanceTests
{
    // Without the gold for a pack, the 300 and 500 buttons are greyed and shut, and choosing
    // the 100 pack shows the lack-of-gold prompt with its price (100 × cell score + 2 %) instead of
    // a request; its recharge button opens the shop and closes it. With gold again, the next show
    // opens the buttons.
    [Fact]
    public void LackOfGoldPromptsInsteadOfBuying()
    {
        Isolated.Run(() =>
        {
            Lobby lobby = TestScene.Play(table => table.localUser.gold = 10000);
            GameObject window = open();
            Assert.False(collider(window, "btnBuy300"));
            Assert.False(collider(window, "btnBuy500"));
            UICamera.Click(window.transform.Find("btnBuy100").gameObject);
            Assert.Equal("10200金币", window.transform.Find("NEbuyPanel/minGoldCoin").GetComponent<UILabel>().text);
            UICamera.Click(window.transform.Find("NEbuyPanel/NERecharge").gameObject);
            Assert.Equal("http://www.shop.example/account/balance/VoucherIndex.aspx", Engine.LastOpenedUrl);
            Engine.Step(10);
            Assert.Null(window.transform.Find("NEbuyPanel"));
            Assert.False(lobby.HasReceived(100, 1000));

            lobby.localUser.gold = 1000000;
            lobby.SendUserScore(lobby.localUser);
            TestScene.StepUntil(() => GameStatics.instance.getLocalPlayer().userData.lGoldCoin == 1000000);
            UICamera.Click(window.transform.Find("btnClose").gameObject);
            Engine.Step(20);
            open();
            Assert.True(collider(window, "btnBuy500"));
        }, Isolated.LobbyArgs());
    }

    // The trial room (cell score 10): the server's limit message sets the day's allowance,
    // which the window tells; a pack within it is bought and counted. A pack beyond what is left of
    // it shows the daily-limit prompt, one that would hold more coins than the limit the holding
    // prompt, whose cash-out button asks the server for the balance; neither sends a purchase.
    [Fact]
    public void NoviceRoomLimitsPurchases()
    {
        Isolated.Run(() =>
        {
            Lobby lobby = TestScene.Play(table => table.cellScore = 10);
            TestScene.StepUntil(() => GameStatics.instance.NotiveBulletMax == lobby.server.noviceMax);
            PlayerInfo local = GameStatics.instance.getLocalPlayer();
            GameObject window = open();
            Assert.StartsWith("当前可购买代币数量为3000枚", info(window));
            UICamera.Click(window.transform.Find("btnBuy500").gameObject);
            TestScene.StepUntil(() => local.bulletLeft == 1000);
            Assert.Equal(500, GameStatics.instance.CurNotiveBullet);

            lobby.SendSocket(100, 1212, payload(3000, 2950));
            TestScene.StepUntil(() => GameStatics.instance.CurNotiveBullet == 2950);
            open();
            Assert.StartsWith("当前可购买代币数量为50枚", info(window));
            Assert.False(collider(window, "btnBuy300"));
            UICamera.Click(window.transform.Find("btnBuy100").gameObject);
            Assert.Contains("3000", window.transform.Find("notiveBulletLimit/bulletLimit").GetComponent<UILabel>().text);

            lobby.SendSocket(100, 1212, payload(1050, 0));
            TestScene.StepUntil(() => GameStatics.instance.NotiveBulletMax == 1050);
            UICamera.Click(window.transform.Find("btnBuy100").gameObject);
            Assert.Contains("1050", window.transform.Find("tooMuchBulletLimit/bulletLimit").GetComponent<UILabel>().text);
            UICamera.Click(window.transform.Find("tooMuchBulletLimit/balanceBtn").gameObject);
            TestScene.StepUntil(() => lobby.HasReceived(100, 1067));
            Assert.Equal(1, lobby.GetReceived().FindAll(p => p.Key == 100 && p.Value == 1000).Count);
            Engine.Step(20);
            Assert.False(window.activeSelf);
        }, Isolated.LobbyArgs());
    }

    // The balance button sends 1067 once and freezes the table (coins kinematic, the pusher
    // stopped) while the request is out; the reply opens the window, which cannot be closed while
    // the coins turn into gold (the HUD's gold follows); then the table runs again and the button
    // closes the window. During a special attack (a super cannon) the balance is refused.
    [Fact]
    public void BalanceFreezesTableUntilCoinsAreGold()
    {
        Isolated.Run(() =>
        {
            Lobby lobby = TestScene.Play();
            TestScene.StepUntil(() => GameStatics.instance.CannonEnergyFactor > 0);
            Rigidbody coin = BulletManager.instance.getBullet(1).GetComponent<Rigidbody>();
            GameObject button = GameObject.Find("Image Button (balance)");
            UICamera.Click(button);
            UICamera.Click(button);
            Assert.True(coin.isKinematic && !coin.useGravity && Com.PAUSE_STRIKE);
            TestScene.StepUntil(() => BalanceWindowBehaviour_mono.BalanceState == Balance_E.BalReply);
            Engine.Step(20);
            GameObject window = GameObject.Find("BalanceWindow");
            UICamera.Click(window.transform.Find("btnClose").gameObject);
            Engine.Step(20);
            Assert.True(window.activeSelf);
            TestScene.StepUntil(() => BalanceWindowBehaviour_mono.BalanceState == Balance_E.BalFinished, 400);
            Assert.False(coin.isKinematic || Com.PAUSE_STRIKE);
            Assert.Equal("1050000", GameObject.Find("goldCoinTotal").GetComponent<UILabel>().text);
            UICamera.Click(button);
            Engine.Step(20);
            Assert.False(window.activeSelf);
            Assert.Equal(Balance_E.BalNone, BalanceWindowBehaviour_mono.BalanceState);

            lobby.SendSocket(100, 1050, new byte[0]);
            TestScene.StepUntil(() => SpecialEnergyManager.instance.GetCurState() != 0);
            UICamera.Click(button);
            Assert.NotNull(GameObject.Find("bottomPanel/finishSpeAttack"));
            Engine.Step(10);
            Assert.Equal(Balance_E.BalNone, BalanceWindowBehaviour_mono.BalanceState);
            Assert.Equal(1, lobby.GetReceived().FindAll(p => p.Key == 100 && p.Value == 1067).Count);
        }, Isolated.LobbyArgs());
    }

    // Clicks the buy-coins button and runs until the window is built and shown.
    static GameObject open()
    {
        UICamera.Click(GameObject.Find("Image Button (buy coin)"));
        TestScene.StepUntil(() => GameObject.Find("BuyBulletWindow/btnBuy100") != null, 100);
        Engine.Step(20);
        return GameObject.Find("BuyBulletWindow");
    }

    static bool collider(GameObject window, string button)
    {
        return window.transform.Find(button).GetComponent<BoxCollider>().enabled;
    }

    static string info(GameObject window)
    {
        return window.transform.Find("IntroLab").GetComponent<UILabel>().text;
    }

    // The novice limit message: [i32 max coins][i32 bought today].
    static byte[] payload(int max, int bought)
    {
        MemoryStream stream = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(stream);
        writer.Write(max);
        writer.Write(bought);
        return stream.ToArray();
    }
}
