using System.Linq;

public static partial class Scenes
{
    /// <summary>
    /// A sentence with a gap and its picture; the player clicks the word that fills the gap. Each
    /// sentence child holds its correct word, inactive: a sequence of the words set to the right
    /// one. The sentence takes no clicks in the game; its collider only lets `look` show it.
    /// </summary>
    [Scene]
    public static void IsAmAre()
    {
        string[] words = { "is", "am", "are" };
        string[] sentences = { "I _ happy", "She _ a doctor", "They _ friends", "It _ a dog", "We _ at school", "He _ tall" };
        int[] answers = { 1, 0, 2, 0, 2, 0 };
        var game = Obj("Game").AddComponent<IsAmAre>();
        game.lifeHUD = Lives();
        game._clips = Clips(sentences.Select((s, i) => s.Replace("_", words[answers[i]])).ToArray());
        game._goodFXClip = Clip("good", 0.5f);
        game._badFXClip = Clip("bad", 0.5f);
        game.goodEffect = Effect();
        game.sentence = Sequence("sentence", sentences, null, true, 0, -2);
        game.image = Sequence("image", new[] { "happy", "doctor", "friends", "dog", "school", "tall" }, null, false, 0, 2);
        game.words = words.Select((w, i) => Button(w, null, 6, 2 - i * 2)).ToArray();
        game.sentenceCorrectWords = game.sentence.children.Select((s, i) =>
        {
            var correct = Sequence("correctWord", words, s.transform);
            correct.setCurrentChildIndex(answers[i]);
            correct.gameObject.SetActive(false);
            return correct.gameObject;
        }).ToArray();
    }
}
