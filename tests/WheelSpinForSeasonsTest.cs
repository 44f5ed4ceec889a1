/*
 * Eight rounds: spin, wait for the next picture sound, click its season and wait 1.5 s, ending in
 * a three-star win.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class WheelSpinForSeasonsTest : GameTest
{
    [Fact]
    public void WonByEightRightSeasons()
    {
        string[] pictures = { "snowman", "sledge", "flowers", "nest", "beach", "icecream", "leaves", "pumpkin" };
        string[] seasons = { "winter", "spring", "summer", "autumn" };
        Load("WheelSpinForSeasons");
        for (int round = 1; round <= 8; round++)
        {
            Click("wheel");
            Until(() => Sounds().Count(pictures.Contains) == round);
            // Pictures come two per season in season order, so index/2 picks the season: beach, at
            // index 4, gives 4/2=2, summer.
            Click(seasons[Array.IndexOf(pictures, Sounds().Last()) / 2]);
            PlayerLoop.Run(1.5f);
        }
        Assert.Contains("END GAME GOOD!", Log);
        Assert.Contains("Game over: finished, stars: 3", Log);
    }
}
