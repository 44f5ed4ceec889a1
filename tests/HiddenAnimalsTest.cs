using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class HiddenAnimalsTest : GameTest
{
    [Fact]
    public void WonByFindingTheFourAnimals()
    {
        Load("HiddenAnimals");
        var found = new List<string>();
        for (int round = 1; round <= 4; round++)
        {
            // The sheet slides in (0.6 s); a found animal and its name fade (1 s, then 0.6 s).
            PlayerLoop.Run(2);
            var (place, animal) = Scenes.Clickables()[0];
            found.Add(Scenes.Shows(animal));
            Click(place);
        }
        Until(() => Log.Contains("END GAME GOOD!"));
        Assert.Equal(found, Sounds("good"));
        Assert.Contains("Game over: finished, stars: 3", Log);
    }
}
