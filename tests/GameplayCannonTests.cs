using System;
using UnityEngine;
using Xunit;

public class GameplayCannonTests
{
    static int cannonBalls()
    {
        return UnityEngine.Object.FindObjectsOfType(typeof(CannonBallBehaviour_mono)).Length;
    }

    // A shot that takes the heat past 1000 requests the super cannon (1070); the cannon holds its
    // fire for its first 1.5 s, then fires on Space and goes; the server's cannon, queued
    // meanwhile, comes next and fires by itself after its 10 s.
    [Fact]
    public void HeatBringsTheSuperCannon()
    {
        Isolated.Run(() =>
        {
            Lobby lobby = ServerTable.play();
            PlayerInfo local = GameStatics.instance.getLocalPlayer();
            ServerTable.send(CMD_CoinPusher.SUB_S_CANNON_ENERGY, w => w.Write(999));
            TestScene.StepUntil(() => local.gameHeat == 999);
            TableKit.Press(KeyCode.Space);
            Assert.Equal(Weapon_E.SUPER_CANNON, WeaponManager.GetCurWeapon());
            Assert.Equal(SpecialEnergy_E.BUSY, SpecialEnergyManager.instance.GetCurState());
            Engine.Step((int)(1f / Engine.FrameStep));
            TableKit.Press(KeyCode.Space);
            Assert.Equal(0, cannonBalls());
            TestScene.StepUntil(() => lobby.HasReceived(100, CMD_CoinPusher.SUB_C_CANNON_REQUEST));
            ServerTable.send(CMD_CoinPusher.SUB_S_CANNON_READY, w => { });
            TestScene.StepUntil(() => SpecialEnergyManager.instance.GetCount() == 1);
            Assert.NotNull(GameObject.Find("bullet1"));

            Engine.Step((int)(1.2f / Engine.FrameStep));
            TableKit.Press(KeyCode.Space);
            Assert.Equal(1, cannonBalls());
            GameObject ball = ((CannonBallBehaviour_mono)UnityEngine.Object.FindObjectsOfType(typeof(CannonBallBehaviour_mono))[0]).gameObject;
            Assert.Equal(new Vector3(0f, 4.5f, 25f), ball.rigidbody.velocity);

            TestScene.StepUntil(() => SpecialEnergyManager.instance.GetCount() == 0);
            Assert.Equal(Weapon_E.SUPER_CANNON, WeaponManager.GetCurWeapon());
            Assert.Null(GameObject.Find("bullet1"));
            TestScene.StepUntil(() => cannonBalls() == 2, (int)(11f / Engine.FrameStep));
            TestScene.StepUntil(() => SpecialEnergyManager.instance.GetCurState() == SpecialEnergy_E.IDLE);
            Assert.Equal(Weapon_E.NORMAL_WEAPON, WeaponManager.GetCurWeapon());
        }, Isolated.LobbyArgs());
    }

    // The server's exp fills the bar within the level; Up and Down change the coin type within
    // the level's launchers, wrapping at both ends, and the server's level-up raises the limit so
    // that a higher coin is reached and played.
    [Fact]
    public void LevelLimitsTheLauncher()
    {
        Isolated.Run(() =>
        {
            Lobby lobby = ServerTable.play();
            PlayerInfo local = GameStatics.instance.getLocalPlayer();
            UIFilledSprite bar = GameObject.Find("playerExp").GetComponent<UIFilledSprite>();
            UILabel level = GameObject.Find("playerLevel").GetComponent<UILabel>();
            ServerTable.send(CMD_CoinPusher.SUB_GF_EXP_BROADCAST_SC, w => { w.Write((ushort)lobby.localChair); w.Write(250); });
            TestScene.StepUntil(() => local.gameExp == 250);
            Assert.Equal(0.75f, bar.fillAmount, 3);
            Assert.Equal("1", level.text);
            Assert.Equal(1, local.bulletType);
            TableKit.Press(KeyCode.DownArrow);
            Assert.Equal(3, local.bulletType);
            TableKit.Press(KeyCode.UpArrow);
            Assert.Equal(1, local.bulletType);

            ServerTable.send(CMD_CoinPusher.SUB_S_GAME_LEVEL_UP, w => { w.Write((ushort)lobby.localChair); w.Write(4u | 20u << 16); w.Write(1100); });
            TestScene.StepUntil(() => local.gameLevel == 4);
            Assert.Equal(0.2f, bar.fillAmount, 3);
            Assert.Equal("4", level.text);
            TableKit.Press(KeyCode.DownArrow);
            Assert.Equal(5, local.bulletType);
            int coins = local.bulletLeft;
            TableKit.Press(KeyCode.Space);
            Assert.Equal(coins - 5, local.bulletLeft);
        }, Isolated.LobbyArgs());
    }

