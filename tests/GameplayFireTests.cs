using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>What the gameplay tests share.</summary>
public static class TableKit
{
    /// <summary>
    /// TestScene.Play, then the reward table and the synthesis tip of a first start (they hold the
    /// mouse) are closed by their buttons.
    /// </summary>
    public static Lobby Play()
    {
        Lobby lobby = TestScene.Play();
        foreach (string button in new string[] { "pullparDropWindow/btnClose", "syntheEnableTipPanel/confirmBtn" })
        {
            UICamera.Click(GameObject.Find(button));
        }
        Engine.Step();
        return lobby;
    }

    /// <summary>One press of a key: down for a frame, then up.</summary>
    public static void Press(KeyCode key)
    {
        Engine.SetKey(key, true);
        Engine.Step();
        Engine.SetKey(key, false);
    }

    public static bool Shown(string path)
    {
        return GameObject.Find(path) != null;
    }

    /// <summary>The coins on the table (the launcher model is a coin too, and is left out).</summary>
    public static List<BulletBaseBehaviour_mono> Coins()
    {
        List<BulletBaseBehaviour_mono> coins = new List<BulletBaseBehaviour_mono>();
        foreach (Transform t in GameKernalObjects.s_bulletContainer.transform)
        {
            BulletBaseBehaviour_mono coin = t.GetComponent<BulletBaseBehaviour_mono>();
            if (coin != null && t.name != "bulletLanucher")
            {
                coins.Add(coin);
            }
        }
        return coins;
    }

    /// <summary>
    /// Spins the wheel to one small-game item through the receivers that INIT_PULLPAR and
    /// START_PULLPAR call (Pullpar.Initialize, Pullpar.StartPullpar).
    /// </summary>
    public static void SpinWheelTo(DropItemSubType type, uint amount)
    {
        uint[] layer = new uint[] { 0, 100, (uint)type, amount, 3, 50 };
        GameKernalObjects.s_pullpar.Initialize(layer, layer, layer);
        PullparDropItem item = new PullparDropItem(1, DropItemSource.DropItemSource_Pullpar, type, 77, amount, false);
        item.clientItemId = (uint)type;
        GameKernalObjects.s_pullpar.StartPullpar(new List<PullparDropItem> { item });
    }
}

/// <summary>Aim and fire coins; coin accounting and the per-frame sync.</summary>
public class GameplayFireTests
{
    // Mouse 0 held inside the firing rect fires coins of the player's type at the launcher's
    // rate, each taking its value from bulletLeft and adding heat; outside the rect nothing; Space fires
    // once per press; StopFire holds fire.
    [Fact]
    public void MouseOrSpaceFiresCoinsOfThePlayersType()
    {
        Isolated.Run(() =>
        {
            TableKit.Play();
            PlayerInfo player = GameStatics.instance.getLocalPlayer();
            player.bulletType = 3;
            GameStatics.instance.CannonEnergyFactor = 2f;
            int left = player.bulletLeft;

            Engine.MousePosition = new Vector3(500, 300, 0);
            Engine.SetMouseButton(0, true);
            Engine.Step(30);
            List<BulletBaseBehaviour_mono> coins = TableKit.Coins();
            Assert.Equal(4, coins.Count);
            Assert.Equal(left - 4 * 3, player.bulletLeft);
            Assert.Equal(4 * 3 * 2, player.gameHeat);
            foreach (BulletBaseBehaviour_mono coin in coins)
            {
                Assert.Equal(3, coin.configItem.bulletID);
                Assert.Equal(11, coin.gameObject.layer);
                Assert.Equal(new Vector3(0, 7.4f, 15), coin.rigidbody.velocity);
            }

            Engine.MousePosition = new Vector3(100, 300, 0);
            Engine.Step(30);
            Assert.Equal(4, TableKit.Coins().Count);
            Engine.SetMouseButton(0, false);

            Engine.SetKey(KeyCode.Space, true);
            Engine.Step(30);
            Assert.Equal(5, TableKit.Coins().Count);
            Engine.SetKey(KeyCode.Space, false);

            MiscGUITips.instance.ShowStopFire();
            Engine.MousePosition = new Vector3(500, 300, 0);
            Engine.SetMouseButton(0, true);
            Engine.Step(30);
            Assert.Equal(5, TableKit.Coins().Count);
            MiscGUITips.instance.HideStopFire();
            Engine.Step(2);
            Assert.Equal(6, TableKit.Coins().Count);
            Assert.Equal(left - 6 * 3, player.bulletLeft);
        }, Isolated.LobbyArgs());
    }

