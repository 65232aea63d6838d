/*
 * Holds the two beam lines and the heal amount that BossOld uses.
 */
using UnityEngine;

public class BossHealer : MonoBehaviour
{
    public LineRenderer laser;
    public LineRenderer laser1;
    public int amount = 1;
}
