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
            // The child shown is the one whose clip was heard: the same index as Grant's clip.
            var game = Object.FindObjectsOfType<ListenToGrant>()[0];
            Assert.Equal(game.grantClips.ToList().FindIndex(c => c.name == picture), (int)game.children.CurrentChildIndex);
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