    // The wheel's auto attack fires by itself every AUTO_RUN_TIME without costing coins and
    // stops after its count; its double attack pulses the launcher red for its time.
    [Fact]
    public void WheelAutoAttackAndDoubleAttackChangeTheShots()
    {
        Isolated.Run(() =>
        {
            TableKit.Play();
            PlayerInfo player = GameStatics.instance.getLocalPlayer();
            int left = player.bulletLeft;
            TableKit.SpinWheelTo(DropItemSubType.DropItemSubType_AutoAttack_10, 10);
            TestScene.StepUntil(() => Com.AUTO_RUN, 200);
            Assert.Equal(DropItemSubType.DropItemSubType_AutoAttack_10, GameKernalObjects.s_pullpar.GetCurDropItem());
            Assert.True(WeaponManager.StopFire);
            Engine.Step(45);
            Assert.Equal(5, TableKit.Coins().Count);
            TestScene.StepUntil(() => !Com.AUTO_RUN, 200);
            Assert.Equal(10, TableKit.Coins().Count);
            Assert.Equal(left, player.bulletLeft);
            Assert.Equal(PullparState.Idle, GameKernalObjects.s_pullpar.GetCurState());
            Assert.False(WeaponManager.StopFire);
            Engine.Step(30);
            Assert.Equal(10, TableKit.Coins().Count);

            Material launcher = GameObject.Find("bulletLanucher").renderer.material;
            Color normal = launcher.color;
            TableKit.SpinWheelTo(DropItemSubType.DropItemSubType_DoubleAttack_5, 5);
            TestScene.StepUntil(() => GameKernalObjects.s_pullpar.GetCurDropItem() == DropItemSubType.DropItemSubType_DoubleAttack_5, 200);
            Engine.Step(9);
            Assert.Equal(Color.red, launcher.color);
            Assert.True(((NormalWeapon)WeaponManager.GetWeaponByType(Weapon_E.NORMAL_WEAPON)).IsDoubleAttack());
            Engine.Step(240);
            Assert.Equal(normal, launcher.color);
            Assert.False(((NormalWeapon)WeaponManager.GetWeaponByType(Weapon_E.NORMAL_WEAPON)).IsDoubleAttack());
        }, Isolated.LobbyArgs());
    }

    /// <summary>
    /// Stands between the game and its connection and keeps what the game sends (a test-side
    /// connection, since the lobby stand-in records only the commands).
    /// </summary>
    class Recorder : GameConnectionBase
    {
        readonly GameConnectionBase m_real;
        public readonly List<byte[]> sync = new List<byte[]>();

        public Recorder(GameConnectionBase real) { m_real = real; }

        public override void sendRemotePackage(IPCPackageWritter pkg)
        {
            byte[] data = pkg.memStream.ToArray();
            if (BitConverter.ToUInt16(data, 0) == 100 && BitConverter.ToUInt16(data, 2) == 1006)
            {
                sync.Add(data);
            }
            m_real.sendRemotePackage(pkg);
        }

        public override void close() { m_real.close(); }

        /// <summary>The last sync as "drops|launched returned side left|hits".</summary>
        public string last()
        {
            System.IO.BinaryReader r = new System.IO.BinaryReader(new System.IO.MemoryStream(sync[sync.Count - 1], 4, sync[sync.Count - 1].Length - 4));
            string text = "";
            for (int n = r.ReadInt32(); n > 0; n--) text += r.ReadUInt32() + ":" + r.ReadByte() + " ";
            text += "|" + r.ReadUInt32() + " " + r.ReadUInt32() + " " + r.ReadUInt32() + " " + r.ReadUInt32() + "|";
            for (int n = r.ReadInt32(); n > 0; n--) text += r.ReadByte() + ":" + r.ReadByte() + ":" + r.ReadUInt32() + " ";
            return text;
        }
    }

