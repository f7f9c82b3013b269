/*
 * Tints each mesh vertex by its local height: y of 0 or lower is red, 1 or higher is green, and
 * 0.5 is an even mix.
 */
using UnityEngine;

public class ExampleClass : MonoBehaviour
{
    void Start()
    {
        Mesh mesh = GetComponent<MeshFilter>().mesh;
        Vector3[] vertices = mesh.vertices;

        Color[] colors = new Color[vertices.Length];

        for (var i = 0; i < vertices.Length; i++)
            colors[i] = Color.Lerp(Color.red, Color.green, vertices[i].y);

        mesh.colors = colors;
    }
}
