/*
 * Plays the scene to a win with six right picks and to a loss with three wrong ones.
 */
using System.Linq;
using Xunit;

public class ListenAndMatchTest : GameTest
{
    [Fact]
    public void WonBySixRightPicks()
    {
        Load("ListenAndMatch");
        for (int round = 1; round <= 6; round++)
        {
            Until(() => Sounds("good", "bad").Count == round);
            Click(Showing(Sounds("good", "bad").Last()));
        }
        Until(() => Log.Contains("END GAME GOOD!"));
        Assert.Contains("Game over: finished, stars: 3", Log);
    }

    [Fact]
    public void LostByThreeWrongPicks()
    {
        Load("ListenAndMatch");
        for (int round = 1; round <= 3; round++)
        {
            Until(() => Sounds("good", "bad").Count == round);
            // NotShowing picks an image clickable without the named picture, which is a wrong
            // answer.
            Click(NotShowing(Sounds("good", "bad").Last(), "image"));
            // The first two rounds are then finished with the right pick; the third wrong pick
            // ends the game with zero stars.
            if (round < 3)
            {
                Click(Showing(Sounds("good", "bad").Last()));
            }
        }
        Assert.Contains("END GAME BAD!", Log);
        Assert.Contains("Game over: bad_performance, stars: 0", Log);
    }
}
