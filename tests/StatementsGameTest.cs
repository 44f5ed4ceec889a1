using System.Linq;
using UnityEngine;
using Xunit;

public class StatementsGameTest : GameTest
{
    [Fact]
    public void WonBySixRightJudgements()
    {
        Load("StatementsGame");
        for (int round = 1; round <= 6; round++)
        {
            Until(() => Log.Count(l => l.StartsWith("Asking for ")) == round);
            // The answers open once the statement (1 s) has played.
            PlayerLoop.Run(1.1f);
            Click(Log.Last(l => l.StartsWith("Asking for ")).EndsWith("Is correct: True") ? "correct" : "wrong");
        }
        Until(() => Log.Contains("END GAME GOOD!"));
        Assert.Equal(6, Log.Count(l => l == "Good"));
        Assert.Contains("Game over: finished, stars: 3", Log);
    }
}
