using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Scene and server helpers of the gameplay tests.</summary>
public static class ServerTable
{
    // TestScene.Play with the monster prefabs' models (table may set the lobby's table first),
    // played until the start state arrived.
    public static Lobby play(Action<Lobby> table = null)
    {
        Lobby lobby = TestScene.Play(l =>
        {
            foreach (string file in Directory.GetFiles("Assets/RawAssets/Prefab/Monster"))
            {
                monsterPrefab(file);
            }
            if (table != null)
            {
                table(l);
            }
        });
        TestScene.StepUntil(() => GameStatics.instance.CannonEnergyFactor > 0);
        return lobby;
    }

    // A monster prefab as it holds its model: a child named after the prefab, on the monsters'
    // layer, carries the Animation with the config's clips and the collider (the dying destroys
    // the model's parent).
    public static void monsterPrefab(string file)
    {
        GameObject prefab = (GameObject)Resources.LoadAssetAtPath(file, typeof(GameObject));
        UnityEngine.Object.DestroyImmediate(prefab.GetComponent<Animation>());
        UnityEngine.Object.DestroyImmediate(prefab.GetComponent<Collider>());
        GameObject model = TestScene.child(prefab, Path.GetFileNameWithoutExtension(file));
        model.layer = 8;
        Animation animation = model.AddComponent<Animation>();
        foreach (string clip in new string[] { "appear", "idle", "look", "taunt", "storyB", "hit", "die" })
        {
            animation[clip].speed = 1f;
        }
        model.AddComponent<BoxCollider>();
    }

    // The roulette monster in the slot, once spawned.
    public static MonsterBaseBehaviour_mono monsterInSlot(int slot)
    {
        TestScene.StepUntil(() => GameKernalObjects.s_zombieRoulette.GetMonsterBySlot(slot) != null);
        return GameKernalObjects.s_zombieRoulette.GetMonsterBySlot(slot);
    }

    // A game server message (main 100) with the payload its handler's comment lays out.
    public static void send(ushort sub, Action<BinaryWriter> payload)
    {
        MemoryStream stream = new MemoryStream();
        payload(new BinaryWriter(stream));
        TestScene.lobby.SendSocket(100, sub, stream.ToArray());
    }

    // DropRec of SocketGameProcessor.
    public static void drop(BinaryWriter w, DropItemSubType type, uint tag, uint count, bool toTable, uint item = 0)
    {
        w.Write((byte)type);
        w.Write(tag);
        w.Write(count);
        w.Write((byte)(toTable ? 1 : 0));
        w.Write(item);
    }

}

public class GameplayMonsterTests
{
    static TabledDropItemBehaviour[] tableDrops()
    {
        return Array.ConvertAll(UnityEngine.Object.FindObjectsOfType(typeof(TabledDropItemBehaviour)), o => (TabledDropItemBehaviour)o);
    }

    // A coin on a roulette monster shortens its blood bar (red from a third down); the server's
    // death message plays the dying, fades the bar and gives a drop that is not for the table at
    // once; the next kill's drops fall to the table, a client item at the front.
    [Fact]
    public void MonsterTakesCoinsDiesAndDrops()
    {
        Isolated.Run(() =>
        {
            Lobby lobby = ServerTable.play();
            MonsterBaseBehaviour_mono monster = ServerTable.monsterInSlot(1);
            // Hit more than a second after it appeared, its appear clip played out.
            Engine.Step(45);
            GameObject bar = GameObject.Find("bloodBuffer_1");
            Transform barShape = bar.transform.Find("bloodBuffer_bar");
            TestScene.StepUntil(() =>
            {
                Engine.Collide(BulletManager.instance.getBullet(1), monster.gameObject);
                return monster.currentBloodBuffer * 100 <= monster.maxBloodBuffer * 33;
            });
            Assert.True(monster.currentBloodBuffer > 0);
            Assert.Equal((float)monster.currentBloodBuffer / monster.maxBloodBuffer, barShape.localScale.x, 3);
            Assert.Equal(new Color(166f / 255f, 0f, 45f / 255f, 1f), barShape.renderer.material.color);

            ServerTable.send(CMD_CoinPusher.SUB_GF_NORMAL_MONSTER_DEAD, w =>
            {
                w.Write(monster.objectId);
                w.Write((ushort)lobby.localChair);
                w.Write(1);
                ServerTable.drop(w, DropItemSubType.DropItemSubType_Crystal, 9001, 5, false);
            });
            TestScene.StepUntil(() => monster.isDead());
            Assert.NotNull(bar.GetComponent<GameObjectFading_mono>());
            TestScene.StepUntil(() => GameObject.Find("ps07_monsterDead(Clone)") != null);
            TestScene.StepUntil(() => GameObject.Find("crystal") != null);
            Assert.Equal("pd5", GameObject.Find("crystal/num0").GetComponent<UISprite>().spriteName);
            TestScene.StepUntil(() => monster.GetComponent<MonsterDying_mono>() != null);
            TestScene.StepUntil(() => monster == null);
            Assert.Empty(tableDrops());

            MonsterBaseBehaviour_mono next = ServerTable.monsterInSlot(2);
            ServerTable.send(CMD_CoinPusher.SUB_GF_NORMAL_MONSTER_DEAD, w =>
            {
                w.Write(next.objectId);
                w.Write((ushort)lobby.localChair);
                w.Write(2);
                ServerTable.drop(w, DropItemSubType.DropItemSubType_ClientItem, 9002, 1, true, (uint)ClientItem_E.RedDiamond);
                ServerTable.drop(w, DropItemSubType.DropItemSubType_GoldCoin, 9003, 300, true);
            });
            TestScene.StepUntil(() => tableDrops().Length == 2);
            foreach (TabledDropItemBehaviour drop in tableDrops())
            {
                Assert.Equal(drop.targetItem.tagId == 9002 ? new Vector3(0f, 2f, -4f) : new Vector3(-1.2f, 3f, 1.5f), drop.transform.position);
            }

            // In standalone mode the same id again replaces the monster
            MonsterBaseBehaviour_mono third = ServerTable.monsterInSlot(3);
            Com.isStandaloneEnabled = true;
            ServerTable.send(CMD_CoinPusher.SUB_GF_NORMAL_MONSTER_SC, w => { w.Write(third.configItem.id); w.Write(third.objectId); w.Write(3); w.Write(100); w.Write(100); });
            TestScene.StepUntil(() => GameKernalObjects.s_zombieRoulette.GetMonsterById(third.objectId) != third);
            Engine.Step();
            Assert.True(third == null);
        }, Isolated.LobbyArgs());
    }

