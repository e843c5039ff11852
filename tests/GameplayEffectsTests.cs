using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Audio, particles, hints, camera effects and fading through their managers.</summary>
public class GameplayEffectsTests
{
    // AudioManager plays the clip of the configured resource id on an AudioSource named after
    // the sound (loading it first when needed) and lets a one-shot go when the clip ends;
    // ParticleManager instantiates the configured particle prefab (loading it by its resource id
    // first, here one other than the prefab id), and it goes after the given time or when its
    // ParticleSystem dies.
    [Fact]
    public void AudioAndParticlesPlayTheirConfiguredResources()
    {
        Isolated.Run(() =>
        {
            string prefabs = "Assets/RawAssets/Config/prefabConfig.bytes", resources = "Assets/RawAssets/Config/resources.bytes";
            File.WriteAllText(prefabs, File.ReadAllText(prefabs).Replace("resourceID=\"509\"", "resourceID=\"9509\""));
            File.WriteAllText(resources, File.ReadAllText(resources).Replace("id=\"509\"", "id=\"9509\""));
            TableKit.Play();
            AudioSource bgm = GameObject.Find("gamebgm.ogg").GetComponent<AudioSource>();
            Assert.Same(GameKernalObjects.resourceManager.getResource(4001), bgm.clip);
            Assert.True(bgm.loop && bgm.isPlaying);
            Assert.Equal("audioContainer", bgm.transform.parent.name);
            Assert.Equal(0.6f, bgm.volume, 4);
            AudioManager.instance.ChangeMusicVolume(0.5f);
            Assert.Equal(0.3f, bgm.volume, 4);

            AudioManager.instance.PlayAudio("hitbomb.wav");
            TestScene.StepUntil(() => TableKit.Shown("hitbomb.wav"), 5);
            AudioSource hit = GameObject.Find("hitbomb.wav").GetComponent<AudioSource>();
            Assert.Same(GameKernalObjects.resourceManager.getResource(4007), hit.clip);
            Assert.False(hit.loop);
            Assert.True(hit.isPlaying);
            Engine.Step(2);
            Assert.False(TableKit.Shown("hitbomb.wav"));
            AudioManager.instance.StopAudio("gamebgm.ogg");
            Engine.Step();
            Assert.False(AudioManager.instance.IsPlaying("gamebgm.ogg"));

            ParticleManager.instance.PlayParticle(9, new Vector3(1, 2, 3), 2f);
            TestScene.StepUntil(() => TableKit.Shown("ps09_cannonBlast(Clone)"), 5);
            GameObject blast = GameObject.Find("ps09_cannonBlast(Clone)");
            Assert.Equal(new Vector3(1, 2, 3), blast.transform.position);
            Assert.NotNull(blast.GetComponent<ParticleLifeDetector_mono>());
            Engine.Step(61);
            Assert.False(TableKit.Shown("ps09_cannonBlast(Clone)"));
            ParticleManager.instance.PlayParticle(9, new Vector3(3, 2, 1));
            Assert.Equal(new Vector3(3, 2, 1), GameObject.Find("ps09_cannonBlast(Clone)").transform.position);
            ParticleManager.instance.PlayParticle(24, GameObject.Find("Scene").transform, Vector3.up, Vector3.one, Vector3.zero);
            TestScene.StepUntil(() => TableKit.Shown("Scene/ps24_holdEnergy(Clone)"), 5);
            Assert.Equal(Vector3.up, GameObject.Find("Scene/ps24_holdEnergy(Clone)").transform.localPosition);
            Engine.Step(145);
            Assert.True(TableKit.Shown("ps09_cannonBlast(Clone)"));
            Engine.Step(10);
            Assert.False(TableKit.Shown("ps09_cannonBlast(Clone)"));
        }, Isolated.LobbyArgs());
    }

