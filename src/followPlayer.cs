/*
 * Moves this camera after the object tagged "Player" once findPlayerForGame has found it. Each
 * frame, while the menu state is play, ready or clear, Update sets the zoom from Sight. When
 * follow is set, it moves the camera with CamLerp or CamFollow, as newmode selects. CamLerp keeps
 * the offset recorded when the player was found, while CamFollow orbits at Distance along Angle.
 * Both pick their offset from mySM.playerTurned.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class followPlayer : MonoBehaviour
{

    public Option option;


    public Vector3 diff;

    public GameObject player;

    public bool follow;

    public StageMaker mySM;

    public float surfaceLife;

    public bool Persepective;
    public float Sight;
    public float Distance;
    public Vector3 delta;
    public Vector2 Angle;
    public float LerpToGoal;
    public float LifeLerp;
    public float TurnLerp;
    public bool RealtimeLookat;

    public bool newmode;

    public Camera cam;

    bool isFirst;


    public void findPlayerForGame()
    {
        isFirst = true;
        StartCoroutine(findPlayer());
    }

    private void Start()
    {
        cam = GetComponent<Camera>();
    }

    public Vector3 Delta_turned;
    public Vector3 Delta_normal;

    void Update()
    {
        
        if (player != null && MainMenuVariables.MenuState == "play" || player != null && MainMenuVariables.MenuState == "ready" || player != null && MainMenuVariables.MenuState == "clear")
        {
            if (!cam.orthographic)
            {
                // Field of view shrinks as Distance grows: Distance 10 and Sight 1 give 290 / 10 *
                // 1 = 29 degrees.
                cam.fieldOfView = 290 / Distance * Sight;
            }
            else
            {
                cam.orthographicSize = 2.5f * Sight;
            }
            if (follow)
            {
                if (!newmode)
                {
                    CamLerp();
                }
                else
                {
                    CamFollow();
                }
            }
        }
    }

    public void CamLerp()
    {
        if (mySM.playerTurned)
        {
            // The target is the player minus the recorded diff, raised by mySM.life clamped at
            // zero and pushed 1.5 along z when turned (1.1 along x otherwise). Each frame the
            // camera covers camLerpSpeed of the remaining gap.
            transform.position = Vector3.Lerp(transform.position, player.transform.position - diff + new Vector3(0, Mathf.Max(0, mySM.life), 1.5f), option.camLerpSpeed);
        }
        else
        {
            transform.position = Vector3.Lerp(transform.position, player.transform.position - diff + new Vector3(1.1f, Mathf.Max(0, mySM.life), 0), option.camLerpSpeed);
        }

    }

    public void CamFollow()
    {
        if(isFirst)
        {
            isFirst = false;
        }

        if (mySM.playerTurned)
        {
            // Horizontal offset eases toward the turned or normal preset at TurnLerp, height
            // toward 0.5 at LifeLerp.
            delta = new Vector3(
                Mathf.Lerp(delta.x, Delta_turned.x, TurnLerp),
                Mathf.Lerp(delta.y, .5f, LifeLerp),
                Mathf.Lerp(delta.z, Delta_turned.z, TurnLerp));
        }
        else
        {
            delta = new Vector3(
                Mathf.Lerp(delta.x, Delta_normal.x, TurnLerp),
                Mathf.Lerp(delta.y, .5f, LifeLerp),
                Mathf.Lerp(delta.z, Delta_normal.z, TurnLerp));
        }

        // Angle.x turns around the vertical axis and Angle.y raises the camera: Angle (0,0) gives
        // (0,0,1) times Distance, and Angle (0,90) gives (0,1,0), straight above.
        Vector3 goal = player.transform.position + delta + Distance * new Vector3(
                     Mathf.Sin(Angle.x * Mathf.Deg2Rad) * Mathf.Cos(Angle.y * Mathf.Deg2Rad),
                     Mathf.Sin(Angle.y * Mathf.Deg2Rad),
                     Mathf.Cos(Angle.x * Mathf.Deg2Rad) * Mathf.Cos(Angle.y * Mathf.Deg2Rad)  );
        transform.position = Vector3.Lerp(transform.position, goal, LerpToGoal );
        if (RealtimeLookat)
        {
            transform.LookAt(player.transform.position + delta);
        }
    }

    IEnumerator findPlayer()
    {
        // The search is retried once per frame until a tagged object exists, and follow turns on
        // only after diff is recorded.
        while (player == null)
        {
            player = GameObject.FindGameObjectWithTag("Player");
            yield return null;
        }
        diff = player.transform.position - transform.position;
        follow = true;
    }
}
