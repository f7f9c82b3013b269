using UnityEngine;

public class ParticleScript : MonoBehaviour
{
    Transform mother;
    // Use this for initialization
    void Start()
    {
        mother = this.transform.parent;
        // Detached so only position is followed. Lerp with t = 1 returns mother.position exactly.
        this.transform.parent = null;
    }

    // Update is called once per frame
    void Update()
    {
        transform.position = Vector3.Lerp(this.transform.position, mother.position, 1);
    }
}
