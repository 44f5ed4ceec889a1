/*
 * Plays ChristmasTreeGame to a three-star end by clicking, each round, the object named by the
 * latest good or bad sound. The second test reads the game's private _objectsSequences array by
 * reflection, deactivates the fourth slot and stores a three-slot array back before stepping, so
 * that four objects share three slots.
 */
using System.Linq;
using System.Reflection;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class ChristmasTreeGameTest : GameTest
{
    [Fact]
    public void WonByPickingEachNamedObject()
    {
        Load("ChristmasTreeGame");
        PickEachNamedObject(4);
        // Relisten while the last stars play: nothing is left to ask.
        Click("relisten");
        Until(() => Log.Contains("END GAME GOOD!"));
        Assert.Contains("Game over: finished, stars: 3", Log);
        Assert.DoesNotContain(Log, l => l.Contains("Exception"));
    }

    [Fact]
    public void WonWithFewerSlotsThanObjects()
    {
        // Three slots for four objects, reloaded until the slots do not hold just objects 0 to 2.
        ObjectSequence[] slots;
        do
        {
            // Clearing the log on each reload keeps messages from an earlier load from satisfying
            // the later checks.
            Log.Clear();
            Assert.True(Scenes.Load("ChristmasTreeGame"));
            var game = Object.FindObjectsOfType<ChristmasTreeGame>()[0];
            FieldInfo field = typeof(ChristmasTreeGame).GetField("_objectsSequences", BindingFlags.Instance | BindingFlags.NonPublic);
            slots = (ObjectSequence[])field.GetValue(game);
            slots[3].gameObject.SetActive(false);
            slots = slots.Take(3).ToArray();
            field.SetValue(game, slots);
            PlayerLoop.Step();
        }
        while (slots.All(s => s.CurrentChildIndex < 3));
        PickEachNamedObject(3);
        Until(() => Log.Contains("END GAME GOOD!"));
        Assert.Contains("Game over: finished, stars: 3", Log);
    }

    private void PickEachNamedObject(int count)
    {
        for (int round = 1; round <= count; round++)
        {
            Until(() => Sounds("good", "bad").Count == round);
            Click(Sounds("good", "bad").Last());
        }
    }
}
