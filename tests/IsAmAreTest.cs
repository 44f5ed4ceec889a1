/*
 * Six rounds, each clicking the verb that fits the sentence's first word until the game counts a
 * good click.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class IsAmAreTest : GameTest
{
    [Fact]
    public void WonBySixRightWords()
    {
        Load("IsAmAre");
        for (int round = 1; round <= 6; round++)
        {
            // The word that goes with the sentence's subject, clicked until the round opens.
            Until(() =>
            {
                string subject = Scenes.Shows(Scenes.Find("sentence")).Split(' ')[0];
                PlayerLoop.Click(Scenes.Find(subject == "I" ? "am" : subject == "We" || subject == "They" ? "are" : "is"));
                return Log.Count(l => l == "Good click!") == round;
            });
        }
        Until(() => Log.Contains("END GAME GOOD!"));
        Assert.Contains("Game over: finished, stars: 3", Log);
    }
}
