using System.Linq;
using EduUtils.Visual;

public static partial class Scenes
{
    /// <summary>
    /// A riddle is read, then "what am I"; the player clicks the one of exactly three images that
    /// shows the answer.
    /// </summary>
    [Scene]
    public static void WhatAmI()
    {
        string[] animals = { "fish", "duck", "cow", "monkey", "frog", "horse" };
        var game = Obj("Game").AddComponent<WhatAmI>();
        game.lifeHUD = Lives();
        game.questionClips = Clips(animals);
        // The same text is repeated six times, so whatAmIClips has one entry per animal index.
        game.whatAmIClips = Clips(animals.Select(a => "what am I").ToArray());
        game.answerClips = Clips(animals.Select(a => "I am a " + a).ToArray());
        game._goodFXClip = Clip("good", 0.5f);
        game._badFXClip = Clip("bad", 0.5f);
        game.goodEffect = Effect();
        game.relistenButton = Button("relisten", null, 0, -4);
        game.backgroundImage = Sequence("background", new[] { "sea", "farm", "jungle" });
        // Maps each animal to a background: fish sea, duck farm, cow farm, monkey jungle, frog
        // sea, horse farm.
        game.backgroundImageIndexes = new[] { 0, 1, 1, 2, 0, 1 };
        game.sentence = Sequence("sentence", animals.Select(a => "riddle-" + a).ToArray(), null, false, 0, 3);
        game.images = new ObjectSequence[]
        {
            Sequence("image1", animals, null, true, -4, 0),
            Sequence("image2", animals, null, true, 0, 0),
            Sequence("image3", animals, null, true, 4, 0)
        };
    }
}
