/*
 * Animates a pressed button by shrinking its image and pulling its shadow under it, then puts both
 * back once the pointer is released or leaves. Pointer events only set the pressed flag; Update
 * does the animation every frame, easing for up to 30 pressed frames, and restores the starting
 * scale and shadow position exactly once after the press ends. Stage buttons find their "shadow"
 * and "Image" children by name.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIButtonMovement2 : MonoBehaviour, IPointerDownHandler, IPointerUpHandler,IPointerExitHandler
{
    public bool stageButton;
    public SoundManager mySound;
    public GameObject shadow;
    public GameObject btn;
    float shrinkScale;
    bool pressed;
    float time;
    float initScale;
    Vector2 initScaleVec;
    bool returned;
    public Vector2 initPos;
    // Use this for initialization
	void Start ()
    {
        if(stageButton)
        {
            shadow = transform.Find("shadow").gameObject;
            btn = transform.Find("Image").gameObject;
        }
        shrinkScale = .9f;
        time = 30;
        // Reads btn and shadow, so when stageButton is false both must already be assigned.
        initScaleVec = btn.transform.localScale;
        initPos = shadow.transform.localPosition;
        returned = false;
        mySound = GameObject.Find("SoundManager").GetComponent<SoundManager>();
	}

    public void OnPointerDown(PointerEventData eventdata)
    {
        pressed = true;
        returned = false;
    }
    public void OnPointerExit(PointerEventData eventdata)
    {
        pressed = false;
    }
	// Update is called once per frame
	void Update ()
    {

        // time counts down only while pressed, and Motion stops changing anything once it reaches
        // 0; after the reset has run, later frames refill time to 30 for the next press.
        if (pressed)
        {
            Motion();
            time--;
        }
        else if (!returned)
        {
            GetBack();
            returned = true;
        }
        else
        {
            time = 30;
        }
	}

    /// <summary>
    /// The sound plays on every release, including one that comes after the pointer has already
    /// left the button.
    /// </summary>
    public void OnPointerUp(PointerEventData eventdata)
    {
        pressed = false;
        mySound.MakeSound(0,0.2f);
    }

    /// <summary>
    /// Each frame closes half the remaining gap toward 90% of the initial scale, so a scale of 1
    /// goes to 0.95 and then 0.925, approaching 0.9. The shadow also moves halfway toward the
    /// button's position.
    /// </summary>
    public void Motion()
    {
        if(time > 0)
        {
            //also just for motion
            shadow.transform.localScale = Vector3.Lerp(btn.transform.localScale, initScaleVec * shrinkScale, 0.5f);
            btn.transform.localScale = shadow.transform.localScale;
            shadow.transform.localPosition = Vector3.Lerp(shadow.transform.localPosition, btn.transform.localPosition,0.5f);
        }
    }

    public void GetBack()
    {
        btn.transform.localScale = initScaleVec;
        shadow.transform.localPosition = initPos;
        shadow.transform.localScale = initScaleVec;
    }
}
