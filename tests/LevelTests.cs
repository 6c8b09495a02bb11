/*
 * Xunit tests that drive the Level scene through the stub SceneManager at 1/60 s per frame and
 * check enemy positions, component state and the lines written to the console. The constructor
 * resets the static key, clock, quit and scene state and captures Console output; parallel runs
 * are disabled because every test shares that static state. Press and Release run up to their
 * time, change one key, then run one more frame, so Update sees that key's down or up edge once.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LevelTests
{
    StringWriter output = new StringWriter();

    /// <summary>
    /// Keys are released before Load so that the up edges this leaves are cleared by Load's frame,
    /// and output is redirected only after Load, so lines the previous test's scene prints during
    /// that frame are not counted.
    /// </summary>
    public LevelTests()
    {
        foreach (var key in Enum.GetValues<KeyCode>())
            Input.Release(key);
        Level.Load();
        Time.time = 0;
        Application.hasQuit = false;
        Console.SetOut(output);
    }

    void RunTo(float seconds)
    {
        // Stops at the first frame end with Time.time at or past seconds, so it can overshoot by
        // up to one frame; a time already passed runs nothing.
        while (Time.time < seconds)
            SceneManager.RunFrame(1 / 60f);
    }

    void Press(float seconds, KeyCode key)
    {
        RunTo(seconds);
        Input.Press(key);
        SceneManager.RunFrame(1 / 60f);
    }

    void Release(float seconds, KeyCode key)
    {
        RunTo(seconds);
        Input.Release(key);
        SceneManager.RunFrame(1 / 60f);
    }

    /// <summary>
    /// Counts occurrences in all captured output: splitting "a x b x" on "x" gives three parts, so
    /// two.
    /// </summary>
    int Count(string what) => output.ToString().Split(what).Length - 1;

    static T Find<T>() where T : UnityEngine.Object => (T)UnityEngine.Object.FindObjectOfType(typeof(T));

    static T[] All<T>() => SceneManager.objects.Select(o => o.GetComponent<T>()).Where(c => c != null).ToArray();

    static LevelManager Manager() => Find<LevelManager>();

    [Fact]
    public void EnemiesComeOnScheduleAndWalkLeft()
    {
        RunTo(0.95f);
        Assert.Empty(All<Samurai>());
        RunTo(1.05f);
        var samurai = Find<Samurai>();
        Assert.Equal(-3.4f, samurai.transform.position.y);
        Assert.InRange(samurai.transform.position.x, 8.5f, 9);
        RunTo(2.05f);
        Assert.InRange(samurai.transform.position.x, 3.5f, 4.1f);
        Assert.Single(All<Ninja>());
        RunTo(3.05f);
        Assert.Equal(2, All<Samurai>().Length);
        RunTo(4.95f);
        Assert.Empty(All<General>());
        RunTo(5.05f);
        Assert.Single(All<General>());
        Assert.Equal(1, Count("LevelManager plays bgm"));
    }

    [Fact]
    public void AccuracyIsShownOnceEveryEnemyIsOutAndWaitTimeHasPassed()
    {
        // Only the first Samurai, near x -5.25 then, is struck; one hit of four enemies gives 25%.
        Press(3.85f, KeyCode.LeftArrow);
        RunTo(6.9f);
        Assert.False(Manager().accuracyText.enabled);
        Assert.False(Manager().restartText.enabled);
        RunTo(9);
        Assert.Equal("Your accuracy is 25%!", Manager().accuracyText.text);
        Assert.True(Manager().accuracyText.enabled);
        Assert.True(Manager().restartText.enabled);
    }

    [Fact]
    public void NegativeModeWhistlesAtMissesAndStrikesSilently()
    {
        Press(0.5f, KeyCode.Alpha2);
        Assert.Equal("Mode: Negative", Manager().currentModeText.text);
        // In negative mode the struck Samurai plays no hit clip, while the Ninja, not struck, is
        // expected to whistle once by 5.5 s.
        Press(3.85f, KeyCode.LeftArrow);
        RunTo(5.5f);
        Assert.Equal(0, Count("plays SamuraiHit"));
        Assert.Equal(1, Count("Ninja(Clone) plays whistle"));
        Press(5.5f, KeyCode.Alpha1);
        Assert.Equal("Mode: Positive", Manager().currentModeText.text);
    }

    [Fact]
    public void RStartsTheLevelOverAndEscapeQuits()
    {
        Press(2.5f, KeyCode.R);
        Release(2.55f, KeyCode.R);
        Assert.DoesNotContain(SceneManager.objects, o => o.name.EndsWith("(Clone)"));
        // The reloaded scene counts enemyTime from its own start: reloaded near 2.52 s, its first
        // Samurai comes about 1 s later, between 3.45 and 3.6.
        RunTo(3.45f);
        Assert.Empty(All<Samurai>());
        RunTo(3.6f);
        Assert.Single(All<Samurai>());
        Press(4, KeyCode.Escape);
        Assert.True(Application.hasQuit);
    }

    [Fact]
    public void LeftInsideTheRangeStrikesTheSamurai()
    {
        RunTo(1.1f);
        var samurai = Find<Samurai>();
        Press(3.85f, KeyCode.LeftArrow);
        Assert.Equal(0, samurai.GetComponent<SpriteRenderer>().color.a);
        Assert.Equal(1, Count("Log "));
        Assert.Contains("Instantiate Slash(Clone)", output.ToString());
        Assert.Contains("Samurai(Clone) plays SamuraiHit", output.ToString());
        RunTo(5);
        Assert.Equal(0, Count("Blood"));
    }

    [Fact]
    public void RightInsideTheRangeStrikesTheNinja()
    {
        RunTo(2.1f);
        var ninja = Find<Ninja>();
        Press(4.85f, KeyCode.RightArrow);
        Assert.Equal(0, ninja.GetComponent<SpriteRenderer>().color.a);
        Assert.Contains("Ninja(Clone) plays NinjaHit", output.ToString());
    }

    [Fact]
    public void HoldingUpForTheDurationStrikesTheGeneral()
    {
        RunTo(5.1f);
        var general = Find<General>();
        Press(7.7f, KeyCode.UpArrow);
        // At 7.7 s walking would put the General near x -4.5, yet it is expected at -5.2 once Up
        // is held, and to stay there.
        Assert.Equal(-5.2f, general.transform.position.x);
        Assert.Contains("Instantiate Sparkles(Clone)", output.ToString());
        RunTo(8.2f);
        Assert.Equal(-5.2f, general.transform.position.x);
        Assert.InRange(general.hpBar.transform.localScale.x, 1.4f, 1.6f);
        Release(8.7f, KeyCode.UpArrow);
        Assert.Equal(1, Count("Log "));
        Assert.Equal(0, general.GetComponent<SpriteRenderer>().color.a);
        Assert.Equal(0, general.hpBar.GetComponent<SpriteRenderer>().color.a);
        Assert.Equal(0, general.centerBar.GetComponent<SpriteRenderer>().color.a);
        Assert.Contains("Instantiate Slash(Clone)", output.ToString());
    }

    [Fact]
    public void ThePlayerAnimatesTheArrowKeys()
    {
        var animator = Find<Player>().animator;
        Press(1, KeyCode.LeftArrow);
        Assert.Equal(1, animator.GetInteger("State"));
        // State stays 1 for leftAttackLength, 0.3 s, after the press at 1 s, so it is still 1 at
        // 1.25 and back to 0 at 1.4.
        RunTo(1.25f);
        Assert.Equal(1, animator.GetInteger("State"));
        RunTo(1.4f);
        Assert.Equal(0, animator.GetInteger("State"));
        Press(2, KeyCode.UpArrow);
        Assert.Equal(3, animator.GetInteger("State"));
        Release(2.5f, KeyCode.UpArrow);
        Assert.Equal(4, animator.GetInteger("State"));
    }

    [Fact]
    public void TheBackgroundScrollsAndJumpsBack()
    {
        var background = Find<Background>();
        RunTo(5);
        Assert.InRange(background.transform.position.x, -5.05f, -4.95f);
        RunTo(20.5f);
        Assert.InRange(background.transform.position.x, -0.5f, 0);
        Assert.Equal(0, background.transform.position.y);
    }

    [Fact]
    public void EnemiesAndEffectsAreRemovedWhenDone()
    {
        RunTo(1.1f);
        var samurai = Find<Samurai>().gameObject;
        Press(3.85f, KeyCode.LeftArrow);
        // The first AnimationController in the scene is the Slash copy, as the effect templates
        // are not in it; it is expected gone about its 0.5 s animationLength later, between 4.3
        // and 4.45 s.
        var slash = Find<AnimationController>().gameObject;
        RunTo(4.3f);
        Assert.Contains(slash, SceneManager.objects);
        RunTo(4.45f);
        Assert.DoesNotContain(slash, SceneManager.objects);
        RunTo(4.95f);
        // The Samurai reaches the Destory DestinationX of -11 at 1 + 20/5 = 5 s.
        Assert.Contains(samurai, SceneManager.objects);
        RunTo(5.1f);
        Assert.DoesNotContain(samurai, SceneManager.objects);
    }

    [Theory]
    [InlineData(-5.3f, "Perfect")]
    [InlineData(-5.9f, "Nice")]
    [InlineData(-6.15f, "Good")]
    public void TheJudgementFollowsWhereTheEnemyStands(float x, string judgement)
    {
        RunTo(1.1f);
        var samurai = Find<Samurai>();
        // Frames run until the Samurai passes x, then the key goes down at once, since RunTo with
        // the current time runs nothing.
        while (samurai.transform.position.x > x)
            SceneManager.RunFrame(1 / 60f);
        Press(Time.time, KeyCode.LeftArrow);
        Assert.Contains("Log " + judgement, output.ToString());
    }

    [Theory]
    [InlineData(0.5f)]
    [InlineData(1.5f)]
    public void MistakesLeaveEnemiesMissedEachCountedOnce(float upHeld)
    {
        // Every input is a mistake: Left at 3 s with the Samurai near x -1, outside the range;
        // Left at 4.85 s on the Ninja, which is struck with Right; Up held 0.5 or 1.5 s instead of
        // 1, so each enemy gets one Blood copy.
        Press(3, KeyCode.LeftArrow);
        Press(4.85f, KeyCode.LeftArrow);
        Press(7.7f, KeyCode.UpArrow);
        Release(7.7f + upHeld, KeyCode.UpArrow);
        RunTo(12);
        Assert.Equal(4, Count("Instantiate Blood(Clone)"));
        Assert.Equal("Your accuracy is 0%!", Manager().accuracyText.text);
    }
}
