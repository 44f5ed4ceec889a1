using EduUtils.Interface.VirtualRevista.Areas.Internal;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// A spread of the virtual book, pages 4 and 5, with clickable areas named by their metadata.
    /// </summary>
    [Scene]
    public static void book()
    {
        const int leftPage = 4;
        var generator = ScriptableObject.CreateInstance<VirtualBookMetadataGenerator>();
        Rect[] left = { new Rect(-7, 1, 4, 2), new Rect(-7, -3, 4, 2) };
        Rect[] right = { new Rect(3, 2, 3, 2), new Rect(3, -1, 3, 2), new Rect(3, -4, 3, 2) };
        // The index i restarts at 0 on each side, so left areas get 0 and 1 and right areas 0 to
        // 2. Only the side in the DrawnArea tells them apart.
        foreach (var (side, rects) in new[] { (PageSide.LEFT, left), (PageSide.RIGHT, right) })
        {
            for (int i = 0; i < rects.Length; i++)
            {
                string metadata = generator.Generate(new DrawnArea { Side = side }, leftPage, i);
                var area = Obj(metadata).AddComponent<ClickablePageArea>();
                area.InitArea(rects[i], metadata);
                area.OnAreaClick += m => Debug.Log("OnAreaClick " + m);
                area.OnAreaOver += m => Debug.Log("OnAreaOver " + m);
                // OnAreaExit passes nothing, so the lambda captures this area's own metadata; each
                // pass of the loop declares a new variable.
                area.OnAreaExit += () => Debug.Log("OnAreaExit " + metadata);
            }
        }
    }
}
