/*
 * Shows StageMaker's score while the flag on is set, and blanks the text once when the flag
 * clears. In world 100, on follows the menu state: "ready" sets it and "menu" clears it. temp
 * records that text was shown, so the blanking runs only once.
 */
using UnityEngine;
using UnityEngine.UI;

public class scoreText : MonoBehaviour
{

    Text myText;
    StageMaker mySM;

    public bool on;
    public bool temp;

    void Start()
    {
        myText = GetComponent<UnityEngine.UI.Text>();
        mySM = GameObject.Find("StageManager").GetComponent<StageMaker>();
    }

    void Update()
    {
        if (UserInformation.nowWorld == 100 & MainMenuVariables.MenuState == "ready" & !on)
        {
            on = true;
        }
        if (UserInformation.nowWorld == 100 & MainMenuVariables.MenuState == "menu" & on)
        {
            on = false;
        }

        if (!on & temp)
        {
            myText.text = string.Empty;
            temp = false;
        }
        if (on & !temp)
        {
            temp = true;
        }
        // Rewrites the text only when the score string differs from what is shown.
        if (mySM.score.ToString() != myText.text & on)
        {
            myText.text = mySM.score.ToString();
        }
    }
}
