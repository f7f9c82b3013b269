// The scene "game", built in code from the game's real classes and joined as the scripts expect
// (Unity's scene file is not to be had). Also what `show` prints of it.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the scene "game" by hand-wiring components into GameObjects, and describes what the
/// screen shows. Examples reaches Obj, Ui and Img through its static using of this class.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// Every builder below goes through here, so each object is named, optionally parented and
    /// given its active state in the same order.
    /// </summary>
    internal static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        var g = new GameObject(name);
        // SetParent with false keeps the child's local position, rotation and scale as they are
        // rather than keeping its world pose. A null parent leaves a root object, as the managers
        // and the Canvas are.
        if (parent != null) g.transform.SetParent(parent, false);
        // Active state is set after parenting, so a panel made with false is still placed under
        // the canvas but stays hidden until a script activates it.
        g.SetActive(active);
        return g;
    }
    /// <summary>
    /// The RectTransform is added on top of the plain Transform. The casts to RectTransform used
    /// for ScrollRect contents rely on every Ui object having one.
    /// </summary>
    internal static GameObject Ui(string name, Transform parent, bool active = true)
    {
        var g = Obj(name, parent, active);
        g.AddComponent<RectTransform>();
        return g;
    }
    /// <summary>
    /// Text defaults to empty, and Describe drops empty texts, so a label nobody has filled adds
    /// nothing to its panel's line.
    /// </summary>
    static Text Label(string name, Transform parent, string text = "")
    {
        var t = Ui(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }
    internal static Image Img(string name, Transform parent, bool active = true) => Ui(name, parent, active).AddComponent<Image>();
    /// <summary>
    /// The MeshFilter starts with no mesh. Show prints a mesh only once sharedMesh is set, so an
    /// empty model shows just its path and position.
    /// </summary>
    static GameObject Model(string name, Transform parent)
    {
        var g = Obj(name, parent);
        g.AddComponent<MeshFilter>();
        g.AddComponent<MeshRenderer>();
        return g;
    }
    /// <summary>
    /// Made through Engine.Template rather than Obj. Its emission rate starts at 0, which Show
    /// prints as "particles 0" until something changes it.
    /// </summary>
    static GameObject ParticlePrefab(string name)
    {
        var g = Engine.Template(name);
        g.AddComponent<ParticleSystem>().emission.rateOverTime = 0;
        return g;
    }

    /// <summary>
    /// Fields hold references, so each object is created before any field that points at it is
    /// filled. StageMaker, for one, is made before the camera, survey, buttons, pause and star bar
    /// are handed it.
    /// </summary>
    internal static void Build()
    {
        // Saved data first: TextManager writes QuestManager's goals, CharScroller reads both.
        var manager = Obj("GameManager");
        manager.AddComponent<UserInformation>();
        manager.AddComponent<QuestManager>();
        manager.AddComponent<GameInformation>();
        var survey = manager.AddComponent<surveyManager>();
        var ad = manager.AddComponent<AdmobManager>();
        var goo = manager.AddComponent<GooglePlayManager>();
        var menu = Obj("Menu").AddComponent<menuManager>();
        var loading = Obj("LoadingManager").AddComponent<LoadingManager>();

        var soundObj = Obj("SoundManager");
        soundObj.AddComponent<AudioSource>();
        var sound = soundObj.AddComponent<SoundManager>();
        // Seventeen empty clips that carry only a name, clip0 through clip16, so the sound array
        // has indexes 0 to 16.
        sound.clips = Enumerable.Range(0, 17).Select(i => new AudioClip { name = "clip" + i }).ToArray();

        var particles = Obj("ParticleMaker").AddComponent<ParticleMaker>();
        particles.MovePrefab = ParticlePrefab("MoveParticle");
        particles.ObstaclePrefab = ParticlePrefab("ObstacleParticle");
        particles.LadderPrefab = ParticlePrefab("LadderParticle");
        Obj("Directional Light");
        var renderCam = Obj("realRenderCamera").AddComponent<Camera>();
        // A 64 by 64 target with a 24-bit depth buffer. SaveScreenshot is given this camera
        // further down.
        renderCam.targetTexture = new RenderTexture(64, 64, 24);

        // Keeping a stage's pace holds the water: each right step gives back what the water
        // takes in 1 / cps seconds.
        var option = Obj("Option").AddComponent<Option>();
        option.hps = 0.25f;
        option.camLerpSpeed = 0.1f;
        option.gameTempo = 1;
        option.autoClickSpeed = 5;
        var water = Obj("water");
        // The water starts 2 units below the origin. Describe prints its height beside the
        // player's.
        water.transform.position = new Vector3(0, -2, 0);

        var camObj = Obj("Main Camera");
        camObj.transform.position = new Vector3(-3, 4, -3);
        camObj.AddComponent<Camera>();
        var cam = camObj.AddComponent<followPlayer>();
        cam.option = option;
        cam.Distance = 10;
        cam.Sight = 1;
        cam.Angle = new Vector2(-135, 30);
        // The chained assignment gives all three lerp factors the same 0.1.
        cam.LerpToGoal = cam.LifeLerp = cam.TurnLerp = 0.1f;

        var stageObj = Obj("StageManager");
        var sm = stageObj.AddComponent<StageMaker>();
        stageObj.AddComponent<ChangeMode>();
        cam.mySM = sm;
        survey.mySM = sm;
        // Build needs the resource "world3/obstacle/cactus" to exist with a first child carrying a
        // MeshFilter, since the mesh is read from there.
        sm.cactusmesh = Resources.Load<GameObject>("world3/obstacle/cactus").transform.GetChild(0).GetComponent<MeshFilter>().sharedMesh;
        sm.option = option;
        sm.mySound = sound;
        sm.myCamS = cam;
        sm.myAD = ad;
        sm.myGOO = goo;
        sm.water = water;
        sm.maxLife = 2;
        sm.earnedLife = 0.25f;
        sm.FrameLimit = 2;

        var ui = Obj("UIManager");
        var buttons = ui.AddComponent<ButtonManager>();
        // The Canvas is a root object, and Describe lists exactly its direct children as panels.
        var canvas = Ui("Canvas", null).transform;
        var hud = Ui("UI", canvas).transform;
        buttons.UI = hud.gameObject;
        buttons.mySM = sm;
        buttons.myMM = menu;
        buttons.myLM = loading;
        buttons.mySVM = survey;
        buttons.ocean = water;

        var logo = Img("LogoPanel", canvas);
        Img("logo_2", logo.transform);
        logo.gameObject.AddComponent<UILogoPanel1>();
        var tap = Label("TapToStart", canvas, "Tap");
        tap.gameObject.AddComponent<Animator>();
        tap.gameObject.AddComponent<UIAlphaForText>();
        Img("Blink", canvas).gameObject.AddComponent<BlinkingImage>();
        Ui("EditGroup", canvas).AddComponent<editGroup>();

        // The ready panel, the keys and the end-of-run panels.
        var play = Ui("PlayPanel", canvas).transform;
        var startBtn = Ui("StartButton", play).transform;
        var shadow = Img("shadow", startBtn).gameObject;
        var startImg = Img("Image", startBtn).gameObject;
        // The button's shadow and its image are both children of StartButton, and the movement
        // script is given both.
        var startMove = startBtn.gameObject.AddComponent<UIButtonMovement2>();
        startMove.shadow = shadow;
        startMove.btn = startImg;
        // The arrow keys are hidden at start. Both ButtonManager and StageMaker hold this same
        // object.
        var keys = Ui("Keys", canvas, false);
        Ui("Right", keys.transform);
        Ui("Left", keys.transform);
        var end = Ui("EndPanel", canvas, false).transform;
        var clear = Ui("ClearPanel", canvas, false);
        var cgp = Ui("ClearPopup", canvas, false).transform;
        var popup = Ui("Popup_Star", cgp).transform;
        var stars = Ui("stars", popup).transform;
        // Three stars named star1 to star3, each with its "empty" image shown and its "full" image
        // hidden.
        for (int i = 0; i < 3; i++)
        {
            var s = Ui("star" + (i + 1), stars).transform;
            Img("empty", s);
            Img("full", s, false);
        }
        Label("RecordText", popup);
        Label("StageText", popup);
        buttons.playGamePanel = play.gameObject;
        buttons.keys = keys;
        buttons.mainKeys = Ui("MainKeys", canvas);
        sm.playPanel = play.gameObject;
        sm.keys = keys;
        sm.EndPanel = end.gameObject;
        sm.clearPanel = clear;
        sm.CGP = cgp.gameObject;

        var tm = ui.AddComponent<TextManager>();
        // tm.tuto and sm.tutoPanel are both length 2 and filled index for index, so tm.tuto[i] is
        // the label inside sm.tutoPanel[i].
        tm.tuto = new Text[2];
        sm.tutoPanel = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            sm.tutoPanel[i] = Ui("TutoPanel" + i, canvas, false);
            tm.tuto[i] = Label("Text", sm.tutoPanel[i].transform);
        }
        sm.warpPopup = Ui("WarpPopup", canvas, false);
        sm.warpText = Label("WarpText", sm.warpPopup.transform);
        sm.recordPanel = Ui("RecordPanel", canvas);
        sm.recordText = Label("RecordText", sm.recordPanel.transform);
        sm.world2Popup = Ui("World2Popup", canvas, false);
        sm.openPopup = Label("OpenText", sm.world2Popup.transform);
        sm.worldGetPopup = Ui("WorldGetPopup", canvas, false);
        sm.endingPanel = Ui("EndingPanel", canvas, false);
        sm.ADpanel = Ui("ADPanel", canvas, false);

        // The stage list of the world: 12 stage buttons a page.
        var stagePanel = Ui("StagePanel", canvas, false).transform;
        var scroll = Ui("WorldScroll", stagePanel);
        scroll.AddComponent<pageScript>();
        // Stage1 to Stage12, each holding a "btn" image with a Text inside, a StageButton and a
        // UIButtonMovement.
        for (int i = 0; i < 12; i++)
        {
            var b = Ui("Stage" + (i + 1), scroll.transform).transform;
            Label("Text", Img("btn", b).transform);
            b.gameObject.AddComponent<StageButton>();
            b.gameObject.AddComponent<UIButtonMovement>();
        }
        sm.WorldScroll = scroll;

        // Stars of every stage: 11 pages of 9.
        var select = Ui("StageSelect", canvas, false);
        var pages = Ui("ScrollView", Ui("ScrollView_Complete", select.transform).transform).transform;
        // Page_1 to Page_11 with 9 stars each, 99 entries in all. Each entry has a label and three
        // covers, cover1 to cover3.
        for (int p = 1; p <= 11; p++)
        {
            var page = Ui("Page_" + p, pages).transform;
            for (int i = 0; i < 9; i++)
            {
                var star = Ui("star", page).transform;
                Label("Text", star);
                for (int c = 1; c <= 3; c++) Img("cover" + c, star);
            }
        }
        select.AddComponent<stageSelectPanel>();

        // The world cards, across and down.
        var worlds = Ui("WorldSelect", canvas);
        var cards = worlds.AddComponent<customScrollView2>();
        cards.ScrollObj = Ui("Scroll", worlds.transform);
        cards.world = new GameObject[5];
        var list = Ui("WorldList", canvas).AddComponent<customScrollView>();
        list.ScrollObj = Ui("Scroll", list.transform);
        list.world = new GameObject[5];
        // Both world arrays are filled in the same pass. cards.world[i] is the card "World" + (i +
        // 1), and list.world[i] is the entry named i, so card World1 pairs with entry "0".
        for (int i = 0; i < 5; i++)
        {
            var card = Ui("World" + (i + 1), cards.ScrollObj.transform).transform;
            Img("frame", card);
            var bg = Img("bg", card).transform;
            Label("Text_name", bg);
            Label("Text_level", bg);
            Img("Image (1)", Ui("Slider", bg).transform);
            var lk = Ui("lock", Img("lockbg", card).transform).transform;
            Label("Text", lk);
            Label("Text_name", lk);
            cards.world[i] = card.gameObject;
            list.world[i] = Ui(i.ToString(), list.ScrollObj.transform);
            Ui("Select", list.world[i].transform).AddComponent<SelectWorld>();
        }
        // An entry for each character the game has: SelectChar saves its entry's name.
        var chars = Ui("CharList", canvas).transform;
        // One entry per prefab under Resources "Characters", named after that prefab. With no
        // prefabs there, CharList stays empty.
        foreach (var prefab in Resources.LoadAll<GameObject>("Characters"))
            Ui("Select", Ui(prefab.name, chars).transform).AddComponent<SelectChar>();

        // The character carousel and its quest boxes.
        var charObj = Ui("CharSelect", canvas);
        var rect = charObj.AddComponent<ScrollRect>();
        var cs = charObj.AddComponent<CharScroller>();
        cs.scrollView = Ui("ScrollView", charObj.transform);
        rect.content = (RectTransform)cs.scrollView.transform;
        cs.Characters = Ui("Characters", charObj.transform);
        // Twenty-two slots, Slot0 to Slot21, each a pivot holding a model whose MeshFilter has no
        // mesh yet.
        for (int i = 0; i < 22; i++)
            Model("model", Obj("pivot", Obj("Slot" + i, cs.Characters.transform).transform).transform);
        cs.playBtn = Ui("PlayBtn", charObj.transform);
        cs.blockBtn = Ui("BlockBtn", charObj.transform);
        cs.clear = Ui("Clear", charObj.transform);
        cs.questname = Label("QuestName", charObj.transform);
        cs.progress = Label("Progress", charObj.transform);
        cs.progressBar = Img("ProgressBar", charObj.transform);
        cs.alert = Ui("Alert", charObj.transform);
        cs.alert2 = Ui("Alert2", charObj.transform);
        cs.qbox = Obj("QBox", charObj.transform);
        cs.qbox.AddComponent<Animator>();
        cs.review = Ui("Review", charObj.transform, false);
        cs.block = Ui("Block", charObj.transform, false);
        cs.mySound = sound;
        cs.CharacterDistance = 200;
        cs.sensitivity = 1;
        cs.LIMIT = 100;
        var pop = Ui("EndQuestPop", canvas, false);
        pop.AddComponent<lerpTo>();
        cs.EndQuestPop = pop;
        cs.EndQuestName = Label("Name", pop.transform);
        cs.EndQuestPercent = Label("Percent", pop.transform);
        cs.EndQuestBar = Img("Bar", pop.transform);
        sm.myCSLR = cs;

        // Pause, the star timer bar, the endless score.
        var stop = ui.AddComponent<stopManager>();
        stop.MySM = sm;
        stop.stopPanel = Ui("StopPanel", canvas, false);
        stop.button = Ui("ResumeButton", stop.stopPanel.transform);
        stop.timer = Label("Countdown", stop.stopPanel.transform);
        // The countdown starts from 3. It is hidden straight after, and it sits inside a StopPanel
        // that is itself created hidden.
        stop.timer.gameObject.AddComponent<timer>().maxTime = 3;
        stop.timer.gameObject.SetActive(false);
        stop.info = Label("Info", stop.stopPanel.transform);
        var bar = Ui("StarSlider", hud).AddComponent<starSlider>();
        bar.mySM = sm;
        // Times for the star bar: 30 in all, with thresholds at 10 for three stars and 20 for two.
        bar.totalTime = 30;
        bar.star3Time = 10;
        bar.star2Time = 20;
        bar.slider = Img("Slider", bar.transform).gameObject;
        bar.star1 = Img("Star1", bar.transform).gameObject;
        bar.star2 = Img("Star2", bar.transform).gameObject;
        bar.star3 = Img("Star3", bar.transform).gameObject;
        bar.cover1 = Img("Cover1", bar.transform).gameObject;
        bar.cover2 = Img("Cover2", bar.transform).gameObject;
        bar.cover3 = Img("Cover3", bar.transform).gameObject;
        Label("Score", hud).gameObject.AddComponent<scoreText>();

        // The polaroid screenshot and its share button.
        var shot = ui.AddComponent<SaveScreenshot>();
        shot._cameraWithRendTexture = renderCam;
        shot.Screenshot = Img("Polaroid", canvas, false).gameObject;
        shot.PolaroidSprite = Img("Photo", shot.Screenshot.transform).gameObject;
        shot.closePicBtn = Ui("ClosePicBtn", canvas, false);
        Ui("ShareButton", shot.Screenshot.transform).AddComponent<SaveScreenshotBtn>().ScreenShotManager = ui;
        buttons.polaroid = shot.Screenshot;
        buttons.closePicBtn = shot.closePicBtn;

        // Menus, labels and the mute button.
        buttons.storyMode = Ui("StoryMode", canvas, false);
        buttons.stagetext = Label("StageTitle", hud).gameObject;
        buttons.dailyPopup1 = Ui("DailyPopup1", canvas);
        buttons.dailyPopup2 = Ui("DailyPopup2", canvas);
        // Both daily popups are created active and then handed to DisactUI in its DeactWhenStart
        // list.
        ui.AddComponent<DisactUI>().DeactWhenStart = new List<GameObject> { buttons.dailyPopup1, buttons.dailyPopup2 };
        buttons.heart = Ui("Heart", hud);
        buttons.GetQuestButton = Ui("GetQuestButton", hud);
        var muteBtn = Img("MuteButton", canvas);
        buttons.mutebtn = muteBtn.gameObject;
        buttons.mute = new Sprite { name = "sound on" };
        buttons.muted = new Sprite { name = "sound off" };
        var muteMove = muteBtn.gameObject.AddComponent<NewButtonMove>();
        muteMove.image = Img("btn", muteBtn.transform);
        buttons.muteSprite = muteMove.image.gameObject;
        muteMove.TickTock = true;
        // The mute button ticks between states, with an end value of -6 for its movement.
        muteMove.end = -6;
        var options = Ui("OptionPanel", canvas, false);
        var back = Ui("BackButton", options.transform).AddComponent<UIButtonScript>();
        back.GameObject = options;
        // The back button's target is the panel it sits in, so using it as DeactivateObject hides
        // the options panel.
        back.thisButton = UIButtonScript.ButtonUse.DeactivateObject;
        tm.languagePanel = Ui("LanguagePanel", canvas, false);
        var labels = options.transform;
        tm.exit = Label("Exit", labels);
        tm.charSelect = Label("CharSelectText", labels);
        tm.option = Label("OptionText", labels);
        tm.review = Label("ReviewText", labels);
        tm.continued = Label("ContinueText", labels);
        tm.info = Label("InfoText", labels);
        tm.lang = Label("LanguageText", labels);
        tm.mute = Label("MuteText", labels);
        // These fields take arrays, and each is given just one label here.
        tm.share = new[] { Label("ShareText", labels) };
        tm.Adremove = new[] { Label("AdRemoveText", labels) };
        tm.back = new[] { Label("BackText", labels) };
        // The start label lies inside the start button's image, so it moves with that image.
        tm.start = new[] { Label("Text", startImg.transform) };
        tm.retry = new[] { Label("RetryText", end) };
        tm.leaderboard = new[] { Label("RankingText", end) };
    }

    /// <summary>What the screen shows: state, active panels and their texts, heights, the steps ahead.</summary>
    public static string Describe()
    {
        // The example scenes have no StageManager. Then sm is null and only the state line is
        // returned, with TrimEnd removing the trailing newline.
        var sm = GameObject.Find("StageManager")?.GetComponent<StageMaker>();
        var sb = new StringBuilder();
        sb.AppendLine($"state {MainMenuVariables.MenuState} menu {MainMenuVariables.menuNum}");
        if (sm == null) return sb.ToString().TrimEnd();
        // worldNumber and the lastStage entries count from 0 and are shown from 1. With
        // worldNumber 0 and lastStage[0] at 4, the line reads "world 1 stage 5".
        sb.AppendLine(sm.infinitymode ? $"endless, score {sm.score}"
            : $"world {sm.worldNumber + 1} stage {sm.lastStage[sm.worldNumber] + 1}");
        // Only the direct children of the Canvas whose own active flag is set count as panels.
        // Each gets one line, with its non-empty texts joined by " | ".
        foreach (Transform panel in GameObject.Find("Canvas").transform)
        {
            if (!panel.gameObject.activeSelf) continue;
            var texts = panel.gameObject.GetComponentsInChildren<Text>().Select(t => t.text).Where(t => t != "");
            sb.AppendLine($"panel {panel.name}: {string.Join(" | ", texts)}");
        }
        // The height line appears only while a player object exists.
        if (sm.player != null)
            sb.AppendLine($"player y {sm.player.transform.position.y:0.00}, water y {sm.water.transform.position.y:0.00}");
        // At most the first 10 codes are shown. Each is paired with the BoolSheet entry at the
        // same index, where true gives ":left" and false gives ":right". Codes past the end of
        // BoolSheet stand alone: codes a and b with BoolSheet [true] print "next a:left b".
        var ahead = sm.AnswerSheet.Take(10).Select((code, i) =>
            code + (i < sm.BoolSheet.Count ? (sm.BoolSheet[i] ? ":left" : ":right") : ""));
        // Append rather than AppendLine, so the text ends without a newline in this case too.
        sb.Append("next " + string.Join(" ", ahead));
        return sb.ToString();
    }
}