    // SmallGameHintMgr shows one hint at a time (a gold-coin count, then the queued crystal
    // one) with the energy bar dimmed until the queue is empty; DropCoinHintManager tallies returned
    // coins and puts the tally away; DropItemHintMgr's gift-box pop-up and a GameTips tip time out.
    [Fact]
    public void HintManagersShowOneHintAtATimeAndTimeThemOut()
    {
        Isolated.Run(() =>
        {
            TableKit.Play();
            UISprite energy = GameObject.Find("FilledSprite (energy)").GetComponent<UISprite>();
            GameKernalObjects.s_smallGameHintsMgr.PlayHintRequest(DropItemSubType.DropItemSubType_GoldCoin, 0, 350);
            GameKernalObjects.s_smallGameHintsMgr.PlayHintRequest(DropItemSubType.DropItemSubType_Crystal, 0, 20);
            Engine.Step(30);
            Assert.True(TableKit.Shown("GoldCoin") && !TableKit.Shown("crystal"));
            Assert.Equal("pd3 pd5 pd0", GameObject.Find("GoldCoin/num2").GetComponent<UISprite>().spriteName + " "
                + GameObject.Find("GoldCoin/num1").GetComponent<UISprite>().spriteName + " "
                + GameObject.Find("GoldCoin/num0").GetComponent<UISprite>().spriteName);
            Assert.Equal(0.2470588f, energy.color.r, 3);
            TestScene.StepUntil(() => TableKit.Shown("crystal"), 120);
            Assert.False(TableKit.Shown("GoldCoin"));
            TestScene.StepUntil(() => !TableKit.Shown("crystal"), 120);
            Engine.Step(30);
            Assert.Equal(Color.white, energy.color);

            GameKernalObjects.s_dropCoinHintMgr.AddCoin(1);
            GameKernalObjects.s_dropCoinHintMgr.AddCoin(12);
            Engine.Step(60);
            Assert.Equal("1", GameObject.Find("dropCoinHintPanel/tensDigit").GetComponent<UISprite>().sprite.name);
            Assert.Equal("3", GameObject.Find("dropCoinHintPanel/singleDigit").GetComponent<UISprite>().sprite.name);
            Engine.Step(100);
            Assert.False(TableKit.Shown("dropCoinHintPanel"));

            GameKernalObjects.s_dropItemHintMgr.PlayDropItemHint(DropItemHint_E.GiftBox1, 230);
            GameTips.instance.Show(GameTips.GameTips_E.SgPushAll, NGUIPanelObjects.s_centerPanel, Vector3.zero, 2f);
            Engine.Step();
            Assert.True(TableKit.Shown("dropItemHintPanel"));
            Assert.True(TableKit.Shown("centerPanel/GameTipsPanel/pushAll"));
            Engine.Step(90);
            Assert.False(TableKit.Shown("dropItemHintPanel"));
            Engine.Step(30);
            Assert.False(TableKit.Shown("centerPanel/GameTipsPanel/pushAll"));
        }, Isolated.LobbyArgs());
    }

    // CamEffectMgr's hit screen shows the broken-glass sprite for 4 s, fades it and removes
    // it; its shake plays the main camera's "pig_camera"; its fade-in fades the black sprite in over
    // 1 s, calls the one-shot listener, holds for its time, fades out and goes. GameObjectFading_mono
    // (as the blood bar uses it) fades a bar's renderers out, hides them and gives back their shader.
    [Fact]
    public void CameraEffectsAndFadingRunTheirCourse()
    {
        Isolated.Run(() =>
        {
            TableKit.Play();
            GameKernalObjects.s_camEffectMgr.Begin(CamEffect_E.HIT_SCREEN);
            GameKernalObjects.s_camEffectMgr.Begin(CamEffect_E.SHAKE);
            Assert.True(Camera.mainCamera.animation.IsPlaying("pig_camera"));
            int fadedIn = 0;
            ScreenFadeing.onFadeInFinished = delegate { fadedIn++; };
            GameKernalObjects.s_camEffectMgr.Begin(CamEffect_E.FADE_IN, 2f);
            Engine.Step(15);
            float alpha = GameObject.Find("camEffPanel/fadeInOut").GetComponent<UISprite>().alpha;
            Assert.InRange(alpha, 0.2f, 0.8f);
            Engine.Step(20);
            Assert.Equal(1, fadedIn);
            Assert.Equal(1f, GameObject.Find("camEffPanel/fadeInOut").GetComponent<UISprite>().alpha);
            Engine.Step(70);
            Assert.True(TableKit.Shown("camEffPanel/Sprite (break_camera)"));
            Assert.True(TableKit.Shown("camEffPanel/fadeInOut"));
            Engine.Step(25);
            Assert.False(TableKit.Shown("camEffPanel/fadeInOut"));
            Assert.Null(GameKernalObjects.s_camEffectMgr.GetComponent<ScreenFadeing>());
            Assert.Equal(1, fadedIn);
            Assert.InRange(GameObject.Find("camEffPanel/Sprite (break_camera)").GetComponent<UISprite>().alpha, 0.1f, 0.9f);
            Engine.Step(25);
            Assert.False(TableKit.Shown("camEffPanel/Sprite (break_camera)"));

            GameObject bar = GameObject.Find("bloodBufferContainer").transform.GetChild(0).gameObject;
            Renderer renderer = bar.GetComponentInChildren<Renderer>();
            Shader shader = renderer.material.shader;
            bar.AddComponent<GameObjectFading_mono>().startFading(true, 0.5f);
            Engine.Step(8);
            Assert.InRange(renderer.material.color.a, 0.01f, 0.99f);
            Assert.Equal("Transparent/Diffuse", renderer.material.shader.name);
            Engine.Step(10);
            Assert.False(renderer.enabled);
            Assert.Same(shader, renderer.material.shader);
            Assert.Null(bar.GetComponent<GameObjectFading_mono>());
        }, Isolated.LobbyArgs());
    }
}
