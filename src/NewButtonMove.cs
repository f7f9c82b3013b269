/*
 * Moves a child named btn when it is pressed: pointer down drops it to the y given by end, and
 * pointer up returns it. With TickTock set, each release flips On, and the button rests at the
 * midpoint between start and end while On is true.
 */
using System.Runtime;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;
// 버튼 클릭 시 움직이는 스크립트입니다.
public class NewButtonMove : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    GameObject btn;
    Vector3 start;
    public float end;
    float middle;

    public bool TickTock;
    public bool On;
    public Image image;
    public Sprite OnImage;
    public Sprite OffImage;

    void Awake()
    {
        btn = transform.Find("btn").gameObject;
        // image must be assigned whenever OffImage is, because the sprite is set through it.
        if (OffImage != null)
        {
            image.sprite = OffImage;
        }
        start = btn.GetComponent<RectTransform>().anchoredPosition;
        // This is the midpoint of the rest and pressed heights, so a start y of 0 and an end of
        // -10 give -5.
        middle = (start.y + end) / 2;
    }
    public void OnPointerDown(PointerEventData eventdata)
    {
        btn.GetComponent<RectTransform>().anchoredPosition = new Vector3(start.x, end, start.z);
    }
    public void OnPointerUp(PointerEventData eventdata)
    {
        if (TickTock)
        {
            if (On == true)
            {
                btn.GetComponent<RectTransform>().anchoredPosition = start;
                On = false;
            }
            else
            {
                btn.GetComponent<RectTransform>().anchoredPosition = new Vector3(start.x, middle, start.z);
                On = true;
            }
        }
        else
        {
            btn.GetComponent<RectTransform>().anchoredPosition = start;
        }
    }
}
