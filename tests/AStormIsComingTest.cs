/*
 * Plays AStormIsComing for six rounds and expects a three-star end: each round waits until
 * Sounds("good", "bad") has as many entries as the round number, splits the last one on hyphens
 * and clicks the first clickable whose shown text starts with those parts, comma-joined, then a
 * space.
 */
using System.Linq;
using Xunit;

public class AStormIsComingTest : GameTest
{
    [Fact]
    public void WonBySixRightImages()
    {
        Load("AStormIsComing");
        for (int round = 1; round <= 6; round++)
        {
            Until(() => Sounds("good", "bad").Count == round);
            // "farm-dog": the image that shows the farm and the dog on it.
            string[] asked = Sounds("good", "bad").Last().Split('-');
            Click(Scenes.Clickables().First(c => Scenes.Shows(c.target).StartsWith(string.Join(", ", asked) + " ")).name);
        }
        Until(() => Log.Contains("END GAME GOOD!"));
        Assert.Contains("Game over: finished, stars: 3", Log);
    }
}
