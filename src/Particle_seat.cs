/*
 * Works like the footprint ring, but each StageMaker.moveAnim event drops the next pooled trace
 * exactly at this transform's current position and rotation, with no delay and no hiding. Slots
 * are reused in order, so once all traces.Length have been placed, the oldest mark jumps to the
 * new spot.
 */
using UnityEngine;
using UnityEngine.UI;



public class Particle_seat : MonoBehaviour
{
    public string particleName;
    public bool HasAnim;

    public GameObject[] traces;
    public Animator[] traceAnim;

    public Vector3 posDelta;
    int idx = 0;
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

    // Update is called once per frame
    void Update()
    {


     }

    public void Export()
    {

        traces[idx].transform.position = this.transform.position;
        traces[idx].transform.eulerAngles = this.transform.eulerAngles;

        if (HasAnim)
        {
            traceAnim[idx].SetTrigger("action");
        }
        idx = (++idx) % traces.Length;
    }
}
