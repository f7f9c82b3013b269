using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ComponentTests
{
    /// <summary>
    /// A fresh launch, then a small example scene doing the engine's part, loaded and woken. It
    /// stands in for "game" (index 0) until the next launch registers the game's again.
    /// </summary>
    static void Example(Action build)
    {
        Play.Launch();
        Engine.RegisterScene("game", build);
        Engine.LoadScene("game");
    }
    static GameObject Go(string name, GameObject parent = null, bool ui = false)
    {
        var g = new GameObject(name);
        if (ui) g.AddComponent<RectTransform>();
        if (parent != null) g.transform.SetParent(parent.transform, false);
        return g;
    }
    static float Rate(GameObject g) => g.GetComponent<ParticleSystem>().emission.rateOverTime.constant;
    static Vector2 At(string path) => ((RectTransform)GameObject.Find(path).transform).anchoredPosition;
    static void Near(float expected, float actual) => Assert.Equal(expected, actual, 3);
    static void NoException() => Assert.DoesNotContain("exception:", Play.Log.ToString());

    [Fact]
    public void EachCharactersTrailFollowsItsMovesAndLaddersRaiseDust()
    {
        Play.Launch();
        foreach (var ch in new[] { "default", "chick", "chicken" })
        {
            PPSerialization.Save("nowCharacter", ch);
            Play.Run("click StageManager StageMaker loaddd; click UIManager ButtonManager StartGame");
            var player = Play.Stage.player.transform;
            Play.Climb(5);
            var dust = Play.Get<ParticleMaker>("ParticleMaker").LadderParticleObjs[0];
            Assert.Equal(50, Rate(dust));
            var before = player.position;
            Play.Climb(1);
            Play.Run("wait 0.3");
            Assert.Equal(0, Rate(dust));
            if (ch == "default")
            {
                var t = player.GetComponent<Particle_footprint>().traces;
                Assert.Equal(before, t[4].transform.position);
                Assert.False(t[0].activeSelf);
            }
            else if (ch == "chick")
                Assert.Equal(player.position, player.GetComponent<Particle_seat>().traces[4].transform.position);
            else
            {
                var t = player.GetComponent<Particle_trace>().traces;
                Assert.Equal(before, t[0].transform.position);
                Assert.Equal(new Vector3(0, 0, 0), t[4].transform.position);
                Assert.Equal(5, t[4].GetComponent<Animator>().triggers.Count);
            }
        }
        NoException();
    }

    [Fact]
    public void ParticleMakerReusesEachPoolRoundRobinAndEndsEveryBurst()
    {
        Play.Launch();
        var pm = Play.Get<ParticleMaker>("ParticleMaker");
        for (int i = 0; i < 11; i++) pm.MakeMoveParticle(new Vector3(i, 0, 0));
        Assert.Equal(1, pm.MPIdx);
        Assert.Equal(new Vector3(10, 0.5f, 0), pm.MoveParticleObjs[0].transform.position);
        Assert.Equal(5, Rate(pm.MoveParticleObjs[9]));
        Engine.Run(0.2f);
        Assert.Equal(0, Rate(pm.MoveParticleObjs[9]));
        pm.MakeMoveParticle(Vector3.zero, 7, 0.5f);
        pm.MakeObstacleParticle(Vector3.one);
        Assert.Equal(new Vector3(1, 1.4f, 1), pm.ObstacleParticleObjs[0].transform.position);
        Assert.Equal(100, Rate(pm.ObstacleParticleObjs[0]));
        Engine.Run(0.2f);
        Assert.Equal(0, Rate(pm.ObstacleParticleObjs[0]));
        Assert.Equal(7, Rate(pm.MoveParticleObjs[1]));
        Engine.Run(0.4f);
        Assert.Equal(0, Rate(pm.MoveParticleObjs[1]));
        NoException();
    }

    [Fact]
    public void PolaroidIsCapturedSavedAsPngAndSharedThirtyFramesLater()
    {
        Play.Launch();
        var shown = Play.Run("click UIManager SaveScreenshot SaveCertificate; wait 0.1; click UIManager SaveScreenshot btn; wait 0.93");
        Assert.Equal(64, Play.Get<Image>("Canvas/Polaroid/Photo").sprite.texture.width);
        Assert.NotNull(GameObject.Find("Canvas/ClosePicBtn"));
        var file = Path.Combine(Play.Folder, "screenshot.png");
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(file).Take(4));
        Assert.DoesNotContain("startActivity", shown);
        shown = Play.Run("wait 0.0333");
        Assert.Contains("android: android.net.Uri.parse(file://" + file + ")", shown);
        Assert.Contains("currentActivity.startActivity(android.content.Intent.createChooser)", shown);
        Assert.Contains("startActivity", Play.Run("up Canvas/Polaroid/ShareButton; wait 1"));
        NoException();
    }

    [Fact]
    public void ButtonsSinkWhilePressedAndActOnRelease()
    {
        Play.Launch(beforeLoad: _ =>
        {
            PPSerialization.Save("version", 2);
            PPSerialization.Save("bestStage", new[] { 3, -1, -1, -1, -1, -1, -1, -1, -1, -1 });
        });
        Play.Stage.WorldScroll.transform.parent.gameObject.SetActive(true);
        var open = "Canvas/StagePanel/WorldScroll/Stage1";
        Play.Run("down " + open);
        Near(8.7f - 5.82f, At(open + "/btn").y);
        Assert.Contains("sound: clip0 at 0.2", Play.Run("up " + open));
        Near(8.7f, At(open + "/btn").y);
        Assert.DoesNotContain("sound", Play.Run("down Canvas/StagePanel/WorldScroll/Stage5; up Canvas/StagePanel/WorldScroll/Stage5"));
        Near(0, At("Canvas/StagePanel/WorldScroll/Stage5/btn").y);

        var start = GameObject.Find("Canvas/PlayPanel/StartButton/Image").transform;
        Play.Run("down Canvas/PlayPanel/StartButton");
        Near(0.95f, start.localScale.x);
        Engine.Step();
        Near(0.925f, start.localScale.x);
        Assert.Contains("sound: clip0 at 0.2", Play.Run("up Canvas/PlayPanel/StartButton"));
        Near(1, start.localScale.x);

        Play.Run("down Canvas/MuteButton");
        Near(-6, At("Canvas/MuteButton/btn").y);
        Play.Run("up Canvas/MuteButton");
        Near(-3, At("Canvas/MuteButton/btn").y);
        Play.Run("down Canvas/MuteButton; up Canvas/MuteButton");
        Near(0, At("Canvas/MuteButton/btn").y);

        var options = GameObject.Find("Canvas").transform.Find("OptionPanel").gameObject;
        options.SetActive(true);
        Play.Run("up Canvas/OptionPanel/BackButton");
        Assert.True(options.activeSelf);
        Engine.Step();
        Assert.False(options.activeSelf);
        NoException();
    }

    [Fact]
    public void ToggleButtonAndButtonActionsFlipTheirState()
    {
        Example(() =>
        {
            var sound = Go("SoundManager");
            sound.AddComponent<AudioSource>();
            sound.AddComponent<SoundManager>().clips = new[] { new AudioClip { name = "click" } };
            var b = Go("Toggle", null, true);
            Go("btn", b, true).transform.localPosition = new Vector3(0, 10, 0);
            var m = b.AddComponent<UIButtonMovement>();
            m.onNoff = true;
            m.inner = Go("inner", b, true);
            m.inner.AddComponent<Image>();
            m.onSprite = new Sprite { name = "on" };
            m.offSprite = new Sprite { name = "off" };
            var target = Go("Target");
            foreach (var use in new[] { UIButtonScript.ButtonUse.TickTockObject, UIButtonScript.ButtonUse.ActivateObject })
            {
                var s = Go(use.ToString()).AddComponent<UIButtonScript>();
                s.GameObject = target;
                s.thisButton = use;
            }
        });
        Engine.Step();
        var inner = Play.Get<Image>("Toggle/inner");
        Assert.Equal("off", inner.sprite.name);
        Near(10, At("Toggle/btn").y);
        Assert.DoesNotContain("sound", Play.Run("down Toggle; up Toggle"));
        Assert.Equal("on", inner.sprite.name);
        Near(6.18f, At("Toggle/btn").y);
        Play.Run("down Toggle; up Toggle");
        Assert.Equal("off", inner.sprite.name);
        Near(10, At("Toggle/btn").y);

        var target = GameObject.Find("Target");
        Play.Run("up TickTockObject; wait 0.1");
        Assert.False(target.activeSelf);
        Play.Run("up TickTockObject; wait 0.1");
        Assert.True(target.activeSelf);
        target.SetActive(false);
        Play.Run("up ActivateObject; wait 0.1");
        Assert.True(target.activeSelf);
        NoException();
    }

    [Fact]
    public void IntroFadesAndHidesItsPanelsAndEffectsRun()
    {
        Application.targetFrameRate = 60;
        Play.Launch();
        Assert.Equal(30, Application.targetFrameRate);
        Assert.Null(GameObject.Find("DailyPopup1"));
        Assert.Null(GameObject.Find("DailyPopup2"));
        var blink = Play.Get<BlinkingImage>("Blink");
        blink.Image1 = new Sprite { name = "1" };
        blink.Image2 = new Sprite { name = "2" };
        var pull = Go("Pull", GameObject.Find("Canvas"), true).AddComponent<UILogoPanel>();
        pull.StartCoroutine(pull.WaitAndPull());
        Assert.NotNull(GameObject.Find("EditGroup"));
        Engine.Step();
        Assert.Null(GameObject.Find("EditGroup"));
        var logo = Play.Get<Image>("LogoPanel");
        var seen = "";
        for (int f = 2; f <= 50; f++)
        {
            Assert.Equal(f >= 6, Play.Get<Animator>("TapToStart").GetBool("timer"));
            Assert.Equal(f < 31, logo.gameObject.activeSelf);
            if (f < 31) Near(f <= 16 ? 1 : 1 - (f - 16) / 15f, logo.color.a);
            if (f == 15) Near(130 * (1 - Mathf.Pow(0.9f, 15)), pull.GetComponent<RectTransform>().anchoredPosition.y);
            Assert.Equal(f < 16, pull.gameObject.activeSelf);
            seen += Play.Get<Image>("Blink").sprite?.name ?? "-";
            Engine.Step();
        }
        Assert.Matches("^-*2{16}1{16}2", seen);
        NoException();
    }

    [Fact]
    public void ScrollListSnapsToTheNearestItemAndStopsAtTheEnds()
    {
        Example(() =>
        {
            var list = Go("List", null, true);
            var content = Go("Content", list, true);
            list.AddComponent<ScrollRect>().content = (RectTransform)content.transform;
            var s = list.AddComponent<scrollview>();
            s.scrollView = content;
            s.DISTANCE = 200;
            s.LIMIT = 100;
            s.biggerSelected = true;
            s.selected = 1;
            for (int i = 0; i < 4; i++) s.contents.Add(Go("Item" + i, content, true));
        });
        var sv = Play.Get<scrollview>("List");
        var content = sv.scrollView.transform;
        Assert.Equal(new Vector3(-200, -76, 0), content.localPosition);
        Assert.Equal(new Vector3(600, 0, 0), sv.contents[3].transform.localPosition);
        Play.Run("drag List -290");
        var rect = Play.Get<ScrollRect>("List");
        Engine.Pointer(rect.gameObject, "down");
        rect.velocity = new Vector2(11, 0);
        Engine.Pointer(rect.gameObject, "up");
        var x = content.localPosition.x;
        Engine.Step();
        Assert.Equal(x, content.localPosition.x);
        rect.velocity = new Vector2(10, 0);
        Play.Run("wait 2");
        Assert.Equal(Vector2.zero, rect.velocity);
        Assert.Equal(2, sv.selected);
        Assert.Equal(-400, content.localPosition.x, 0);
        Near(500, sv.contents[2].transform.localScale.x);
        Near(200, sv.contents[1].transform.localScale.x);
        Play.Run("drag List -1000; wait 2");
        Assert.Equal(3, sv.selected);
        Play.Run("drag List 2000; wait 4");
        Assert.Equal(0, sv.selected);
        Assert.Equal(0, content.localPosition.x, 0);
        NoException();
    }

    [Fact]
    public void SeesawComponentsDoTheirPartsInAnExampleScene()
    {
        Example(() =>
        {
            var seesaw = Go("seesaw");
            seesaw.transform.position = new Vector3(0, 1, 0);
            var gw = seesaw.AddComponent<GoWhere>();
            gw.On = true;
            gw.Degreelimit = 18;
            Go("goLeft"); Go("goRight");
            seesaw.AddComponent<Rigidbody>();
            seesaw.AddComponent<HingeJoint>();
            seesaw.AddComponent<SeesawYFIx>();
            var w = Go("warning");
            Go("text", Go("bubble", w)).AddComponent<TextMesh>();
            var wc = w.AddComponent<warning>();
            wc.size = 4; wc.xPos = 2; wc.msg = "tilt";
            var pb = Engine.Template("score");
            Engine.Template("label").AddComponent<TextMesh>().transform.SetParent(pb.transform);
            Go("board").AddComponent<scoreboard>().scorePb = new[] { pb };
            var box = Go("catbox", Go("box"));
            Go("closed", box);
            for (int i = 1; i <= 5; i++)
            {
                var piece = Go("piece" + i, box);
                piece.transform.localPosition = new Vector3(i, 0, 0);
                piece.AddComponent<Rigidbody>();
                piece.SetActive(false);
            }
            GameObject.Find("box").AddComponent<SA>();
            var needle = Go("needle");
            needle.AddComponent<Animator>();
            needle.AddComponent<turntable_needle>().turntable = Go("turntable");
            GameObject.Find("turntable").AddComponent<Rigidbody>();
            Go("fall").AddComponent<obstacle>();
            Go("sway").AddComponent<obstacle>();
            var animal = Go("animal");
            animal.AddComponent<Animator>().runtimeAnimatorController.animationClips = new[] { new AnimationClip(), new AnimationClip(), new AnimationClip() };
            animal.AddComponent<Rigidbody>();
            var rm = animal.AddComponent<ramdomMove>();
            rm.JumpLenght = 2; rm.MoveFrequency = 1; rm.StepMinMax = new Vector2(3, 4);
            var pm = Go("cloud").AddComponent<PerlinMove>();
            pm.subject = Go("puff", pm.gameObject).transform;
            pm.power = 2; pm.speed = 1;
            Go("spark", Go("ball")).AddComponent<ParticleScript>();
        });
        MainMenuVariables.MenuState = "play";
        Engine.Step();
        var seesaw = GameObject.Find("seesaw").transform;
        var tm = GameObject.Find("warning/bubble/text").GetComponent<TextMesh>();
        Assert.Null(GameObject.Find("goLeft"));
        Assert.Equal(80, tm.fontSize);
        Assert.Equal("tilt\n4", tm.text);
        Assert.Equal(Color.yellow, tm.color);
        Assert.Equal(new Vector3(2, 6, 0), GameObject.Find("warning").transform.position);
        seesaw.eulerAngles = new Vector3(0, 0, 30);
        Engine.Step();
        Assert.NotNull(GameObject.Find("goRight"));
        Assert.Equal(new Vector3(Mathf.Sqrt(3), 7, 0), GameObject.Find("warning").transform.position);
        seesaw.eulerAngles = new Vector3(0, 0, -30);
        Engine.Step();
        Assert.NotNull(GameObject.Find("goLeft"));
        Assert.Null(GameObject.Find("goRight"));
        Assert.Equal(3, seesaw.GetComponent<Rigidbody>().AddedForce.y);

        Play.Get<scoreboard>("board").scoring(7, 2);
        var label = GameObject.Find("score(Clone)").transform;
        Assert.Equal(seesaw.position + new Vector3(2, 5, 0), label.position);
        Assert.Equal("+7", label.GetChild(0).GetComponent<TextMesh>().text);

        Play.Get<SA>("box").SA1_OpenBox();
        Assert.Null(GameObject.Find("box/catbox/closed"));
        Assert.Equal(new Vector3(6000, 0, 0), GameObject.Find("box/catbox/piece3").GetComponent<Rigidbody>().AddedForce);

        GameObject.Find("fall").transform.position = new Vector3(0, -10.5f, 0);
        GameObject.Find("sway").transform.position = new Vector3(0, 9.5f, 0);
        var ball = GameObject.Find("ball").transform;
        ball.position = new Vector3(3, 4, 5);
        Engine.Step();
        Assert.Null(GameObject.Find("fall"));
        Assert.NotNull(GameObject.Find("sway"));
        Assert.Null(GameObject.Find("spark").transform.parent);
        Assert.Equal(ball.position, GameObject.Find("spark").transform.position);

        var puff = GameObject.Find("cloud/puff").transform;
        var was = puff.localPosition;
        Assert.InRange(was.x, -1, 1);
        Engine.Step();
        Assert.NotEqual(was, puff.localPosition);

        Play.Get<warning>("warning").dest();
        Engine.Run(3.1f);
        Assert.Null(GameObject.Find("warning"));
        Assert.Null(GameObject.Find("score(Clone)"));
        var animal = Play.Get<Animator>("animal");
        Assert.Equal(2, animal.speed);
        Assert.Equal(Enumerable.Repeat("walk", 5), animal.triggers);
        Assert.Equal(new Vector3(0, 0, 3), animal.GetComponent<Rigidbody>().velocity);
        Assert.Equal(0, animal.transform.eulerAngles.y % 90);
        NoException();
    }

    [Fact]
    public void MapToolSnapsAndDissolvesTaggedObjectsAtlasPacksAndMeshIsColoured()
    {
        Example(() =>
        {
            var a = Go("Atlas").AddComponent<TextureAtlas>();
            a.atlasTextures = new[] { new Texture2D(64, 32), new Texture2D(16, 48) };
            var mesh = new Mesh { vertices = new[] { Vector3.zero, new Vector3(0, 0.5f, 0), Vector3.up } };
            Go("Quad").AddComponent<MeshFilter>().mesh = mesh;
            GameObject.Find("Quad").AddComponent<ExampleClass>();
            var wall = Go("Wall");
            wall.tag = "Object";
            wall.transform.position = new Vector3(1.13f, 0, 0);
            Go("brick", wall).transform.localPosition = new Vector3(0.1f, 2.38f, -0.6f);
            var rock = Go("Rock");
            rock.tag = "Object";
            rock.transform.position = new Vector3(1.13f, -0.3f, 2.6f);
            Go("Map").AddComponent<testmap>();
        });
        Engine.Step();
        Assert.Equal(new[] { new Rect(18 / 128f, 0, 0.5f, 0.25f), new Rect(0, 0, 0.125f, 0.375f) }, Play.Get<TextureAtlas>("Atlas").rects);
        Assert.Equal(new[] { Color.red, new Color(0.5f, 0.5f, 0), Color.green }, Play.Get<MeshFilter>("Quad").mesh.colors);
        Assert.Equal(new Vector3(1.25f, -0.25f, 2.5f), GameObject.Find("Rock").transform.position);
        var brick = GameObject.FindGameObjectsWithTag("Object").Single(g => g.name == "Wall");
        Assert.Null(brick.transform.parent);
        Engine.Step();
        Assert.Equal(new Vector3(1.25f, 2.5f, -0.5f), brick.transform.position);

        var filter = Play.Get<MeshFilter>("Quad");
        Assert.Same(filter, filter.GetOrAddComponent<MeshFilter>());
        var body = filter.GetOrAddComponent<Rigidbody>();
        Assert.Same(body, filter.GetOrAddComponent<Rigidbody>());
        Assert.Single(filter.GetComponents<Rigidbody>());
        NoException();
    }
}
