using UnityEngine;
using UnityEngine.UI;



/// <summary>
/// Chain of trail clones where every clone shifts one slot back on each move.
/// </summary>
public class Particle_trace : MonoBehaviour
{
    public string particleName;
    public bool HasAnim;

    public GameObject[] traces;
    public Animator[] traceAnim;

    public Vector3 posDelta;

    Vector3 targetPosRec;
    Vector3 targetRotRec;
    // Use this for initialization
    void Start()
    {
        //트레일 오브젝트 개수만큼 동일하게 생성
        for (int i = 0; i < traces.Length; i++)
        {
            traces[i] = Instantiate(Resources.Load<GameObject>("ObjectFolder/" + particleName));
            traces[i].transform.position = new Vector3(20,20,20);
          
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
        //이전 트레일이	자신의 앞에 트레일의 좌표와 방향을 갖는다.
        for (int i = traces.Length-1; i > 0; i--)
        {
            traces[i].transform.position = traces[i-1].transform.position;
            traces[i].transform.eulerAngles = traces[i-1].transform.eulerAngles;
        }
        //플레이어가 가졌던 좌표,방향 이전 발자국 트레일에게 전달
        traces[0].transform.position = targetPosRec + posDelta;
        traces[0].transform.eulerAngles = targetRotRec;
        targetPosRec = this.transform.position;
        targetRotRec = this.transform.eulerAngles;

        if(HasAnim)
        {
            for (int i = 0; i < traces.Length; i++)
            {
                // Every slot gets the trigger because every slot moved.
                traceAnim[i].SetTrigger("action");
            }
        }
    }
}
