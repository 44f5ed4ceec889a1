using System.Linq;
using EduUtils.Common;
using EduUtils.Visual;

public static partial class Scenes
{
    /// <summary>
    /// A voice names a character in a building (clip "house-dog"); the player clicks the image of
    /// that building with that character. Each image holds every building, and each building one
    /// sequence of the same characters, at least as many as there are buildings.
    /// </summary>
    [Scene]
    public static void AStormIsComing()
    {
        string[] buildings = { "house", "school", "shop", "farm" };
        string[] characters = { "boy", "girl", "dog", "cat" };
        var game = Obj("Game").AddComponent<AStormIsComing>();
        game.lifeHUD = Lives();
        game._clips = buildings.Select(b => new MultiDimensionalAudioClipArray(0)
        {
            elements = Clips(characters.Select(c => b + "-" + c).ToArray())
        }).ToArray();
        game._goodFXClip = Clip("good", 0.5f);
        game._badFXClip = Clip("bad", 0.5f);
        game.goodEffect = Effect();
        game.relistenButton = Button("relisten", null, 0, -4);
        game.images = new ObjectSequence[4];
        game.characters = new MultiDimensionalSpriteArray[4];
        for (int i = 0; i < 4; i++)
        {
            game.images[i] = Sequence("image" + (i + 1), buildings, null, true, i % 2 * 6 - 3, i < 2 ? 2 : -2);
            game.characters[i] = new MultiDimensionalSpriteArray(0)
            {
                elements = game.images[i].children.Select(b => Sequence("characters", characters, b.transform)).ToArray()
            };
        }
    }
}
