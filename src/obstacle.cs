/*
 * Destroys its object once it has moved more than 10 units up or down from its starting height.
 */
using UnityEngine;

public class obstacle : MonoBehaviour
{
    Vector3 startpos;

    void Start()
    {
        startpos = this.transform.position;
    }

    void Update()
    {
        if (Mathf.Abs(startpos.y - this.transform.position.y) > 10)
        {
            Destroy(this.gameObject);
        }
    }
}
