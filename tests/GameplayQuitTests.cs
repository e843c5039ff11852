using System;
using UnityEngine;
using Xunit;

/// <summary>The idle auto-quit, Escape's exit dialog and the lobby's exit.</summary>
public class GameplayQuitTests
{
    // Escape asks to quit, but the quit is cancelled and the exit dialog opens (holding the
    // mouse); its cancel closes it; its quit button ends the game.
    [Fact]
    public void EscapeOpensTheExitDialogWhoseQuitEndsTheGame()
    {
        Isolated.Run(() =>
        {
            TableKit.Play();
            TableKit.Press(KeyCode.Escape);
            Engine.Step();
            Assert.True(TableKit.Shown("IsExitGamePanel"));
            Assert.False(Engine.QuitRequested);
            Assert.False(GameLogicUtil.IsMouseFree());
            UICamera.Click(GameObject.Find("IsExitGamePanel/btnCancel"));
            Engine.Step();
            Assert.False(TableKit.Shown("IsExitGamePanel"));
            Assert.True(GameLogicUtil.IsMouseFree());

            TableKit.Press(KeyCode.Escape);
            Engine.Step();
            UICamera.Click(GameObject.Find("IsExitGamePanel/btnQuit"));
            Engine.Step();
            Assert.True(Engine.QuitRequested);
        }, Isolated.LobbyArgs());
    }

    // After 120 s without input a 30 s countdown shows and then the game quits; any key
    // starts the idle time again and hides the countdown.
    [Fact]
    public void IdleCountsDownAndQuits()
    {
        Isolated.Run(() =>
        {
            TableKit.Play();
            Engine.Step(3590);
            Assert.False(TableKit.Shown("exitTipPlane(Plane)"));
            Engine.Step(40);
            Assert.Equal("29", GameObject.Find("exitTipPlane(Plane)/exitTimeTip(Lable)").GetComponent<UILabel>().text);
            TableKit.Press(KeyCode.A);
            Assert.False(TableKit.Shown("exitTipPlane(Plane)"));
            Engine.Step(4500);
            Assert.False(Engine.QuitRequested);
            Assert.Equal("0", GameObject.Find("exitTipPlane(Plane)/exitTimeTip(Lable)").GetComponent<UILabel>().text);
            TestScene.StepUntil(() => Engine.QuitRequested, 60);
        }, Isolated.LobbyArgs());
    }

    // The lobby going away (its parent mutex released) ends the game.
    [Fact]
    public void LobbyExitEndsTheGame()
    {
        Isolated.Run(() =>
        {
            Lobby lobby = TableKit.Play();
            Engine.Step(10);
            Assert.False(Engine.QuitRequested);
            lobby.ReleaseParent();
            TestScene.StepUntil(() => Engine.QuitRequested, 300);
            Assert.False(TableKit.Shown("IsExitGamePanel"));
        }, Isolated.LobbyArgs());
    }
}
