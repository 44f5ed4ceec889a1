/*
 * Tests build framework pieces on new objects without a scene and check their rules through return
 * values, events and logged lines; Game opens StarsMainGameScript's protected question, answer and
 * end calls to them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the games rest on: the framework's draws, answers and stars, sounds, mouse events,
/// sequences and lives.
/// </summary>
public class RulesTest : GameTest
{
    private class Game : StarsMainGameScript<int>
    {
        public void Question() => RegisterQuestion();
        public void Answer(int answer, bool isCorrect) => RegisterAnswer(answer, isCorrect);
        public bool Unique(int answer) => IsUniqueBadAnswer(answer);
        /// <summary>
        /// Setting gameIsDead before die lets a test end the game dead or alive.
        /// </summary>
        public void End(CGExitType exit, bool dead = false)
        {
            gameIsDead = dead;
            die(exit);
        }
    }

    [Fact]
    public void RandomizerDrawsEachNumberOfTheInclusiveRangeOncePerRound()
    {
        var randomizer = new Randomizer(2, 5);
        for (int round = 0; round < 20; round++)
        {
            // Four draws from 2..5 sort to 2,3,4,5 every time: no number repeats until all four
            // are drawn, and both ends of the range count.
            Assert.Equal(new[] { 2, 3, 4, 5 }, Enumerable.Range(0, 4).Select(_ => randomizer.getRandom(false)).OrderBy(n => n));
        }
    }

    [Fact]
    public void RandomizerResetsWithoutRepeatingTheLastDrawOrThrowsWithoutAutoReset()
    {
        for (int i = 0; i < 20; i++)
        {
            var randomizer = new Randomizer(new[] { "a", "b", "c" });
            int last = Enumerable.Range(0, 3).Select(_ => randomizer.getRandom()).Last();
            // After a full round of three, the next draw resets the rule yet never repeats the
            // last one; twenty tries check it.
            Assert.NotEqual(last, randomizer.getRandom());
        }
        var once = new Randomizer(0, 2, false);
        once.getRandom();
        once.getRandom();
        once.getRandom();
        // With auto reset off (third argument false), the range 0..2 gives three draws and the
        // fourth throws.
        Assert.Throws<InvalidOperationException>(() => once.getRandom());
    }

    [Fact]
    public void RandomRuleCountsOnlyBlocksInRange()
    {
        var randomizer = new Randomizer(0, 1, false);
        randomizer.randomRule.addBlock(0);
        randomizer.randomRule.addBlock(7);
        // Block 7 lies outside 0..1, so it is kept as the last block but doesn't use up a number.
        Assert.Equal(7, randomizer.randomRule.getLastBlock());
        Assert.True(randomizer.randomRule.hasNumbersLeft());
        // 0 is blocked, so the only draw left is 1, which also becomes the last block.
        Assert.Equal(1, randomizer.getRandom());
        Assert.Equal(1, randomizer.randomRule.getLastBlock());
        Assert.False(randomizer.randomRule.hasNumbersLeft());
        randomizer.randomRule.Reset();
        Assert.True(randomizer.randomRule.hasNumbersLeft());
    }

    [Fact]
    public void WrongAnswersAreUniquePerQuestionAndCostStars()
    {
        var game = new GameObject("game").AddComponent<Game>();
        game.Question();
        game.Answer(5, false);
        // A wrong answer is no longer unique for its question; a new question clears that.
        Assert.False(game.Unique(5));
        Assert.True(game.Unique(6));
        game.Question();
        Assert.True(game.Unique(5));
        game.Answer(5, true);
        // A right answer isn't recorded, so 5 stays unique.
        Assert.True(game.Unique(5));
        game.End(CGExitType.finished);
        game.Answer(6, false);
        game.Answer(7, false);
        game.End(CGExitType.finished, true);
        game.End(CGExitType.bad_performance, true);
        // Each end logs a line: the first end, after one wrong answer, gives 2 stars; a dead end
        // after two more wrong answers gives 1; bad_performance gives 0.
        Assert.Equal(new[] { "Game over: finished, stars: 2", "Game over: finished, stars: 1", "Game over: bad_performance, stars: 0" }, Log);
    }

    [Fact]
    public void SoundCompletesAfterItsLengthButNotWhenStopped()
    {
        SoundManager.reset();
        SoundManager manager = SoundManager.getInstance();
        // 44100 samples at 44100 Hz on one channel make a one-second clip.
        SoundClip clip = manager.addSound(AudioClip.Create("cat", 44100, 1, 44100, false), SoundType.voice);
        Assert.Same(clip, manager.getLayerByName("VOICE").getSoundByName("cat"));
        var completed = new List<AudibleSound>();
        AudibleSound sound = clip.Play();
        sound.SoundComplete += completed.Add;
        PlayerLoop.Run(0.9f);
        Assert.True(manager.IsPlaying(clip));
        Assert.Empty(completed);
        PlayerLoop.Run(0.2f);
        // At 0.9 s it is still playing; by 1.1 s SoundComplete has fired once.
        Assert.Equal(new[] { sound }, completed);
        clip.Play().SoundComplete += completed.Add;
        PlayerLoop.Run(0.5f);
        manager.StopAll();
        PlayerLoop.Run(1);
        Assert.False(manager.IsPlaying(clip));
        // Stopped at 0.5 s, the second play never completes, so only the first sound stays in the
        // list.
        Assert.Single(completed);
    }

    [Fact]
    public void ClicksNeedAnEnabledColliderAndMoveEventsNeedCapture()
    {
        var target = new GameObject("target");
        var collider = target.AddComponent<BoxCollider2D>();
        var events = new List<MouseEventType>();
        target.AddComponent<MouseEventSystem>().MouseEvent += (g, type) => events.Add(type);
        PlayerLoop.Step();
        collider.enabled = false;
        Assert.False(PlayerLoop.Click(target));
        collider.enabled = true;
        MouseEventProccessor.Instance.captureMouseMouveEvents = false;
        PlayerLoop.Hover(target);
        PlayerLoop.Step();
        PlayerLoop.Leave(target);
        PlayerLoop.Click(target);
        // With move capture off, hovering and leaving add nothing, and a click gives down, up and
        // click.
        Assert.Equal(new[] { MouseEventType.MouseDown, MouseEventType.MouseUp, MouseEventType.CLICK }, events);
        events.Clear();
        MouseEventProccessor.Instance.captureMouseMouveEvents = true;
        PlayerLoop.Hover(target);
        PlayerLoop.Step();
        PlayerLoop.Leave(target);
        // With capture on, the stepped frame between hover and leave yields OVER after ENTER.
        Assert.Equal(new[] { MouseEventType.ENTER, MouseEventType.OVER, MouseEventType.EXIT }, events);
    }

    [Fact]
    public void SequenceShowsOneChildAndLivesHideTheirMarkers()
    {
        var sequence = new GameObject("sequence").AddComponent<ObjectSequence>();
        sequence.children = new[] { new GameObject("a"), new GameObject("b"), new GameObject("c") };
        sequence.setCurrentChildIndex(1);
        Assert.Equal(new[] { false, true, false }, sequence.children.Select(c => c.activeSelf));
        Assert.Equal(1, (int)sequence.CurrentChildIndex);
        Assert.Same(sequence.children[1], sequence.CurrentChild);

        var hud = new GameObject("lives");
        for (int i = 0; i < 3; i++)
        {
            new GameObject("life").transform.SetParent(hud.transform);
        }
        LifeHUD lives = hud.AddComponent<LifeHUD>();
        Assert.Equal(2, lives.decreaseLifes());
        // decreaseLifes returns the lives left, 3-1=2, and hides the last marker; Skip(1) drops
        // the hud's own Transform, which GetComponentsInChildren lists first.
        Assert.Equal(new[] { true, true, false }, hud.GetComponentsInChildren<Transform>(true).Skip(1).Select(t => t.gameObject.activeSelf));
    }
}
