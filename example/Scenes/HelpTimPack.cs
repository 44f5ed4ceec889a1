using System.Linq;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Tim names a school item; the player clicks it and it flies into the bag.
    /// </summary>
    [Scene]
    public static void HelpTimPack()
    {
        string[] items = { "pencil", "ruler", "book", "rubber", "crayon", "scissors", "glue", "sharpener" };
        var game = Obj("Game").AddComponent<HelpTimPack>();
        game.lifeHUD = Lives();
        game._clips = Clips(items);
        game._goodFXClip = Clip("good", 0.5f);
        game._badFXClip = Clip("bad", 0.5f);
        game.goodEffect = Effect();
        game.relistenButton = Button("relisten", null, 0, -4);
        // The same order as the clips; toAsk (6) is no more than the items.
        game.schoolObjects = items.Select((item, i) => Button(item, null, i % 4 * 2 - 6, i / 4 * 2)).ToArray();
        // The bag's mouth, then its inside: an item moves to one, then the other.
        GameObject bag = Obj("bag", null, 6, -2);
        Picture(bag, "bag");
        game.ghiozdanPosition = Obj("bag top", bag.transform, 0, 1.5f).transform;
        game.ghiozdanPosition2 = Obj("bag inside", bag.transform, 0, 0).transform;
        GameObject tim = Obj("Tim", null, 6, 2);
        Picture(tim, "tim");
        game.TimsMouth = tim.AddComponent<Animator>();
    }
}
