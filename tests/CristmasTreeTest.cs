/*
 * Clicks one decoration of each kind with 1.2 s of game time between clicks, then checks the
 * spoken names and the three-star win.
 */
using UnityEngine;
using Xunit;

public class CristmasTreeTest : GameTest
{
    [Fact]
    public void WonByClickingOneDecorationOfEachItem()
    {
        Load("CristmasTree");
        foreach (string item in new[] { "ball", "ball_red", "bell_gold", "star", "candy" })
        {
            Click(item);
            PlayerLoop.Run(1.2f);
        }
        // ball_red shares the ball's sound index: its click says nothing.
        Assert.Equal(new[] { "ball", "bell", "star", "candy" }, Sounds("good"));
        Assert.Contains("END GAME GOOD!", Log);
        Assert.Contains("Game over: finished, stars: 3", Log);
    }
}
