using System.Linq;
using Xunit;

public class FindTheMissingObjectsTest : GameTest
{
    [Fact]
    public void WonByTappingEachAskedObject()
    {
        Load("FindTheMissingObjects");
        for (int round = 1; round <= 6; round++)
        {
            Until(() => Sounds("good").Count(s => !s.StartsWith("thanks-")) == round);
            string asked = Sounds("good").Last();
            // The umbrella lies over the lizard: while one is asked, the other takes no clicks.
            if (asked == "lizard" || asked == "umbrella")
            {
                Assert.Null(Scenes.Find(asked == "lizard" ? "umbrella" : "lizard"));
            }
            Click(asked);
        }
        Until(() => Log.Contains("END GAME GOOD!"));
        Assert.Contains("Game over: finished, stars: 3", Log);
    }
}
