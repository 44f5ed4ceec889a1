using System.Linq;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Grant names the animal in one bubble; the player picks it and the bubble gets a tick.
    /// Each bubble holds every animal, plus its border (on hover) and tick outside its children.
    /// </summary>
    [Scene]
    public static void GrantFindAnimalGame()
    {
        string[] animals = { "cat", "dog", "cow", "pig", "duck", "hen" };
        var game = Obj("Game").AddComponent<GrantFindAnimalGame>();
        var bubbles = new ClickableBubble[4];
        for (int i = 0; i < bubbles.Length; i++)
        {
            bubbles[i] = Sequence<ClickableBubble>("bubble" + (i + 1), animals, null, true, i * 3 - 4.5f, 0);
            Set(bubbles[i], "_border", Picture(Obj("border", bubbles[i].transform), "border").gameObject);
            Set(bubbles[i], "_tick", Picture(Obj("tick", bubbles[i].transform), "tick").gameObject);
        }
        Transform grant = Obj("Grant", null, 0, 3).transform;
        game.grantMouths = new[] { "mouth-closed", "mouth-talking" }.Select(m => Picture(Obj(m, grant), m).gameObject).ToArray();
        game.grantMouths[1].SetActive(false);
        Set(game, "_lifeHud", Lives());
        Set(game, "_goodFXClip", Clip("good", 0.5f));
        Set(game, "_badFXClip", Clip("bad", 0.5f));
        Set(game, "_clips", Clips(animals));
        Set(game, "_bubbles", bubbles);
        Set(game, "_relistenButton", Button("relisten", null, 0, -4));
    }
}
