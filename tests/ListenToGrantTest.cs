using System.Linq;
using UnityEngine;
using Xunit;

public class ListenToGrantTest : GameTest
{
    [Fact]
    public void WonBySixRightImages()
    {
        Load("ListenToGrant");
        for (int round = 1; round <= 6; round++)
        {
            Until(() => Sounds("good", "bad", "what-is-it").Count == round);
            // Grant names the picture; clicks open once his clip has ended.
            string picture = Sounds("good", "bad", "what-is-it").Last();
            Until(() =>
            {
                PlayerLoop.Click(Scenes.Find(Showing(picture)));
                return Log.Count(l => l == "Good click!") == round;
            });
        }
        Until(() => Log.Contains("END GAME GOOD!"));
        Assert.Contains("Game over: finished, stars: 3", Log);
    }
}
