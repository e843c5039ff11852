using System;
using UnityEngine;
using Xunit;

/// <summary>The pusher arm, its clear push, and the side barrier.</summary>
public class GameplayTableTests
{
    /// <summary>The nearest (lowest z) the arm comes in the given frames.</summary>
    static float sweep(int frames)
    {
        float front = float.MaxValue;
        for (int i = 0; i < frames; i++)
        {
            Engine.Step();
            front = Math.Min(front, GameKernalObjects.s_pusherStrike.transform.position.z);
        }
        return front;
    }

    // The arm sweeps between z 17 and 10.5 on its timer; the wheel's clear push sends it on
    // one deep sweep to z 4 with the push-all hint and particle, then it goes back to sweeping.
    [Fact]
    public void ArmSweepsAndClearPushGoesToTheFront()
    {
        Isolated.Run(() =>
        {
            TableKit.Play();
            Transform arm = GameKernalObjects.s_pusherStrike.transform;
            Assert.Equal(17f, arm.position.z, 1);
            Assert.Equal(10.5f, sweep(240), 1);
            Assert.Equal(17f, arm.position.z, 1);

            TableKit.SpinWheelTo(DropItemSubType.DropItemSubType_ClearPush, 1);
            TestScene.StepUntil(() => GameKernalObjects.s_pullpar.GetCurState() == PullparState.SmallGameRunning, 200);
            Assert.NotNull(GameObject.Find("pushAllPanel"));
            Engine.Step();
            Assert.NotNull(GameObject.Find("ps23_pushAll(Clone)"));
            // the lay-coin tip shows as the arm reaches the front, and goes as it is back
            TestScene.StepUntil(() => GameObject.Find("layCoinTips") != null, 400);
            Assert.Equal(4f, arm.position.z, 1);
            TestScene.StepUntil(() => GameObject.Find("layCoinTips") == null, 400);
            Assert.Equal(17f, arm.position.z, 1);
            Assert.Null(GameObject.Find("pushAllPanel"));
            Assert.Equal(PullparState.Idle, GameKernalObjects.s_pullpar.GetCurState());
            Assert.Equal(10.5f, sweep(240), 1);
        }, Isolated.LobbyArgs());
    }

    // The wheel's barrier up raises the side barrier in 2 s with its hint and fire, holds it
    // for its 10 s, then lowers it in 2 s and puts the fire out.
    [Fact]
    public void BarrierUpRaisesTheSideBarrierForItsTime()
    {
        Isolated.Run(() =>
        {
            TableKit.Play();
            Transform barrier = GameObject.Find("pusherSideBarrierDynamic").transform;
            GameObject fire = GameObject.Find("Scene").transform.Find("Double_fire_a").gameObject;
            Assert.Equal(-4f, barrier.position.y);
            Assert.False(fire.activeSelf);

            TableKit.SpinWheelTo(DropItemSubType.DropItemSubType_BarrierUp, 1);
            TestScene.StepUntil(() => GameKernalObjects.s_pullpar.GetCurState() == PullparState.SmallGameRunning, 200);
            Assert.NotNull(GameObject.Find("BarrierUpPanel"));
            Assert.True(fire.activeSelf);
            Engine.Step(30);
            Assert.InRange(barrier.position.y, -3.5f, 0f);
            Engine.Step(31);
            Assert.Equal(0.3835421f, barrier.position.y, 4);
            Engine.Step(295);
            Assert.Equal(0.3835421f, barrier.position.y, 4);
            Engine.Step(35);
            Assert.InRange(barrier.position.y, -3.5f, 0f);
            Assert.True(fire.activeSelf);
            Engine.Step(30);
            Assert.Equal(-4f, barrier.position.y, 4);
            Assert.False(fire.activeSelf);
            Assert.Equal(PullparState.Idle, GameKernalObjects.s_pullpar.GetCurState());
        }, Isolated.LobbyArgs());
    }
}
