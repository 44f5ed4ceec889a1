/*
 * Six rounds: each new sound other than good and bad names the object to click, and every click
 * must count as a good one.
 */
using System.Linq;
using Xunit;

public class HelpTimPackTest : GameTest
{
    [Fact]
    public void WonByPackingSixItems()
    {
        Load("HelpTimPack");
        for (int round = 1; round <= 6; round++)
        {
            Until(() => Sounds("good", "bad").Count == round);
            Click(Sounds("good", "bad").Last());
        }
        Until(() => Log.Contains("END GAME GOOD!"));
        Assert.Equal(6, Log.Count(l => l == "Good click!"));
        Assert.Contains("Game over: finished, stars: 3", Log);
    }
}
