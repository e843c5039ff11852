using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The game server's messages through SocketGameProcessor, with the lobby and its game server
/// stand-in on the other side.
/// </summary>
public class ServerMessageTests
{
    // Hits the monster with coins until the server's death message has taken it off the roulette.
    static void kill(MonsterBaseBehaviour_mono monster)
    {
        uint id = monster.objectId;
        TestScene.StepUntil(() =>
        {
            Engine.Collide(BulletManager.instance.getBullet(9), monster.gameObject);
            return GameKernalObjects.s_zombieRoulette.GetMonsterById(id) == null;
        });
    }


    // Coins bought in the buy window: the server's result adds them and its score takes their
    // price in gold, a cell score each.
    [Fact]
    public void CoinPurchaseResult()
    {
        Isolated.Run(() =>
        {
            Lobby lobby = TestScene.Play();
            PlayerInfo local = GameStatics.instance.getLocalPlayer();
            int coins = local.bulletLeft;
            int gold = local.userData.lGoldCoin;
            UICamera.Click(GameObject.Find("Image Button (buy coin)"));
            TestScene.StepUntil(() => GameObject.Find("btnBuy100") != null);
            UICamera.Click(GameObject.Find("btnBuy100"));
            TestScene.StepUntil(() => local.bulletLeft == coins + 100);
            TestScene.StepUntil(() => local.userData.lGoldCoin == lobby.localUser.gold);
            Assert.Equal(gold - 100 * (int)lobby.cellScore, local.userData.lGoldCoin);
        }, Isolated.LobbyArgs());
    }

    // The server's monster in a slot takes the coins that hit it, dies when its hit points are
    // gone, drops its gift box (credited when it reaches the pit) and a new monster takes the slot.
    [Fact]
    public void MonsterSpawnsDiesAndDrops()
    {
        Isolated.Run(() =>
        {
            Lobby lobby = ServerTable.play();
            PlayerInfo local = GameStatics.instance.getLocalPlayer();
            ZombieRoulette roulette = GameKernalObjects.s_zombieRoulette;
            MonsterBaseBehaviour_mono monster = ServerTable.monsterInSlot(1);
            uint id = monster.objectId;
            int gold = local.userData.lGoldCoin;
            kill(monster);

            TestScene.StepUntil(() => UnityEngine.Object.FindObjectsOfType(typeof(TabledDropItemBehaviour)).Length > 0);
            TabledDropItemBehaviour box = (TabledDropItemBehaviour)UnityEngine.Object.FindObjectsOfType(typeof(TabledDropItemBehaviour))[0];
            int boxGold = (int)box.targetItem.realCount;
            Assert.Equal(monster.configItem.id * (int)lobby.cellScore, boxGold);
            Engine.Trigger(box.gameObject, TestScene.boundary(GameResourceDef.Layer_bullet_return));
            TestScene.StepUntil(() => local.userData.lGoldCoin == gold + boxGold);

            TestScene.StepUntil(() => roulette.GetMonsterBySlot(1) != null && roulette.GetMonsterBySlot(1).objectId != id, 1200);
        }, Isolated.LobbyArgs());
    }

    // A spin lands the outer layer on the server's item (slot 1: 20 coins, acting at once), the
    // game reports it shown and the server credits it; coins reaching the pit make the next spin.
    [Fact]
    public void WheelSpinsToItsItem()
    {
        Isolated.Run(() =>
        {
            Lobby lobby = TestScene.Play();
            PlayerInfo local = GameStatics.instance.getLocalPlayer();
            Pullpar wheel = GameKernalObjects.s_pullpar;
            TestScene.StepUntil(() => GameStatics.instance.CannonEnergyFactor > 0);
            int coins = local.bulletLeft;
            lobby.server.Spin(1, 1);
            TestScene.StepUntil(() => wheel.GetCurState() == PullparState.Rotating);
            TestScene.StepUntil(() => wheel.GetCurState() != PullparState.Rotating);
            Assert.Equal(330f, (wheel.transform.Find("Layer_1").localEulerAngles.z % 360f + 360f) % 360f, 1);
            TestScene.StepUntil(() => local.bulletLeft == coins + 20);
            TestScene.StepUntil(() => wheel.GetCurState() == PullparState.Idle);

            GameObject coin = BulletManager.instance.getBullet(GameServer.SPIN_COINS);
            Engine.Trigger(coin, TestScene.boundary(GameResourceDef.Layer_bullet_return));
            TestScene.StepUntil(() => wheel.GetCurState() == PullparState.Rotating);
        }, Isolated.LobbyArgs());
    }

    // Experience from a kill passes a level: the server's level-up reaches the player's level and
    // its animation, and the level's present shows and is paid.
    [Fact]
    public void LevelUp()
    {
        Isolated.Run(() =>
        {
            Lobby lobby = ServerTable.play(table => table.localUser.gameExp = 295);
            PlayerInfo local = GameStatics.instance.getLocalPlayer();
            kill(ServerTable.monsterInSlot(1));
            TestScene.StepUntil(() => local.gameLevel == 2);
            Assert.Equal(lobby.localUser.gameExp, local.gameExp);
            TestScene.StepUntil(() => GameObject.Find("LevelUpPanel") != null && GameObject.Find("LevelupPresentPanel") != null);
            TestScene.StepUntil(() => local.userData.lGoldCoin == lobby.localUser.gold);
            Assert.True(local.userData.lGoldCoin > 1000000);
        }, Isolated.LobbyArgs());
    }