    // Boss ready while the wheel turns: the game answers (1057) only when the wheel's item is done,
    // after the boss banner; a spin meanwhile waits. The boss comes with its intro; its leave
    // takes it off and the waiting spin turns.
    [Fact]
    public void BossReadyAndLeave()
    {
        Isolated.Run(() =>
        {
            Lobby lobby = ServerTable.play();
            Pullpar wheel = GameKernalObjects.s_pullpar;
            lobby.server.Spin(1, 1);
            TestScene.StepUntil(() => wheel.GetCurState() == PullparState.Rotating);
            ServerTable.send(CMD_CoinPusher.SUB_S_BOSS_READY, w => w.Write((int)MonsterType.BOSS_BIG_LION));
            TestScene.StepUntil(() => MonsterManager.instance.BossState == BossState_E.READY);
            lobby.server.Spin(1, 1);
            TestScene.StepUntil(() => GameObject.Find("BgBossCome") != null);
            Assert.Equal(PullparState.Idle, wheel.GetCurState());
            Assert.False(lobby.HasReceived(100, CMD_CoinPusher.SUB_C_BOSS_READY));
            Engine.Step((int)(6.5f / Engine.FrameStep));
            Assert.False(lobby.HasReceived(100, CMD_CoinPusher.SUB_C_BOSS_READY));
            TestScene.StepUntil(() => lobby.HasReceived(100, CMD_CoinPusher.SUB_C_BOSS_READY), 60);
            Assert.Equal(PullparState.Idle, wheel.GetCurState());

            ServerTable.send(CMD_CoinPusher.SUB_GF_NORMAL_MONSTER_SC, w => { w.Write(101); w.Write(5000u); w.Write(-1); w.Write(100); w.Write(100); });
            TestScene.StepUntil(() => GameKernalObjects.s_zombieRoulette.GetMonsterById(5000) != null);
            MonsterBaseBehaviour_mono boss = GameKernalObjects.s_zombieRoulette.GetMonsterById(5000);
            TestScene.StepUntil(() => GameObject.Find("lionboss") != null, 300);

            ServerTable.send(CMD_CoinPusher.SUB_S_BOSS_LEAVE, w => w.Write(5000u));
            TestScene.StepUntil(() => MonsterManager.instance.BossState == BossState_E.NONE);
            Assert.True(boss.isDead());
            TestScene.StepUntil(() => wheel.GetCurState() == PullparState.Rotating);
        }, Isolated.LobbyArgs());
    }

    // The server's initial table coins (gift coins on the grid, a coin at its place) wait for the
    // pusher arm to come back, then lie solid on the table; for the message's seconds the desktop
    // init sign shows and the wheel holds a spin, which turns after them.
    [Fact]
    public void TableCoinsComeWhenTheArmIsBack()
    {
        Isolated.Run(() =>
        {
            Lobby lobby = ServerTable.play();
            Transform arm = GameKernalObjects.s_pusherStrike.transform;
            int restored = BulletBaseBehaviour_mono.RestoredBullets.Count;
            float start = Time.time;
            ServerTable.send(CMD_CoinPusher.SUB_S_INIT_GAME_COIN, w =>
            {
                w.Write(2);
                w.Write(1);
                w.Write(2);
                w.Write(1);
                w.Write(3);
                foreach (float f in new float[] { 1f, 0.7f, -2f, 0f, 90f, 0f, 10f })
                {
                    w.Write(f);
                }
            });
            TestScene.StepUntil(() => GameObject.Find("desktopInit") != null);
            Assert.Equal("desktopInitial", GameObject.Find("desktopInit").GetComponent<UISprite>().spriteName);
            lobby.server.Spin(1, 1);
            TestScene.StepUntil(() => arm.position.z < 12f);
            Assert.Equal(restored, BulletBaseBehaviour_mono.RestoredBullets.Count);
            TestScene.StepUntil(() => BulletBaseBehaviour_mono.RestoredBullets.Count == restored + 3);
            Assert.True(arm.position.z > 16.8f);
            GameObject[] coins = BulletBaseBehaviour_mono.RestoredBullets.GetRange(restored, 3).ToArray();
            Assert.Equal(new Vector3(-2.926612f, 0.645031f, -5.340677f), coins[0].transform.position);
            Assert.Equal(new Vector3(-1.695912f, 0.645031f, -5.340677f), coins[1].transform.position);
            Assert.Equal(new Vector3(1f, 0.7f, -2f), coins[2].transform.position);
            Assert.Equal(90f, coins[2].transform.eulerAngles.y, 3);
            int[] types = { 1, 2, 3 };
            for (int i = 0; i < 3; i++)
            {
                Assert.False(coins[i].collider.isTrigger);
                Assert.Equal(types[i], coins[i].GetComponent<BulletBaseBehaviour_mono>().configItem.bulletID);
            }
            Pullpar wheel = GameKernalObjects.s_pullpar;
            Assert.Equal(PullparState.Idle, wheel.GetCurState());
            TestScene.StepUntil(() => wheel.GetCurState() == PullparState.Rotating, (int)(4f / Engine.FrameStep));
            Assert.True(Time.time - start >= 10f);
        }, Isolated.LobbyArgs());
    }
}
