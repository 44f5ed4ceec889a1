using System.Linq;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// A voice names an item; the player clicks the stuff that shows it, until all are found.
    /// </summary>
    [Scene]
    public static void KidsFoundStuffGame()
    {
        // Every stuff holds all items in the clips' order; each shows a different one.
        string[] items = { "ball", "book", "cap", "shoe", "sock", "key" };
        var game = Obj("Game").AddComponent<KidsFoundStuffGame>();
        Set(game, "_lifeHud", Lives());
        Set(game, "_goodFXClip", Clip("good", 0.5f));
        Set(game, "_badFXClip", Clip("bad", 0.5f));
        Set(game, "_clips", Clips(items));
        Set(game, "_relistenButton", Button("relisten", null, 0, -4));
        Set(game, "_stuffs", items.Select((_, i) =>
        {
            var stuff = Sequence<ClickableStuff>("stuff" + (i + 1), items, null, true, i * 2 - 5, 0);
            GameObject tick = Picture(Obj("tick", stuff.transform), "tick").gameObject;
            GameObject border = Picture(Obj("border", stuff.transform), "border").gameObject;
            Set(Set(stuff, "_tick", tick), "_border", border);
            // The stuff is shown by the game's setup; its tick and border by the game.
            stuff.gameObject.SetActive(false);
            tick.SetActive(false);
            border.SetActive(false);
            return stuff;
        }).ToArray());
    }
}
