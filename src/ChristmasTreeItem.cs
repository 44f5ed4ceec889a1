/*
 * Holds the voice clip index a tree item plays when clicked.
 */
using EduUtils.Visual;
using UnityEngine;

public class ChristmasTreeItem : MonoBehaviour
{
    public int soundIndex;
}
