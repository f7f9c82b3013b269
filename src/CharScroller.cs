/*
 * Runs a horizontal character carousel that lists owned characters followed by one box per open
 * quest, and handles choosing a character or claiming a quest reward. SetWorldScroll rebuilds the
 * slots from UserInformation and QuestManager. While MainMenuVariables.menuNum is 3, Update copies
 * the scroll content offset onto the slot row, derives the centred index, eases toward it after
 * release and refreshes the quest panel. The index selected points into myCharacter below
 * myCharNum, and into quest, ProgressList, WhatToDo and WhatIDid as selected minus myCharNum above
 * it. ExitScroll leaves the mode by setting menuNum to 0 and showing only the chosen slot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// The pointer handlers only record whether a finger or mouse is held; the motion itself comes from
/// the ScrollRect on this object, read in LerpToSelected.
/// </summary>
public class CharScroller : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

    public GameObject scrollView;
    public GameObject Characters;
    /// <summary>
    /// Slot objects, filled by SetWorldScroll from the first QuestManager.QuestNum + 1 children of
    /// Characters; slots from charNum on are hidden.
    /// </summary>
    public GameObject[] character;
    public GameObject playBtn;
    public GameObject blockBtn;
    public GameObject clear;
    public Text questname;
    public Text progress;
    public Image progressBar;
    public bool QuestCheck = false;
    public bool QuestClear = false;
    /// <summary>
    /// Last value of selected that ifQuest acted on; ifQuest refreshes the buttons and panel only
    /// when selected differs from it.
    /// </summary>
    public int tempSelected = 0;
    /// <summary>
    /// Spacing between slot centres in Characters' local space; slot a sits at CharacterDistance *
    /// (a - (charNum - 1) / 2), so the row is centred on zero.
    /// </summary>
    public float CharacterDistance;
    /// <summary>
    /// Slot count: owned characters plus open quests, set in SetWorldScroll.
    /// </summary>
    public int charNum;
    /// <summary>
    /// Number of owned characters, so the first quest box is slot myCharNum.
    /// </summary>
    public int myCharNum;
    public int questNum;
    /// <summary>
    /// Ratio between the slot row's movement and the scroll content's; content positions are row
    /// positions divided by this, and MoveCharacters multiplies them back.
    /// </summary>
    public float sensitivity;
    /// <summary>
    /// Names of quests whose Opened state is 1, in QuestManager order, rebuilt by CheckQuest.
    /// </summary>
    public List<string> quest;
    public int selected;
    public bool Dragging = false;
    public bool slow;
    /// <summary>
    /// Set once the velocity has been zeroed after a release, so the zeroing happens once per
    /// release; OnPointerDown clears it.
    /// </summary>
    public bool stop = false;
    /// <summary>
    /// Compared against the squared ScrollRect velocity, so it is in squared units: a LIMIT of 25
    /// lets speeds up to 5 count as slow.
    /// </summary>
    public float LIMIT;
    public GameObject alert2;
    /// <summary>
    /// Outputs of checkQuestProgress for the last quest it handled; callers copy them right after
    /// each call.
    /// </summary>
    public float fillAmounty;
    public string ProgressText;
    public string ProgressName;
    public GameObject qbox;
    public GameObject review;
    /// <summary>
    /// Completion fraction per quest, parallel to quest, WhatToDo (objective text) and WhatIDid
    /// (progress text).
    /// </summary>
    public float[] ProgressList;
    public string[] WhatToDo, WhatIDid;
    public SoundManager mySound;
    /// <summary>
    /// Copy of ProgressList taken at game end before recomputing, used to measure each quest's
    /// gain.
    /// </summary>
    public float[] TempProgress;
    public GameObject EndQuestPop;
    public int BestQuest;
    public Text EndQuestName;
    public Text EndQuestPercent;
    public Image EndQuestBar;
    /// <summary>
    /// Shown by QuestBtn and hidden at the end of unboxingAnim, so it covers the reward animation.
    /// </summary>
    public GameObject block;
    public GameObject alert;

    // 마우스 인식 부분
    public void OnPointerDown(PointerEventData data)
    {
        Dragging = true;
        // Clearing stop lets the next release zero the velocity again.
        stop = false;
    }

    public void OnPointerUp(PointerEventData data)
    {
        Dragging = false;
    }

    // velocity가 특정 수준 아래로 내려간 후 마우스가 화면에 닿지 않을 경우 특정 위치로 이동시키기
    void LerpToSelected()
    {
        if ((this.GetComponent<ScrollRect>().velocity).sqrMagnitude <= LIMIT)
        {
            slow = true;
        }
        else { slow = false; }
        if (!Dragging && slow == true)
        {
            if (!stop)
            {
                // Stops the ScrollRect's own inertia so the lerp below alone sets the position;
                // the lerp then closes 20% of the gap each frame, e.g. 0 toward 100 gives 20, 36,
                // 48.8.
                GetComponent<ScrollRect>().velocity = Vector2.zero;
                stop = true;
            }
            // 특정 아이템만큼 block 움직이는 공식
            Vector3 newPos = new Vector2(-(-CharacterDistance / 2 * charNum + (2 * selected + 1) * CharacterDistance / 2) / sensitivity, 0);
            // 완만하게 이동하는 함수
            scrollView.transform.localPosition = Vector3.Lerp(scrollView.transform.localPosition, newPos, 0.2f);
        }
    }

    void OnEnable()
    {
        // SetWorldScroll must run first, since ExitScroll uses the character array, charNum and
        // selected that it sets.
        SetWorldScroll();
        ExitScroll();
    }
    public void ExitScroll()
    {
        // Setting menuNum to 0 stops Update's carousel steps.
        MainMenuVariables.menuNum = 0;
        // Re-derives selected from the saved current character, dropping whatever slot was being
        // browsed.
        FindPage();
        for (int i = 0; i < character.Length; i++)
        {
            if (i != selected)
            {
                character[i].SetActive(false);
            }
            else
            {
                character[i].SetActive(true);
            }
        }
        // Snaps without easing: the content goes to minus the selected slot's x divided by
        // sensitivity, and the row to that times sensitivity. E.g. CharacterDistance 100, charNum
        // 3, selected 2: the slot is at x 100, so the row goes to -100.
        scrollView.transform.localPosition = new Vector2(-(-CharacterDistance / 2 * charNum + (2 * selected + 1) * CharacterDistance / 2) / sensitivity, 0);
        Characters.transform.localPosition = scrollView.transform.localPosition * sensitivity;
    }
    public void selectChar()
    {
        // Indexes myCharacter directly, so selected must be below myCharNum here; a quest box
        // index would be out of range.
        UserInformation.nowCharacter = UserInformation.myCharacter[selected];
        PPSerialization.Save("nowCharacter", UserInformation.nowCharacter);
        ExitScroll();
    }

    /// <summary>
    /// Appends and saves without rebuilding the carousel or checking for duplicate names.
    /// </summary>
    public void AddChar(string name)
    {
        UserInformation.myCharacter.Add(name);
        PPSerialization.Save("myCharacter", UserInformation.myCharacter);
    }

    public void FindPage()
    {
        // Takes the last slot whose name equals nowCharacter; if none matches, selected keeps its
        // old value.
        for (int i = 0; i < UserInformation.myCharacter.Count; i++)
        {
            if (UserInformation.myCharacter[i] == UserInformation.nowCharacter)
            {
                selected = i;
            }
        }
    }
    public void CheckifHas()
    {
        // Same owned-or-box split as ifQuest, without touching the quest panel.
        if (selected < myCharNum)
        {
            blockBtn.SetActive(false);
            playBtn.SetActive(true);
        }
        else
        {
            blockBtn.SetActive(true);
            playBtn.SetActive(false);
        }
    }
    /// <summary>
    /// Opened states used here are 1 for open and listed, and 2 for claimed; a 2 is never lowered.
    /// A quest opens when its UnlockCondition is "default" or names a quest whose state is 2.
    /// </summary>
    public void CheckQuest()
    {
        for (int i = 0; i < QuestManager.QuestNum; i++)
        {
            if (QuestManager.UnlockCondition[i] == "default")
            {
                if (QuestManager.Opened[i] != 2)
                {
                    QuestManager.Opened[i] = 1;
                }
            }
            // q ends as the state of the last quest whose name equals this condition, or 0 when
            // none does.
            int q = 0;
            for (int k = 0; k < QuestManager.QuestNum; k++)
            {
                if (QuestManager.UnlockCondition[i] == QuestManager.QuestName[k])
                {
                    q = QuestManager.Opened[k];
                }
            }
            // Only a claimed prerequisite opens the quest; one that is merely open leaves it as it
            // was.
            if (q == 2)
            {
                if (QuestManager.Opened[i] != 2)
                {
                    QuestManager.Opened[i] = 1;
                }
            }
        }
        quest = new List<string>();
        // questNum ends equal to quest.Count and feeds charNum in SetWorldScroll.
        questNum = 0;
        for (int j = 0; j < QuestManager.QuestNum; j++)
        {
            if (QuestManager.Opened[j] == 1)
            {
                questNum++;
                quest.Add(QuestManager.QuestName[j]);
            }
        }
    }
    public void ifQuest()
    {
        // Works only on frames where selected has changed since the last call, so the panel is not
        // rewritten every frame.
        if (tempSelected != selected)
        {
            tempSelected = selected;
            if (selected >= myCharNum)
            {
                blockBtn.SetActive(true);
                playBtn.SetActive(false);
                QuestCheck = true;
                // selected - myCharNum picks this box's quest; e.g. myCharNum 4 and selected 5
                // read quest entry 1.
                progress.text = WhatIDid[selected - myCharNum];
                // A fraction of 1 or more means the goal is met; values above 1 also count.
                if (ProgressList[selected - myCharNum] >= 1)
                {
                    QuestClear = true;
                }
                else
                {
                    QuestClear = false;
                }
                if (QuestClear == true)
                {
                    clear.SetActive(true);
                    alert2.SetActive(true);
                }
                else
                {
                    clear.SetActive(false);
                    alert2.SetActive(false);
                }
                progressBar.fillAmount = ProgressList[selected - myCharNum];
                questname.text = WhatToDo[selected - myCharNum];
            }
            else
            {
                blockBtn.SetActive(false);
                alert2.SetActive(false);
                clear.SetActive(false);
                playBtn.SetActive(true);
                QuestCheck = false;

            }
        }
    }

    /// <summary>
    /// Looks up the quest by name and sets ProgressName from QuestObjective at a fixed index,
    /// ProgressText as current / goal, and fillAmounty as their ratio. Once the goal is met it sets
    /// CharAlert and saves it. A name with no case leaves all three outputs as the previous call
    /// left them.
    /// </summary>
    public void checkQuestProgress(int questNumber)
    {
        float stars = 0;
        switch (quest[questNumber])
        {
            case "world1.stage5":
                ProgressName = QuestManager.QuestObjective[0];
                // bestStage is zero-based, hence the + 1: bestStage[0] of 2 gives "3 / 5" and 0.6,
                // and the goal is met at 4. The float cast keeps the division from truncating to
                // 0.
                ProgressText = (UserInformation.bestStage[0] + 1) + " / 5"; fillAmounty = (float)(UserInformation.bestStage[0] + 1) / 5; if (UserInformation.bestStage[0] >= 5 - 1) { UserInformation.CharAlert = true; PPSerialization.Save("CharAlert", UserInformation.CharAlert); };
                break;
            case "world1.stage100":
                ProgressName = QuestManager.QuestObjective[1];
                ProgressText = (UserInformation.bestStage[0] + 1) + " / 100"; fillAmounty = (float)(UserInformation.bestStage[0] + 1) / 100; if (UserInformation.bestStage[0] >= 100 - 1) { UserInformation.CharAlert = true; PPSerialization.Save("CharAlert", UserInformation.CharAlert); };
                break;
            case "world2.stage100":
                ProgressName = QuestManager.QuestObjective[2];
                ProgressText = (UserInformation.bestStage[1] + 1) + " / 100"; fillAmounty = (float)(UserInformation.bestStage[1] + 1) / 100; if (UserInformation.bestStage[1] >= 100 - 1) { UserInformation.CharAlert = true; PPSerialization.Save("CharAlert", UserInformation.CharAlert); };
                break;
            case "world3.stage100":
                ProgressName = QuestManager.QuestObjective[3];
                ProgressText = (UserInformation.bestStage[2] + 1) + " / 100"; fillAmounty = (float)(UserInformation.bestStage[2] + 1) / 100; if (UserInformation.bestStage[2] >= 100 - 1) { UserInformation.CharAlert = true; PPSerialization.Save("CharAlert", UserInformation.CharAlert); };
                break;
            case "world4.stage100":
                ProgressName = QuestManager.QuestObjective[4];
                ProgressText = (UserInformation.bestStage[3] + 1) + " / 100"; fillAmounty = (float)(UserInformation.bestStage[3] + 1) / 100; if (UserInformation.bestStage[3] >= 100 - 1) { UserInformation.CharAlert = true; PPSerialization.Save("CharAlert", UserInformation.CharAlert); };
                break;
            case "world5.stage100":
                ProgressName = QuestManager.QuestObjective[5];
                ProgressText = (UserInformation.bestStage[4] + 1) + " / 100"; fillAmounty = (float)(UserInformation.bestStage[4] + 1) / 100; if (UserInformation.bestStage[4] >= 100 - 1) { UserInformation.CharAlert = true; PPSerialization.Save("CharAlert", UserInformation.CharAlert); };
                break;
            case "world2.open":
                ProgressName = QuestManager.QuestObjective[6];
                // Each open quest is met once worldProgress passes a threshold: world2 needs 1 or
                // more, world5 needs 4 or more. The fraction is 0 or 1 with nothing in between.
                if (UserInformation.worldProgress <= 0) { ProgressText = "0 / 1"; fillAmounty = 0; } else { ProgressText = "1 / 1"; fillAmounty = 1; }; if (UserInformation.worldProgress > 0) { UserInformation.CharAlert = true; PPSerialization.Save("CharAlert", UserInformation.CharAlert); };
                break;
            case "world3.open":
                ProgressName = QuestManager.QuestObjective[7];
                if (UserInformation.worldProgress <= 1) { ProgressText = "0 / 1"; fillAmounty = 0; } else { ProgressText = "1 / 1"; fillAmounty = 1; }; if (UserInformation.worldProgress > 1) { UserInformation.CharAlert = true; PPSerialization.Save("CharAlert", UserInformation.CharAlert); };
                break;
            case "world4.open":
                ProgressName = QuestManager.QuestObjective[8];
                if (UserInformation.worldProgress <= 2) { ProgressText = "0 / 1"; fillAmounty = 0; } else { ProgressText = "1 / 1"; fillAmounty = 1; }; if (UserInformation.worldProgress > 2) { UserInformation.CharAlert = true; PPSerialization.Save("CharAlert", UserInformation.CharAlert); };
                break;
            case "world5.open":
                ProgressName = QuestManager.QuestObjective[9];
                if (UserInformation.worldProgress <= 3) { ProgressText = "0 / 1"; fillAmounty = 0; } else { ProgressText = "1 / 1"; fillAmounty = 1; }; if (UserInformation.worldProgress > 3) { UserInformation.CharAlert = true; PPSerialization.Save("CharAlert", UserInformation.CharAlert); };
                break;
            case "star.100":
                ProgressName = QuestManager.QuestObjective[10];
                // Medals are summed over every unlocked world, worldProgress + 1 of them; stars
                // must start at 0 for each call.
                for (int i = 0; i < UserInformation.worldProgress + 1; i++)
                {
                    stars += PPSerialization.intLoad("totalmedal" + i);
                }
                // stars is a float, so stars / 100 needs no cast; 150 medals give 1.5, which still
                // counts as met.
                ProgressText = stars + " / 100"; fillAmounty = stars / 100; if (stars >= 100) { UserInformation.CharAlert = true; PPSerialization.Save("CharAlert", UserInformation.CharAlert); };
                break;
            case "star.300":
                ProgressName = QuestManager.QuestObjective[11];
                for (int i = 0; i < UserInformation.worldProgress + 1; i++)
                {
                    stars += PPSerialization.intLoad("totalmedal" + i);
                }
                ProgressText = stars + " / 300"; fillAmounty = stars / 300; if (stars >= 300) { UserInformation.CharAlert = true; PPSerialization.Save("CharAlert", UserInformation.CharAlert); };
                break;
            case "star.500":
                ProgressName = QuestManager.QuestObjective[12];
                for (int i = 0; i < UserInformation.worldProgress + 1; i++)
                {
                    stars += PPSerialization.intLoad("totalmedal" + i);
                }
                ProgressText = stars + " / 500"; fillAmounty = stars / 500; if (stars >= 500) { UserInformation.CharAlert = true; PPSerialization.Save("CharAlert", UserInformation.CharAlert); };
                break;
            case "world1.stage50":
                ProgressName = QuestManager.QuestObjective[13];
                ProgressText = (UserInformation.bestStage[0]+1) + " / 50"; fillAmounty = (float)(UserInformation.bestStage[0] + 1) / 50; if (UserInformation.bestStage[0] >= 49) { UserInformation.CharAlert = true; PPSerialization.Save("CharAlert", UserInformation.CharAlert); };
                break;
            case "kill.1000":
                ProgressName = QuestManager.QuestObjective[14];
                // A killcount of 250 gives "250 / 1000" and 0.25.
                ProgressText = UserInformation.killcount + " / 1000"; fillAmounty = (float)UserInformation.killcount / 1000; if (UserInformation.killcount >= 1000) { UserInformation.CharAlert = true; PPSerialization.Save("CharAlert", UserInformation.CharAlert); };
                break;
            case "kill.10000":
                ProgressName = QuestManager.QuestObjective[15];
                ProgressText = UserInformation.killcount + " / 10000"; fillAmounty = (float)UserInformation.killcount / 10000; if (UserInformation.killcount >= 10000) { UserInformation.CharAlert = true; PPSerialization.Save("CharAlert", UserInformation.CharAlert); };
                break;
            case "ladder.4444":
                ProgressName = QuestManager.QuestObjective[16];
                ProgressText = UserInformation.laddercount + " / 4444"; fillAmounty = (float)UserInformation.laddercount / 4444; if (UserInformation.laddercount >= 4444) { UserInformation.CharAlert = true; PPSerialization.Save("CharAlert", UserInformation.CharAlert); };
                break;
            case "die.222":
                ProgressName = QuestManager.QuestObjective[17];
                ProgressText = UserInformation.diecount + " / 222"; fillAmounty = (float)UserInformation.diecount / 222; if (UserInformation.diecount >= 222) { UserInformation.CharAlert = true; PPSerialization.Save("CharAlert", UserInformation.CharAlert); };
                break;
            case "star3.50":
                ProgressName = QuestManager.QuestObjective[18];
                for (int i = 0; i < UserInformation.worldProgress + 1; i++)
                {
                    // Sums the fullmedal keys instead of totalmedal, over the same worlds.
                    stars += PPSerialization.intLoad("fullmedal" + i);
                }
                ProgressText = stars + " / 50"; fillAmounty = stars / 50; if (stars >= 50) { UserInformation.CharAlert = true; PPSerialization.Save("CharAlert", UserInformation.CharAlert); };
                break;
            case "move.11111":
                ProgressName = QuestManager.QuestObjective[19];
                ProgressText = UserInformation.movecount + " / 11111"; fillAmounty = (float)UserInformation.movecount / 11111; if (UserInformation.movecount >= 11111) { UserInformation.CharAlert = true; PPSerialization.Save("CharAlert", UserInformation.CharAlert); };
                break;
            case "cactus.256":
                ProgressName = QuestManager.QuestObjective[20];
                ProgressText = UserInformation.cactuscount + " / 256"; fillAmounty = (float)UserInformation.cactuscount / 256; if (UserInformation.cactuscount >= 256) { UserInformation.CharAlert = true; PPSerialization.Save("CharAlert", UserInformation.CharAlert); };
                break;
        }
    }

    /// <summary>
    /// Waits one frame, plays the box animation at the slot's position, then gives the selected
    /// slot the reward character's mesh and materials from its Resources prefab. After a second it
    /// shows the review prompt if not yet reviewed. It then rebuilds the carousel so the new
    /// character becomes an owned slot, and removes block.
    /// </summary>
    IEnumerator unboxingAnim(Vector3 pos, int n) {
        yield return null;
        qbox.SetActive(true);
        qbox.transform.position = pos;
        qbox.GetComponent<Animator>().SetTrigger("action");
        // The prefab's first child must carry a MeshFilter and MeshRenderer, and each slot's model
        // sits at child 0 of child 0.
        GameObject source = Resources.Load <GameObject>("Characters 1/" + QuestManager.CharName[n]);
        Mesh mesh = source.transform.GetChild(0).GetComponent<MeshFilter>().sharedMesh;
        Material[] materials = source.transform.GetChild(0).GetComponent<MeshRenderer>().sharedMaterials;
        character[selected].transform.GetChild(0).GetChild(0).GetComponent<MeshRenderer>().materials = materials;
        character[selected].transform.GetChild(0).GetChild(0).GetComponent<MeshFilter>().mesh = mesh;
        yield return new WaitForSeconds(1f);
        if (!UserInformation.reviewed)
        {
            review.SetActive(true);
        }
        // The rebuild picks up the longer myCharacter list and the claimed quest dropping out of
        // quest.
        SetWorldScroll();
        block.SetActive(false);
    }
    public void QuestBtn()
    {
        // Does nothing unless the selected box's quest is cleared, as ifQuest decided.
        if (QuestClear == true)
        {
            int reward = 0;
            for (int i = 0; i < QuestManager.QuestNum; i++)
            {
                // reward ends as the last QuestManager index whose name matches; it picks both the
                // Opened entry and the reward character.
                if (quest[selected - myCharNum] == QuestManager.QuestName[i])
                {
                    reward = i;
                }
            }
            // Clears the alert that checkQuestProgress raised, now that the reward is taken.
            UserInformation.CharAlert = false; PPSerialization.Save("CharAlert", UserInformation.CharAlert);
            mySound.MakeSound(6,0.5f);
            // State 2 removes the quest from quest on the next CheckQuest and can open quests that
            // name it as their condition.
            QuestManager.Opened[reward] = 2;
            UserInformation.myCharacter.Add(QuestManager.CharName[reward]);
            UserInformation.nowCharacter = QuestManager.CharName[reward];
            PPSerialization.Save("myCharacter",UserInformation.myCharacter);
            PPSerialization.Save("nowCharacter", UserInformation.nowCharacter);
            PPSerialization.Save("Opened", QuestManager.Opened);
            block.SetActive(true);
            // The slot's position is taken now, before the rebuild inside unboxingAnim moves the
            // slots.
            StartCoroutine(unboxingAnim(character[selected].transform.position, reward));
        }
        else { }
    }

    /// <summary>
    /// Recomputes every listed quest. If any advanced, it shows a popup at the given y position for
    /// the quest with the largest share of its remaining work done.
    /// </summary>
    public void QuestWhenGameEnd(float position)
    {
        float BestAmount = 0;
        // The snapshot has to be taken before the loop below overwrites ProgressList.
        TempProgress = new float[quest.Count];
        for (int i = 0; i < quest.Count; i++)
        {
            TempProgress[i] = ProgressList[i];
        }
        if (quest.Count == 0)
        {
            EndQuestPop.SetActive(false);
        }
        else
        {
            for (int i = 0; i < quest.Count; i++)
            {
                checkQuestProgress(i);
                ProgressList[i] = fillAmounty;
                WhatIDid[i] = ProgressText;
                WhatToDo[i] = ProgressName;
                // Gain is measured against what was left to do; e.g. 0.5 to 0.75 scores
                // (0.75-0.5)/(1-0.5) = 0.5. A quest already done is skipped, as 1 minus its progress
                // is then zero or below.
                if (TempProgress[i] < 1 && (ProgressList[i] - TempProgress[i]) / (1 - TempProgress[i]) > BestAmount)
                {
                    BestAmount = (ProgressList[i] - TempProgress[i]) / (1 - TempProgress[i]);
                    BestQuest = i;
                }
            }

            // Zero means no unfinished quest gained, which includes every quest having been done
            // already.
            if (BestAmount == 0)
            {
                EndQuestPop.SetActive(false);
            }
            else
            {
                EndQuestPop.GetComponent<lerpTo>().Starty = position;
                EndQuestPop.GetComponent<lerpTo>().Stopy = position;
                EndQuestPop.SetActive(true);
                mySound.MakeSound(13, 0.5f);
                EndQuestName.text = WhatToDo[BestQuest];
                EndQuestPercent.text = WhatIDid[BestQuest];
                EndQuestBar.fillAmount = ProgressList[BestQuest];
                // A score of 1 or more means that quest went from unfinished to done in this game;
                // e.g. 0.9 to 1.0 gives (1.0-0.9)/(1-0.9) = 1.
                if (BestAmount >= 1)
                {
                    alert.SetActive(true);
                    mySound.MakeSound(14,0.2f);
                }
                else { alert.SetActive(false); }
            }
        }
    }

    public void WhenCharSelectOpen() {
        // CheckQuest runs first so the arrays below are sized to the fresh quest count and filled
        // in quest order.
        CheckQuest();
        ProgressList = new float[quest.Count];
        WhatToDo = new string[quest.Count];
        WhatIDid = new string[quest.Count];
        for (int i = 0; i < quest.Count; i++)
        {
            myCharNum = 0;
            checkQuestProgress(i);
            ProgressList[i] = fillAmounty;
            WhatIDid[i] = ProgressText;
            WhatToDo[i] = ProgressName;
        }
    }

    // 스테이지 설정 및 부르기
    public void SetWorldScroll()
    {
        // Hides the unboxing box left from an earlier reward.
        qbox.SetActive(false);
        // Characters needs at least QuestNum + 1 children, or GetChild fails.
        character = new GameObject[QuestManager.QuestNum + 1];
        for (int i = 0; i < QuestManager.QuestNum + 1; i++)
        {
            character[i] = Characters.transform.GetChild(i).gameObject;
        }
        // Quest data has to be built before charNum, which uses questNum from CheckQuest.
        WhenCharSelectOpen();
        FindPage();
        // Matching tempSelected stops ifQuest from redoing the panel set below on the next frame.
        tempSelected = selected;
        // myCharNum is set after WhenCharSelectOpen, whose loop sets it to 0.
        myCharNum = UserInformation.myCharacter.Count;
        charNum = myCharNum + questNum;
        for (int i = 0; i < character.Length; i++)
        {
            character[i].SetActive(true);
        }
        if (selected >= myCharNum)
        {
            blockBtn.SetActive(true);
            playBtn.SetActive(false);
            QuestCheck = true;
            progress.text = WhatIDid[selected - myCharNum];
            progressBar.fillAmount = ProgressList[selected - myCharNum];
            questname.text = WhatToDo[selected - myCharNum];
        }
        else
        {
            blockBtn.SetActive(false);

            alert2.SetActive(false);
            clear.SetActive(false);
            playBtn.SetActive(true);
            QuestCheck = false;
        }
        // 설정
        scrollView.SetActive(true);
        // Width grows by CharacterDistance / sensitivity per extra slot, matching the content
        // offset step per slot, plus a fixed 720.
        scrollView.GetComponent<RectTransform>().sizeDelta = new Vector2(CharacterDistance / sensitivity * (charNum - 1) + 720, 100);

        for (int a = 0; a < QuestManager.QuestNum + 1; a++)
        {
            // Slots from charNum on are hidden; e.g. charNum 5 shows slots 0 to 4.
            if (a + 1 > charNum)
            {
                character[a].SetActive(false);
            }
            else
            {
                character[a].SetActive(true);
                if (a < myCharNum)
                {
                    // Owned slots load the model named in myCharacter; the other visible slots
                    // load the Box prefab.
                    GameObject source = Resources.Load<GameObject>("Characters 1/" + UserInformation.myCharacter[a]);
                    Mesh mesh = source.transform.GetChild(0).GetComponent<MeshFilter>().sharedMesh;
                    Material[] materials = source.transform.GetChild(0).GetComponent<MeshRenderer>().sharedMaterials;
                    character[a].transform.GetChild(0).GetChild(0).GetComponent<MeshRenderer>().materials = materials;
                    character[a].transform.GetChild(0).GetChild(0).GetComponent<MeshFilter>().mesh = mesh;
                }
                else
                {
                    GameObject source = Resources.Load<GameObject>("Characters 1/" + "Box");
                    Mesh mesh = source.transform.GetChild(0).GetComponent<MeshFilter>().sharedMesh;
                    Material[] materials = source.transform.GetChild(0).GetComponent<MeshRenderer>().sharedMaterials;
                    character[a].transform.GetChild(0).GetChild(0).GetComponent<MeshRenderer>().materials = materials;
                    character[a].transform.GetChild(0).GetChild(0).GetComponent<MeshFilter>().mesh = mesh;
                }
                // Centres the row: charNum 4 with CharacterDistance 100 gives x = -150, -50, 50,
                // 150.
                character[a].transform.localPosition = new Vector2(-CharacterDistance / 2 * (charNum) + (2*a + 1) * CharacterDistance / 2, 0);
            }
        }

        scrollView.transform.localPosition = new Vector2(-(-CharacterDistance / 2 * charNum + (2 * selected + 1) * CharacterDistance / 2) / sensitivity, 0);
        Characters.transform.localPosition = scrollView.transform.localPosition * sensitivity;

        Debug.Log((-(-CharacterDistance / 2 * charNum + (2 * selected + 1) * CharacterDistance / 2) /sensitivity));
    }
    // 캐릭터 움직임
    void MoveCharacters()
    {
        // Keeps the slot row in step with the scroll content; FindSelected reads the row's
        // position right after.
        Characters.transform.localPosition = scrollView.transform.localPosition * sensitivity;
    }

    // 선택된 캐릭터 찾기
    void FindSelected()
    {
        // Inverts the slot layout: with row x X and spacing D, the index is (charNum - 1) - (2X +
        // D(charNum - 1)) / 2D, which is the slot now at zero. E.g. D 100, charNum 3, X -100 gives
        // 2 - 0 = 2.
        selected = Mathf.RoundToInt(((charNum - 1) - (2 * Characters.transform.localPosition.x + CharacterDistance * (charNum-1)) / 2 / CharacterDistance));
        // Clamps when the content is dragged past either end.
        if (selected < 0) { selected = 0; }
        else if (selected > charNum - 1) { selected = charNum - 1; }
    }

    void Update()
    {
        // Order matters: the row moves first, then the index is derived from it, then the snap
        // target and the panel use that index.
        if (MainMenuVariables.menuNum == 3)
        {
            MoveCharacters();
            FindSelected();
            LerpToSelected();
            ifQuest();
        }
    }
}
