/*
 * Plays six rounds, judging each logged statement, hovering and clicking the matching answer, then
 * expects a three-star finish.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StatementsGameTest : GameTest
{
    [Fact]
    public void WonBySixRightJudgementsWithTheAnswerHovered()
    {
        Load("StatementsGame");
        for (int round = 1; round <= 6; round++)
        {
            Until(() => Log.Count(l => l.StartsWith("Asking for ")) == round);
            // The answers open once the statement (1 s) has played.
            PlayerLoop.Run(1.1f);
            // A log line ending in "Is correct: True" picks the "correct" answer; any other picks
            // "wrong".
            string answer = Log.Last(l => l.StartsWith("Asking for ")).EndsWith("Is correct: True") ? "correct" : "wrong";
            // The hovered answer grows, also after the last question's click.
            PlayerLoop.Hover(Scenes.Find(answer));
            PlayerLoop.Run(0.3f);
            // Compared to two decimal places, so 1.1 ± 0.005 passes after 0.3 s of hover.
            Assert.Equal(1.1f, Scenes.Find(answer).transform.localScale.x, 2);
            Click(answer);
            PlayerLoop.Leave(Scenes.Find(answer));
        }
        Until(() => Log.Contains("END GAME GOOD!"));
        Assert.Equal(6, Log.Count(l => l == "Good"));
        Assert.Contains("Game over: finished, stars: 3", Log);
    }
}
