using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Playing, clearing and failing a stage (StageMaker), pause, star bar and camera.</summary>
public class StageTests
{
    /// <summary>
    /// Transform.Find also finds inactive children, so a hidden panel reads false instead of
    /// failing the lookup.
    /// </summary>
    static bool On(string panel) => GameObject.Find("Canvas").transform.Find(panel).gameObject.activeSelf;
    /// <summary>
    /// Shorthand readers let assertions map key names straight to saved values.
    /// </summary>
    static int I(string key) => PPSerialization.intLoad(key);
    static float F(string key) => PPSerialization.floatLoad(key);

    /// <summary>A saved game (not a first launch) at world w, stage index s; then Play.</summary>
    static StageMaker Begin(int w, int s, Action save = null)
    {
        // The callback runs before the scene loads, so the version, world and stage are in place
        // when the game reads them; the caller's extra saves go in last.
        Play.Launch(beforeLoad: f =>
        {
            PPSerialization.Save("version", 2);
            PPSerialization.Save("nowWorld", w);
            PPSerialization.Save("lastStage" + w, s);
            save?.Invoke();
        });
        Play.Run("click UIManager ButtonManager StartGame");
        return Play.Stage;
    }

    /// <summary>Answers rightly, one key every k frames, until the keys go (clear or end).</summary>
    static void Pace(int k)
    {
        var sm = Play.Stage;
        // Play.Climb(1) gives one correct step, and waiting (k - 1)/30 seconds treats a frame as
        // 1/30 s: k = 1 adds no wait, and k = 4 waits 0.1 s between keys.
        while (sm.keys.activeSelf) { Play.Climb(1); Engine.Run((k - 1) / 30f); }
    }

    /// <summary>The clear popup's replay: back one stage, reload, Play.</summary>
    static void Again() => Play.Run("click StageManager StageMaker ZZRetryButton; click StageManager StageMaker loaddd; click UIManager ButtonManager StartGame");

    static void Key(bool left)
    {
        // One Engine.Step lets the game handle the key before the caller reads the state.
        Engine.PressKey(left ? KeyCode.LeftArrow : KeyCode.RightArrow);
        Engine.Step();
    }

    /// <summary>
    /// Reads the flag's two-digit number: under children 0 and 1, the active one of the digit
    /// objects 0 to 9 gives that place; First throws if none is active.
    /// </summary>
    static string FlagDigits()
    {
        var flag = GameObject.Find("flag(Clone)").transform;
        return string.Concat("01".Select(p => Enumerable.Range(0, 10).First(d => flag.Find(p + "/" + d).gameObject.activeSelf)));
    }

    [Fact]
    public void PlayingAStageStartsAtItsFlagCountsStepsAndTheRisingWaterEndsIt()
    {
        // World index 1 at saved stage 4 (stage 5), world 0 saved at 7: the start flag reads 05.
        var sm = Begin(1, 4, () => PPSerialization.Save("lastStage0", 7));
        Assert.Equal("05", FlagDigits());
        // The water height is taken before climbing so that the later rise can be measured.
        float water = sm.water.transform.position.y;
        // Eight steps, a turn, two steps, a villain.
        Play.Climb(12);
        Assert.Equal("play", MainMenuVariables.MenuState);
        // Ten moves are the eight steps and the two after the turn; the turn and the villain each
        // count once.
        Assert.Equal(new[] { 10, 1, 1 }, new[] { "movecount", "turncount", "killcount" }.Select(I));
        Assert.Equal(35, sm.tileList.Count);
        // Six seconds without input lets the water rise over two units and end the run, which
        // counts one death.
        Play.Run("wait 6");
        Assert.True(sm.water.transform.position.y > water + 2);
        Assert.True(On("EndPanel"));
        Assert.Equal(1, I("diecount"));
    }

