using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The AUI immediate-mode framework and the AUI demo.</summary>
public class AUITests
{
    static List<string> s_events = new List<string>();

    // The game's start component drives the AUI stage: the pointer's moves, in/out and button
    // events go to the top-most object under it (a button then raises its click), tweens run with
    // their easing, and sprite sheets loop, play once or ping-pong at their frame rate.
    [Fact]
    public void StageDispatchesMouseRunsTweensAndSpriteSheets()
    {
        Isolated.Run(() =>
        {
            TestScene.Build();
            TestScene.Start();
            TestScene.StepUntil(() => GameKernalObjects.s_guiImplMgr != null);
            Engine.FrameStep = 0.1f;
            AUIAtlas atlas = atlasWith("panel", 200, 100, "btn", 120, 30, "sheet", 40, 20);

            AUIDisplayObjectContainer box = new AUIDisplayObjectContainer();
            box.x = 100;
            box.y = 100;
            AUIImage panel = new AUIImage(atlas, "panel");
            AUIImageButton button = new AUIImageButton(atlas, "btn");
            button.x = 50;
            button.y = 20;
            box.addChild(panel);
            box.addChild(button);
            AUIStage.instance.addChild(box);
            record(panel, "panel");
            record(button, "button");

            pointTo(160f, 130f);        // over the button, which lies over the panel
            Engine.Click(new Vector2(160f, Screen.height - 130f));
            Engine.Step();
            pointTo(110f, 110f);        // over the panel only
            pointTo(400f, 400f);        // over nothing
            Assert.Equal(new string[] { "button 1", "button 2", "button 4", "button 100", "button 5",
                "panel 1", "button 3", "panel 2", "panel 3" }, s_events.ToArray());

            AUITweener tween = new AUITweener(1f);
            tween.method = AUITweener.TweenMethod.EaseIn;
            float progress = -1f;
            tween.onProgress = delegate(float f) { progress = f; };
            tween.onFinished = delegate(AUITweener t) { s_events.Add("tween done"); };
            tween.StartTween();
            Engine.Step(5);
            Assert.Equal(1f - Mathf.Sin(0.25f * Mathf.PI), progress, 4);
            Engine.Step(5);
            Assert.Equal(1f, progress);
            Assert.Equal(AUITweener.TweenState.END, tween.State);
            Assert.Contains("tween done", s_events);

            AUISpriteSheet loop = new AUISpriteSheet_Loop(atlas, "sheet", 10, 10, 3, 10);
            AUISpriteSheet once = new AUISpriteSheet_Once(atlas, "sheet", 10, 10, 3, 10);
            AUISpriteSheet pingpong = new AUISpriteSheet_Pingpong(atlas, "sheet", 10, 10, 3, 10);
            foreach (AUISpriteSheet sheet in new AUISpriteSheet[] { loop, once, pingpong })
            {
                record(sheet, sheet.mode.ToString());
                AUIStage.instance.addChild(sheet);
                sheet.play();
            }
            string frames = "";
            for (int i = 0; i < 6; i++)
            {
                Engine.Step();
                frames += frame(loop) + "" + frame(once) + frame(pingpong) + " ";
            }
            Assert.Equal("111 222 021 120 221 022 ", frames);
            Assert.False(once.playing);
            Assert.Contains("Once 104", s_events);
            Assert.Contains("PingPong 105", s_events);
            Assert.Contains("PingPong 106", s_events);

            // A sheet whose sprite the atlas lacks draws nothing
            StringWriter log = new StringWriter();
            Console.SetOut(log);
            AUIStage.instance.addChild(new AUISpriteSheet_Loop(atlas, "none", 10, 10, 3, 10));
            Engine.Step();
            Assert.DoesNotContain("[Error]", log.ToString());
        });
    }

    // The AUI demo scene: StartupEntry and DemoWindow on one object. The "DemoWindow" button
    // attaches the window to the stage and fades it in; hovering its close button shows a
    // prompt, its background drags it, and a second click fades it out as it faded in and
    // detaches it after the tween.
    [Fact]
    public void DemoWindowOpensDragsAndCloses()
    {
        Isolated.Run(() =>
        {
            Engine.FrameStep = 0.1f;
            AUIAtlas atlas = atlasWith("dialog", 262, 247, "btnEmotion", 120, 40, "guideGirl", 100, 150,
                "spriteSheet", 505, 376, "starBg", 64, 64, "star", 32, 32);
            GameObject demo = new GameObject("StartupGlobalObject");
            demo.AddComponent<StartupEntry>();
            DemoWindow window = demo.AddComponent<DemoWindow>();
            window.demoAtlasPrefab = atlas.gameObject;
            Engine.Step();

            Engine.Click(new Vector2(70f, Screen.height - 25f));   // "DemoWindow"
            Engine.Step();
            Assert.True(window.showing);
            AUIDraggablePanel panel = (AUIDraggablePanel)AUIStage.instance.getChildAt(0);
            Engine.Step(2);
            float shown = panel.alpha;
            Engine.Step(3);
            Assert.Equal(1f, panel.alpha);

            int parts = panel.numChildren;
            pointTo(panel.x + 355f, panel.y + 15f);                 // the close button
            Assert.Equal(parts + 1, panel.numChildren);
            pointTo(panel.x + 5f, panel.y + 150f);                  // the background
            Assert.Equal(parts, panel.numChildren);
            float x = panel.x, y = panel.y;
            Engine.SetMouseButton(0, true);
            Engine.Step();
            pointTo(panel.x + 35f, panel.y + 170f);
            Engine.SetMouseButton(0, false);
            Engine.Step();
            Assert.Equal(new Vector2(x + 30f, y + 20f), new Vector2(panel.x, panel.y));

            Engine.Click(new Vector2(70f, Screen.height - 25f));
            Engine.Step(3);
            Assert.Equal(1f, shown + panel.alpha, 4);
            Assert.True(window.showing);
            Engine.Step(3);
            Assert.False(window.showing);
            Assert.Equal(0, AUIStage.instance.numChildren);
        });
    }

    // An atlas object with the named sprites (name, width, height, ...) on a 512x512 texture.
    static AUIAtlas atlasWith(params object[] sprites)
    {
        AUIAtlas atlas = new GameObject("auiAtlas").AddComponent<AUIAtlas>();
        atlas.atlasTexture = new Texture2D(512, 512);
        for (int i = 0; i < sprites.Length; i += 3)
        {
            int w = (int)sprites[i + 1], h = (int)sprites[i + 2];
            AUIAtlasInnerSprite sprite = new AUIAtlasInnerSprite((string)sprites[i], "", new Rect(0f, 0f, w / 512f, h / 512f));
            sprite.width = w;
            sprite.height = h;
            atlas.sprites.Add(sprite);
        }
        return atlas;
    }

    // Records the events 1..9 (mouse), 100 (click) and 104..106 (sprite sheet) of an object as they reach it.
    static void record(AUIDisplayObject target, string name)
    {
        foreach (int type in new int[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 100, 104, 105, 106 })
        {
            target.addEventListener(type, delegate(AUIEvent e)
            {
                if (e.target == target)
                {
                    s_events.Add(name + " " + e.eventType);
                }
            });
        }
    }

    // Moves the pointer to a GUI point (y down) and runs a frame.
    static void pointTo(float x, float y)
    {
        Engine.MousePosition = new Vector3(x, Screen.height - y, 0f);
        Engine.Step();
    }

    static int frame(AUISpriteSheet sheet)
    {
        return (int)typeof(AUISpriteSheet).GetField("m_currentFrame", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(sheet);
    }
}
