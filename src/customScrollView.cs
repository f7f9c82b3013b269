/*
 * Lays out world cards in a vertical column 172.2 apart, showing worlds up to worldProgress + 1,
 * and offsets the content so card nowWorld sits at zero; the content height grows with
 * worldProgress.
 */
using UnityEngine;

public class customScrollView : MonoBehaviour {
    public GameObject ScrollObj;
    public GameObject[] world;
    //스크롤뷰
    public float limit;
    //스크롤 속도 제한
    public bool Elastic;
    //탄력
    void Start()
    {
        
    }
    public void SetWorldScroll()
    {
        ScrollObj.GetComponent<RectTransform>().sizeDelta = new Vector2(100, 172.2f*(UserInformation.worldProgress+2)+508);
        limit = 81.1f*(UserInformation.worldProgress+1);
        for (int i = 0; i < world.Length; i++)
        {
            // Cards up to index worldProgress + 1 stay visible.
            if (i - 1 > UserInformation.worldProgress)
            {
                world[i].SetActive(false);
            }
            else
            {
                world[i].SetActive(true);
                world[i].transform.localPosition = new Vector2(0, 86.1f*(UserInformation.worldProgress+3)- (i + 1) * 172.2f );
            }
        }
		ScrollObj.transform.localPosition = new Vector2(0, -86.1f *(UserInformation.worldProgress+3) + (UserInformation.nowWorld+1) * 172.2f);
    }

}
