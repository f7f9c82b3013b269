/*
 * Gathers menu-button handlers that write shared static state in MainMenuVariables and
 * UserInformation and show or hide scene objects. Menu handlers set menuNum together with a
 * backTimer of 0.5. Settings such as mute, reviewed, CharAlert and the earned character are saved
 * through PPSerialization under the same keys UserInformation.Awake loads, so they persist across
 * launches. The mute state is kept consistent across three places: the button tint, the inner
 * sprite and AudioListener.volume.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ButtonManager : MonoBehaviour {

	public GameObject polaroid;
	public GameObject closePicBtn;
	public GameObject stagetext;
    public GameObject storyMode;
    public GameObject ocean;
    public GameObject UI;
	public GameObject mutebtn;
	public GameObject muteSprite;
	public Sprite mute;
	public Sprite muted;

    public menuManager myMM;
    public LoadingManager myLM;
    public StageMaker mySM;


    public GameObject dailyPopup1;
    public GameObject mainKeys;
    public GameObject keys;
    public GameObject playGamePanel;

    public surveyManager mySVM;

    public GameObject dailyPopup2;

    public GameObject heart;
    public GameObject GetQuestButton;


    /// <summary>
    /// Brings the mute button's look and the global volume in line with the saved flag, using the
    /// same values Mute applies: a grey tint with the muted sprite and volume 0, or white with the
    /// mute sprite and volume 1.
    /// </summary>
    void Start()
    {
        if(UserInformation.mute)
        {
            mutebtn.GetComponent<Image>().color = new Color(.7f,.7f,.7f);
            muteSprite.GetComponent<Image>().sprite = muted;
            AudioListener.volume = 0;
         }
        else
        {
            mutebtn.GetComponent<Image>().color = new Color(1f,1f,1f);
            muteSprite.GetComponent<Image>().sprite = mute;
            AudioListener.volume = 1;
        }
    }


	/// <summary>
	/// Marks the review as done and saves the flag before the store page opens, so the flag is
	/// stored even if the app loses focus.
	/// </summary>
	public void playStoreLike()
	{
        UserInformation.reviewed = true;
        PPSerialization.Save("reviewed", UserInformation.reviewed);
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.VelreMex.Stairs");
	}

    public void openDodgeInsane()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.VelreMex.DodgeInsanes");
    }

    public void ClearGame()
    {
        MainMenuVariables.clear = true;
    }

    public void openColor()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.VelreMex.ColorBlocks");
    }

    public void Resetocean()
    {
        ocean.transform.localPosition = new Vector3(0,-2,0);
    }

    /// <summary>
    /// Places mainKeys at a fixed local offset of -491.61 on y.
    /// </summary>
    public void Setkey()
    {
        mainKeys.transform.localPosition = new Vector3(0, -491.61f, 0);
    }
    
    /// <summary>
    /// An empty earnedChar means nothing is pending; otherwise the earned character becomes the
    /// current one, the pending slot is cleared, and both values are saved.
    /// </summary>
    public void CheckForNewChar()
    {
        if(UserInformation.earnedChar != string.Empty)
        {
            UserInformation.nowCharacter = UserInformation.earnedChar;
            UserInformation.earnedChar = string.Empty;
            PPSerialization.Save("earnedChar", UserInformation.earnedChar);
            PPSerialization.Save("nowCharacter", UserInformation.nowCharacter);
        }
    }

    /// <summary>
    /// Passing 101 also clears the character alert flag and saves it.
    /// </summary>
    public void ChangeMenuNum(int num)
    {
        MainMenuVariables.menuNum = num;
        MainMenuVariables.backTimer = 0.5f;

        if (num == 101)
        {
            UserInformation.CharAlert = false;
            PPSerialization.Save("CharAlert", UserInformation.CharAlert);
        }
    }
    /// <summary>
    /// Goes to menu 4 normally; when the clear flag is set it goes to menu 0 and resets the flag,
    /// so that route is taken only once per clear.
    /// </summary>
    public void ChageMenuFromClear()
    {
        if(!MainMenuVariables.clear)
        {
            MainMenuVariables.menuNum = 4;
            MainMenuVariables.backTimer = 0.5f;
        }
        else
        {
            MainMenuVariables.menuNum = 0;
            MainMenuVariables.backTimer = 0.5f;
            MainMenuVariables.clear = false;
        }
    }

    /// <summary>
    /// Steps menuNum back by one whatever num is, for example from 3 to 2; num is used only to
    /// check for 101 and clear the character alert.
    /// </summary>
    public void ChangeMenuNumby1(int num)
    {
        MainMenuVariables.menuNum--;
        MainMenuVariables.backTimer = 0.5f;

        if (num == 101)
        {
            UserInformation.CharAlert = false;
            PPSerialization.Save("CharAlert", UserInformation.CharAlert);
        }
    }

    /// <summary>
    /// A nowWorld of 100 or more returns to menu 0; any lower value returns to menu 2.
    /// </summary>
    public void ChangeToMenu()
    {
        if(UserInformation.nowWorld >= 100)
        {
            MainMenuVariables.menuNum = 0;
        }
        else
        {
            MainMenuVariables.menuNum = 2;
        }
        MainMenuVariables.backTimer = 0.5f;
    }

	/// <summary>
	/// Flips the mute flag, applies the matching tint, sprite and volume, then saves the new flag.
	/// </summary>
	public void Mute()
	{
		if(UserInformation.mute)
		{
			UserInformation.mute = false;
			mutebtn.GetComponent<Image>().color = new Color(1f,1f,1f);
			muteSprite.GetComponent<Image>().sprite = mute;
            AudioListener.volume = 1;
		}
		else
		{
			UserInformation.mute = true;
			mutebtn.GetComponent<Image>().color = new Color(.7f,.7f,.7f);
			muteSprite.GetComponent<Image>().sprite = muted;
            AudioListener.volume = 0;
        }
        PPSerialization.Save("mute", UserInformation.mute);
	}

    public void ChangeMenuStateToClear()
    {
        MainMenuVariables.MenuState = "clear";
        UI.SetActive(false);
    }

    public void FastReload(string scene)
    {
        Application.LoadLevel(scene);
    }

    public void Disable(GameObject go)
    {
        go.SetActive(false);
    }
    public void SetActive(GameObject go)
    {
        go.SetActive(true);
    }

    /// <summary>
    /// Activation is postponed by one frame through the coroutine below.
    /// </summary>
    public void DisThenActive(GameObject go)
    {
        StartCoroutine(disThenAct(go));
    }

    private IEnumerator disThenAct(GameObject go)
    {
        yield return null;
        go.SetActive(true);
    }

    /// <summary>
    /// Switches the menu state to play, swaps the start panel for the key controls, and tells the
    /// survey manager that one more game was played.
    /// </summary>
    public void StartGame()
    {
        MainMenuVariables.MenuState = "play";
        playGamePanel.SetActive(false);
        keys.SetActive(true);

        mySVM.PlayedPlus();
    }

    /// <summary>
    /// Menu 0 leaves storyMode as it is; any value other than 0, 1 or 2 is ignored.
    /// </summary>
    public void ChangeMenu(int menu)
	{
		//0 : normal
		//1 : storymode
		//2 : stage

        if(menu == 1)
        {
            storyMode.SetActive(true);
        }
        else if(menu == 0)
		{
		}
        else if(menu == 2)
		{
            storyMode.SetActive(false);
		}

    }

    public void closePolaroid()
    {
        polaroid.SetActive(false);
        closePicBtn.SetActive(false);
    }

    public void stageTextAnimation()
    {
        stagetext.SetActive(false);
    }

    
    public void watchAd()
    {
        MainMenuVariables.AdWatched = true;
    }

    public void BuyWorldNew()
    {

    }

    public void ExitGame()
    {
        Application.Quit();
    }
}