    [Fact]
    public void ClearingAStageSavesMedalsAndProgressPostsTheBoardAndShowsThePopup()
    {
        Play.Launch();
        Play.Run("click UIManager ButtonManager StartGame");
        // A fresh launch starts at world 1 stage 1, and 38 correct steps clear it.
        Play.Climb(38);
        Play.Run("wait 1");
        Assert.Equal("clear", MainMenuVariables.MenuState);
        // Three medals on the first stage, a world total of three, one full-medal stage, and
        // lastStage moved on to index 1.
        Assert.Equal(new[] { 3, 3, 1, 1 }, new[] { "Medal0-0", "totalmedal0", "fullmedal0", "lastStage0" }.Select(I));
        // bestStage is saved as an int array per world; its first entry becomes 0 once stage index
        // 0 is cleared.
        Assert.Equal(0, ((int[])PPSerialization.Load("bestStage"))[0]);
        Assert.Contains("leaderboard: <LEADERBOARD_ID_STAGE_1> 1", Play.Log.ToString());
        Assert.Equal("1-1", Play.Get<Text>("Canvas/ClearPopup/Popup_Star/StageText").text);
        Assert.All(new[] { 1, 2, 3 }, i => Assert.NotNull(GameObject.Find("Canvas/ClearPopup/Popup_Star/stars/star" + i + "/full")));
    }

    [Fact]
    public void GameOverShowsTheEndPanelAndRetryAndReloadRebuildTheStage()
    {
        var sm = Begin(0, 3);
        // A wrong key at the start ends the run; 1.1 seconds later the end panel is up and
        // playone3 has reached 1.
        Play.Run("left; wait 1.1");
        Assert.True(On("EndPanel"));
        Assert.Equal(1, I("playone3"));
        // Retry rebuilds the same stage in the ready state, with the player back at y -0.25.
        var shown = Play.Run("click StageManager StageMaker retry; show");
        Assert.Equal("ready", MainMenuVariables.MenuState);
        Assert.False(On("EndPanel"));
        Assert.Contains("world 1 stage 4", shown);
        Assert.Contains("player y -0.25", shown);
        Play.Run("click UIManager ButtonManager StartGame");
        // Clearing stage 4 moves lastStage0 on to index 4.
        Pace(1);
        Assert.Equal(4, I("lastStage0"));
        // ZZRetryButton steps lastStage0 back to 3, and FastReload goes straight to PlayPanel on
        // the same stage 4.
        shown = Play.Run("click StageManager StageMaker ZZRetryButton; click UIManager ButtonManager FastReload game; show");
        Assert.Contains("world 1 stage 4", shown);
        Assert.True(On("PlayPanel"));
        Assert.Equal(3, I("lastStage0"));
    }

    [Fact]
    public void EachTutorialHintShowsOnceForItsStepType()
    {
        Play.Launch();
        // The first right step on stage 1 raises the first hint.
        Play.Run("click UIManager ButtonManager StartGame; right");
        Assert.True(On("TutoPanel0"));
        // Two more plain steps, then the ladder's hint.
        Play.Run("click UIManager ButtonManager Disable TutoPanel0; right; right; right");
        Assert.False(On("TutoPanel0"));
        Assert.True(On("TutoPanel1"));
        Play.Run("click UIManager ButtonManager Disable TutoPanel1");
        // Up to the second ladder: no hint again; on to the first villain: its own hint.
        Play.Climb(6);
        Assert.False(On("TutoPanel1"));
        Play.Climb(4);
        Assert.True(On("TutoPanel1"));
        // Plain, turn (not met yet), ladder, villain.
        Assert.Equal(new[] { true, false, true, true }, UserInformation.tutorial.Take(4));
    }

    [Fact]
    public void AGameOverShowsAnInterstitialOnlyAfterEightySecondsOfPlay()
    {
        // AdTimer starts at 78 seconds; the first game over shows no ad, and the second, after
        // more play, shows one and counts it under AdCount for the current open count.
        Begin(0, 0, () => PPSerialization.Save("AdTimer", 78f));
        Assert.DoesNotContain("ad:", Play.Run("wait 1; left; wait 1.1"));
        Assert.Contains("ad: interstitial shown", Play.Run("click StageManager StageMaker loaddd; click UIManager ButtonManager StartGame; wait 1; left; wait 1.1"));
        Assert.Equal(1, I("AdCount" + surveyManager.TimesOpened));
    }

