using System.Linq;
using UnityEngine;
using Xunit;

public class WhatAmITest : GameTest
{
    [Fact]
    public void WonBySixRightPicks()
    {
        Load("WhatAmI");
        for (int round = 1; round <= 6; round++)
        {
            // Clicks count once "what am I" (1 s) has finished; the riddle clip names the animal.
            Until(() => Sounds().Count(s => s == "what am I") == round);
            PlayerLoop.Run(1.1f);
            Click(Showing(Sounds("good", "bad").Last(s => !s.Contains(' '))));
        }
        Until(() => Log.Contains("END GAME GOOD!"));
        Assert.Contains("Game over: finished, stars: 3", Log);
    }
}
