/*
 * Applies one color to the renderer's object and every child SpriteRenderer, including inactive
 * ones.
 */
using UnityEngine;

public static class SpriteRendererExtension
{
    public static void SetColorWithChildren(this SpriteRenderer sRenderer, Color c)
    {
        foreach(var spr in sRenderer.gameObject.GetComponentsInChildren<SpriteRenderer>(true))
        {
            spr.color = c;
        }
    }
}
