/*
 * Keeps three fixed pools of particle-system objects (move, obstacle, ladder) and fires short
 * bursts from them on request. Start fills the pools once. Each Make call moves its pool's current
 * object above the given point, starts a timed emission coroutine on it, then advances that pool's
 * index in a ring so the oldest object is reused next. Every burst, including ParicleShow for a
 * caller-supplied system, goes through StartEmission, which raises the emission rate and drops it
 * back to zero after the given delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;



public class ParticleMaker : MonoBehaviour
{
    public GameObject MovePrefab;
    public List<GameObject> MoveParticleObjs;
    public int MPIdx = 0;

    public GameObject ObstaclePrefab;
    public List<GameObject> ObstacleParticleObjs;
    public int ObsIdx = 0;

    public GameObject LadderPrefab;
    public List<GameObject> LadderParticleObjs;
    public int LadderIdx = 0;

    // Use this for initialization
    void Start()
    {
        // Only the move list is emptied first; the obstacle and ladder loops append, so any
        // entries already assigned in the Inspector stay in their rotations.
        MoveParticleObjs.Clear();
        for (int i = 0; i < 10; i++)
        {
            GameObject a = Instantiate(MovePrefab);
            MoveParticleObjs.Add(a);
        }
        for (int i = 0; i < 5; i++)
        {
            GameObject a = Instantiate(ObstaclePrefab);
            ObstacleParticleObjs.Add(a);
        }
        for (int i = 0; i < 5; i++)
        {
            GameObject a = Instantiate(LadderPrefab);
            LadderParticleObjs.Add(a);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void MakeMoveParticle(Vector3 pos) {
        MoveParticleObjs[MPIdx].transform.position = pos + new Vector3(0, 0.5f, 0);
        StartCoroutine(StartEmission(MoveParticleObjs[MPIdx].GetComponent<ParticleSystem>(), 5, 0.2f));
        MPIdx++;
        // Wraps the ring index: with the 10 objects made in Start, index 9 becomes 10 and then 0.
        MPIdx = MPIdx % MoveParticleObjs.Count;
    }
    public void MakeMoveParticle(Vector3 pos,float howmuch,float length)
    {
        MoveParticleObjs[MPIdx].transform.position = pos + new Vector3(0, 0.5f, 0);
        StartCoroutine(StartEmission(MoveParticleObjs[MPIdx].GetComponent<ParticleSystem>(), howmuch, length));
        MPIdx++;
        MPIdx = MPIdx % MoveParticleObjs.Count;
    }

    public void MakeObstacleParticle(Vector3 pos)
    {
        ObstacleParticleObjs[ObsIdx].transform.position = pos + new Vector3(0, 0.4f, 0);
        // Obstacle bursts are denser and shorter than move bursts: 100 per second for 0.1 s,
        // placed 0.4 above the point instead of 0.5.
        StartCoroutine(StartEmission(ObstacleParticleObjs[ObsIdx].GetComponent<ParticleSystem>(), 100, 0.1f));
        ObsIdx++;
        ObsIdx = ObsIdx % ObstacleParticleObjs.Count;
    }
    public void MakeLadderParticle(Vector3 pos) {
        LadderParticleObjs[LadderIdx].transform.position = pos + new Vector3(0, 0.5f, 0);
        StartCoroutine(StartEmission(LadderParticleObjs[LadderIdx].GetComponent<ParticleSystem>(), 50, 0.2f));
        LadderIdx++;
        LadderIdx = LadderIdx % LadderParticleObjs.Count;
    }

    public void ParicleShow(ParticleSystem ps, Vector3 pos, float amount, float length) {
        ps.gameObject.transform.position = pos + new Vector3(0, 0.5f, 0);
        StartCoroutine(StartEmission(ps, amount, length));
    }

    IEnumerator StartEmission(ParticleSystem ps, float amount, float length)
    {
        var em = ps.emission;
        em.rateOverTime = amount;

        yield return new WaitForSeconds(length);

        // Only the rate is cleared, so particles already emitted live out their lifetime instead
        // of vanishing.
        em.rateOverTime = 0;        

    }
}