    // The server's table drops: each is collected when it crosses the pit's trigger and shows its
    // effect (the gift box of a gold drop, the K-coin, a gem stone counted, a diamond on the gem
    // bar); the next sync reports each as got by the player.
    [Fact]
    public void CollectedDropsTakeEffect()
    {
        Isolated.Run(() =>
        {
            Lobby lobby = ServerTable.play();
            SyntheElementsData elements = GameStatics.instance.getLocalPlayer().CurSyntheElementsData;
            ServerTable.send(CMD_CoinPusher.SUB_GF_ITEM_DROP_SC, w =>
            {
                w.Write(4);
                ServerTable.drop(w, DropItemSubType.DropItemSubType_GoldCoin, 9001, 10 * lobby.cellScore, true);
                ServerTable.drop(w, DropItemSubType.DropItemSubType_ClientItem, 9002, 1, true, (uint)ClientItem_E.NewYearKCoin);
                ServerTable.drop(w, DropItemSubType.DropItemSubType_ClientItem, 9003, 1, true, (uint)ClientItem_E.GreenStone);
                ServerTable.drop(w, DropItemSubType.DropItemSubType_ClientItem, 9004, 1, true, (uint)ClientItem_E.GreenDiamond);
            });
            TestScene.StepUntil(() => tableDrops().Length == 4);
            TabledDropItemBehaviour[] drops = tableDrops();
            Array.Sort(drops, (a, b) => a.targetItem.tagId.CompareTo(b.targetItem.tagId));
            int stones = elements.GreenStoneNum;
            GameObject pit = TestScene.boundary(GameResourceDef.Layer_bullet_return);
            string[] effects = { "giftBox8", "getKCoin", "GreenStone", "quickColBgPanel/01" };
            for (int i = 0; i < drops.Length; i++)
            {
                DropItem item = drops[i].targetItem;
                Engine.Trigger(drops[i].gameObject, pit);
                TestScene.StepUntil(() => GameObject.Find(effects[i]) != null && drops[i] == null);
                Assert.True(item.gotByClient);
            }
            Assert.Equal(stones + 1, elements.GreenStoneNum);
        }, Isolated.LobbyArgs());
    }

    // The server's roulette slots run 0..11 (monsters placed and given bars there): a cannon ball
    // on the monster in slot 0 splits its 10 over slot 0 (5), slot 1 (3) and slot 11 (2).
    [Fact]
    public void CannonBallSplitsAcrossSlotZero()
    {
        Isolated.Run(() =>
        {
            ServerTable.play();
            MonsterBaseBehaviour_mono[] monsters = { ServerTable.monsterInSlot(0), ServerTable.monsterInSlot(1), ServerTable.monsterInSlot(11) };
            // past their appear clips
            Engine.Step(45);
            GameObject ball = (GameObject)UnityEngine.Object.Instantiate(PrefabManager.instance.getPrefab(105));
            Engine.Collide(ball, monsters[0].gameObject);
            int[] damage = { 5, 3, 2 };
            for (int i = 0; i < 3; i++)
            {
                Assert.Equal(monsters[i].maxBloodBuffer - damage[i], monsters[i].currentBloodBuffer);
            }
        }, Isolated.LobbyArgs());
    }
}
