/*
 * Wobbles subject's local position on X and Y with Perlin noise sampled along time, scaled so each
 * axis stays within about ±power/2.
 */
using UnityEngine;

public class PerlinMove : MonoBehaviour
{
    public Transform subject;
    public float power;
    public float speed;

    float offset1;
    float offset2;

    // Use this for initialization
    void Start()
    {
        // The integer overload of Range picks rows 0–2 and 6–8, so the two axes read separate
        // noise rows.
        offset1 = Random.Range(0, 3);
        offset2 = Random.Range(6, 9);
    }

    // Update is called once per frame
    void Update()
    {
        var horiz = (Mathf.PerlinNoise(Time.time * speed, offset1) - 0.5f) * power;
        var verti = (Mathf.PerlinNoise(Time.time * speed, offset2) - 0.5f) * power;

        subject.transform.localPosition = new Vector3(horiz, verti);
    }
}
