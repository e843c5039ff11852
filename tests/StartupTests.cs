/*
 * Starts the game in an isolated run and checks what startup produces. Without lobby arguments it
 * checks the loaded configs, resources and main panel. With them it checks the handshake's player
 * data, the window title and the resources-loaded reply that reaches the lobby.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using UnityEngine;
using Xunit;

public class StartupTests
{
    /// <summary>
    /// Reads the game window's title so it can be compared with the formatted app title.
    /// </summary>
    [DllImport("user32")]
    static extern int GetWindowText(IntPtr hwnd, StringBuilder text, int max);

    // The start: StartupEntryImpl_mono loads the shipped configs and reaches batchComplete.
    [Fact]
    public void StartLoadsConfigsAndBuildsTheGui()
    {
        Isolated.Run(() =>
        {
            // a system that writes decimals with a comma reads the configs' decimal points alike
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            TestScene.Build();
            TestScene.Start();
            TestScene.StepUntil(() => GameKernalObjects.s_guiImplMgr != null);

            Assert.NotNull(BulletManager.instance.getBullet(1));
            // Exact float values from the shipped configs, read while the culture set above is
            // active.
            Assert.Equal(1.05f, BulletManager.instance.getBullet(2).GetComponent<BulletBaseBehaviour_mono>().configItem.scale.x);
            Assert.Equal(1.5f, MonsterManager.instance.getMonsterConfig(1).m_hitedList[0].m_speed);
            Assert.NotNull(LevelConstraint.instance.getConstaint(1));
            Assert.NotEqual(string.Empty, I18NReposite.instance.getResString(GameResourceDef.I18N_App_Title));
            Assert.NotNull(GameObject.Find("pfMainPanel(Clone)"));
            // The startup object is expected to carry no GameEssentialResLoader once the GUI
            // manager exists.
            Assert.Null(GameObject.Find(GameResourceDef.Name_startupGlobalObj).GetComponent<GameEssentialResLoader>());
        });
    }

    // The lobby start: the ready package brings server info, the local player and the scene.
    [Fact]
    public void LobbyHandshakeBringsPlayerAndScene()
    {
        Isolated.Run(() =>
        {
            Lobby lobby = TestScene.Play();

            Assert.True(lobby.readyReceived);
            Assert.Equal(lobby.localChair, (int)GameStatics.instance.mechairID);
            PlayerInfo local = GameStatics.instance.getLocalPlayer();
            Assert.Equal(lobby.localUser.name, local.userData.szName);
            Assert.Equal(lobby.localUser.gold, local.userData.lGoldCoin);
            Assert.Equal(lobby.localUser.coins, local.bulletLeft);
            StringBuilder title = new StringBuilder(256);
            GetWindowText(DllWrapper.currentWindowHandle, title, title.Capacity);
            // The title is the localized app title format, filled with the lobby's cell score.
            Assert.Equal(string.Format(I18NReposite.instance.getResString(GameResourceDef.I18N_App_Title), lobby.cellScore), title.ToString());
            // The game's resources-loaded command must reach the lobby after the scene message.
            TestScene.StepUntil(() => lobby.HasReceived(GlobalFrame.MDM_GF_GAME, CMD_CoinPusher.SUB_C_RES_LOADED));
        }, Isolated.LobbyArgs());
    }
}
