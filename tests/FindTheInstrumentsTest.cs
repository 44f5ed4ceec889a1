/*
 * Clicks the five instruments in order, 1.2 s apart, then checks that the spoken names follow that
 * order and that the game ends won with three stars.
 */
using UnityEngine;
using Xunit;

public class FindTheInstrumentsTest : GameTest
{
    [Fact]
    public void WonByFindingEachInstrument()
    {
        Load("FindTheInstruments");
        string[] instruments = { "drum", "guitar", "piano", "violin", "trumpet" };
        foreach (string instrument in instruments)
        {
            Click(instrument);
            PlayerLoop.Run(1.2f);
        }
        Assert.Equal(instruments, Sounds("good"));
        Assert.Contains("END GAME GOOD!", Log);
        Assert.Contains("Game over: finished, stars: 3", Log);
    }
}
