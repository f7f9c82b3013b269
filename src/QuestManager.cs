/*
 * Loads the quest tables into static arrays in Awake, so other scripts can read them through the
 * class without an instance. Each table is read from PlayerPrefs through PPSerialization when its
 * key exists. Otherwise a default of QuestNum entries is built and saved at once, so later runs
 * take the stored copy. The arrays are parallel: index i gives a quest's name, the condition that
 * unlocks it, its character, its objective text and its opened flag.
 */
using UnityEngine;

public class QuestManager : MonoBehaviour
{
    //Static
    public static string[] QuestName;
    /// <summary>
    /// Entries are mostly names from QuestName; for example quest 2 unlocks on "world2.open", which
    /// is the name of quest 6.
    /// </summary>
    public static string[] UnlockCondition;
    /// <summary>
    /// One int per quest; the defaults are all 0.
    /// </summary>
    public static int[] Opened;
    public static string[] CharName;
    /// <summary>
    /// Set to 21 on every Awake and used as the length of each default table.
    /// </summary>
    public static int QuestNum;
    public static string[] QuestObjective;

    void Awake()
    {
        QuestNum = 21;

        // A stored table always wins over these defaults, so editing the literals below changes
        // nothing for a player whose PlayerPrefs already hold the key.
        if (PlayerPrefs.HasKey("QuestName"))
        {
            QuestName = (string[])PPSerialization.Load("QuestName");
        }
        else
        {
            // Quests 6–9 carry the "worldN.open" names that several unlock conditions refer to.
            QuestName = new string[QuestNum];

            QuestName[0] = "world1.stage5";
            QuestName[1] = "world1.stage100";
            QuestName[2] = "world2.stage100";
            QuestName[3] = "world3.stage100";
            QuestName[4] = "world4.stage100";
            QuestName[5] = "world5.stage100";
            QuestName[6] = "world2.open";
            QuestName[7] = "world3.open";
            QuestName[8] = "world4.open";
            QuestName[9] = "world5.open";
            QuestName[10] = "star.100";
            QuestName[11] = "star.300";
            QuestName[12] = "star.500";
            QuestName[13] = "world1.stage50";
            QuestName[14] = "kill.1000";
            QuestName[15] = "kill.10000";
            QuestName[16] = "ladder.4444";
            QuestName[17] = "die.222";
            QuestName[18] = "star3.50";
            QuestName[19] = "move.11111";
            QuestName[20] = "cactus.256";


            // Each table is checked and saved on its own, so one missing key rebuilds only that
            // table and leaves the others as stored.
            PPSerialization.Save("QuestName", QuestName);
        }

        if (PlayerPrefs.HasKey("UnlockCondition"))
        {
            UnlockCondition = (string[])PPSerialization.Load("UnlockCondition");
        }
        else
        {
            UnlockCondition = new string[QuestNum];

            UnlockCondition[0] = "default";
            UnlockCondition[1] = "world1.stage50";
            UnlockCondition[2] = "world2.open";
            UnlockCondition[3] = "world3.open";
            UnlockCondition[4] = "world4.open";
            UnlockCondition[5] = "world5.open";
            UnlockCondition[6] = "world1.stage5";
            UnlockCondition[7] = "world2.open";
            UnlockCondition[8] = "world3.open";
            UnlockCondition[9] = "world4.open";
            UnlockCondition[10] = "world1.stage5";
            UnlockCondition[11] = "star.100";
            UnlockCondition[12] = "star.300";
            UnlockCondition[13] = "world1.stage5";
            UnlockCondition[14] = "world1.stage5";
            UnlockCondition[15] = "kill.500";
            UnlockCondition[16] = "world1.stage5";
            UnlockCondition[17] = "world1.stage5";
            UnlockCondition[18] = "world1.stage5";
            UnlockCondition[19] = "world1.stage5";
            UnlockCondition[20] = "world4.open";

            PPSerialization.Save("UnlockCondition", UnlockCondition);
        }

        if (PlayerPrefs.HasKey("CharName"))
        {
            CharName = (string[])PPSerialization.Load("CharName");
        }
        else
        {
            // Sized by QuestNum, so every one of the 21 indices needs a character name.
            CharName = new string[QuestNum];

            CharName[0] = "chick";
            CharName[1] = "chicken";
            CharName[2] = "mimic_gold";
            CharName[3] = "alien";
            CharName[4] = "fox";
            CharName[5] = "ninja";
            CharName[6] = "dino_breath";
            CharName[7] = "tree";
            CharName[8] = "mearcat";
            CharName[9] = "man_kor";
            CharName[10] = "zetpack";
            CharName[11] = "fox_pink";
            CharName[12] = "astronaut";
            CharName[13] = "monkey_drum";
            CharName[14] = "franken";
            CharName[15] = "ghost";
            CharName[16] = "mimic_wood";
            CharName[17] = "fish";
            CharName[18] = "giraffe";
            CharName[19] = "frog";
            CharName[20] = "cactus";



            PPSerialization.Save("CharName", CharName);
        }

        if (PlayerPrefs.HasKey("QuestObjective"))
        {
            QuestObjective = (string[])PPSerialization.Load("QuestObjective");
        }
        else
        {
            // All 21 objectives start with the same string.
            QuestObjective = new string[QuestNum];

            QuestObjective[0] = "At TextManager";
            QuestObjective[1] = "At TextManager";
            QuestObjective[2] = "At TextManager";
            QuestObjective[3] = "At TextManager";
            QuestObjective[4] = "At TextManager";
            QuestObjective[5] = "At TextManager";
            QuestObjective[6] = "At TextManager";
            QuestObjective[7] = "At TextManager";
            QuestObjective[8] = "At TextManager";
            QuestObjective[9] = "At TextManager";
            QuestObjective[10] = "At TextManager";
            QuestObjective[11] = "At TextManager";
            QuestObjective[12] = "At TextManager";
            QuestObjective[13] = "At TextManager";
            QuestObjective[14] = "At TextManager";
            QuestObjective[15] = "At TextManager";
            QuestObjective[16] = "At TextManager";
            QuestObjective[17] = "At TextManager";
            QuestObjective[18] = "At TextManager";
            QuestObjective[19] = "At TextManager";
            QuestObjective[20] = "At TextManager";

            PPSerialization.Save("QuestObjective", QuestObjective);
        }

        if (PlayerPrefs.HasKey("Opened"))
        {
            Opened = (int[])PPSerialization.Load("Opened");
        }
        else
        {
            // Every quest starts with flag 0; a new C# int array is already zero, and the loop
            // sets the same value explicitly.
            Opened = new int[QuestNum];

            for (int i = 0; i < QuestNum; i++)
                Opened[i] = 0;

            PPSerialization.Save("Opened", Opened);
        }
    }
}
