using System.Collections.Generic;
using System.Linq;

public static partial class Scenes
{
    /// <summary>
    /// A spin lands on one of six pictures; its name and sentence are spoken and the player clicks
    /// the word slot showing that word. Every word has a slot, so the right word shows every round.
    /// </summary>
    [Scene]
    public static void SpinTheWheel()
    {
        string[] words = { "swim", "run", "jump", "fly", "read", "sing" };
        var game = Obj("Game").AddComponent<SpinTheWheel>();
        game.lifeHUD = Lives();
        game.imagesClips = Clips(words);
        game.sentenceClips = Clips(words.Select(w => "I can " + w).ToArray());
        game.wordClips = Clips(words);
        game._goodFXClip = Clip("good", 0.5f);
        game._badFXClip = Clip("bad", 0.5f);
        game.goodEffect = Effect();
        game.ease = DG.Tweening.Ease.OutQuad;
        game.wheel = Button("wheel", null, -3, 0);
        game.imagesOnWheel = words.Select((w, i) => Sequence("slot" + (i + 1), words, game.wheel.transform, false, i % 2, i / 2)).ToArray();
        game.words = words.Select((w, i) => Sequence("word" + (i + 1), words, null, true, 4, 3 - i)).ToArray();
        game.goodWordIndexes = words.Select((w, i) => new SpinTheWheel.GoodWordIndexes { goodIndexes = new List<int> { i } }).ToArray();
        game.relistenButton = Button("relisten", null, 0, -4);
    }
}
