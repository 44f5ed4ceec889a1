using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Free play: each decoration clicked says its name. Decorations of one item in other colours
    /// have names containing the item's name and share its sound index.
    /// </summary>
    [Scene]
    public static void CristmasTree()
    {
        string[] words = { "ball", "bell", "star", "candy" };
        (string name, int sound)[] items = { ("ball", 0), ("ball_red", 0), ("ball_blue", 0), ("bell", 1), ("bell_gold", 1), ("star", 2), ("candy", 3) };
        var game = Obj("Game").AddComponent<CristmasTree>();
        Transform tree = Obj("Tree").transform;
        game.christmasTreeItems = new GameObject[items.Length];
        for (int i = 0; i < items.Length; i++)
        {
            GameObject item = Sequence(items[i].name, new[] { items[i].name }, tree, true, i - 3, i % 3).gameObject;
            item.AddComponent<ChristmasTreeItem>().soundIndex = items[i].sound;
            game.christmasTreeItems[i] = item;
        }
        game._clips = Clips(words);
        game._goodFXClip = Clip("good", 0.5f);
        game.goodEffect = Effect();
    }
}
