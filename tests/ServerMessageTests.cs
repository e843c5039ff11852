using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The game server's messages through SocketGameProcessor, with the lobby and its game server
/// stand-in on the other side.
/// </summary>
public class ServerMessageTests
{
    // The scene of TestScene.Build with what the hints use from the scene and the main panel's
    // prefab (the energy bar's tweens, the digits' atlas), then the game with its lobby, played
    // until the scene message arrived.
    static Lobby play()
    {
        TestScene.Build();
        GameObject mainPanel = (GameObject)Resources.LoadAssetAtPath("Assets/RawAssets/Prefab/UI/pfMainPanel.prefab", typeof(GameObject));
        mainPanel.GetComponent<Gres>().m_topAtlas = TestScene.atlas;
        foreach (string sprite in new string[] { "FilledSprite (energy)", "Sprite (special energy)" })
        {
            GameObject.Find(sprite).AddComponent<TweenColor>().enabled = false;
        }
        Lobby lobby = TestScene.Start();
        TestScene.StepUntil(() => GameStatics.instance.sceneRecieved);
        return lobby;
    }

    // A roulette monster as its prefab holds it: on the monsters' layer, its clips clamped by
    // AniStateManager.Init (the placeholder's clips are made on first use, after Init).
    static MonsterBaseBehaviour_mono monsterInSlot(int slot)
    {
        TestScene.StepUntil(() => GameKernalObjects.s_zombieRoulette.GetMonsterBySlot(slot) != null);
        MonsterBaseBehaviour_mono monster = GameKernalObjects.s_zombieRoulette.GetMonsterBySlot(slot);
        monster.gameObject.layer = 8;
        foreach (AnimationState clip in monster.GetComponent<Animation>())
        {
            clip.wrapMode = WrapMode.ClampForever;
        }
        return monster;
    }

    // The player's pit, as the hidden-triggers prefab holds it.
    static GameObject pit()
    {
        GameObject go = new GameObject("returnToPlayer");
        go.layer = 27;
        go.AddComponent<BoxCollider>().isTrigger = true;
        return go;
    }

    [Fact]
    public void CoinPurchaseResult()
    {
        Isolated.Run(() =>
        {
            Lobby lobby = play();
            PlayerInfo local = GameStatics.instance.getLocalPlayer();
            int coins = local.bulletLeft;
            UICamera.Click(GameObject.Find("Image Button (buy coin)"));
            TestScene.StepUntil(() => GameObject.Find("btnBuy100") != null);
            UICamera.Click(GameObject.Find("btnBuy100"));
            TestScene.StepUntil(() => local.bulletLeft == coins + 100);
            TestScene.StepUntil(() => local.userData.lGoldCoin == lobby.localUser.gold);
            Assert.Equal(1000000 - 100 * 100, local.userData.lGoldCoin);
        }, Isolated.LobbyArgs());
    }

    // The server's monster in a slot takes the coins that hit it, dies when its hit points are
    // gone, drops its gift box (credited when it reaches the pit) and a new monster takes the slot.
    [Fact]
    public void MonsterSpawnsDiesAndDrops()
    {
        Isolated.Run(() =>
        {
            Lobby lobby = play();
            PlayerInfo local = GameStatics.instance.getLocalPlayer();
            ZombieRoulette roulette = GameKernalObjects.s_zombieRoulette;
            MonsterBaseBehaviour_mono monster = monsterInSlot(1);
            uint id = monster.objectId;
            int gold = local.userData.lGoldCoin;
            TestScene.StepUntil(() =>
            {
                Engine.Collide(BulletManager.instance.getBullet(9), monster.gameObject);
                return roulette.GetMonsterById(id) == null;
            });

            TestScene.StepUntil(() => UnityEngine.Object.FindObjectsOfType(typeof(TabledDropItemBehaviour)).Length > 0);
            TabledDropItemBehaviour box = (TabledDropItemBehaviour)UnityEngine.Object.FindObjectsOfType(typeof(TabledDropItemBehaviour))[0];
            int boxGold = (int)box.targetItem.realCount;
            Assert.Equal(monster.configItem.id * (int)lobby.cellScore, boxGold);
            Engine.Trigger(box.gameObject, pit());
            TestScene.StepUntil(() => local.userData.lGoldCoin == gold + boxGold);

            TestScene.StepUntil(() => roulette.GetMonsterBySlot(1) != null && roulette.GetMonsterBySlot(1).objectId != id);
        }, Isolated.LobbyArgs());
    }

    // A spin lands the outer layer on the server's item (slot 1: 20 coins, acting at once), the
    // game reports it shown and the server credits it; coins reaching the pit make the next spin.
    [Fact]
    public void WheelSpinsToItsItem()
    {
        Isolated.Run(() =>
        {
            Lobby lobby = play();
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
            Engine.Trigger(coin, pit());
            TestScene.StepUntil(() => wheel.GetCurState() == PullparState.Rotating);
        }, Isolated.LobbyArgs());
    }
}
