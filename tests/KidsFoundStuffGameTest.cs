using System.Linq;
using UnityEngine;
using Xunit;

public class KidsFoundStuffGameTest : GameTest
{
    [Fact]
    public void WonByFindingAllSixItems()
    {
        Load("KidsFoundStuffGame");
        // The items take clicks from their own Start, the frame after the setup shows them.
        PlayerLoop.Step();
        for (int round = 1; round <= 6; round++)
        {
            Until(() => Log.Count(l => l.StartsWith("Asking for: ")) == round);
            Click(Showing(Log.Last(l => l.StartsWith("Asking for: ")).Substring("Asking for: ".Length)));
        }
        Until(() => Log.Contains("END GAME GOOD!"));
        Assert.Equal(6, Log.Count(l => l == "Good!"));
        Assert.Contains("Game over: finished, stars: 3", Log);
    }
}
