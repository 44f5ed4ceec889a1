using System.Linq;
using UnityEngine;
using Xunit;

public class SpinTheWheelTest : GameTest
{
    [Fact]
    public void WonBySixRightWords()
    {
        Load("SpinTheWheel");
        for (int round = 1; round <= 6; round++)
        {
            Click("wheel");
            Until(() => Sounds().Count(s => s.StartsWith("I can ")) == round);
            string word = Sounds().Last().Substring("I can ".Length);
            // Only clickables named word* count, matched on their exact shown text.
            Click(Scenes.Clickables().First(c => c.name.StartsWith("word") && Scenes.Shows(c.target) == word).name);
            PlayerLoop.Run(2);
        }
        Assert.Contains("END GAME GOOD!", Log);
        Assert.Contains("Game over: finished, stars: 3", Log);
    }
}
