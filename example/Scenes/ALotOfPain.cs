using System.Linq;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// A voice names a body part; the player clicks it on the girl. The parts are root objects
    /// (a click on a part's child counts for the part), in the order the game expects: arm (1)
    /// covers hand (2) and finger (6), leg (4) and foot (10) cover each other.
    /// </summary>
    [Scene]
    public static void ALotOfPain()
    {
        string[] parts = { "head", "arm", "hand", "eye", "leg", "nose", "finger", "mouth", "ear", "tummy", "foot" };
        var game = Obj("Game").AddComponent<ALotOfPain>();
        game.lifeHUD = Lives();
        game._clips = Clips(parts);
        game._goodFXClip = Clip("good", 0.5f);
        game._badFXClip = Clip("bad", 0.5f);
        game.goodEffect = Effect();
        game.relistenButton = Button("relisten", null, 0, -4);
        game.girlBody = Obj("girlBody", null, 0, -1);
        Picture(game.girlBody, "girlBody");
        game.girlHead = Obj("girlHead", null, 0, 2);
        Picture(game.girlHead, "girlHead");
        game.bodyParts = parts.Select((p, i) => Button(p, null, i - 5, 0)).ToArray();
        // The other ear: the part's first child, which answers for its parent.
        Button("ear", game.bodyParts[8].transform, 1, 0);
        game.bodyPartRenderers = game.bodyParts.Select(p => p.GetComponent<SpriteRenderer>()).ToArray();
    }
}
