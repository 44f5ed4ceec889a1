/*
 * Six rounds: after each question, hovers the bubble showing the last named sound, checks its
 * border colour and clicks it, expecting six GOOD! logs and a three-star win.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MusicalInstrumentsGameTest : GameTest
{
    [Fact]
    public void WonBySixRightPicksWithTheAnswerHovered()
    {
        Load("MusicalInstrumentsGame");
        for (int round = 1; round <= 6; round++)
        {
            Until(() => Log.Count(l => l.StartsWith("Asking for: ")) == round);
            string answer = Showing(Sounds("good", "bad").Last());
            // Hovered, the bubble shows its black border.
            PlayerLoop.Hover(Scenes.Find(answer));
            // A frame must pass for the hover to show.
            PlayerLoop.Step();
            Assert.Contains("bubble " + Color.black, Scenes.Shows(Scenes.Find(answer)));
            Click(answer);
        }
        Until(() => Log.Contains("END GAME GOOD!"));
        Assert.Equal(6, Log.Count(l => l == "GOOD!"));
        Assert.Contains("Game over: finished, stars: 3", Log);
    }
}
