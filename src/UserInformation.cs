/*
 * Holds the player's saved data in static fields, so any script can read it without a reference to
 * this object. Awake fills them from PlayerPrefs through PPSerialization. For each key, the stored
 * value is loaded if the key exists; otherwise a default is set and saved straight away, so the
 * next launch finds it. Saved versions 0 and 1 are wiped and moved to version 2 before anything
 * else is loaded. Other scripts change these fields and save them under the same key names.
 */
using UnityEngine;
using System.Collections.Generic;

public class UserInformation : MonoBehaviour
{
    public static string language;
    public static bool mute;

    public static int movecount;
    public static int killcount;
    public static int turncount;
    public static int diecount;
    public static int cactuscount;
    public static int laddercount;
    public static int tapcount;
    

    public static bool opened;
    public static bool reviewed;
    public static string theme;
    public static int nowWorld;

    public static string nowCharacter;

    public static int worldProgress;

    //-1 : not yet, else record
    public static int[] bestStage;

    //booleans
    public static bool[] tutorial;

    public static int version;

    public static float[] totalTime;
    public static List<string> myCharacter;
    public static string[] charOpenCondition;
    public static string earnedChar;

    public static bool AdRemoved;
    public static bool CharAllOpened;
    public static bool CharAlert;
    public static bool WorldAlert;

    public bool test;


