using System;
using System.IO;
using System.Text;
using System.Xml;
using UnityEngine;
using Xunit;

/// <summary>Notices, misc tips and the pullpar prize info window.</summary>
public class GuiNoticeTipsTests
{
    // In a trial room (cell score 10): a broadcast (448) scrolls in on the notice board and stays
    // its 20 s while the next one waits its turn, then the board goes; every 180 s the board shows
    // the trial room's next tip, the first with the daily limit of 1212.
    [Fact]
    public void NoticeBoardShowsBroadcastsInTurnAndTrialRoomTips()
    {
        Isolated.Run(() =>
        {
            Lobby lobby = play(10);
            broadcast(lobby, "第一条公告");
            broadcast(lobby, "second notice");
            TestScene.StepUntil(() => GameObject.Find("noticePanel/msgLabel") != null);
            UILabel message = GameObject.Find("noticePanel/msgLabel").GetComponent<UILabel>();
            Assert.Equal("第一条公告", message.text);
            Engine.Step(4 * 30);
            Assert.Equal(Screen.width / 4f, message.transform.localPosition.x, 0);
            Engine.Step(4 * 30 + 1);
            Assert.Equal(0f, message.transform.localPosition.x);
            Engine.Step(11 * 30);
            Assert.Equal("第一条公告", message.text);
            TestScene.StepUntil(() => message.text == "second notice", 2 * 30);
            Engine.Step(20 * 30);
            Assert.False(GameObject.Find("NGUICamera").transform.Find("noticePanel").gameObject.activeSelf);

            // about 180 s since the start, a second a frame, the player pressing a key each
            // minute (the idle player is quit after 150 s)
            Engine.FrameStep = 1f;
            int seconds = 0;
            TestScene.StepUntil(() =>
            {
                Engine.SetKey(KeyCode.A, ++seconds % 60 == 0);
                return message.gameObject.activeInHierarchy;
            }, 180);
            Engine.FrameStep = 1f / 30f;
            Assert.Contains("最多为3000枚", message.text);
            Assert.False(Engine.QuitRequested);
        }, Isolated.LobbyArgs());
    }

    // A system message (101/300) with the restart bit opens the update window, which stops the
    // launcher until it is confirmed (a chat-only message does not); the server's exception
    // notice (1062) opens the careful window, whose button quits the game.
    [Fact]
    public void UpdateWindowOnRestartAndCarefulWindowOnException()
    {
        Isolated.Run(() =>
        {
            Lobby lobby = play(100);
            PlayerInfo local = GameStatics.instance.getLocalPlayer();
            systemMessage(lobby, 1, "table chat");
            Engine.Step(10);
            Assert.Null(GameObject.Find("updateWinPanel"));
            systemMessage(lobby, 2, "restart");
            TestScene.StepUntil(() => GameObject.Find("updateWinPanel/btnConfirm") != null);
            Assert.True(WeaponManager.StopFire);
            int coins = local.bulletLeft;
            shoot();
            Assert.Equal(coins, local.bulletLeft);
            UICamera.Click(GameObject.Find("updateWinPanel/btnConfirm"));
            Engine.Step();
            Assert.Null(GameObject.Find("updateWinPanel"));
            shoot();
            Assert.Equal(coins - 1, local.bulletLeft);

            lobby.SendSocket(100, 1062, new byte[0]);
            TestScene.StepUntil(() => GameObject.Find("BecareFulPanel/outgamebutton") != null);
            Assert.True(WeaponManager.StopFire);
            UICamera.Click(GameObject.Find("BecareFulPanel/outgamebutton"));
            Engine.Step();
            Assert.True(Engine.QuitRequested);
        }, Isolated.LobbyArgs());
    }

    // The first time at the table the pullpar prize info window shows at once and holds the
    // mouse, with the first-time synthesis tip beside it; the tip's confirm blinks the compose
    // button; "don't show again" and close free the mouse and write the flags to tipsConfig.xml,
    // from where the next start reads them back.
    [Fact]
    public void FirstTimeTipsAndPrizeInfoWindowAreSavedToTipsConfig()
    {
        Isolated.Run(() =>
        {
            Lobby lobby = play(100);
            PlayerInfo local = GameStatics.instance.getLocalPlayer();
            GameObject window = GameObject.Find("pullparDropWindow");
            Assert.True(window.activeInHierarchy);
            Assert.NotNull(GameObject.Find("syntheEnableTipPanel"));
            Assert.False(GameLogicUtil.IsMouseFree());

            UICamera.Click(GameObject.Find("syntheEnableTipPanel/confirmBtn"));
            UIImageButton compose = GameObject.Find("Image Button (compose)").GetComponent<UIImageButton>();
            Engine.Step();
            Assert.Null(GameObject.Find("syntheEnableTipPanel"));
            Assert.Equal("compose1", compose.target.spriteName);
            Engine.Step(15);
            Assert.Equal("compose", compose.target.spriteName);

            UICamera.Click(window.transform.Find("doNotShow").gameObject);
            UICamera.Click(window.transform.Find("btnClose").gameObject);
            Engine.Step();
            Assert.True(window == null);
            Assert.True(GameLogicUtil.IsMouseFree());
            XmlDocument saved = new XmlDocument();
            saved.Load("Assets/StreamingAssets/tipsConfig.xml");
            XmlElement tips = (XmlElement)saved.SelectSingleNode("Root/tips[@USER_ID='" + local.userData.dwUserID + "']");
            Assert.Equal("0", tips.GetAttribute("IS_SHOW"));
            Assert.Equal("0", tips.GetAttribute("FT_SYNTHE_ENABLE"));
            Assert.Equal("1", tips.GetAttribute("FT_QC_TIPS"));

            TipsConfig.instance.mIsShow = TipsConfig.instance.mFtSyntheEnable = true;
            TipsConfig.instance.ReadCfg(local.userData);
            Assert.False(TipsConfig.instance.mIsShow);
            Assert.False(TipsConfig.instance.mFtSyntheEnable);
            Assert.True(TipsConfig.instance.mFtQcTips);
        }, Isolated.LobbyArgs());
    }

