/*
 * Dresses the scarecrow, colouring each clothe before picking the next, and checks when the check
 * button appears before clicking it for a three-star win.
 */
using UnityEngine;
using Xunit;

public class ScarecrowGameTest : GameTest
{
    [Fact]
    public void WonByDressingColouringAndCheck()
    {
        Load("ScarecrowGame");
        Click("hat");
        Click("scarf");
        Assert.Contains("First select a color for last selected clothe!", Log);
        // Picking the scarf before colouring the hat is refused with a log, and no scarf is worn.
        Assert.Null(Scenes.Find("worn_scarf"));
        Click("red");
        Click("scarf");
        Click("blue");
        Assert.Null(Scenes.Find("check"));
        // Boots take the overalls off, so the body is bare again.
        Click("overalls");
        Click("red");
        Assert.NotNull(Scenes.Find("check"));
        Click("boots");
        Click("red");
        Assert.Null(Scenes.Find("check"));
        Click("shirt");
        Click("yellow");
        // Yellow is Color(1,1,0).
        Assert.Equal("shirt " + new Color(1, 1, 0), Scenes.Shows(Scenes.Find("worn_shirt")));
        Click("check");
        Until(() => Log.Contains("Game over: finished, stars: 3"));
    }
}