    void Awake ()
    {
        // A missing version key is treated as 0 and saved, which sends a first launch through the
        // wipe below.
        if(PlayerPrefs.HasKey("version"))
        {
            version = (int)PPSerialization.Load("version");
        }
        else
        {
            version = 0;
            PPSerialization.Save("version", 0);
        }

        // Versions 0 and 1 are handled the same way: every saved key is erased, version 2 is
        // written, and the "game" scene is requested. LoadLevel does not end Awake, so the rest of
        // this method still runs and writes every default into the emptied prefs.
        if(version==0)
        {
            PlayerPrefs.DeleteAll();
            version = 2;
            PPSerialization.Save("version", version);
            Application.LoadLevel("game");
        }
        else if(version==1)
        {
            PlayerPrefs.DeleteAll();
            version = 2;
            PPSerialization.Save("version", version);
            Application.LoadLevel("game");
        }


        if(PlayerPrefs.HasKey("bestStage"))
        {
            // Each cast here must match the type that was saved; for example, a bool stored under
            // an int key throws InvalidCastException.
            bestStage = (int[]) PPSerialization.Load("bestStage");
        }
        else
        {
            // Ten slots, all starting at -1.
            bestStage = new int[10];
            for(int i=0; i<bestStage.Length; i++)
            {
                bestStage[i] = -1;
            }
            PPSerialization.Save("bestStage", bestStage);
        }

        if(PlayerPrefs.HasKey("worldProgress")) worldProgress = (int)PPSerialization.Load("worldProgress");
        else { worldProgress = 0; PPSerialization.Save("worldProgress", 0); }

        if(PlayerPrefs.HasKey("AdRemoved")) AdRemoved = (bool)PPSerialization.Load("AdRemoved");
        else { AdRemoved = false; PPSerialization.Save("AdRemoved",false); }

        if(PlayerPrefs.HasKey("CharAllOpened")) CharAllOpened = (bool)PPSerialization.Load("CharAllOpened");
        else { CharAllOpened = false; PPSerialization.Save("CharAllOpened",false); }

        if(PlayerPrefs.HasKey("CharAlert")) CharAlert = (bool)PPSerialization.Load("CharAlert");
        else { CharAlert = false; PPSerialization.Save("CharAlert",false); }

        if(PlayerPrefs.HasKey("WorldAlert")) WorldAlert = (bool)PPSerialization.Load("WorldAlert");
        else { WorldAlert = false; PPSerialization.Save("WorldAlert",false); }

        // An empty string means no character is waiting to be given out;
        // ButtonManager.CheckForNewChar depends on that.
        if(PlayerPrefs.HasKey("earnedChar")) {earnedChar = (string) PPSerialization.Load("earnedChar");}else {earnedChar = string.Empty; PPSerialization.Save("earnedChar", string.Empty);}



        
        if(PlayerPrefs.HasKey("movecount")) {movecount = (int) PPSerialization.Load("movecount");}else {movecount = 0; PPSerialization.Save("movecount", movecount);}
        if(PlayerPrefs.HasKey("killcount")) {killcount = (int) PPSerialization.Load("killcount");}else {killcount = 0; PPSerialization.Save("killcount", killcount);}
        if(PlayerPrefs.HasKey("turncount")) {turncount = (int) PPSerialization.Load("turncount");}else {turncount = 0; PPSerialization.Save("turncount", turncount);}
        if(PlayerPrefs.HasKey("diecount")) {diecount = (int) PPSerialization.Load("diecount");}else {diecount = 0; PPSerialization.Save("diecount", diecount);}
        if(PlayerPrefs.HasKey("cactuscount")) {cactuscount = (int) PPSerialization.Load("cactuscount");}else {cactuscount = 0; PPSerialization.Save("cactuscount", cactuscount);}
        if(PlayerPrefs.HasKey("laddercount")) {laddercount = (int) PPSerialization.Load("laddercount");}else {laddercount = 0; PPSerialization.Save("laddercount", laddercount);}




        if(PlayerPrefs.HasKey("myCharacter"))
        {
            myCharacter = (List<string>) PPSerialization.Load("myCharacter");
        }
        else
        {
            // A new owned-character list holds only "default", matching the default nowCharacter
            // below.
            myCharacter = new List<string>();
            myCharacter.Add("default");
            PPSerialization.Save("myCharacter", myCharacter);
        }


        if(PlayerPrefs.HasKey("nowCharacter"))
        {
            nowCharacter = (string) PPSerialization.Load("nowCharacter");
        }
        else
        {
            nowCharacter = "default";
            PPSerialization.Save("nowCharacter", nowCharacter);
        }


        if(PlayerPrefs.HasKey("tutorial"))
        {
            tutorial = (bool[]) PPSerialization.Load("tutorial");
        }
        else
        {
            // All 50 flags start false; the explicit assignments to indices 0–6 keep that value.
            tutorial = new bool[50];
            tutorial[0] = false;
            tutorial[2] = false;

            tutorial[1] = false;
            tutorial[3] = false;
            tutorial[4] = false;

            tutorial[5] = false;
            tutorial[6] = false;
            PPSerialization.Save("tutorial", tutorial);
        }



        if(PlayerPrefs.HasKey("totalTime"))
        {
            totalTime = (float[]) PPSerialization.Load("totalTime");
        }
        else
        {
            // Ten slots, each starting at 1000000000 rather than 0.
            totalTime = new float[10];
            for(int i=0; i<totalTime.Length; i++)
            {
                totalTime[i] = 1000000000f;
            }
            PPSerialization.Save("totalTime", totalTime);
        }


        if(PlayerPrefs.HasKey("nowWorld")) nowWorld = (int)PPSerialization.Load("nowWorld");
        else { nowWorld = 0; PPSerialization.Save("nowWorld", nowWorld); }

        if(PlayerPrefs.HasKey("tapcount")) tapcount = (int)PPSerialization.Load("tapcount");
        else { tapcount = 0; PPSerialization.Save("tapcount", 0); }

        if(PlayerPrefs.HasKey("reviewed")) reviewed = (bool)PPSerialization.Load("reviewed");
        else { reviewed = false; PPSerialization.Save("reviewed", false); }

        if(PlayerPrefs.HasKey("theme"))
        {
            theme = (string)PPSerialization.Load("theme");
        }
        else
        {
            theme = "chicken";
            PPSerialization.Save("theme", theme);
        }


        if(PlayerPrefs.HasKey("mute"))
        {
            mute = (bool)PPSerialization.Load("mute");
        }
        else
        {
            mute = false;
            PPSerialization.Save("mute", mute);
        }
        if(PlayerPrefs.HasKey("language"))
        {
            language = (string) PPSerialization.Load("language");
        }
        else
        {
            // Runs only when no language is saved yet, so a later change of system language has no
            // effect. The supported languages keep their enum name; ChineseSimplified and
            // ChineseTraditional both become "Chinese", and every other language falls back to
            // "English".
            language = "English";
            if(Application.systemLanguage.ToString()=="Dutch") { language = Application.systemLanguage.ToString(); }
            else if(Application.systemLanguage.ToString()=="French") { language = Application.systemLanguage.ToString(); }
            else if(Application.systemLanguage.ToString()=="Portuguese") { language = Application.systemLanguage.ToString(); }
            else if(Application.systemLanguage.ToString()=="Indonesian") { language = Application.systemLanguage.ToString(); }
            else if(Application.systemLanguage.ToString()=="Italian") { language = Application.systemLanguage.ToString(); }
            else if(Application.systemLanguage.ToString()=="Korean") { language = Application.systemLanguage.ToString(); }
            else if(Application.systemLanguage.ToString()=="Japanese") { language = Application.systemLanguage.ToString(); }
            else if(Application.systemLanguage.ToString()=="Chinese") { language = Application.systemLanguage.ToString(); }
            else if(Application.systemLanguage.ToString()=="ChineseSimplified") { language = "Chinese"; }
            else if(Application.systemLanguage.ToString()=="ChineseTraditional") { language = "Chinese"; }
            else if(Application.systemLanguage.ToString()=="Arabic") { language = Application.systemLanguage.ToString(); }
            else if(Application.systemLanguage.ToString()=="Turkish") { language = Application.systemLanguage.ToString(); }
            else if(Application.systemLanguage.ToString()=="Russian") { language = Application.systemLanguage.ToString(); }
            else if(Application.systemLanguage.ToString()=="German") { language = Application.systemLanguage.ToString(); }
            else if(Application.systemLanguage.ToString()=="Spanish") { language = Application.systemLanguage.ToString(); }
            PPSerialization.Save("language", language);
        }
    }
}
