using System.Linq;
using EduUtils.Visual;

public static partial class Scenes
{
    /// <summary>
    /// A voice says a word; the player clicks the one of three pictures that shows it. Each of the
    /// 8 sentences owns a block of 3 children in every image: its own picture first, then two others.
    /// </summary>
    [Scene]
    public static void SelectGoodFromThree()
    {
        string[] words = { "run", "jump", "swim", "sing", "read", "draw", "cook", "sleep" };
        string[] blocks = Enumerable.Range(0, 24).Select(i => words[(i / 3 + i % 3) % 8]).ToArray();
        var game = Obj("Game").AddComponent<SelectGoodFromThree>();
        game.lifeHUD = Lives();
        game._clips = Clips(words);
        game.secondPartClips = Clips(words.Select(w => w + "-2").ToArray());
        game._goodFXClip = Clip("good", 0.5f);
        game._badFXClip = Clip("bad", 0.5f);
        game.goodEffect = Effect();
        game.relistenButton = Button("relisten", null, 0, -4);
        game.images = new ObjectSequence[]
        {
            Sequence("image1", blocks, null, true, -4, 0),
            Sequence("image2", blocks, null, true, 0, 0),
            Sequence("image3", blocks, null, true, 4, 0)
        };
    }
}
