/*
 * Builds the family-word scene. Sentences come from the kin list and are aligned with word clips
 * and pictures by index, and each sentence gets a gap. Three word slots with flies are added,
 * along with a chameleon whose head holds a tongue and a tongue tip.
 */
using System.Linq;
using EduUtils.Visual;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// A voice says a sentence about a family member; the player clicks the missing word and the
    /// chameleon's tongue carries it into the sentence's gap.
    /// </summary>
    [Scene]
    public static void WhoAreThey()
    {
        string[] kin = { "mother", "father", "sister", "brother", "grandma", "grandpa" };
        // Even indices say "she" and odd ones "he": 0 is "she is my mother" and 3 is "he is my
        // brother".
        string[] sentences = kin.Select((k, i) => (i % 2 == 0 ? "she" : "he") + " is my " + k).ToArray();
        var game = Obj("Game").AddComponent<WhoAreThey>();
        game.lifeHUD = Lives();
        game._sentenceClips = Clips(sentences);
        game._wordClips = Clips(kin);
        game._goodFXClip = Clip("good", 0.5f);
        game._badFXClip = Clip("bad", 0.5f);
        game.goodEffect = Effect();
        game.relistenButton = Button("relisten", null, 0, -4);
        game.sentence = Sequence("sentence", sentences, null, false, 0, -3);
        foreach (GameObject s in game.sentence.children)
        {
            // Each sentence child gets a gap sprite 1.5 units to its right.
            Picture(Obj("gap", s.transform, 1.5f, 0), "___");
        }
        // Pictures <x>_<word>; the brother sentence fits two of them.
        game.sentenceImage = Sequence("picture", new[] { "woman_mother", "man_father", "girl_sister", "boy_brother", "baby_brother", "granny_grandma", "grandad_grandpa" }, null, false, 0, 0);
        // Indexes are picture indices per sentence. Sentence 3 fits pictures 3 and 4, so from
        // sentence 4 on, picture index = sentence index + 1 (grandma 4 → 5).
        int[][] fits = { new[] { 0 }, new[] { 1 }, new[] { 2 }, new[] { 3, 4 }, new[] { 5 }, new[] { 6 } };
        game.sentenceToKinIndexes = fits.Select(f => new WhoAreThey.KinIndexes { kinIndexes = f }).ToArray();
        game.wordsParentTransforms = new Transform[3];
        game.words = new ObjectSequence[3];
        game.fliesToBeHidden = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // Slots sit at x = -4, 0 and 4 along y = 3, and each one parents a word sequence and a
            // fly one unit above it.
            game.wordsParentTransforms[i] = Obj("slot" + (i + 1), null, 4 * i - 4, 3).transform;
            game.words[i] = Sequence("word" + (i + 1), kin, game.wordsParentTransforms[i], true);
            game.fliesToBeHidden[i] = Obj("fly" + (i + 1), game.wordsParentTransforms[i], 0, 1);
            Picture(game.fliesToBeHidden[i], "fly");
        }
        game.wordThatWillFlySequence = Sequence("flyingWord", kin);
        Transform chameleon = Obj("chameleon", null, 0, 1.5f).transform;
        game.cameleonBodySequence = Sequence("body", new[] { "chameleon", "chameleon-cross" }, chameleon);
        game.cameleonRotatingHeadTransfrom = Obj("head", chameleon).transform;
        Picture(game.cameleonRotatingHeadTransfrom.gameObject, "chameleon-head");
        game.cameleonTongueTransform = Obj("tongue", game.cameleonRotatingHeadTransfrom).transform;
        Picture(game.cameleonTongueTransform.gameObject, "tongue");
        // X scale 0 leaves the tongue with no width until something scales it.
        game.cameleonTongueTransform.localScale = new Vector3(0, 1, 1);
        // Tip is set 1.5 along the tongue's local y, which the zero x scale does not affect.
        game.cameleonTongueStartPoint = Obj("tongueTip", game.cameleonTongueTransform, 0, 1.5f).transform;
        game.flyToBeEatenTransform = Obj("flyToEat").transform;
        Picture(game.flyToBeEatenTransform.gameObject, "fly");
    }
}
