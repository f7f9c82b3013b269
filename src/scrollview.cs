/*
 * Makes a horizontal list snap to one item. OnEnable lays the contents out DISTANCE apart and
 * jumps to the selected index. Each frame, Update derives selected from the current scroll offset;
 * once the ScrollRect's squared speed is at most LIMIT and the pointer is up, it stops the inertia
 * and eases the view toward that item. With biggerSelected, the chosen item grows toward scale 500
 * and the rest shrink toward 200.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class scrollview : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public GameObject scrollView;
    public string NAME;
    public float DISTANCE;
    public float LIMIT;
    public bool biggerSelected;
    public List<GameObject> contents;
    public List<string> savedContent;

    public float contentNum;
    public float selected;

    public bool Dragging;
    public bool slow;
    public bool stop;
    // Use this for initialization
    void Start()
    {
    }

    void OnEnable()
    {
        contentNum = contents.Count;
        PlaceContents();
        MoveScrollView();
    }

    public void OnPointerDown(PointerEventData data)
    {
        Dragging = true;
        stop = false;
    }

    public void OnPointerUp(PointerEventData data)
    {
        Dragging = false;
    }

    void PlaceContents()
    {
        for (int i = 0; i < contentNum; i++)
        {
            contents[i].transform.localPosition = new Vector3(DISTANCE * i, 0, 0);
        }
    }

    void MoveScrollView()
    {
        scrollView.transform.localPosition = new Vector3(-selected * DISTANCE, -76, 0);
    }

    void FindSelected()
    {
        // Rounds the offset to the nearest slot: DISTANCE 300 and x -740 give 2.47, so item 2 is
        // selected.
        selected = Mathf.Round(-scrollView.transform.localPosition.x / DISTANCE * 1);
        // Clamping means an overscroll past either end still picks the first or last item.
        if (selected < 0)
        {
            selected = 0;
        }
        if (selected >= contentNum)
        {
            selected = contentNum - 1;
        }
    }

    void LerpToSelected()
    {
        if (this.GetComponent<ScrollRect>().velocity.sqrMagnitude <= LIMIT)
        {
            slow = true;
        }
        else
        {
            slow = false;
        }
        if (!Dragging & slow)
        {
            // stop lets the velocity be zeroed only once per release; OnPointerDown clears it for
            // the next drag.
            if (!stop)
            {
                this.GetComponent<ScrollRect>().velocity = Vector2.zero;
                stop = true;
            }
            Vector3 newPos = new Vector3(-selected * DISTANCE, -76, 0);

            // Moves 10% of the remaining distance each frame, so the approach slows as it nears
            // the target.
            scrollView.transform.localPosition = Vector3.Lerp(scrollView.transform.localPosition, newPos, 0.1f);
        }
    }

    void highlightSelected()
    {
        for (int i = 0; i < contentNum; i++)
        {
            if (i == selected)
            {
                contents[i].transform.localScale = Vector3.Lerp(contents[i].transform.localScale, Vector3.one * 500, 0.2f);
            }
            else
            {
                contents[i].transform.localScale = Vector3.Lerp(contents[i].transform.localScale, Vector3.one * 200, 0.2f);
            }
        }
    }
    void CheckSlow()
    {
        if (this.GetComponent<ScrollRect>().velocity.sqrMagnitude <= LIMIT)
        {
            slow = true;
        }
        else
        {
            slow = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        CheckSlow();
        FindSelected();
        LerpToSelected();
        if (biggerSelected)
        {
            highlightSelected();
        }
    }
}
