/*
 * Gives a UI button a pressed-down look by shifting its "btn" child, then runs the subclass's
 * WhatToDo action and plays a sound on release. Awake stores a base position 5.82 units below the
 * child's start: rest is Where + 5.82, pressed is Where, and a toggled-on switch sits at Where +
 * 2. When onNoff is set, each release flips a toggle with matching inner sprites instead of
 * running the action. A StageButton on the same object blocks the press and the action unless its
 * psb flag is set.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIButtonMovement : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public GameObject btn;
    public bool onNoff;
    public bool didclick;

    public GameObject inner;
    public Sprite onSprite;
    public Sprite offSprite;

    public SoundManager mySound;
    public Vector2 Where;

    void Awake()
    {
        // Finds the scene object named exactly "SoundManager"; release sounds depend on it.
        mySound = GameObject.Find("SoundManager").GetComponent<SoundManager>();

        didclick = false;
        btn = transform.Find("btn").gameObject;
        // With a start y of 10, Where.y becomes 4.18, so the up position Where + 5.82 gives back
        // the original 10.
        Where = btn.GetComponent<RectTransform>().anchoredPosition-new Vector2(0,5.82f);
    }

    // Use this for initialization
	void Start ()
    {
        // didclick has just been set false in Awake, so a toggle always starts in its off position
        // with the off sprite.
        if(onNoff)
        {
            if(didclick) 
            {
                btn.GetComponent<RectTransform>().anchoredPosition = Where + new Vector2(0, 2);
                inner.GetComponent<Image>().sprite = onSprite;
            }
            else
            {
                btn.GetComponent<RectTransform>().anchoredPosition = Where + new Vector2(0, 5.82f);
                inner.GetComponent<Image>().sprite = offSprite;
            }
        }
	}

    public void OnPointerDown(PointerEventData eventdata)
    {
        StageButton stageButton = GetComponent<StageButton>();
        if (stageButton != null)
        {
            if (stageButton.psb)
            {
                btn.GetComponent<RectTransform>().anchoredPosition = Where + new Vector2(0, 0);
            }
        }
        else
        {
            btn.GetComponent<RectTransform>().anchoredPosition = Where + new Vector2(0, 0);
        }
    }
    public void OnPointerUp(PointerEventData eventdata)
    {
        // Toggle buttons only move and swap sprites here; they never call WhatToDo or play the
        // sound.
        if(onNoff)
        {
            if (didclick)
            {
                btn.GetComponent<RectTransform>().anchoredPosition = Where + new Vector2(0, 5.82f);
                didclick = false;
                inner.GetComponent<Image>().sprite = offSprite;
            }
            else
            {
                btn.GetComponent<RectTransform>().anchoredPosition = Where + new Vector2(0, 2);
                didclick = true;
                inner.GetComponent<Image>().sprite = onSprite;
            }
        }
        else
        {
            StageButton stageButton = GetComponent<StageButton>();
            if (stageButton != null)
            {
                if (stageButton.psb)
                {
                    btn.GetComponent<RectTransform>().anchoredPosition = Where + new Vector2(0, 5.82f);
                    WhatToDo();
                    mySound.MakeSound(0,0.2f);
                }
            }
            else
            {
                btn.GetComponent<RectTransform>().anchoredPosition = Where + new Vector2(0, 5.82f);
                WhatToDo();
                mySound.MakeSound(0,0.2f);
            }
        }
    }

    /// <summary>
    /// Subclasses override this with the button's action; it runs after the button has been moved
    /// back up.
    /// </summary>
    public virtual void WhatToDo()
    {
    }
}
