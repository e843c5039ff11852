using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>A test scene's script started as host/'s --start starts it.</summary>
public class TestSceneScriptTests
{
    // host/ --start Test_btnFadingAction_mono puts the script on "StartupGlobalObject"; a
    // click on its IMGUI button "Rotation" starts its 5 s tween, which it pumps itself, turning the
    // object to 1080 degrees of roll (three turns) with yaw held at 180.
    [Fact]
    public void FadingActionScriptSpinsOnItsButton()
    {
        Isolated.Run(() =>
        {
            Type type = typeof(StartupEntryBase_mono).Assembly.GetType("Test_btnFadingAction_mono");
            GameObject go = new GameObject(GameResourceDef.Name_startupGlobalObj);
            go.AddComponent(type);
            Engine.Step();
            Assert.Equal(Vector3.zero, go.transform.localEulerAngles);

            Engine.Click(new Vector2(125, Screen.height - 125));
            Engine.Step();
            Engine.Step();
            Assert.InRange(go.transform.localEulerAngles.z, 0.001f, 5f);
            Engine.Step(74);
            Assert.Equal(180f, go.transform.localEulerAngles.y, 2);
            Assert.Equal(540f - 360f, go.transform.localEulerAngles.z, 2);
            Engine.Step(80);
            Assert.Equal(1080f - 3 * 360f, go.transform.localEulerAngles.z, 2);
        });
    }

    // --start Test_TestBehaviour: its start adds 10 and 1 in ClientDll and logs the sum, and each
    // of the library's two callbacks logs the sum with its text.
    [Fact]
    public void AddScriptLogsTheLibrarysSum()
    {
        Isolated.Run(() =>
        {
            StringWriter log = new StringWriter();
            Console.SetOut(log);
            new GameObject(GameResourceDef.Name_startupGlobalObj).AddComponent<Test_TestBehaviour>();
            Engine.Step();
            Assert.Equal("[Log] 11, 10 + 1\n[Log] 11, 10 + 1\n[Log] 11\n", log.ToString().Replace("\r", ""));
        });
    }
}
