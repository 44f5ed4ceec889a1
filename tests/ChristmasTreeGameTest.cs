using System.Linq;
using Xunit;

public class ChristmasTreeGameTest : GameTest
{
    [Fact]
    public void WonByPickingEachNamedObject()
    {
        Load("ChristmasTreeGame");
        for (int round = 1; round <= 4; round++)
        {
            Until(() => Sounds("good", "bad").Count == round);
            Click(Sounds("good", "bad").Last());
        }
        Until(() => Log.Contains("END GAME GOOD!"));
        Assert.Contains("Game over: finished, stars: 3", Log);
    }
}
