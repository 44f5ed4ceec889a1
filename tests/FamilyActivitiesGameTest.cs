/*
 * For each of two rounds, reads the asked member and activity from the log, checks that the member
 * was the last sound, and clicks the object showing each.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FamilyActivitiesGameTest : GameTest
{
    [Fact]
    public void WonByPickingEachMemberAndActivity()
    {
        Load("FamilyActivitiesGame");
        for (int round = 1; round <= 2; round++)
        {
            Until(() => Log.Count(l => l.StartsWith("Asking for: ")) == round);
            // Substring(12) drops "Asking for: ", and the rest splits at "->" into member and
            // activity.
            string[] asked = Log.Last(l => l.StartsWith("Asking for: ")).Substring(12).Split("->");
            Assert.Equal(asked[0], Sounds().Last());
            PlayerLoop.Run(1.1f);
            Click(Showing(asked[0]));
            Click(Showing(asked[1]));
            Assert.Equal(round, Log.Count(l => l == "GOOD PAIR!"));
        }
        Until(() => Log.Contains("END GAME GOOD!"));
        Assert.Contains("Game over: finished, stars: 3", Log);
    }
}
