/*
 * Drives the menu scene through three rounds, each picking image1 and image3 and then inserting,
 * and checks each round's sounds and the three-star win at the end.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CrazyMenuTest : GameTest
{
    [Fact]
    public void WonByFillingThreeMenuLines()
    {
        Load("CrazyMenu");
        for (int line = 1; line <= 3; line++)
        {
            PlayerLoop.Run(2);
            Click("image1");
            Click("image3");
            Click("insert");
            // Each round adds four sounds, so round 2 waits for a total of 8.
            Until(() => Sounds().Count == 4 * line);
            Assert.Equal(new[] { "good", Scenes.Shows(Scenes.Find("image1")), "with" }, Sounds().Skip(4 * line - 4).Take(3));
        }
        Until(() => Log.Contains("END GAME GOOD!"));
        Assert.Contains("Game over: finished, stars: 3", Log);
    }
}
