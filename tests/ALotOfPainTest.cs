using System.Linq;
using Xunit;

public class ALotOfPainTest : GameTest
{
    [Fact]
    public void WonBySixRightParts()
    {
        Load("ALotOfPain");
        for (int round = 1; round <= 6; round++)
        {
            Until(() => Sounds("good", "bad").Count == round);
            // The part's name is the word spoken; the ear is clicked on its child, the other ear.
            string part = Sounds("good", "bad").Last();
            Click(part == "ear" ? "ear#2" : part);
        }
        Until(() => Log.Contains("END GAME GOOD!"));
        Assert.Contains("Game over: finished, stars: 3", Log);
    }
}
