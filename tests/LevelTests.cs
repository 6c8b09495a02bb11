using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LevelTests
{
    StringWriter output = new StringWriter();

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
        while (Time.time < seconds)
            SceneManager.RunFrame(1 / 60f);
    }

    void Press(float seconds, KeyCode key)
    {
        RunTo(seconds);
        Input.Press(key);
        SceneManager.RunFrame(1 / 60f);
    }

    static T Find<T>() where T : UnityEngine.Object => (T)UnityEngine.Object.FindObjectOfType(typeof(T));

    [Fact]
    public void LeftInsideTheRangeStrikesTheSamurai()
    {
        RunTo(1.1f);
        var samurai = Find<Samurai>();
        Press(3.85f, KeyCode.LeftArrow);
        Assert.Equal(0, samurai.GetComponent<SpriteRenderer>().color.a);
        Assert.Contains("Instantiate Slash(Clone)", output.ToString());
        RunTo(30);
        Assert.Equal("Your accuracy is 25%!", Find<LevelManager>().accuracyText.text);
    }
}
