/*
 * Lists image indices whose colliders FindTheMissingObjects turns off when this image is the
 * question.
 */
using UnityEngine;

public class ObjectsToDisable : MonoBehaviour
{
    public int[] toDisable;
}
