/*
 * Matches every pair on two grids, three pairs and then four, clicking both cards of a pair and
 * waiting for the match to register and the cards to unlock.
 */
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

public class MemoryStuffGameTest : GameTest
{
    [Fact]
    public void WonByMatchingEveryPairOnBothGrids()
    {
        Load("MemoryStuffGame");
        int found = 0;
        for (int level = 1; level <= 2; level++)
        {
            PlayerLoop.Run(0.5f);
            // Cards whose current child names match, ignoring case, form a pair, so each group
            // holds the two cards to click.
            var pairs = Scenes.Clickables().GroupBy(c => c.target.GetComponent<ClickableStuffButton>().StuffSequence.CurrentChild.name.ToLower()).ToList();
            Assert.Equal(level == 1 ? 3 : 4, pairs.Count);
            foreach (var pair in pairs)
            {
                Click(pair.First().name);
                Click(pair.Last().name);
                found++;
                // The cards unlock after a real-time delay (320 ms), so real time passes between frames.
                Until(() =>
                {
                    Thread.Sleep(10);
                    // Both the pair count and every card being unlocked are needed before the next
                    // pair is clicked.
                    return Log.Count(l => l == "Good Pair!") == found
                        && Scenes.Clickables().All(c => !c.target.GetComponent<ClickableStuffButton>()._lockEvents);
                });
            }
        }
        Assert.Contains("END GAME GOOD!", Log);
        Assert.Contains("Game over: finished, stars: 3", Log);
    }
}
