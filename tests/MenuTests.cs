/*
 * Checks the main menu and what it saves: the character carousel and quests, the game-end quest
 * popup, languages, the save-version wipe, mute, the menu buttons, store links and the survey
 * export. Most tests go through Launch, which saves version 2 and then the test's own keys before
 * the game loads. The tests drive the menu by clicking ButtonManager (B) or CharScroller
 * (Carousel) methods by name. Saved values are read through Disk, which reloads PlayerPrefs before
 * loading a key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// A click command names an object, a component and a method, followed by any arguments, as in
    /// B + "ChangeMenuNum 3".
    /// </summary>
    const string B = "click UIManager ButtonManager ";
    const string Carousel = "click Canvas/CharSelect CharScroller ";

    /// <summary>
    /// Version 2 is saved ahead of the test's keys because a saved version of 0 or 1 makes the
    /// start wipe every key, as the version test below shows.
    /// </summary>
    static void Launch(Action saved) => Play.Launch(beforeLoad: f => { PPSerialization.Save("version", 2); saved(); });
    static object Disk(string key) { PlayerPrefs.Reload(); return PPSerialization.Load(key); }
    static CharScroller Chars => Play.Get<CharScroller>("Canvas/CharSelect");
    /// <summary>
    /// Splits an export at "*," into sections and each section at commas, dropping empty pieces.
    /// For example, "*,a,1,2,*,b,3," gives [a, 1, 2] and [b, 3], so field 0 is the section name.
    /// </summary>
    static string[][] Sections(string s) =>
        s.Split("*,", StringSplitOptions.RemoveEmptyEntries).Select(x => x.Split(',', StringSplitOptions.RemoveEmptyEntries)).ToArray();

    [Fact]
    public void CarouselSnapsToAQuestBoxClaimsItsRewardAndSelectsACharacter()
    {
        Launch(() =>
        {
            PPSerialization.Save("bestStage", new[] { 4, -1, -1, -1, -1, -1, -1, -1, -1, -1 });
            PPSerialization.Save("earnedChar", "fox");
        });
        var cs = Chars;
        // Opened as a button would: rebuild the slots (StageMaker.retry left myCharNum 0), then menu 3.
        Play.Run(Carousel + "SetWorldScroll; " + B + "ChangeMenuNum 3; drag Canvas/CharSelect -150; wait 1");
        // Once the drag settles, item 1 is selected with the content at x -100. Its quest, Clear
        // 1-5, reads 5 / 5 but is unclaimed, so the block button and clear mark show instead of
        // play.
        Assert.Equal(1, cs.selected);
        Assert.Equal(-100, cs.scrollView.transform.localPosition.x, 0.5);
        Assert.True(cs.blockBtn.activeSelf && !cs.playBtn.activeSelf && cs.clear.activeSelf);
        Assert.Equal("Clear 1-5: 5 / 5", cs.questname.text + ": " + cs.progress.text);

        // Claiming logs clip6, then within 1.1 s unlocks chick and makes it current. It also marks
        // quest 0 with 2 in Opened and hides the block, and charNum then reads 10.
        Assert.Contains("sound: clip6 at 0.5", Play.Run(Carousel + "QuestBtn; wait 1.1"));
        Assert.Equal(new List<string> { "default", "chick" }, Disk("myCharacter"));
        Assert.Equal("chick", Disk("nowCharacter"));
        Assert.Equal(2, ((int[])Disk("Opened"))[0]);
        Assert.Equal(10, cs.charNum);
        Assert.False(cs.block.activeSelf);

        // Dragging back and selecting makes default current again, sends the menu to 0 and leaves
        // one character shown.
        Play.Run("drag Canvas/CharSelect 200; wait 1; " + Carousel + "selectChar");
        Assert.Equal("default", Disk("nowCharacter"));
        Assert.Equal(0, MainMenuVariables.menuNum);
        Assert.Equal(1, cs.character.Count(c => c.activeSelf));

        // CheckForNewChar makes the earned fox current and empties earnedChar.
        Play.Run(B + "CheckForNewChar");
        Assert.Equal("fox", Disk("nowCharacter"));
        Assert.Equal("", Disk("earnedChar"));
    }

    [Fact]
    public void CheckQuestOpensDefaultAndClaimedConditionsAndNeverReopensAClaimedQuest()
    {
        Play.Launch();
        // On a fresh save, world1.stage5 is the only quest listed.
        Assert.Equal(new List<string> { "world1.stage5" }, Chars.quest);
        var opened = new int[21];
        opened[0] = opened[6] = 2;
        Launch(() => PPSerialization.Save("Opened", opened));
        // With entries 0 and 6 already at 2, the check sets nine others to 1 (indices 2, 7, 10,
        // 13, 14, 16, 17, 18, 19). The quest list holds exactly those nine, so entries at 2 stay 2
        // and stay out of the list.
        Assert.Equal("2,0,1,0,0,0,2,1,0,0,1,0,0,1,1,0,1,1,1,1,0", string.Join(",", QuestManager.Opened));
        Assert.Equal(9, Chars.quest.Count);
    }

    [Fact]
    public void GameEndPopupShowsTheQuestThatGainedMostAndNoneWhenNoneGained()
    {
        var opened = new int[21];
        opened[0] = opened[6] = 2;
        // 221 saved deaths plus this run's death make 222, which meets the 222-death quest the
        // popup shows.
        Launch(() => { PPSerialization.Save("Opened", opened); PPSerialization.Save("diecount", 221); });
        var cs = Chars;
        // Ladder, deaths and moves all gain; the last death completes its quest.
        var said = Play.Run(B + "StartGame; right; right; right; right; left; left");
        // The popup rises to y 360, with the alert shown and clip14 logged.
        Assert.True(cs.EndQuestPop.activeSelf);
        Assert.Equal(360, cs.EndQuestPop.transform.localPosition.y, 0.01);
        Assert.Equal("222 Deaths: 222 / 222", cs.EndQuestName.text + ": " + cs.EndQuestPercent.text);
        Assert.True(cs.alert.activeSelf);
        Assert.Contains("sound: clip14 at 0.2", said);

        Play.Launch();
        // On a fresh save a single left ends the run (state end), and with no quest gained no
        // popup shows.
        Play.Run(B + "StartGame; left");
        Assert.Equal("end", MainMenuVariables.MenuState);
        Assert.False(Chars.EndQuestPop.activeSelf);
    }

    [Fact]
    public void LanguagePanelOpensAndEachSetMethodRelabelsSavesAndClosesIt()
    {
        Play.Launch();
        var start = Play.Get<Text>("Canvas/PlayPanel/StartButton/Image/Text");
        var seen = new HashSet<string>();
        foreach (var l in new[] { "Korean", "Japanese", "Chinese", "Spanish", "Portuguese", "French", "English" })
        {
            // Each round opens the panel (menu 100) and picks a language. That closes the panel
            // (menu 102), saves the language and the QuestObjective strings, and relabels the
            // texts. Seven distinct combined labels show that every language changes them, and
            // English leaves the start button reading Play.
            Play.Run("click UIManager TextManager OpenLanguage");
            Assert.NotNull(GameObject.Find("Canvas/LanguagePanel"));
            Assert.Equal(100, MainMenuVariables.menuNum);
            Play.Run("click UIManager TextManager Set" + l);
            Assert.Null(GameObject.Find("Canvas/LanguagePanel"));
            Assert.Equal(102, MainMenuVariables.menuNum);
            Assert.Equal(l, Disk("language"));
            Assert.Equal(QuestManager.QuestObjective, Disk("QuestObjective"));
            seen.Add(start.text + QuestManager.QuestObjective[20] + TextManager.worldOpenCondition[3]);
        }
        Assert.Equal(7, seen.Count);
        Assert.Equal("Play", start.text);
    }

    [Fact]
    public void UnknownSavedLanguageFallsBackToEnglishAndIsSavedSo()
    {
        // An unknown saved language is replaced by English on disk, and the English objectives are
        // loaded.
        Launch(() => PPSerialization.Save("language", "German"));
        Assert.Equal("English", Disk("language"));
        Assert.Equal("Clear 1-5", QuestManager.QuestObjective[0]);
    }

    // The language a first launch takes from the system.
    [Fact]
    public void UnknownSystemLanguageFallsBackToEnglishAndChineseSimplifiedToChinese()
    {
        // Only UserInformation runs, in a scene of its own before the game loads, and it reads
        // LANG. sv_SE has no match and falls back to English, while zh_CN maps to Chinese.
        foreach (var (lang, want) in new[] { ("sv_SE.UTF-8", "English"), ("zh_CN.UTF-8", "Chinese") })
        {
            string got = null;
            Play.Launch(lang, f =>
            {
                Engine.RegisterScene("alone", () => new GameObject("u").AddComponent<UserInformation>());
                Engine.LoadScene("alone");
                got = UserInformation.language;
            });
            Assert.Equal(want, got);
        }
    }

    [Fact]
    public void SavedVersionZeroOrOneWipesEveryKeyAndSavesVersionTwo()
    {
        // A saved version of 0 or 1 wipes every key, stray and lastStage0 included, so
        // lastStage[0] reads 0; version 2 keeps both. In all three cases the version on disk is 2
        // afterwards.
        foreach (int v in new[] { 0, 1, 2 })
        {
            Play.Launch(beforeLoad: f =>
            {
                PPSerialization.Save("version", v);
                PPSerialization.Save("lastStage0", 7);
                PPSerialization.Save("stray", 1);
            });
            Assert.Equal(2, Disk("version"));
            Assert.Equal(v == 2, PlayerPrefs.HasKey("stray"));
            Assert.Equal(v == 2 ? 7 : 0, Play.Stage.lastStage[0]);
        }
    }

    [Fact]
    public void SavedMuteSilencesTheGameAtStart()
    {
        // A saved mute sets the listener volume to 0 and shows the muted sprite from the start.
        Launch(() => PPSerialization.Save("mute", true));
        var b = Play.Get<ButtonManager>("UIManager");
        Assert.Equal(0, AudioListener.volume);
        Assert.Same(b.muted, b.muteSprite.GetComponent<Image>().sprite);
    }

    [Fact]
    public void MuteTogglesBetweenItsTwoStatesAndSavesEach()
    {
        Play.Launch();
        var b = Play.Get<ButtonManager>("UIManager");
        foreach (var on in new[] { true, false })
        {
            // The first call mutes and the second unmutes, each saved. While muted, the button's
            // green drops to 0.7 and the start button's click logs at 0 rather than 0.2. The
            // newline stops "at 0" from matching inside "at 0.2".
            Play.Run(B + "Mute");
            Assert.Equal(on, Disk("mute"));
            Assert.Equal(on ? 0 : 1, AudioListener.volume);
            Assert.Same(on ? b.muted : b.mute, b.muteSprite.GetComponent<Image>().sprite);
            Assert.Equal(on ? .7f : 1f, b.mutebtn.GetComponent<Image>().color.g);
            Assert.Contains(on ? "sound: clip0 at 0\n" : "sound: clip0 at 0.2", Play.Run("up Canvas/PlayPanel/StartButton"));
        }
    }

    [Fact]
    public void MenuButtonsMoveBetweenMenusAndShowOrHidePanels()
    {
        // ChangeMenuNum 101 clears the saved CharAlert. ChangeMenuNumby1 0 then takes menu 101 to
        // 100, and ChangeToMenu goes to 2.
        Launch(() => PPSerialization.Save("CharAlert", true));
        var b = Play.Get<ButtonManager>("UIManager");
        Play.Run(B + "ChangeMenuNum 101");
        Assert.False((bool)Disk("CharAlert"));
        Play.Run(B + "ChangeMenuNumby1 0");
        Assert.Equal(100, MainMenuVariables.menuNum);
        Play.Run(B + "ChangeToMenu");
        Assert.Equal(2, MainMenuVariables.menuNum);
        Play.Run(B + "ChangeMenu 1");
        Assert.True(b.storyMode.activeSelf);
        // ChangeMenu 2 hides story mode again. Together with Disable, stageTextAnimation and
        // watchAd, the batch leaves the play panel and stage text hidden and AdWatched set.
        Play.Run(B + "ChangeMenu 2; " + B + "Disable Canvas/PlayPanel; " + B + "stageTextAnimation; " + B + "watchAd");
        Assert.False(b.storyMode.activeSelf || b.playGamePanel.activeSelf || b.stagetext.activeSelf);
        Assert.True(MainMenuVariables.AdWatched);
        // DisThenActive hides the object now and shows it again one step later.
        b.DisThenActive(b.polaroid);
        Assert.False(b.polaroid.activeSelf);
        Engine.Step();
        Assert.True(b.polaroid.activeSelf);
        b.SetActive(b.closePicBtn);
        Play.Run(B + "closePolaroid");
        Assert.False(b.polaroid.activeSelf || b.closePicBtn.activeSelf);
        // Both objects start at (1, 1, 1), so the y values checked below come from Resetocean and
        // Setkey.
        b.ocean.transform.localPosition = b.mainKeys.transform.localPosition = Vector3.one;
        Play.Run(B + "Resetocean; " + B + "Setkey; " + B + "ChangeMenuStateToClear");
        Assert.Equal(-2, b.ocean.transform.localPosition.y);
        Assert.Equal(-491.61f, b.mainKeys.transform.localPosition.y);
        Assert.Equal("clear", MainMenuVariables.MenuState);
        Assert.False(b.UI.activeSelf);
        // FastReload with game brings the state back to ready and restores Canvas/UI.
        Play.Run(B + "FastReload game");
        Assert.Equal("ready", MainMenuVariables.MenuState);
        Assert.NotNull(GameObject.Find("Canvas/UI"));
    }

    [Fact]
    public void ChageMenuFromClearGoesToMenuFourOrAfterAClearToMenuZeroOnce()
    {
        Play.Launch();
        // Without a clear this goes to menu 4. After ClearGame it goes to menu 0 and resets the
        // clear flag.
        Play.Run(B + "ChageMenuFromClear");
        Assert.Equal(4, MainMenuVariables.menuNum);
        Play.Run(B + "ClearGame; " + B + "ChageMenuFromClear");
        Assert.Equal(0, MainMenuVariables.menuNum);
        Assert.False(MainMenuVariables.clear);
    }

    [Fact]
    public void StoreLinksOpenTheirPagesAndExitEndsTheProgram()
    {
        Play.Launch();
        // The three store buttons each log a different Play Store URL, the batch saves reviewed,
        // and the quit is the last line printed.
        var said = Play.Run(B + "playStoreLike; " + B + "openDodgeInsane; " + B + "openColor; " + B + "ExitGame; show");
        var urls = said.Split('\n').Where(l => l.StartsWith("open URL: https://play.google.com/store/apps/details?id="));
        Assert.Equal(3, urls.Distinct().Count());
        Assert.True((bool)Disk("reviewed"));
        Assert.EndsWith("application quit", said.Trim());
    }

    [Fact]
    public void PlayTimeIsSavedForTheSessionAndExportedToTheClipboard()
    {
        Play.Launch();
        int n = surveyManager.TimesOpened;
        // About 1 s of play between start and death is saved under playTime plus the session
        // number. The export lists one value per session: earlier ones are 0 on a fresh save and
        // this one shows as 1, so for n = 3 it reads "*,playTime,0,0,1,".
        Play.Run(B + "StartGame; wait 1; left; wait 0.1");
        Assert.InRange((float)Disk("playTime" + n), 0.9f, 1.2f);
        var said = Play.Run("click GameManager surveyManager exportstring 1");
        Assert.Contains("clipboard: *,playTime" + string.Concat(Enumerable.Repeat(",0", n - 1)) + ",1,", said);
    }

    [Fact]
    public void AReturnAfterMoreThan180SecondsCountsANewSession()
    {
        Play.Launch();
        int n = surveyManager.TimesOpened;
        // Subtracting from exitTime stands in for time away without waiting. 170 s keeps the
        // session count, and 190 s adds one.
        foreach (var (away, count) in new[] { (170, n), (190, n + 1) })
        {
            Engine.ApplicationEvent("OnApplicationPause", true);
            surveyManager.exitTime -= away;
            // Coming back, the pause call with false comes before the focus.
            Engine.ApplicationEvent("OnApplicationPause", false);
            Engine.ApplicationEvent("OnApplicationFocus", true);
            Assert.Equal(count, Disk("TimesOpened"));
        }
    }

    [Fact]
    public void ExportHasItsSectionsAndLengths()
    {
        Play.Launch();
        // Field 0 is the section name, so InfScore1 lands at field 2. Every section of export 0
        // holds 300 values after its name.
        PPSerialization.Save("Medal2-50", 3);
        PPSerialization.Save("InfScore1", 42); // as StageMaker saves an endless score
        Play.Run("click GameManager surveyManager exportstring 0");
        var s = Sections(GUIUtility.systemCopyBuffer);
        Assert.Equal("star playone playthree CpsRecord cpsdelta InfScore", string.Join(" ", s.Select(x => x[0])));
        Assert.All(s, x => Assert.Equal(301, x.Length));
        Assert.Equal("3", s[0][251]);
        Assert.Equal("42", s[5][2]);

        // In export 1, playTime has 100 values and each other section has one per session, so it
        // has n + 1 fields counting the name.
        Play.Run("click GameManager surveyManager exportstring 1");
        s = Sections(GUIUtility.systemCopyBuffer);
        Assert.Equal("playTime AdCount LastState InfCount WarpAdStart", string.Join(" ", s.Select(x => x[0])));
        int n = surveyManager.TimesOpened;
        Assert.Equal(new[] { 101, n + 1, n + 1, n + 1, n + 1 }, s.Select(x => x.Length));
        // Sessions are numbered from 1: the last value is the current session's.
        Assert.Equal("Try0-0", s[2][n]);
    }
}