    // A shot feeds the jackpot (the server's pool comes back as the handsel) and the energy, by
    // the factor of the server's start state.
    [Fact]
    public void ShotsFeedJackpotAndEnergy()
    {
        Isolated.Run(() =>
        {
            Lobby lobby = TestScene.Play();
            PlayerInfo local = GameStatics.instance.getLocalPlayer();
            TestScene.StepUntil(() => GameStatics.instance.CannonEnergyFactor == lobby.server.cannonEnergyFactor);
            ulong handsel = GameStatics.instance.handsel;
            TableKit.Press(KeyCode.Space);
            Assert.Equal((int)(local.bulletType * lobby.server.cannonEnergyFactor), local.gameHeat);
            TestScene.StepUntil(() => GameStatics.instance.handsel > handsel);
            Assert.Equal(lobby.handsel, GameStatics.instance.handsel);
        }, Isolated.LobbyArgs());
    }

    // The balance: the server's sums fill the window (one monster of the killed type), the coins
    // left turn into gold and the game's gold ends where the server's does.
    [Fact]
    public void BalanceReply()
    {
        Isolated.Run(() =>
        {
            Lobby lobby = ServerTable.play();
            PlayerInfo local = GameStatics.instance.getLocalPlayer();
            MonsterBaseBehaviour_mono monster = ServerTable.monsterInSlot(1);
            kill(monster);
            int gold = lobby.localUser.gold + local.bulletLeft * (int)lobby.cellScore;
            UICamera.Click(GameObject.Find("Image Button (balance)"));
            TestScene.StepUntil(() => BalanceWindowBehaviour_mono.BalanceState == Balance_E.BalFinished, 1200);
            Assert.Equal("1", GameObject.Find("animalNum" + (monster.configItem.id - 1)).GetComponent<UILabel>().text);
            Assert.Equal(0, local.bulletLeft);
            TestScene.StepUntil(() => lobby.localUser.gold == gold);
            Assert.Equal(gold, local.userData.lGoldCoin);
        }, Isolated.LobbyArgs());
    }

    // A scratch card: the server's ticket shows its animals, and once scraped its win is paid.
    [Fact]
    public void ScratchCardResult()
    {
        Isolated.Run(() =>
        {
            Lobby lobby = TestScene.Play(table => table.localUser.gameExp = 700);
            PlayerInfo local = GameStatics.instance.getLocalPlayer();
            GameObject scrapeOne = GameObject.Find("oneButton(ibtn)");
            // clicked until the ticket is on sale (the server's start state opens it)
            TestScene.StepUntil(() =>
            {
                UICamera.Click(scrapeOne);
                return lobby.HasReceived(100, 1074);
            });
            TestScene.StepUntil(() => GameObject.Find("lotteryTicketScrapeArea(panel)") != null);
            int animals = 0;
            foreach (Transform sprite in GameObject.Find("lotteryTicketScrapeArea(panel)").transform)
            {
                animals += sprite.name.StartsWith("name ") ? 1 : 0;
            }
            Assert.Equal(1 + 6, animals);
            TestScene.StepUntil(() => lobby.HasReceived(100, 1076), 1200);
            TestScene.StepUntil(() => local.userData.lGoldCoin == lobby.localUser.gold);
        }, Isolated.LobbyArgs());
    }

    // The smelter: the server makes the item of the formula from its stock and the game shows it.
    [Fact]
    public void SynthesisSuccess()
    {
        Isolated.Run(() =>
        {
            TestScene.Play();
            SyntheElementsData elements = GameStatics.instance.getLocalPlayer().CurSyntheElementsData;
            TestScene.StepUntil(() => elements.CardChip10 > 0);
            UICamera.Click(GameObject.Find("Image Button (compose)"));
            // the window's colliders come on once it has faded in
            TestScene.StepUntil(() => GameObject.Find("tabBtnSynthe") != null && GameObject.Find("tabBtnSynthe").GetComponent<Collider>().enabled);
            UICamera.Click(GameObject.Find("tabBtnSynthe"));
            Cornucopia_SyntheSmelter smelter = GameKernalObjects.s_guiImplMgr.m_cornucopiaView.m_synthePanel;
            TestScene.StepUntil(() => smelter.transform.Find("syntheBtn") != null);
            UICamera.Click(smelter.transform.Find("syntheBtn").gameObject);
            TestScene.StepUntil(() => GameObject.Find("synthSccuessPanel") != null);
            Assert.Equal(SyntheSmelterItemsManager.GetItemById(1).Name, GameObject.Find("synthSccuessPanel/itemName").GetComponent<UILabel>().text);
            Assert.Equal(1, elements.CardChip10);
        }, Isolated.LobbyArgs());
    }

    // A chat line goes to the server and comes back to the table's channel with the sender's name.
    [Fact]
    public void ChatReceived()
    {
        Isolated.Run(() =>
        {
            Lobby lobby = TestScene.Play();
            UICamera.Click(GameObject.Find("Table"));
            GameObject.Find("chatInput").GetComponent<UIInput>().text = "hello table";
            UICamera.Click(GameObject.Find("btnSend"));
            UILabel table = GameObject.Find("chatTextArea_Table").GetComponentInChildren<UILabel>();
            TestScene.StepUntil(() => table.text.Contains("hello table"));
            Assert.Contains(lobby.localUser.nickName, table.text);
        }, Isolated.LobbyArgs());
    }
}
