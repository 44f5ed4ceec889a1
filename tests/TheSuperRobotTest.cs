using System.Linq;
using Xunit;

public class TheSuperRobotTest : GameTest
{
    [Fact]
    public void WonByFiveRightPicks()
    {
        Load("TheSuperRobot");
        // Six body parts, five buttons: only one of "eye" and "eyes" is asked.
        for (int round = 1; round <= 5; round++)
        {
            Until(() => Sounds("good", "bad").Count == round);
            Click(Showing(Sounds("good", "bad").Last()));
        }
        Until(() => Log.Contains("END GAME GOOD!"));
        Assert.Contains("Game over: finished, stars: 3", Log);
        Assert.Equal(5, Sounds("good", "bad").Distinct().Count());
    }
}
