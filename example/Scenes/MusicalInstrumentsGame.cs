using UnityEngine;
using EduUtils.Visual;

public static partial class Scenes
{
    /// <summary>
    /// A voice names an instrument; the player clicks the one of three bubbles that shows it.
    /// </summary>
    [Scene]
    public static void MusicalInstrumentsGame()
    {
        string[] instruments = { "drum", "guitar", "piano", "violin", "flute", "trumpet" };
        var game = Obj("Game").AddComponent<MusicalInstrumentsGame>();
        Set(game, "_lifeHud", Lives());
        Set(game, "_goodFXClip", Clip("good", 0.5f));
        Set(game, "_badFXClip", Clip("bad", 0.5f));
        Set(game, "_clips", Clips(instruments));
        Set(game, "_relistenButton", Button("relisten", null, 0, -4));
        Set(game, "_starsEffect", Effect());
        // Exactly three bubbles, each with its own sprite (the game outlines it on hover).
        var bubbles = new ObjectSequence[3];
        for (int i = 0; i < 3; i++)
        {
            bubbles[i] = Sequence("bubble" + (i + 1), instruments, null, true, i * 4 - 4, 0);
            Picture(bubbles[i].gameObject, "bubble");
        }
        Set(game, "_instrumentSequences", bubbles);
        Set(game, "_toAsk", 6);
    }
}
