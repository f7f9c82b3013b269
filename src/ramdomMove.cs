/*
 * Makes a character wander at random on right-angle headings. After one second a coroutine loops
 * forever, and each pass either walks a random number of steps (chance MoveFrequency), plays the
 * action animation (chance ActionFrequency of the remaining passes) or idles for 0.3 seconds.
 * JumpLenght sets the animator speed, and waits are divided by it to match.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ramdomMove : MonoBehaviour
{

    public float JumpLenght;
    public float MoveFrequency;
    public float ActionFrequency;
    public Vector2 StepMinMax;

    Animator anim;
    Transform tr;
    Rigidbody rb;

    // Use this for initialization
    void Start()
    {
        anim = GetComponent<Animator>();
        tr = transform;
        rb = GetComponent<Rigidbody>();
        anim.speed = JumpLenght;
        StartCoroutine(randomMove());
    }

    IEnumerator randomMove()
    {
        yield return new WaitForSeconds(1);
        while (true)
        {
            if (Random.Range(0f, 1f) < MoveFrequency)
            {
                // The float Random.Range result is truncated, so StepMinMax (2, 5) gives 2 to 4
                // steps, and 5 only if the range returns exactly its maximum.
                int walkcount = (int)Random.Range(StepMinMax.x, StepMinMax.y);
                turn(0.4f);
                while (walkcount-- > 0)
                {
                    turn(0.2f);
                    anim.SetTrigger("walk");
                    rb.velocity = tr.rotation * new Vector3(0, 0, 3);
                    // Divides the clip length by the animator speed so the wait spans one
                    // playback: a 1 s clip at JumpLenght 2 waits 0.5 s.
                    yield return new WaitForSeconds(anim.runtimeAnimatorController.animationClips[1].length / JumpLenght);
                    adj();
                }
            }
            else if (Random.Range(0f, 1f) < ActionFrequency)
            {
                anim.SetTrigger("action");
                yield return new WaitForSeconds(anim.runtimeAnimatorController.animationClips[2].length / JumpLenght);
            }
            else
            {
                yield return new WaitForSeconds(0.3f);
            }
        }
    }

    public void turn(float p)
    {
        if (Random.Range(0f, 1f) < p)
        {
            if (Random.Range(0f, 1f) < 0.5f)
            {
                tr.Rotate(new Vector3(0, 90, 0));
            }
            else
            {
                tr.Rotate(new Vector3(0, -90, 0));
            }
        }
    }
    public void adj()
    {
        float y = tr.rotation.eulerAngles.y;
        while (y > 360) y -= 360;
        while (y < 0) y += 360;
        // Snaps the heading to the nearest multiple of 90: 134 becomes 1 and so 90 degrees, while
        // 350 rounds to 4, which is treated as 0.
        y = Mathf.RoundToInt(y / 90);
        if(y == 0 || y == 4)
        {
            tr.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
        }
        if (y == 1)
        {
            tr.rotation = Quaternion.Euler(new Vector3(0, 90, 0));
        }
        if (y == 2)
        {
            tr.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
        }
        if (y == 3)
        {
            tr.rotation = Quaternion.Euler(new Vector3(0, 270, 0));
        }
    }
}
