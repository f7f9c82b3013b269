/*
 * Drives one stage-select button. onen greys and lowers the button, or lights and raises it,
 * depending on progress in the current world. ZSTButton saves the chosen stage and starts loading
 * only when that stage is unlocked. ZSTButton2 moves to the next world and restarts it at stage 0.
 */
using UnityEngine;

public class StageButton : MonoBehaviour
{
    public bool psb = false;

    public string name;
    public menuManager MyMM;
    public LoadingManager MyLM;

    void OnEnable()
    {
        MyMM = GameObject.Find("Menu").GetComponent<menuManager>();
        MyLM = GameObject.Find("LoadingManager").GetComponent<LoadingManager>();
    }

    public void onen(int k)
    {
        // Stage k is open when the best stage reached is at least k - 1: with bestStage 3, stages
        // 1–4 are lit and stage 5 is greyed.
        if (UserInformation.bestStage[UserInformation.nowWorld] < k - 1)
        {
            transform.Find("btn").GetComponent<UnityEngine.UI.Image>().color = new Color(0.7f, 0.7f, 0.7f);
            transform.Find("btn").transform.localPosition = new Vector3(0, 0, 0);
            psb = false;
        }
        else
        {
            transform.Find("btn").GetComponent<UnityEngine.UI.Image>().color = new Color(1f, 1f, 1f);
            transform.Find("btn").transform.localPosition = new Vector3(0, 8.7f, 0);
            psb = true;
        }
    }

    public void ZSTButton()
    {
        if (psb)
        {
            // The saved value is the label minus one: a button showing "4" saves 3 under
            // "lastStage" followed by the world number.
            PPSerialization.Save("lastStage" + UserInformation.nowWorld.ToString(), int.Parse(transform.Find("btn/Text").GetComponent<UnityEngine.UI.Text>().text) - 1);
            MyLM.Load();
        }
    }

    public void ZSTButton2()
    {
        UserInformation.nowWorld++;

        PPSerialization.Save("lastStage" + UserInformation.nowWorld.ToString(), 0);
        PPSerialization.Save("nowWorld", UserInformation.nowWorld);
    }
}
