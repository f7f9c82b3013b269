/*
 * While On and the menu state is play, samples the rotation's z component each frame and shows a
 * left or right arrow, found by name in Awake, once the tilt exceeds Degreelimit. Check derives
 * the direction of motion from the last two samples, and ShowArrow combines it with the side of
 * the tilt.
 */
using UnityEngine;

public class GoWhere : MonoBehaviour
{
    public bool On;
    public float Degreelimit;
    public float Accellimit;

    float lastZ;
    float nowZ;

    float lastspeed;
    float nowspeed;

    GameObject goLeft;
    GameObject goRight;
    bool goleft;
    bool accel;

    float danger;

    void Awake()
    {
        goLeft = GameObject.Find("goLeft");
        goRight = GameObject.Find("goRight");
    }

    void Update()
    {
        if (On && MainMenuVariables.MenuState == "play")
        {
            lastspeed = nowspeed;
            lastZ = nowZ;
            nowZ = GetComponent<Transform>().localRotation.z;
            nowspeed = nowZ - lastZ;
            // localRotation.z is the sine of half the tilt angle.
            danger = Mathf.Abs(nowZ);
            CheckAdvanced();
            Check();
            // The limit is put on the same half-angle sine scale, so Degreelimit 30 gives sin 15°,
            // about 0.259.
            if (danger > Mathf.Sin(Degreelimit * Mathf.Deg2Rad / 2))
            {
                ShowArrow();
            }
            else
            {
                goLeft.SetActive(false);
                goRight.SetActive(false);
            }
        }
    }

    void Check()
    {
        if (lastZ < nowZ)
        {
            goleft = false;
        }
        else if (lastZ > nowZ)
        {
            goleft = true;
        }
    }

    void ShowArrow()
    {
        // An arrow appears only when motion and tilt point the same way; otherwise both arrows
        // keep their current state.
        if (goleft && !goLeft.activeSelf && nowZ < 0)
        {
            goLeft.SetActive(true);
            goRight.SetActive(false);
        }
        else if (!goleft && !goRight.activeSelf && nowZ > 0)
        {
            goRight.SetActive(true);
            goLeft.SetActive(false);
        }
    }

    void CheckAdvanced()
    {
        if (Mathf.Abs(lastspeed) < Mathf.Abs(nowspeed))
        {
            accel = true;
        }
        else if (Mathf.Abs(lastspeed) > Mathf.Abs(nowspeed))
        {
            accel = false;
        }
    }
    void ShowArrowAdvanced()
    {

    }
}
