/*
 * Covers endless mode, the delayed warp, world endings, the world, stage and character menus, and
 * ChangeMode's curve and map builders. Launch saves a version-2 game plus any given key and value
 * pairs before the scene loads. Open activates a Canvas panel through ButtonManager.SetActive and
 * returns it; Hidden finds it even while inactive. Best builds per-world best-stage arrays, and
 * Covers writes a star's three covers as C for shown and - for hidden.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WorldTests
{
    static StageMaker Launch(params (string key, object value)[] saved) => Play.Launch(beforeLoad: _ =>
    {
        PPSerialization.Save("version", 2);
        foreach (var (key, value) in saved) PPSerialization.Save(key, value);
    });
    /// <summary>
    /// Copies the given values over the start of ten -1 entries, so Best(26, 3) gives 26, 3 and
    /// eight -1s; CopyTo throws on more than ten values.
    /// </summary>
    static int[] Best(params int[] worlds)
    {
        var best = Enumerable.Repeat(-1, 10).ToArray();
        worlds.CopyTo(best, 0);
        return best;
    }
    static GameObject Hidden(string path) => GameObject.Find("Canvas").transform.Find(path).gameObject;
    static GameObject Open(string path)
    {
        Play.Get<ButtonManager>("UIManager").SetActive(Hidden(path));
        return Hidden(path);
    }
    static string Covers(Transform star) =>
        string.Concat(Enumerable.Range(1, 3).Select(c => star.Find("cover" + c).gameObject.activeSelf ? "C" : "-"));
    static string Text(GameObject g, string path) => g.transform.Find(path).GetComponent<Text>().text;

    [Fact]
    public void EndlessModeStartsRefillsPastFourHundredStepsSavesItsScoreAndSurvivesASecondRetry()
    {
        Play.Launch();
        // ZButoon 100 followed by loaddd and StartGame leads to a stage with infinitymode set.
        Play.Run("click StageManager StageMaker ZButoon 100; click StageManager StageMaker loaddd; click UIManager ButtonManager StartGame");
        var s = Play.Stage;
        Assert.True(s.infinitymode);
        Assert.False(s.recordPanel.activeSelf);
        // Past the refill, which comes once fewer than 300 answers remain.
        int steps = s.AnswerSheet.Count - 250;
        Play.Climb(steps);
        Assert.True(steps > 400 && s.AnswerSheet.Count > 300);
        // In endless mode the score counts each correct step.
        Assert.Equal(steps, s.score);
        Assert.Equal(steps.ToString(), Play.Get<Text>("Canvas/UI/Score").text);
        // BoolSheet true means left is correct, so this presses the opposite key and ends the run,
        // saving the score as InfScore0.
        Play.Run(s.BoolSheet[0] ? "right; wait 2" : "left; wait 2");
        Assert.True(s.EndPanel.activeSelf);
        Assert.Equal(steps, PPSerialization.intLoad("InfScore0"));
        // Two retries in a row reset the score to 0 and leave a sheet of over 700 answers.
        Play.Run("click StageManager StageMaker retry; click StageManager StageMaker retry");
        Assert.Equal("0", Play.Get<Text>("Canvas/UI/Score").text);
        Assert.True(s.AnswerSheet.Count > 700);
        Assert.DoesNotContain("exception", Play.Log.ToString());
    }

    [Fact]
    public void DelayedWarpWaitsTenSecondsThenClimbsTwoHundredStepsByItself()
    {
        var s = Launch(("nowWorld", 100));
        Play.Run("click UIManager ButtonManager StartGame; right");
        s.warpPopup.SetActive(true);
        // After one step, DelayedWarping waits: at 9.5 seconds the score is still 1 with the popup
        // open; within twelve more seconds the player climbs 200 steps alone to score 201, and
        // control returns.
        Play.Run("click StageManager StageMaker DelayedWarping; wait 9.5");
        Assert.Equal(1, s.score);
        Assert.True(s.warpPopup.activeSelf);
        Engine.Run(12);
        Assert.Equal(201, s.score);
        Assert.False(s.warpPopup.activeSelf);
        Assert.False(s.option.untouchable);
        Assert.True(s.keys.activeSelf);
        // The warp is counted under WarpAdStart for the current open count.
        Assert.Equal(1, PPSerialization.intLoad("WarpAdStart" + surveyManager.TimesOpened));
    }

    [Fact]
    public void ClearingStageNinetyNineOfEachWorldPlaysItsEndingThenShowsTheEndingPanel()
    {
        for (int w = 0; w < 5; w++)
        {
            var s = Launch(("nowWorld", w), ("lastStage" + w, 99));
            Play.Run("click UIManager ButtonManager StartGame");
            // Climbing up to and including the 99 code clears the world's last stage; the ending
            // runs past three seconds, and the panel is up by 22 seconds.
            Play.Climb(s.AnswerSheet.IndexOf(99) + 1);
            Engine.Run(3);
            Assert.False(s.endingPanel.activeSelf);
            Engine.Run(19);
            Assert.True(s.endingPanel.activeSelf);
            Assert.False(s.CGP.activeSelf);
            // The best stage becomes index 99, and the board gets 100.
            Assert.Equal(99, UserInformation.bestStage[w]);
            Assert.Contains($"<LEADERBOARD_ID_STAGE_{w + 1}> 100", Play.Log.ToString());
            Assert.DoesNotContain("exception", Play.Log.ToString());
        }
    }

    [Fact]
    public void StageListShowsTheSavedStagesPageAndStarsAndStartsOnlyAnOpenStage()
    {
        // A world 1 best of 26 with last stage 30 puts the stage list on the page starting at 25;
        // stage index 24 holds two medals.
        Launch(("bestStage", Best(26)), ("lastStage0", 30), ("Medal0-24", 2), ("lastStage1", 7));
        Play.Run("click StageManager StageMaker ZButoon 0");
        Open("StagePanel");
        var page = Hidden("StagePanel/WorldScroll");
        var stars = Open("StageSelect");
        Engine.Step();
        Assert.Equal("25", Text(page, "Stage1/btn/Text"));
        Assert.Equal("36", Text(page, "Stage12/btn/Text"));
        // StageSelect pages hold nine entries: Page_3 child 6 is index 18 + 6 = 24, and its two
        // medals leave only one cover shown.
        var star = stars.transform.Find("ScrollView_Complete/ScrollView/Page_3").GetChild(6);
        Assert.Equal("24", star.name);
        Assert.Equal("--C", Covers(star));
        // Stage4 reads 28, past what a best of 26 opens, so its click leaves lastStage0 at 30.
        Play.Run("click Canvas/StagePanel/WorldScroll/Stage4 StageButton ZSTButton");
        Assert.Equal(30, PPSerialization.intLoad("lastStage0"));
        Assert.Contains("world 1 stage 25", Play.Run("click Canvas/StagePanel/WorldScroll/Stage1 StageButton ZSTButton; show"));
        Hidden("StagePanel/WorldScroll/Stage1").GetComponent<StageButton>().ZSTButton2();
        Assert.Contains("world 2 stage 1", Play.Run("click StageManager StageMaker loaddd; show"));
    }

    [Fact]
    public void WorldSelectShowsEachWorldsProgressAndStartsTheChosenWorldStageAndCharacter()
    {
        // worldProgress 2 opens up to the third world; best stages 26 and 3 show as 27 and 4 out
        // of 100, and world 2's slider fills 4/100 = 0.04.
        Launch(("worldProgress", 2), ("bestStage", Best(26, 3)), ("lastStage0", 25));
        var cards = Play.Get<customScrollView2>("Canvas/WorldSelect");
        Play.Run("click UIManager ButtonManager ChangeMenuNum 1");
        Assert.True(cards.ScrollObj.activeSelf);
        Assert.Equal("진도:   27/100", Text(cards.world[0], "bg/Text_level"));
        Assert.Equal("진도:   4/100", Text(cards.world[1], "bg/Text_level"));
        Assert.Equal(0.04f, cards.world[1].transform.Find("bg/Slider/Image (1)").GetComponent<Image>().fillAmount, 3);
        // SetWorld 1 then SetWorldScroll centres card 1 at x 0; the world list scrolls entry 1 to
        // y 0 and keeps the fifth world hidden.
        Play.Run("click Canvas/WorldSelect customScrollView2 SetWorld 1; click Canvas/WorldSelect customScrollView2 SetWorldScroll");
        Assert.Equal(0f, cards.world[1].transform.position.x, 3);
        var list = Play.Get<customScrollView>("Canvas/WorldList");
        Play.Run("click Canvas/WorldList customScrollView SetWorldScroll");
        Assert.Equal(0f, list.world[1].transform.position.y, 3);
        Assert.False(list.world[4].activeSelf);
        // Pressing up on list entry 2's Select loads world 3, and ZButoon 1 with ZSTButoon 4
        // chooses world 2 stage 5.
        Assert.Contains("world 3 stage 1", Play.Run("up Canvas/WorldList/Scroll/2/Select; click StageManager StageMaker loaddd; show"));
        Assert.Contains("world 2 stage 5", Play.Run("click StageManager StageMaker ZButoon 1; click StageManager StageMaker ZSTButoon 4; click StageManager StageMaker loaddd; show"));
        // The character list holds one entry per character name plus one more.
        Assert.Equal(QuestManager.CharName.Length + 1, GameObject.Find("Canvas/CharList").transform.childCount);
        Assert.Contains("mesh fox", Play.Run("up Canvas/CharList/fox/Select; click StageManager StageMaker loaddd; show PLAYER"));
    }

    [Fact]
    public void StageSelectCoversAsManyStarsAsTheStageHasMedals()
    {
        Launch(("nowWorld", 1), ("Medal1-0", 1), ("Medal1-1", 2), ("Medal1-2", 3), ("Medal0-3", 3));
        var page = Open("StageSelect").transform.Find("ScrollView_Complete/ScrollView/Page_1");
        // Covers shown equal three minus the medals: 1 gives -CC, 2 gives --C and 3 gives ---,
        // while index 3 has no world-2 medal (Medal0-3 belongs to world 1) and gives CCC.
        Assert.Equal(new[] { "-CC", "--C", "---", "CCC" }, Enumerable.Range(0, 4).Select(i => Covers(page.GetChild(i))));
        PPSerialization.Save("Medal1-98", 2);
        // SetInfo(98) refreshes entry 98 after its medal is saved; it sits on Page_11 as child 8
        // (10 × 9 + 8) and reads 99.
        Play.Get<stageSelectPanel>("Canvas/StageSelect").SetInfo(98);
        var last = page.parent.Find("Page_11").GetChild(8);
        Assert.Equal("99", Text(last.gameObject, "Text"));
        Assert.Equal("--C", Covers(last));
    }

    [Fact]
    public void StageButtonOpensStageKOnceBestStageReachesKMinusOne()
    {
        Launch(("nowWorld", 1), ("bestStage", Best(-1, 3)));
        Open("StagePanel");
        var b = Hidden("StagePanel/WorldScroll/Stage1").GetComponent<StageButton>();
        var btn = b.transform.Find("btn");
        // With a best stage of 3, onen(4) opens the button, white and raised to y 8.7, while
        // onen(5) leaves it grey at 0.7 and at y 0.
        b.onen(4);
        Assert.True(b.psb);
        Assert.Equal(new Color(1f, 1f, 1f), btn.GetComponent<Image>().color);
        Assert.Equal(8.7f, btn.localPosition.y, 3);
        b.onen(5);
        Assert.False(b.psb);
        Assert.Equal(new Color(0.7f, 0.7f, 0.7f), btn.GetComponent<Image>().color);
        Assert.Equal(0f, btn.localPosition.y, 3);
    }

    [Fact]
    public void WorldCardsOpenUpToTheWorldProgressLockTheNextAndHideTheRest()
    {
        Launch(("worldProgress", 1));
        Play.Run("click UIManager ButtonManager ChangeMenuNum 1");
        var cards = Play.Get<customScrollView2>("Canvas/WorldSelect").world;
        // worldProgress 1 shows the first three cards, and only the third has its lock child
        // (child 2) active; that card shows its unlock text and an empty level label.
        Assert.Equal(new[] { true, true, true, false, false }, cards.Select(c => c.activeSelf));
        Assert.Equal(new[] { false, false, true }, cards.Take(3).Select(c => c.transform.GetChild(2).gameObject.activeSelf));
        Assert.Equal("월드 2", Text(cards[1], "bg/Text_name"));
        Assert.Equal("2-30 클리어", Text(cards[2], "lockbg/lock/Text"));
        Assert.Equal("월드 3", Text(cards[2], "lockbg/lock/Text_name"));
        Assert.Equal("", Text(cards[2], "bg/Text_level"));
    }

    [Fact]
    public void LerpFloatHoldsTheFirstValueBeforeInterpolatesBetweenAndHoldsTheLastPastThePoints()
    {
        var mode = new GameObject("Mode").AddComponent<ChangeMode>();
        // Reflection reaches the private stageCount field and LerpFloat method, so renaming either
        // fails only at run time.
        const BindingFlags own = BindingFlags.NonPublic | BindingFlags.Instance;
        var curve = new List<Vector2> { new Vector2(10, 2), new Vector2(20, 4), new Vector2(40, 10) };
        float At(int stage, List<Vector2> v)
        {
            typeof(ChangeMode).GetField("stageCount", own).SetValue(mode, stage);
            return (float)typeof(ChangeMode).GetMethod("LerpFloat", own).Invoke(mode, new object[] { v });
        }
        // Points map stage to value: stage 15 lies halfway from (10, 2) to (20, 4) and gives 3,
        // and stage 30 lies halfway from (20, 4) to (40, 10) and gives 7; outside the points the
        // end value holds, and a single point gives its value.
        Assert.Equal(2f, At(5, curve), 3);
        Assert.Equal(3f, At(15, curve), 3);
        Assert.Equal(7f, At(30, curve), 3);
        Assert.Equal(10f, At(55, curve), 3);
        Assert.Equal(5f, At(3, new List<Vector2> { new Vector2(0, 5) }), 3);
    }

    [Fact]
    public void SetValueNBuildMapAddsTileTypesBandByBand()
    {
        Play.Launch();
        var mode = Play.Stage.GetComponent<ChangeMode>();
        string Band(int from, int to)
        {
            // Wrapping the sheet in commas makes Contains match whole codes only, so ",101,"
            // cannot match inside ",1010,"; 101, 0, 101 in a row counts as a bridge.
            var sheet = "," + string.Join(",", mode.SetValueNBuildMap(from, to)) + ",";
            return string.Concat(new[] { "101", "102", "104", "107" }.Where(c => sheet.Contains("," + c + ",")).Select(c => c + " "))
                + (sheet.Contains(",101,0,101,") ? "bridges" : "");
        }
        // Tile types join by step range: 104 from 2000 and 107 from 2400, bridges at 1000 to 1400,
        // and none of the four codes by 5000.
        Assert.Equal("101 102 ", Band(0, 50));
        Assert.Equal("101 102 bridges", Band(1000, 1400));
        Assert.Equal("101 102 104 ", Band(2000, 2400));
        Assert.Equal("101 102 104 107 ", Band(2400, 2800));
        Assert.Equal("", Band(5000, 5400));
    }

    [Fact]
    public void AnEndlessRefillStartingWhereHurdlesJoinHasTilesToLookBackOn()
    {
        Play.Launch();
        var mode = Play.Stage.GetComponent<ChangeMode>();
        // Forty seeded runs move the range start 50 steps each from 2500, so any failure repeats;
        // each build must return a non-empty sheet.
        for (int seed = 0; seed < 40; seed++)
        {
            UnityEngine.Random.InitState(seed);
            Assert.NotEmpty(mode.SetValueNBuildMap(2500 + seed * 50, 2600 + seed * 50));
        }
    }
}
