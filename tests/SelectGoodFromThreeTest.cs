using System.Linq;
using Xunit;

public class SelectGoodFromThreeTest : GameTest
{
    [Fact]
    public void WonBySixRightPicks()
    {
        Load("SelectGoodFromThree");
        for (int round = 1; round <= 6; round++)
        {
            // Each round plays its prompt; each right pick plays the second part (<word>-2).
            Until(() => Sounds("good", "bad").Count == 2 * round - 1);
            Click(Showing(Sounds("good", "bad").Last()));
        }
        Until(() => Log.Contains("END GAME GOOD!"));
        Assert.Contains("Game over: finished, stars: 3", Log);
    }
}
