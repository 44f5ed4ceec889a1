using System.Linq;
using Xunit;

public class WhoAreTheyTest : GameTest
{
    [Fact]
    public void WonBySixRightWords()
    {
        Load("WhoAreThey");
        for (int round = 1; round <= 6; round++)
        {
            // The sentence ("she is my mother") ends with the missing word.
            Until(() => Sounds().Count(s => s.Contains(" is my ")) == round);
            Click(Showing(Sounds().Last(s => s.Contains(" is my ")).Split(' ').Last()));
        }
        Until(() => Log.Contains("END GAME GOOD!"));
        Assert.Contains("Game over: finished, stars: 3", Log);
    }
}