    [Fact]
    public void PauseFreezesThePlayAndResumeCountsDownThreeSeconds()
    {
        var sm = Begin(0, 3);
        // Two steps start the clock, then StopGame pauses; two seconds of waiting must leave
        // GameTime and lifeGauge unchanged.
        Play.Run("right; right; click UIManager stopManager StopGame");
        float time = sm.GameTime, life = sm.lifeGauge;
        Play.Run("wait 2");
        Assert.True(On("StopPanel"));
        Assert.Equal(time, sm.GameTime);
        Assert.Equal(life, sm.lifeGauge);
        var stop = Play.Get<stopManager>("UIManager");
        // restartGame shows a countdown from 3 with the button hidden; the panel is still up at
        // 2.9 seconds (1 + 1.9) and gone by 3.1.
        Play.Run("click UIManager stopManager restartGame");
        Assert.Equal("3", stop.timer.text);
        Assert.False(stop.button.activeSelf);
        Play.Run("wait 1");
        Assert.Equal("2", stop.timer.text);
        Play.Run("wait 1.9");
        Assert.True(On("StopPanel"));
        Play.Run("wait 0.2");
        Assert.False(On("StopPanel"));
        Assert.True(stop.button.activeSelf);
        Play.Run("wait 1");
        // After resuming, one more second advances GameTime by over 0.9.
        Assert.True(sm.GameTime > time + 0.9f);
    }

    [Fact]
    public void StarBarCoversAStarAtEachTimeMark()
    {
        Begin(0, 0);
        var bar = Play.Get<starSlider>("StarSlider");
        // The first star is covered after about ten seconds of play and the second after twenty,
        // by which time the fill is down to a third.
        Play.Run("right; right; wait 10.2");
        Assert.Equal(new[] { true, false, false }, new[] { bar.cover1, bar.cover2, bar.cover3 }.Select(c => c.activeSelf));
        Play.Run("wait 10");
        Assert.Equal(new[] { true, true, false }, new[] { bar.cover1, bar.cover2, bar.cover3 }.Select(c => c.activeSelf));
        Assert.Equal(0.33f, bar.slider.GetComponent<Image>().fillAmount, 2);
    }

    [Fact]
    public void CameraFollowsThePlayerUpTheStairs()
    {
        var sm = Play.Launch();
        var cam = Play.Get<followPlayer>("Main Camera");
        Play.Run("click UIManager ButtonManager StartGame");
        float y = cam.transform.position.y;
        Play.Climb(10);
        // Three seconds lets the camera settle after ten steps; it must then sit at the player's
        // position minus its diff offset, shifted 1.1 along x, with a 29-degree field of view.
        Play.Run("wait 3");
        var p = sm.player.transform.position - cam.diff;
        Assert.Equal(p.x + 1.1f, cam.transform.position.x, 2);
        Assert.Equal(p.y, cam.transform.position.y, 2);
        Assert.True(cam.transform.position.y > y + 1.5f);
        Assert.Equal(29f, cam.cam.fieldOfView, 3);
    }

    [Fact]
    public void EachMapCodeLaysStepsInLineWithItsKeyAndTheOtherKeyEndsTheRun()
    {
        // World 5 stage 4 holds every code; its stage end leads to the next stage's 98s and 97.
        var sm = Begin(4, 3);
        // Codes are taken in this order: correct keys are pressed until the code is the next
        // answer, then the wrong key is pressed on it.
        foreach (int c in new[] { 0, 100, 101, 102, 104, 107, 108, 300, 400, 99, 98, 97 })
        {
            while (sm.AnswerSheet[0] != c && MainMenuVariables.MenuState == "play")
            {
                // The correct key is left for codes of 100 and above and right below 100;
                // StartTests shows the same with 0:right and 101:left.
                Key(sm.AnswerSheet[0] >= 100);
                // A clear on the way is dismissed with ZZZShowKeys so that play goes on into the
                // next stage.
                if (MainMenuVariables.MenuState == "clear") Play.Run("click StageManager StageMaker ZZZShowKeys");
            }
            Assert.Equal("play", MainMenuVariables.MenuState);
            // BoolSheet must line up with the front of AnswerSheet, true where the code is 100 or
            // more.
            Assert.Equal(sm.AnswerSheet.Take(sm.BoolSheet.Count).Select(a => a >= 100), sm.BoolSheet);
            // Key(c < 100) presses the opposite key: left for codes below 100, right for the rest.
            Key(c < 100);
            if (c == 99)
            {
                // The stage end takes either key.
                Assert.Equal("clear", MainMenuVariables.MenuState);
                Play.Run("click StageManager StageMaker ZZZShowKeys");
                continue;
            }
            Assert.Equal("end", MainMenuVariables.MenuState);
            Play.Run("wait 1.1");
            Assert.True(On("EndPanel"));
            // Retry then StartGame rebuilds the stage for the next code.
            Play.Run("click StageManager StageMaker retry; click UIManager ButtonManager StartGame");
        }
        // No exception may appear in the log over the whole run.
        Assert.DoesNotContain("exception", Play.Log.ToString());
    }

