/*
 * Builds the listen-and-match scene: one Game object carrying a ListenAndMatch component, whose
 * fields receive a life display, one clip per picture, the good and bad effect clips, a star
 * effect, a relisten button, a sentence sequence and three image sequences.
 */
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// A voice names a picture; the player clicks the image that shows it.
    /// </summary>
    [Scene]
    public static void ListenAndMatch()
    {
        // The same ten names feed the clips, the sentence and all three images, so index i stands
        // for one picture everywhere.
        string[] pictures = { "bike", "kite", "ball", "doll", "car", "train", "robot", "drum", "yoyo", "puzzle" };
        var game = Obj("Game").AddComponent<ListenAndMatch>();
        game.lifeHUD = Lives();
        game._clips = Clips(pictures);
        game._goodFXClip = Clip("good", 0.5f);
        game._badFXClip = Clip("bad", 0.5f);
        game.goodEffect = Effect();
        game.relistenButton = Button("relisten", null, 0, -4);
        game.sentence = Sequence("sentence", pictures, null, false, 0, 3);
        game.images = new[]
        {
            Sequence("image1", pictures, null, true, -4, 0),
            Sequence("image2", pictures, null, true, 0, 0),
            Sequence("image3", pictures, null, true, 4, 0)
        };
    }
}
