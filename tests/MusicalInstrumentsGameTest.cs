using System.Linq;
using Xunit;

public class MusicalInstrumentsGameTest : GameTest
{
    [Fact]
    public void WonBySixRightPicks()
    {
        Load("MusicalInstrumentsGame");
        for (int round = 1; round <= 6; round++)
        {
            Until(() => Log.Count(l => l.StartsWith("Asking for: ")) == round);
            Click(Showing(Sounds("good", "bad").Last()));
        }
        Until(() => Log.Contains("END GAME GOOD!"));
        Assert.Equal(6, Log.Count(l => l == "GOOD!"));
        Assert.Contains("Game over: finished, stars: 3", Log);
    }
}
