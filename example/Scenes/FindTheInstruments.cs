using System.Linq;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Each instrument, found once, says its name; the game ends when all are found.
    /// </summary>
    [Scene]
    public static void FindTheInstruments()
    {
        string[] names = { "drum", "guitar", "piano", "violin", "trumpet" };
        var game = Obj("Game").AddComponent<FindTheInstruments>();
        game.instruments = names.Select((n, i) => Button(n, null, i * 2 - 4, 0)).ToArray();
        game.instrumentRenderers = game.instruments.Select(g => g.GetComponent<SpriteRenderer>()).ToArray();
        game._clips = Clips(names);
        game._goodFXClip = Clip("good", 0.5f);
        game.goodEffect = Effect();
    }
}
