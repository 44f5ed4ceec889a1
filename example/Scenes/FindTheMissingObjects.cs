using System.Linq;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// A person asks for a missing object (question clip = the image's word); the player taps the
    /// hidden image. The umbrella lies over the lizard (image 10, with its tail): while one is
    /// asked, the other's collider is off.
    /// </summary>
    [Scene]
    public static void FindTheMissingObjects()
    {
        string[] words = { "hat", "ball", "book", "cup", "shoe", "kite", "doll", "key", "sock", "umbrella", "lizard" };
        var game = Obj("Game").AddComponent<FindTheMissingObjects>();
        game.lifeHUD = Lives();
        game.questionClips = Clips(words);
        game.answerClips = Clips(words.Select(w => "thanks-" + w).ToArray());
        game._goodFXClip = Clip("good", 0.5f);
        game._badFXClip = Clip("bad", 0.5f);
        game.goodEffect = Effect();
        game.images = words.Select((w, i) => Button(w, null, i % 6 * 2 - 5, i / 6 * -2)).ToArray();
        game.imageRenderers = game.images.Select(g => g.GetComponent<SpriteRenderer>()).ToArray();
        foreach (GameObject image in game.images)
        {
            image.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
            image.AddComponent<ObjectsToDisable>().toDisable = new int[0];
        }
        game.images[9].GetComponent<ObjectsToDisable>().toDisable = new[] { 10 };
        game.images[10].GetComponent<ObjectsToDisable>().toDisable = new[] { 9 };
        game.lizardTail = Obj("lizard tail", game.images[10].transform, 0.5f, 0);
        Picture(game.lizardTail, "lizard tail");
        game.person = Sequence("person", words, null, false, 0, 3);
        game.relistenButton = Button("relisten", null, 0, -5);
    }
}
