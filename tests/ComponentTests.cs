/*
 * Drives the game's components through xUnit, frame by frame. Each test starts from Play.Launch,
 * which gives a fresh save folder, resets the public static fields of MainMenuVariables,
 * UserInformation and surveyManager, and loads the main game or an example scene. The tests then
 * act through Play.Run commands, Engine steps, key presses and pointer events. The assertions pin
 * down positions, particle rates, sprites, animator state and printed lines. Most tests end with
 * NoException, which scans the whole log since launch, so a script that threw during a bare Engine
 * call is caught as well.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ComponentTests
{
    /// <summary>
    /// Reads the constant emission rate of the object's ParticleSystem. The tests use it as an
    /// on/off signal: nonzero while a burst plays, 0 once it has ended.
    /// </summary>
    static float Rate(GameObject g) => g.GetComponent<ParticleSystem>().emission.rateOverTime.constant;
    /// <summary>
    /// Casts the transform to RectTransform, so this suits only UI objects; anchoredPosition is
    /// then the x and y of localPosition.
    /// </summary>
    static Vector2 At(string path) => ((RectTransform)GameObject.Find(path).transform).anchoredPosition;
    /// <summary>
    /// Rounds both values to three decimal places before comparing, which gives slack for float
    /// sums such as 8.7f - 5.82f.
    /// </summary>
    static void Near(float expected, float actual) => Assert.Equal(expected, actual, 3);
    /// <summary>
    /// Play.Run checks only its own output, but this checks the whole log since the last launch, so
    /// it also covers work done by direct Engine.Step, Engine.Run or Engine.Pointer calls.
    /// </summary>
    static void NoException() => Assert.DoesNotContain("exception:", Play.Log.ToString());

    [Fact]
    public void EachCharactersTrailFollowsItsMovesAndLaddersRaiseDust()
    {
        Play.Launch();
        foreach (var ch in new[] { "default", "chick", "chicken" })
        {
            // Saved before the commands rebuild the stage and start the game, so each pass plays
            // as that character; the branch below checks the trail component that character
            // carries.
            PPSerialization.Save("nowCharacter", ch);
            Play.Run("click StageManager StageMaker loaddd; click UIManager ButtonManager StartGame");
            var player = Play.Stage.player.transform;
            // Climb presses the key that BoolSheet[0] calls for, one a step. After five correct
            // steps the first ladder dust object is emitting at 50.
            Play.Climb(5);
            var dust = Play.Get<ParticleMaker>("ParticleMaker").LadderParticleObjs[0];
            Assert.Equal(50, Rate(dust));
            // The position after the fifth step, where the sixth step's trail mark is expected to
            // land.
            var before = player.position;
            Play.Climb(1);
            // Waiting 0.3 s lets the ladder dust burst finish, so its rate is back to 0.
            Play.Run("wait 0.3");
            Assert.Equal(0, Rate(dust));
            if (ch == "default")
            {
                var t = player.GetComponent<Particle_footprint>().traces;
                // Footprints: slot 4 holds the mark left where the player stood before the sixth
                // step, while slot 0 is inactive.
                Assert.Equal(before, t[4].transform.position);
                Assert.False(t[0].activeSelf);
            }
            else if (ch == "chick")
                Assert.Equal(player.position, player.GetComponent<Particle_seat>().traces[4].transform.position);
            else
            {
                // The chicken's trail puts the previous position in slot 0, while slot 4 is still
                // at the origin; its Animator has nonetheless received 5 triggers.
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
        // Eleven calls on a pool of ten. x = 0 to 9 fill slots 0 to 9, and the eleventh call (x =
        // 10) wraps to slot 0, leaving MPIdx at 1. Each effect is placed 0.5 above the given
        // point.
        for (int i = 0; i < 11; i++) pm.MakeMoveParticle(new Vector3(i, 0, 0));
        Assert.Equal(1, pm.MPIdx);
        Assert.Equal(new Vector3(10, 0.5f, 0), pm.MoveParticleObjs[0].transform.position);
        // Slot 9, from the call with x = 9, emits at the default rate of 5, and its burst is over
        // within 0.2 s.
        Assert.Equal(5, Rate(pm.MoveParticleObjs[9]));
        Engine.Run(0.2f);
        Assert.Equal(0, Rate(pm.MoveParticleObjs[9]));
        // Slot 1 is next in turn. A rate of 7 with 0.5 as the third argument keeps it emitting
        // through the 0.2 s run below, and it has stopped by the 0.4 s run after, 0.6 s in all.
        pm.MakeMoveParticle(Vector3.zero, 7, 0.5f);
        pm.MakeObstacleParticle(Vector3.one);
        // Obstacle effects sit 0.4 above the point, so (1, 1, 1) becomes (1, 1.4, 1). They emit at
        // 100 and stop within 0.2 s.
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
        // The certificate capture is requested, the button is pressed 0.1 s later, then 0.93 s
        // pass. By then the photo sprite is 64 pixels wide and the close button exists, but
        // nothing has been shared yet.
        var shown = Play.Run("click UIManager SaveScreenshot SaveCertificate; wait 0.1; click UIManager SaveScreenshot btn; wait 0.93");
        Assert.Equal(64, Play.Get<Image>("Canvas/Polaroid/Photo").sprite.texture.width);
        Assert.NotNull(GameObject.Find("Canvas/ClosePicBtn"));
        var file = Path.Combine(Play.Folder, "screenshot.png");
        // The first four bytes are the PNG file signature, so the screenshot was written in PNG
        // format.
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(file).Take(4));
        Assert.DoesNotContain("startActivity", shown);
        // One more frame (1/30 s at the 30 fps the launch sets) brings the share. The log shows a
        // file URI built from the saved path, then a chooser being started.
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
            // Version 2 keeps the save. bestStage gives the first world a best of 3 and leaves the
            // other nine at -1.
            PPSerialization.Save("version", 2);
            PPSerialization.Save("bestStage", new[] { 3, -1, -1, -1, -1, -1, -1, -1, -1, -1 });
        });
        Play.Stage.WorldScroll.transform.parent.gameObject.SetActive(true);
        var open = "Canvas/StagePanel/WorldScroll/Stage1";
        // Pressing Stage1 lowers its btn child by 5.82 from its rest height of 8.7, to 2.88.
        // Releasing logs clip0 at 0.2 and restores 8.7.
        Play.Run("down " + open);
        Near(8.7f - 5.82f, At(open + "/btn").y);
        Assert.Contains("sound: clip0 at 0.2", Play.Run("up " + open));
        Near(8.7f, At(open + "/btn").y);
        // Under the same save, Stage5 logs no sound on release and its btn stays at 0, unlike
        // Stage1.
        Assert.DoesNotContain("sound", Play.Run("down Canvas/StagePanel/WorldScroll/Stage5; up Canvas/StagePanel/WorldScroll/Stage5"));
        Near(0, At("Canvas/StagePanel/WorldScroll/Stage5/btn").y);

        var start = GameObject.Find("Canvas/PlayPanel/StartButton/Image").transform;
        // The start button's image shrinks to 0.95 on press and to 0.925 after one more step. On
        // release it snaps back to 1 with the click sound.
        Play.Run("down Canvas/PlayPanel/StartButton");
        Near(0.95f, start.localScale.x);
        Engine.Step();
        Near(0.925f, start.localScale.x);
        Assert.Contains("sound: clip0 at 0.2", Play.Run("up Canvas/PlayPanel/StartButton"));
        Near(1, start.localScale.x);

        // The mute button's btn drops to -6 when pressed and rests at -3 after release. A second
        // press and release brings it to 0, so its rest height changes with each toggle.
        Play.Run("down Canvas/MuteButton");
        Near(-6, At("Canvas/MuteButton/btn").y);
        Play.Run("up Canvas/MuteButton");
        Near(-3, At("Canvas/MuteButton/btn").y);
        Play.Run("down Canvas/MuteButton; up Canvas/MuteButton");
        Near(0, At("Canvas/MuteButton/btn").y);

        var options = GameObject.Find("Canvas").transform.Find("OptionPanel").gameObject;
        options.SetActive(true);
        // The back button hides the option panel one step after the release, not on the release
        // itself.
        Play.Run("up Canvas/OptionPanel/BackButton");
        Assert.True(options.activeSelf);
        Engine.Step();
        Assert.False(options.activeSelf);
        NoException();
    }

    [Fact]
    public void ToggleButtonAndButtonActionsFlipTheirStateAndAPanelIsPulledAway()
    {
        Play.Launch(scene: "widgets");
        // Each silent press and release of the toggle flips the inner sprite between off and on,
        // and the btn height between 10 and 6.18.
        var inner = Play.Get<Image>("Canvas/Toggle/inner");
        Assert.Equal("off", inner.sprite.name);
        Near(10, At("Canvas/Toggle/btn").y);
        Assert.DoesNotContain("sound", Play.Run("down Canvas/Toggle; up Canvas/Toggle"));
        Assert.Equal("on", inner.sprite.name);
        Near(6.18f, At("Canvas/Toggle/btn").y);
        Play.Run("down Canvas/Toggle; up Canvas/Toggle");
        Assert.Equal("off", inner.sprite.name);
        Near(10, At("Canvas/Toggle/btn").y);

        var target = GameObject.Find("Canvas/Target");
        // Each release of TickTockObject flips Target's active state, seen 0.1 s later;
        // ActivateObject only switches it on.
        Play.Run("up Canvas/TickTockObject; wait 0.1");
        Assert.False(target.activeSelf);
        Play.Run("up Canvas/TickTockObject; wait 0.1");
        Assert.True(target.activeSelf);
        target.SetActive(false);
        Play.Run("up Canvas/ActivateObject; wait 0.1");
        Assert.True(target.activeSelf);

        // 15 frames toward 1.3 panel heights, then the panel hides.
        Play.Run("click Canvas/Panel UILogoPanel WaitAndPull; wait 0.4333");
        // Each frame closes 10% of the remaining gap to 130. After 15 frames the panel sits at 130
        // × (1 - 0.9^15) ≈ 130 × 0.794 ≈ 103.2.
        Near(130 * (1 - Mathf.Pow(0.9f, 15)), At("Canvas/Panel").y);
        // One frame later the pull has ended and the panel is gone.
        Play.Run("wait 0.0333");
        Assert.Null(GameObject.Find("Canvas/Panel"));
        NoException();
    }

    [Fact]
    public void IntroFadesAndHidesItsPanelsAndEffectsRun()
    {
        // Set to 60 beforehand to show that the launch itself changes it to 30.
        Application.targetFrameRate = 60;
        Play.Launch();
        Assert.Equal(30, Application.targetFrameRate);
        Assert.Null(GameObject.Find("DailyPopup1"));
        Assert.Null(GameObject.Find("DailyPopup2"));
        var blink = Play.Get<BlinkingImage>("Blink");
        // Naming the two sprites lets the loop record which image is shown at each step.
        blink.Image1 = new Sprite { name = "1" };
        blink.Image2 = new Sprite { name = "2" };
        Assert.NotNull(GameObject.Find("EditGroup"));
        // EditGroup survives the launch and is removed at the first step.
        Engine.Step();
        Assert.Null(GameObject.Find("EditGroup"));
        var logo = Play.Get<Image>("LogoPanel");
        var seen = "";
        // f numbers the frame being checked, counting the step above as the first. TapToStart's
        // timer is on from frame 6. The logo stays opaque through frame 16, then fades by 1/15 a
        // frame (frame 24: 1 - 8/15 ≈ 0.467), and it is hidden from frame 31, where the alpha
        // would reach 0.
        for (int f = 2; f <= 50; f++)
        {
            Assert.Equal(f >= 6, Play.Get<Animator>("TapToStart").GetBool("timer"));
            Assert.Equal(f < 31, logo.gameObject.activeSelf);
            if (f < 31) Near(f <= 16 ? 1 : 1 - (f - 16) / 15f, logo.color.a);
            seen += Play.Get<Image>("Blink").sprite?.name ?? "-";
            Engine.Step();
        }
        // No sprite at first, then Image2 for 16 frames, Image1 for 16, then Image2 again.
        Assert.Matches("^-*2{16}1{16}2", seen);
        NoException();
    }

    [Fact]
    public void ScrollListSnapsToTheNearestItemAndStopsAtTheEnds()
    {
        Play.Launch(scene: "widgets");
        var sv = Play.Get<scrollview>("Canvas/List");
        var content = sv.scrollView.transform;
        // Items are 200 apart (item 3 at x 600), and the content starts at x -200, which puts item
        // 1 at the centre.
        Assert.Equal(new Vector3(-200, -76, 0), content.localPosition);
        Assert.Equal(new Vector3(600, 0, 0), sv.contents[3].transform.localPosition);
        Play.Run("drag Canvas/List -290");
        var rect = Play.Get<ScrollRect>("Canvas/List");
        // A release while velocity is 11 leaves the content still for the next step. Once velocity
        // is set to 10, the list settles within 2 s and the velocity ends at zero.
        Engine.Pointer(rect.gameObject, "down");
        rect.velocity = new Vector2(11, 0);
        Engine.Pointer(rect.gameObject, "up");
        var x = content.localPosition.x;
        Engine.Step();
        Assert.Equal(x, content.localPosition.x);
        rect.velocity = new Vector2(10, 0);
        Play.Run("wait 2");
        Assert.Equal(Vector2.zero, rect.velocity);
        // Content at x -400 centres item 2. The selected item is scaled to 500 and its neighbour
        // to 200.
        Assert.Equal(2, sv.selected);
        Assert.Equal(-400, content.localPosition.x, 0);
        Near(500, sv.contents[2].transform.localScale.x);
        Near(200, sv.contents[1].transform.localScale.x);
        // Drags past either end stop at the last item (3) or the first (0, with the content back
        // at x 0).
        Play.Run("drag Canvas/List -1000; wait 2");
        Assert.Equal(3, sv.selected);
        Play.Run("drag Canvas/List 2000; wait 4");
        Assert.Equal(0, sv.selected);
        Assert.Equal(0, content.localPosition.x, 0);
        NoException();
    }

    [Fact]
    public void SeesawComponentsDoTheirPartsInAnExampleScene()
    {
        Play.Launch(scene: "seesaw");
        // The frame at launch, used below to check the seesaw's accumulated force.
        int frame = Time.frameCount;
        var seesaw = GameObject.Find("seesaw").transform;
        var tm = Play.Get<TextMesh>("seesaw/warning/bubble/text");
        // At rest the seesaw shows neither direction sign, and its warning bubble reads tilt and 4
        // in yellow at font size 80.
        Assert.Null(GameObject.Find("goLeft") ?? GameObject.Find("goRight"));
        Assert.Equal(80, tm.fontSize);
        Assert.Equal("tilt\n4", tm.text);
        Assert.Equal(Color.yellow, tm.color);
        Assert.Equal(new Vector3(2, 6, 0), GameObject.Find("seesaw/warning").transform.position);
        // Tilting to 30 shows goRight and moves the warning from (2, 6, 0) to (√3, 7, 0). Tilting
        // to -30 then swaps goRight for goLeft.
        Play.Run("click physics SeesawPhysics TiltTo 30; wait 0.5");
        Assert.NotNull(GameObject.Find("goRight"));
        Assert.Equal(new Vector3(Mathf.Sqrt(3), 7, 0), GameObject.Find("seesaw/warning").transform.position);
        Play.Run("click physics SeesawPhysics TiltTo -30; wait 1");
        Assert.NotNull(GameObject.Find("goLeft"));
        Assert.Null(GameObject.Find("goRight"));
        // AddedForce.y equals one more than the frames elapsed since launch.
        Assert.Equal(1 + Time.frameCount - frame, seesaw.GetComponent<Rigidbody>().AddedForce.y);

        // After scoring 7 2 on the board, opening the box spawns a +7 label 2 right of and 5 above
        // the seesaw. It also removes the closed child and pushes piece3 with a force of 6000
        // along x.
        Play.Run("click board scoreboard scoring 7 2; click seesaw/box SA SA1_OpenBox");
        var label = GameObject.Find("score(Clone)").transform;
        Assert.Equal(seesaw.position + new Vector3(2, 5, 0), label.position);
        Assert.Equal("+7", label.GetChild(0).GetComponent<TextMesh>().text);
        Assert.Null(GameObject.Find("seesaw/box/catbox/closed"));
        Assert.Equal(new Vector3(6000, 0, 0), GameObject.Find("seesaw/box/catbox/piece3").GetComponent<Rigidbody>().AddedForce);

        // The spark has no parent and sits at the ball. The cloud's puff starts within 1 of its
        // centre in x and moves at the next step.
        var spark = GameObject.Find("spark").transform;
        Assert.Null(spark.parent);
        Assert.Equal(GameObject.Find("ball").transform.position, spark.position);
        var puff = GameObject.Find("cloud/puff").transform;
        var was = puff.localPosition;
        Assert.InRange(was.x, -1, 1);
        Engine.Step();
        Assert.NotEqual(was, puff.localPosition);

        // Within 3.1 s of dest, the warning and the score label are destroyed. Of the two
        // obstacles, fall is gone and stay remains.
        Play.Run("click seesaw/warning warning dest; wait 3.1");
        Assert.Null(GameObject.Find("seesaw/warning"));
        Assert.Null(GameObject.Find("score(Clone)"));
        // The falling obstacle is gone past 10 units; the one that stays is not.
        Assert.Null(GameObject.Find("fall"));
        Assert.NotNull(GameObject.Find("stay"));
        // The animal runs its animator at speed 2, has received only walk triggers, and faces a
        // multiple of 90°.
        var animal = Play.Get<Animator>("animal");
        Assert.Equal(2, animal.speed);
        Assert.NotEmpty(animal.triggers);
        Assert.All(animal.triggers, t => Assert.Equal("walk", t));
        Assert.Equal(0, animal.transform.eulerAngles.y % 90);
        // It walks the way it faces, after its turns too.
        var facings = new HashSet<float>();
        // Over 150 steps its velocity is always 3 units along its facing, and it faces more than
        // one way.
        for (int i = 0; i < 150; i++, Engine.Step())
        {
            facings.Add(Mathf.Round(animal.transform.eulerAngles.y));
            Assert.Equal(animal.transform.rotation * new Vector3(0, 0, 3), animal.GetComponent<Rigidbody>().velocity);
        }
        Assert.True(facings.Count > 1);
        NoException();
    }

    [Fact]
    public void MapToolSnapsAndDissolvesTaggedObjectsAtlasPacksAndMeshIsColoured()
    {
        Play.Launch(scene: "tools");
        // The atlas places the second texture at the origin and the first 18/128 across. The
        // quad's colours are red, the midpoint of red and green, and green. Rock is placed at
        // (1.25, -0.25, 2.5).
        Assert.Equal(new[] { new Rect(18 / 128f, 0, 0.5f, 0.25f), new Rect(0, 0, 0.125f, 0.375f) }, Play.Get<TextureAtlas>("Atlas").rects);
        Assert.Equal(new[] { Color.red, new Color(0.5f, 0.5f, 0), Color.green }, Play.Get<MeshFilter>("Quad").mesh.colors);
        Assert.Equal(new Vector3(1.25f, -0.25f, 2.5f), GameObject.Find("Rock").transform.position);
        // The Wall tagged Object is found by tag, has no parent, and reaches (1.25, 2.5, -0.5)
        // after one step.
        var brick = GameObject.FindGameObjectsWithTag("Object").Single(g => g.name == "Wall");
        Assert.Null(brick.transform.parent);
        Engine.Step();
        Assert.Equal(new Vector3(1.25f, 2.5f, -0.5f), brick.transform.position);

        var filter = Play.Get<MeshFilter>("Quad");
        // GetOrAddComponent returns an existing component rather than adding another, so the
        // Rigidbody is added only once.
        Assert.Same(filter, filter.GetOrAddComponent<MeshFilter>());
        var body = filter.GetOrAddComponent<Rigidbody>();
        Assert.Same(body, filter.GetOrAddComponent<Rigidbody>());
        Assert.Single(filter.GetComponents<Rigidbody>());
        NoException();
    }
}
