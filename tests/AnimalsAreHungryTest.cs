using System.Linq;
using UnityEngine;
using Xunit;

public class AnimalsAreHungryTest : GameTest
{
    [Fact]
    public void WonBySixRightButtons()
    {
        Load("AnimalsAreHungry");
        for (int round = 1; round <= 6; round++)
        {
            // No voice asks: the button that shows the image's animal is clicked until the round
            // opens and takes it.
            Until(() =>
            {
                string animal = Scenes.Shows(Scenes.Find("image"));
                PlayerLoop.Click(Scenes.Clickables().First(c => c.name.StartsWith("button") && Scenes.Shows(c.target) == animal).target);
                return Log.Count(l => l == "Good click!") == round;
            });
        }
        Until(() => Log.Contains("END GAME GOOD!"));
        Assert.Contains("Game over: finished, stars: 3", Log);
    }
}
