using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class GameplayWheelTests
{
    // SUB_S_START_PULLPAR of one item: [u8 atOnce][i32 1][i32 layer][DropRec][i32 monsterType];
    // an item above Exp names its slot by its own type.
    static void spin(int layer, DropItemSubType type, uint tag, uint count, bool toTable)
    {
        ServerTable.send(CMD_CoinPusher.SUB_S_START_PULLPAR, w =>
        {
            w.Write((byte)0);
            w.Write(1);
            w.Write(layer);
            ServerTable.drop(w, type, tag, count, toTable, type > DropItemSubType.DropItemSubType_Exp ? (uint)type : 0u);
            w.Write(0);
        });
    }

    // After the server's layout, each spin gives its item: a chest of gold to the table with the
    // chest's hint (and the box's when it reaches the pit), or the small game with its hint
    // (barrier up, clear push, next layer, double attack, auto attack, super cannon, sky full of
    // gold coin with each wave on distinct points, last layer).
    [Fact]
    public void WheelItemsTakeEffect()
    {
        Isolated.Run(() =>
        {
            Lobby lobby = ServerTable.play();
            Pullpar wheel = GameKernalObjects.s_pullpar;
            PlayerInfo local = GameStatics.instance.getLocalPlayer();
            uint tag = 9000;
            Action<int, DropItemSubType, uint, bool, string> give = (layer, type, count, toTable, hint) =>
            {
                TestScene.StepUntil(() => wheel.GetCurState() == PullparState.Idle, 4000);
                spin(layer, type, ++tag, count, toTable);
                TestScene.StepUntil(() => GameObject.Find(hint) != null, 300);
            };

            give(1, DropItemSubType.DropItemSubType_GoldCoin, 10 * lobby.cellScore, true, "get_silverbox");
            TestScene.StepUntil(() => UnityEngine.Object.FindObjectsOfType(typeof(TabledDropItemBehaviour)).Length == 1);
            TabledDropItemBehaviour chest = (TabledDropItemBehaviour)UnityEngine.Object.FindObjectsOfType(typeof(TabledDropItemBehaviour))[0];
            Assert.Equal(3000, chest.targetItem.ModelID);
            Engine.Trigger(chest.gameObject, TestScene.boundary(GameResourceDef.Layer_bullet_return));
            TestScene.StepUntil(() => GameObject.Find("silverBox") != null);

            Transform barrier = GameObject.Find("pusherSideBarrierDynamic").transform;
            give(1, DropItemSubType.DropItemSubType_BarrierUp, 1, false, "BarrierUpPanel");
            TestScene.StepUntil(() => Mathf.Abs(barrier.position.y - 0.3835f) < 0.001f);

            Transform arm = GameKernalObjects.s_pusherStrike.transform;
            give(1, DropItemSubType.DropItemSubType_ClearPush, 1, false, "pushAllPanel");
            TestScene.StepUntil(() => arm.position.z < 4.1f);

            give(1, DropItemSubType.DropItemSubType_PullparNextLayer, 1, false, "get_centre");

            give(2, DropItemSubType.DropItemSubType_DoubleAttack_5, 1, false, "doubleAttack");
            Assert.Equal(DropItemSubType.DropItemSubType_DoubleAttack_5, wheel.GetCurDropItem());

            int coins = local.bulletLeft;
            int shots = UnityEngine.Object.FindObjectsOfType(typeof(BulletBaseBehaviour_mono)).Length;
            give(2, DropItemSubType.DropItemSubType_AutoAttack_10, 1, false, "autoAttackPanel");
            TestScene.StepUntil(() => wheel.GetCurState() == PullparState.Idle, 600);
            Assert.Equal(shots + 10, UnityEngine.Object.FindObjectsOfType(typeof(BulletBaseBehaviour_mono)).Length);
            Assert.Equal(coins, local.bulletLeft);

            give(2, DropItemSubType.DropItemSubType_SuperCannon, 1, false, "cannonPanel");
            Assert.Equal(Weapon_E.SUPER_CANNON, WeaponManager.GetCurWeapon());
            TestScene.StepUntil(() => wheel.GetCurState() == PullparState.Idle, 600);
            Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(CannonBallBehaviour_mono)));

            give(2, DropItemSubType.DropItemSubType_FlyCoin, 1, false, "get_flygold");
            Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(SmallGame_SkyFulOfGoldCoin)));
            // the first wave (1.2 s, each coin within 0.9 s) and not the second (2.4 s)
            Engine.Step((int)(2f / Engine.FrameStep));
            List<Vector3> wave = new List<Vector3>();
            foreach (BulletBaseBehaviour_mono coin in UnityEngine.Object.FindObjectsOfType(typeof(BulletBaseBehaviour_mono)))
            {
                if (coin.transform.position.y > 5f && !wave.Contains(coin.transform.position))
                {
                    wave.Add(coin.transform.position);
                }
            }
            Assert.Equal(15, wave.Count);

            give(2, DropItemSubType.DropItemSubType_PullparLastLayer, 1, false, "get_return centre");
        }, Isolated.LobbyArgs());
    }

    static GameObject prefab(string path)
    {
        return (GameObject)Resources.LoadAssetAtPath("Assets/RawAssets/Prefab/" + path + ".prefab", typeof(GameObject));
    }

    // The bonus game's prefabs as they hold their parts: the scene (pointer, open ball, lights,
    // trunk, animal holder, camera), the gift platform's disk, animal 7's model, and the screen
    // flash's entry animation; the main scene's lights.
    internal static void bonusGamePrefabs()
    {
        GameObject scene = prefab("Handsel/pfHandselScene");
        TestScene.child(scene, "monsterContainer");
        GameObject parts = TestScene.child(scene, "scene");
        GameObject animation = TestScene.child(parts, "Animation");
        TestScene.child(animation, "SG_pointer");
        TestScene.child(animation, "SG_openball");
        TestScene.child(parts, "Lightgrond");
        TestScene.child(parts, "SG_trunk_a2").AddComponent<Renderer>();
        TestScene.child(scene, "handselGameCamera").AddComponent<Animation>();
        TestScene.prefabChild("Handsel/pfGiftPlatform", "SG_disk_a1");
        ServerTable.monsterPrefab("Assets/RawAssets/Prefab/Handsel/pfHandselAnimal7.prefab");
        GameObject enter = TestScene.child(prefab("Animation/pfScreenFlash"), "enterAni");
        enter.AddComponent<UISprite>().atlas = TestScene.atlas;
        UISpriteAnimation frames = enter.AddComponent<UISpriteAnimation>();
        frames.loop = false;
        enter.AddComponent<HandselEnterAni_mono>().m_sprAni = frames;
        new GameObject("lightgroup2");
    }

    // The server's jackpot (animal 12, SUB_S_JACKPOT_READY) and a spin onto the wheel's jackpot:
    // the bonus game takes the main scene's place; on the start button its wheel turns to the
    // animal, whose plate lights up and whose prize shows (a share of the jackpot in the server's
    // config), with the bonus; at its end it tells the server (1065) and the main scene is back.
    [Fact]
    public void JackpotBonusGame()
    {
        Isolated.Run(() =>
        {
            Lobby lobby = ServerTable.play();
            bonusGamePrefabs();
            Pullpar wheel = GameKernalObjects.s_pullpar;
            ServerTable.send(CMD_CoinPusher.SUB_S_JACKPOT_READY, w => { w.Write(12); w.Write(54321u); });
            spin(3, DropItemSubType.DropItemSubType_Jackpot, 9001, 1, false);
            TestScene.StepUntil(() => GameObject.Find("get_room lottery") != null, 300);
            TestScene.StepUntil(() => GameObject.Find("Image Button (startBtn)") != null, 600);
            Assert.False(GameKernalObjects.s_mainCamera.enabled);
            Assert.True(Com.PAUSE_ROU && Com.PAUSE_STRIKE && WeaponManager.StopFire);

            UICamera.Click(GameObject.Find("Image Button (startBtn)"));
            TestScene.StepUntil(() => GameObject.Find("getJackpot") != null, 600);
            Assert.Equal("animalPanel11", GameObject.Find("getJackpot").transform.parent.name);
            Transform pointer = GameObject.Find("SG_pointer").transform;
            // animal 12 is in slot 6 of the wheel (30 degrees a slot, 180 to the highlight)
            Assert.InRange((pointer.localEulerAngles.y - (6 * 30 + 180) + 720.5f) % 360f, 0f, 1f);

            TestScene.StepUntil(() => GameObject.Find("congratulations") != null, 900);
            Assert.NotNull(GameObject.Find("goldtotal"));
            Assert.Equal("get5", GameObject.Find("handselPanel/centerPanel/num4").GetComponent<UISprite>().spriteName);

            TestScene.StepUntil(() => !LoadHandselGame.s_IsEnable, 600);
            TestScene.StepUntil(() => lobby.HasReceived(100, CMD_CoinPusher.SUB_C_JACKPOT_FINISH));
            Assert.True(GameKernalObjects.s_mainCamera.enabled);
            Assert.False(Com.PAUSE_ROU || Com.PAUSE_STRIKE || WeaponManager.StopFire);
            Assert.Null(GameObject.Find("handselPanel"));
            Assert.Equal(PullparState.Idle, wheel.GetCurState());
        }, Isolated.LobbyArgs());
    }
}
