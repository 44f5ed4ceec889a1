/*
 * Builds the statements scene. One array of 23 lines feeds both the clips and the on-screen
 * statement sequence, so index i is the same statement in both. Lives, effects, clips, a relisten
 * button and the correct and wrong buttons are then set on the Game object.
 */
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// A voice says a statement; the player clicks correct or wrong.
    /// </summary>
    [Scene]
    public static void StatementsGame()
    {
        // The game's own lines: 12 correct statements, then the bad ones.
        string[] statements =
        {
            "I have a headache", "I have a toothache", "I have a sore shoulder", "I have an earache",
            "I have a broken arm", "I have a broken leg", "I have a stomachache", "I have a headache",
            "I have a runny nose", "I have a sore throat", "I have a sore knee", "I have a sore foot",
            "I have a sore head", "I have a sore tooth", "I have a sore ear", "I have an armache",
            "I have a legache", "I have a sore stomach", "I have a sore head", "I have a noseache",
            "I have a throatache", "I have a kneeache", "I have a footache"
        };
        var game = Obj("Game").AddComponent<StatementsGame>();
        Set(game, "_lifeHud", Lives());
        Set(game, "_starsEffect", Effect());
        Set(game, "_goodFXClip", Clip("good", 0.5f));
        Set(game, "_badFXClip", Clip("bad", 0.5f));
        // Clips and sequence come from the same array, so their order must stay in step.
        Set(game, "_statementsClips", Clips(statements));
        Set(game, "_statementsSequence", Sequence("statement", statements, null, false, 0, 3));
        Set(game, "_relistenButton", Button("relisten", null, 0, -4));
        // Correct sits left at x = -3 and wrong sits right at x = 3, both at y = 0.
        Set(game, "_correctButton", Button("correct", null, -3, 0));
        Set(game, "_wrongButton", Button("wrong", null, 3, 0));
        // Six is set here, against the 23 statements above.
        Set(game, "_toAsk", 6);
    }
}
