using EduUtils.Common;
using EduUtils.Visual;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// A voice names an object; the player picks it among the slots and its decorations appear
    /// on the tree. Slot, clip and decoration group i all stand for object i.
    /// </summary>
    [Scene]
    public static void ChristmasTreeGame()
    {
        string[] objects = { "star", "bell", "ball", "candy" };
        string[] decorations = { "tree-star", "tree-bell", "tree-ball", "tree-candy" };
        var game = Obj("Game").AddComponent<ChristmasTreeGame>();
        var slots = new ObjectSequence[objects.Length];
        var groups = new MultiDimensionalGameObjectArray[objects.Length];
        Transform tree = Obj("Tree", null, 0, 2).transform;
        for (int i = 0; i < objects.Length; i++)
        {
            slots[i] = Sequence("slot" + (i + 1), objects, null, false, i * 3 - 4.5f, -3);
            foreach (GameObject child in slots[i].children)
            {
                child.AddComponent<BoxCollider2D>();
            }
            groups[i] = new MultiDimensionalGameObjectArray(2);
            for (int j = 0; j < 2; j++)
            {
                groups[i].elements[j] = Sequence("decoration" + (i + 1) + "-" + (j + 1), decorations, tree, false, j * 2 - 1, i).gameObject;
            }
        }
        Set(game, "_starsFX", Effect());
        Set(game, "_lifeHud", Lives());
        Set(game, "_goodFXClip", Clip("good", 0.5f));
        Set(game, "_badFXClip", Clip("bad", 0.5f));
        Set(game, "_clips", Clips(objects));
        Set(game, "_objectsSequences", slots);
        Set(game, "_objects", groups);
        Set(game, "_relisteButton", Button("relisten", null, 0, -5));
    }
}