    [Fact]
    public void StarsCountTapsPerSecondAgainstTheStageTarget()
    {
        // Stages 53 to 55 of world 1, already cleared, played on in one run: targets 4.4 to 4.5.
        Begin(0, 52, () => PPSerialization.Save("bestStage", new[] { 60, -1, -1, -1, -1, -1, -1, -1, -1, -1 }));
        // One key a frame earns three stars, while six and seven frames a key earn two and one on
        // the next stages.
        Pace(1);
        Play.Run("click StageManager StageMaker ZZZShowKeys");
        Pace(6);
        Play.Run("click StageManager StageMaker ZZZShowKeys");
        Pace(7);
        Assert.Equal(new[] { 3, 2, 1 }, new[] { "Medal0-52", "Medal0-53", "Medal0-54" }.Select(I));
        // Six taps a second falls short of two stars on stage 100, which always gets three.
        Begin(0, 99);
        Pace(5);
        Assert.Equal(3, I("Medal0-99"));
    }

    [Fact]
    public void ABestTimeCountsOnlyWhenFasterAndOverATenthOfASecond()
    {
        Begin(0, 0);
        // At three frames a key, the first best time lands between three and four seconds; a
        // slower run at four frames a key leaves it unchanged.
        Pace(3);
        float best = F("TimeRecord0-0");
        Assert.InRange(best, 3f, 4f);
        Again();
        Pace(4);
        Assert.Equal(best, F("TimeRecord0-0"));
        // Every key taken and only left keys pressed: the clock never starts.
        Again();
        var sm = Play.Stage;
        // Setting untouchable before the loop is what lets each left press count as a step.
        sm.option.untouchable = true;
        while (sm.keys.activeSelf) Key(true);
        Assert.Equal("clear", MainMenuVariables.MenuState);
        Assert.Equal(best, F("TimeRecord0-0"));
    }

    [Fact]
    public void WaterAdjustsAfterAFailureAndAfterAClearPastStageFive()
    {
        Begin(0, 10, () => PPSerialization.Save("TrialHistory0-10", 12));
        // A failure at stage index 10 raises TrialHistory from 12 to 13 and saves an AdjConst of
        // -0.01.
        Play.Run("left; wait 1.1");
        Assert.Equal(-0.01f, F("AdjConst0-10"), 4);
        Assert.Equal(13, I("TrialHistory0-10"));
        // Reloading the stage carries the saved -0.01 into the stage maker's AdjConst.
        Play.Run("click StageManager StageMaker loaddd; click UIManager ButtonManager StartGame");
        Assert.Equal(-0.01f, Play.Stage.AdjConst, 4);
        Pace(1);
        // 13 tries on the last three stages against an aim of 10.42: down 0.3 * (13 / 10.42 - 1).
        Assert.Equal(-0.0843f, F("AdjConst0-11"), 4);
        // A clear at stage index 5 leaves the next stage's AdjConst at 0, unlike the clear at
        // index 10.
        Begin(0, 5);
        Pace(1);
        Assert.Equal(0f, F("AdjConst0-6"));
    }

    [Fact]
    public void TheNextWorldOpensOnceAtStageFifteen()
    {
        // Clearing stage 15 (index 14) opens world 2 with a popup and sets worldProgress to 1;
        // clearing it again shows no popup and leaves progress at 1.
        Begin(0, 14);
        Pace(1);
        Assert.True(On("World2Popup"));
        Assert.Contains(" 2 ", Play.Get<Text>("OpenText").text);
        Assert.Equal(1, I("worldProgress"));
        Again();
        Pace(1);
        Assert.Equal("clear", MainMenuVariables.MenuState);
        Assert.False(On("World2Popup"));
        Assert.Equal(1, UserInformation.worldProgress);
    }
}