    static void pressSpace()
    {
        TableKit.Press(KeyCode.Space);
        Engine.Step(8);
    }

    // The wall turns a trigger coin solid; a coin on the return layer comes back to bulletLeft,
    // one on the lost layer or fallen off the table is gone; the frame's sync (100,1006) carries what
    // was played, returned, lost and collected, once, and nothing while nothing happened. Coin-on-coin
    // contact scales the x speed of slow coins by the returned/lost ratio.
    [Fact]
    public void CoinsComeBackOrAreLostAndTheSyncCarriesIt()
    {
        Isolated.Run(() =>
        {
            Lobby lobby = TableKit.Play();
            Recorder recorder = new Recorder(GameKernalObjects.remoteConnection);
            GameKernalObjects.remoteConnection = recorder;
            PlayerInfo player = GameStatics.instance.getLocalPlayer();
            GameObject wall = TestScene.boundary(29), back = TestScene.boundary(27), lost = TestScene.boundary(30);

            player.bulletType = 3;
            pressSpace();
            Assert.Single(recorder.sync);
            Assert.Equal("|3 0 0 497|", recorder.last());
            BulletBaseBehaviour_mono coin = TableKit.Coins()[0];
            Assert.True(coin.collider.isTrigger);
            Engine.Trigger(coin.gameObject, wall);
            Assert.False(coin.collider.isTrigger);
            Assert.Equal(RigidbodyConstraints.None, coin.rigidbody.constraints);
            Assert.Contains(coin.gameObject, BulletBaseBehaviour_mono.RestoredBullets);
            Engine.Trigger(coin.gameObject, back);
            Engine.Step();
            Assert.Equal(500, player.bulletLeft);
            Assert.Empty(TableKit.Coins());
            Assert.Empty(BulletBaseBehaviour_mono.RestoredBullets);
            Assert.Equal("|0 3 0 500|", recorder.last());

            player.bulletType = 2;
            pressSpace();
            pressSpace();
            int syncs = recorder.sync.Count;
            TableKit.Coins()[1].transform.position = new Vector3(0, -1.5f, 0);
            Engine.Step();
            Engine.Trigger(TableKit.Coins()[0].gameObject, lost);
            Engine.Step();
            Assert.Equal(syncs + 1, recorder.sync.Count);
            Assert.Equal(496, player.bulletLeft);
            Assert.Empty(TableKit.Coins());
            Assert.Equal("|0 0 4 496|", recorder.last());

            DropItem drop = new DropItem(DropItemSource.DropItemSource_Unknown, DropItemSubType.DropItemSubType_GoldCoin, 55, 100, true);
            drop.ActDrop(new Vector3(0, 2, -4));
            TestScene.StepUntil(() => GameKernalObjects.s_bulletContainer.GetComponentInChildren<TabledDropItemBehaviour>() != null, 10);
            Engine.Trigger(GameKernalObjects.s_bulletContainer.GetComponentInChildren<TabledDropItemBehaviour>().gameObject, back);
            Engine.Step();
            Assert.Equal("55:1 |0 0 0 496|", recorder.last());
            Assert.True(lobby.HasReceived(100, 1006));

            // returned 3 against lost 4: slow coins keep 0.75 of their x speed, once from each side
            pressSpace();
            pressSpace();
            List<BulletBaseBehaviour_mono> coins = TableKit.Coins();
            coins[0].rigidbody.velocity = new Vector3(0.5f, 0, 0);
            coins[1].rigidbody.velocity = new Vector3(-0.8f, 0, 0);
            Engine.Collide(coins[0].gameObject, coins[1].gameObject);
            Assert.Equal(0.5f * 0.75f * 0.75f, coins[0].rigidbody.velocity.x, 4);
            Assert.Equal(-0.8f * 0.75f * 0.75f, coins[1].rigidbody.velocity.x, 4);
        }, Isolated.LobbyArgs());
    }
}
