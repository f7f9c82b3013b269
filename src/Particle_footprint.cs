/*
 * Leaves a ring of footprint objects behind this transform. On each StageMaker.moveAnim event, the
 * next trace is placed where this transform stood at the previous event, offset by posDelta, and
 * the current pose is remembered for the next event. Traces are loaded from Resources by
 * particleName and parked at (20,20,20) until used.
 */
using UnityEngine;
using UnityEngine.UI;



public class Particle_footprint : MonoBehaviour
{
    public string particleName;
    public bool HasAnim;

    public GameObject[] traces;
    public Animator[] traceAnim;

    public Vector3 posDelta;
    int idx = 0;

    Vector3 targetPosRec;
    Vector3 targetRotRec;

    // Use this for initialization
    void Start()
    {
        //트레일 오브젝트 개수만큼 동일하게 생성
        for (int i = 0; i < traces.Length; i++)
        {
            traces[i] = Instantiate(Resources.Load<GameObject>("ObjectFolder/" + particleName));
            traces[i].transform.position = new Vector3(20, 20, 20);
        }

        //애니메이터 컴포넌트 가져오기
        traceAnim = new Animator[traces.Length];
        if (HasAnim)
        {
            for (int i = 0; i < traces.Length; i++)
            {
                traceAnim[i] = traces[i].GetComponent<Animator>();
            }
        }
        GameObject.Find("StageManager").GetComponent<StageMaker>().moveAnim += Export;
    }

    public void Export()
    {

        traces[idx].SetActive(true);
        // On the first event the record is still zero, so the first footprint appears at posDelta
        // itself.
        traces[idx].transform.position = targetPosRec + posDelta;
        traces[idx].transform.eulerAngles = targetRotRec;
        //플레이어가 가졌던 좌표,방향 이전 발자국 트레일에게 전달
        targetPosRec = this.transform.position;
        targetRotRec = this.transform.eulerAngles;

        if (HasAnim)
        {
            traceAnim[idx].SetTrigger("action");
        }
        idx = (++idx) % traces.Length;

        // Hides the slot that will be reused next, so with 4 traces at most 3 are visible at once.
        traces[idx].SetActive(false);

    }
}
