/*
 * Four rounds: waits for each newly named animal and clicks the object showing it, then expects
 * four ticks and a three-star win.
 */
using System.Linq;
using Xunit;

public class GrantFindAnimalGameTest : GameTest
{
    [Fact]
    public void WonByPickingEachNamedAnimal()
    {
        Load("GrantFindAnimalGame");
        for (int round = 1; round <= 4; round++)
        {
            Until(() => Sounds("good").Count == round);
            Click(Showing(Sounds("good").Last()));
        }
        // Shows lists pictures comma-separated, so this counts the clickables that have a tick
        // among their pictures.
        Assert.Equal(4, Scenes.Clickables().Count(c => Scenes.Shows(c.target).Split(", ").Contains("tick")));
        Assert.Contains("END GAME GOOD!", Log);
        Assert.Contains("Game over: finished, stars: 3", Log);
    }
}