    // The game cursor from the start and the scratch cursor over the scratch area; a dropped auto
    // attack shows the stop banner and stops the launcher until its 10 shots are fired; another
    // player's level-up (1069) marks his side panel for a while; in a trial room the local
    // level-up is followed by the window of what the new rank unlocks.
    [Fact]
    public void CursorsStopFireAndLevelUpTips()
    {
        Isolated.Run(() =>
        {
            Lobby lobby = play(10);
            Texture2D gameCursor = (Texture2D)Resources.LoadAssetAtPath("Assets/RawAssets/Texture/Cursor/gameCursor.png", typeof(Texture2D));
            Texture2D scratchCursor = (Texture2D)Resources.LoadAssetAtPath("Assets/RawAssets/Texture/Cursor/lotteryCursor.png", typeof(Texture2D));
            Assert.Same(gameCursor, Engine.CursorTexture);
            GameObject area = GameObject.Find("oneControl(Control)");
            UICamera.Hover(area, true);
            Assert.Same(scratchCursor, Engine.CursorTexture);
            UICamera.Hover(area, false);
            Assert.Same(gameCursor, Engine.CursorTexture);

            // DropRec: auto attack of 10 shots (12), tag 9, count 1, not to the table, item 12
            MemoryStream drop = new MemoryStream();
            BinaryWriter w = new BinaryWriter(drop);
            w.Write(1);
            w.Write((byte)12);
            w.Write(9u);
            w.Write(1u);
            w.Write((byte)0);
            w.Write(12u);
            lobby.SendSocket(100, 1014, drop.ToArray());
            PlayerInfo local = GameStatics.instance.getLocalPlayer();
            int coins = local.bulletLeft;
            TestScene.StepUntil(() => GameObject.Find("bottomPanel/stop firing") != null);
            Assert.True(WeaponManager.StopFire);
            TestScene.StepUntil(() => !WeaponManager.StopFire);
            Assert.Equal(coins - 10, local.bulletLeft);
            Engine.Step(31);
            Assert.Null(GameObject.Find("bottomPanel/stop firing"));

            levelUp(lobby, 1, 2, 300);
            TestScene.StepUntil(() => GameObject.Find("TabelPlayerLU") != null);
            Engine.Step(4 * 30);
            Assert.Null(GameObject.Find("TabelPlayerLU"));

            levelUp(lobby, 0, 3, 700);
            TestScene.StepUntil(() => GameObject.Find("LevelUpPanel") != null);
            TestScene.StepUntil(() => GameObject.Find("rankDeblockingPanel/confirmBtn") != null, 5 * 30);
            Assert.Null(GameObject.Find("LevelUpPanel"));
            Assert.Equal("解锁功能<刮刮乐>", GameObject.Find("rankDeblockingPanel/scratchCardTitle").GetComponent<UILabel>().text);
            UICamera.Click(GameObject.Find("rankDeblockingPanel/confirmBtn"));
            Engine.Step();
            Assert.Null(GameObject.Find("rankDeblockingPanel"));
        }, Isolated.LobbyArgs());
    }

    // The level-up (1069): [u16 chair][u32 level][i32 exp].
    static void levelUp(Lobby lobby, int chair, uint level, int exp)
    {
        MemoryStream payload = new MemoryStream();
        BinaryWriter w = new BinaryWriter(payload);
        w.Write((ushort)chair);
        w.Write(level);
        w.Write(exp);
        lobby.SendSocket(100, 1069, payload.ToArray());
    }

    // Plays in a room of that cell score until the server's start state has come in.
    static Lobby play(uint cellScore)
    {
        return GuiQuickCollectLotteryTests.play(table => table.cellScore = cellScore);
    }

    // One press of the launch key.
    static void shoot()
    {
        TableKit.Press(KeyCode.Space);
        Engine.Step();
    }

    // The server's broadcast: [u16 length][GBK text].
    static void broadcast(Lobby lobby, string text)
    {
        byte[] gbk = Encoding.GetEncoding("GBK").GetBytes(text);
        MemoryStream payload = new MemoryStream();
        BinaryWriter w = new BinaryWriter(payload);
        w.Write((ushort)gbk.Length);
        w.Write(gbk);
        lobby.SendSocket(100, 448, payload.ToArray());
    }

    // The frame's system message (101/300): [u16 type][u16 length][GBK text].
    static void systemMessage(Lobby lobby, ushort type, string text)
    {
        byte[] gbk = Encoding.GetEncoding("GBK").GetBytes(text);
        MemoryStream payload = new MemoryStream();
        BinaryWriter w = new BinaryWriter(payload);
        w.Write(type);
        w.Write((ushort)gbk.Length);
        w.Write(gbk);
        lobby.SendSocket(101, 300, payload.ToArray());
    }
}
