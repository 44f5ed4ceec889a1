/*
 * Holds three flags, marked ReadOnly, for head, neck and body elements.
 */
using UnityEngine;

public class Scarecrow : MonoBehaviour
{
    [ReadOnly]
    public bool hasHeadElement;
    [ReadOnly]
    public bool hasNeckElement;
    [ReadOnly]
    public bool hasBodyElement;
}
