/*
 * Holds a public score and a private grade; no behaviour is defined.
 */
using UnityEngine;

public class scoreEffect : MonoBehaviour
{
    public int score;
    private int scoreGrade;
}
