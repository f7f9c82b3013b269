/*
 * Places world cards in a horizontal row 500 apart, with card nowWorld centred, and fills each
 * card through SetInfo. Update shows ScrollObj only while MainMenuVariables.menuNum is 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class customScrollView2 : MonoBehaviour {
    public GameObject ScrollObj;
    public GameObject[] world;
    //스크롤뷰
    public bool Active;

    // Update is called once per frame
    void Update()
    {
        if (MainMenuVariables.menuNum != 1 && Active == true)
        {
            ScrollObj.SetActive(false);
            Active = false;
        }
        if (MainMenuVariables.menuNum == 1 && Active == false)
        {
            ScrollObj.SetActive(true);
            Active = true;
        }
    }

    void OnEnable()
    {
        SetWorldScroll();
    }

    public void SetInfo()
    {
        GameObject bg, lockbg;
        for (int i = 0; i < world.Length; i++)
        {
            bg = world[i].transform.GetChild(1).gameObject;
            lockbg = world[i].transform.GetChild(2).gameObject;
            // Cards past worldProgress get the lock overlay with its texts; the others hide it and
            // show their progress.
            if (i > UserInformation.worldProgress)
            {
                lockbg.SetActive(true);
                lockbg.transform.Find("lock").transform.Find("Text").gameObject.GetComponent<Text>().text = (i)+ "-30 클리어";
                lockbg.transform.Find("lock").transform.Find("Text_name").gameObject.GetComponent<Text>().text = "월드 "+(i+1);
            }
            else
            {
                lockbg.SetActive(false);
                bg.transform.Find("Text_name").gameObject.GetComponent<Text>().text = "월드 " + (i + 1);
                // Card i shows world i's saved bestStage.
                int[] bestStage = (int[])PPSerialization.Load("bestStage");
                // bestStage 29 gives 0.01 + 0.29 = 0.30 and "30/100", so a full bar means stage
                // index 99.
                bg.transform.Find("Slider").Find("Image (1)").GetComponent<Image>().fillAmount = 0.01f + bestStage[i] * 0.01f;
                bg.transform.Find("Text_level").gameObject.GetComponent<Text>().text = "진도:   " + (bestStage[i]+1) +"/100";
            }

        }

    }
    public void SetWorld(int k)
    {
        UserInformation.nowWorld = k;
        // Stores the choice without moving the scroll; the next SetWorldScroll centres it.
        PPSerialization.Save("nowWorld", k);
        
    }

    // 스테이지 설정 및 부르기
    public void SetWorldScroll()
    {
        Active = true;
        ScrollObj.SetActive(true);
        ScrollObj.GetComponent<RectTransform>().sizeDelta = new Vector2(500 * (UserInformation.worldProgress + 2) + 508 - 284, 100);
        for (int i = 0; i < world.Length; i++)
        {
            if (i - 1 > UserInformation.worldProgress)
            {
                world[i].SetActive(false);
            }
            else
            {
                world[i].SetActive(true);
                // With worldProgress 0, cards 0 and 1 sit at x -250 and 250; with nowWorld 0 the
                // content goes to 250, which centres card 0.
                world[i].transform.localPosition = new Vector2(-250 *(UserInformation.worldProgress+3) + (i + 1) * 500, 0);
            }
        }
        SetInfo();

        ScrollObj.transform.localPosition = new Vector2(250*(UserInformation.worldProgress+3) - (UserInformation.nowWorld + 1) * 500, 0);
    }
}
