/*
 * Data-only component holding one public integer, a chapter page index.
 */
using UnityEngine;

public class ContentButton : MonoBehaviour
{
    public int chapterPageIndex;
}
