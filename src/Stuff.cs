/*
 * Tags an object as text or image and exposes its sibling index.
 */
using UnityEngine;

public class Stuff : MonoBehaviour
{
    public enum StuffType
    {
        TEXT, IMAGE
    }

    public StuffType _stuffType;

    public int GetChildIndex => transform.GetSiblingIndex();
}
