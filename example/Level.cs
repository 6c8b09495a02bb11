// Does the host's part that Unity's scene and player would do: builds the level scene and runs it frame by frame, with keys read from standard input.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Level
{
    /// <summary>
    /// Runs 1/60 s frames until Application.hasQuit is set, or until Time.time reaches 30 when no
    /// line names Escape, then prints each of the three texts with its value and whether it is
    /// enabled.
    /// </summary>
    public static void Main()
    {
        // Each input line is read as "seconds down|up KeyName", for example "3.85 down LeftArrow";
        // lines must come in time order, because only the head of the queue is checked.
        var keys = new Queue<string[]>(Console.In.ReadToEnd().Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(line => line.Split(' ', StringSplitOptions.RemoveEmptyEntries)));
        // A line of fewer than three words throws here; with any Escape line the time limit is
        // dropped and the loop ends only once Application.Quit sets hasQuit.
        bool escape = keys.Any(key => key[2] == "Escape");
        Load();
        while (!Application.hasQuit && (escape || Time.time < 30))
        {
            // Key changes due by now are applied before the frame so its Update sees them; with
            // 1/60 s steps a change at 1.0 s lands in the first frame starting at or after 1.0.
            while (keys.Count > 0 && float.Parse(keys.Peek()[0]) <= Time.time)
            {
                var key = keys.Dequeue();
                if (key[1] == "down")
                    Input.Press(Enum.Parse<KeyCode>(key[2]));
                else
                    Input.Release(Enum.Parse<KeyCode>(key[2]));
            }
            SceneManager.RunFrame(1 / 60f);
        }
        var lm = (LevelManager)UnityEngine.Object.FindObjectOfType(typeof(LevelManager));
        foreach (var text in new[] { lm.currentModeText, lm.accuracyText, lm.restartText })
            Console.WriteLine(text.name + ": " + text.text + (text.enabled ? " (shown)" : " (hidden)"));
    }

    /// <summary>
    /// The builder must be registered before the zero-length frame, since LoadScene only records
    /// the name and RunFrame calls Build after its updates, leaving Time.time unchanged.
    /// </summary>
    public static void Load()
    {
        SceneManager.builders["Level"] = Build;
        SceneManager.LoadScene("Level");
        SceneManager.RunFrame(0);
    }

    /// <summary>
    /// Effects, enemies and bars are made with new GameObject and kept out of the scene, so their
    /// behaviours get no Start or Update; they serve as templates, and the tests find their copies
    /// named "(Clone)".
    /// </summary>
    public static void Build()
    {
        var slash = Effect("Slash");
        var blood = Effect("Blood");
        var whistle = new AudioClip { name = "whistle" };

        var samurai = Enemy<Samurai>("Samurai");
        samurai.slash = slash;
        samurai.bloodEffect = blood;
        samurai.negativeSound = whistle;

        var ninja = Enemy<Ninja>("Ninja");
        ninja.slash = slash;
        ninja.bloodEffect = blood;
        ninja.negativeSound = whistle;

        var general = Enemy<General>("General");
        general.slash = slash;
        general.bloodEffect = blood;
        general.negativeSound = whistle;
        general.sparkels = Effect("Sparkles");
        // Parented to the general, so a copy of the general carries both bars and SceneManager.Add
        // puts them in the scene with it.
        general.hpBar = Bar("HpBar", general);
        general.centerBar = Bar("CenterBar", general);

        var lm = SceneObject("LevelManager").AddComponent<LevelManager>();
        lm.transform.position = new Vector2(9, -3.4f);
        // enemyTime and enemyType pair by index: per the tests, a Samurai at 1 s, a Ninja at 2 s,
        // another Samurai at 3 s and a General at 5 s.
        lm.enemyTime = new float[] { 1, 2, 3, 5 };
        lm.enemyType = new int[] { 1, 2, 1, 3 };
        lm.enemyDuration = new float[] { 1 };
        lm.destination = -12;
        // At speed 5 from x 9, the first Samurai enters this range at about 3.6 s (x -4) and
        // leaves at about 4.1 s (x -6.5); at 3.85 s it is near x -5.25.
        lm.leftAttackRange = -6.5f;
        lm.rightAttackRange = -4;
        lm.gameMode = 1;
        lm.speed = 5;
        lm.timeAdjust = 0;
        lm.waitTime = 2;
        lm.samurai = samurai;
        lm.ninja = ninja;
        lm.general = general;
        lm.bgm = new AudioClip { name = "bgm" };
        lm.audioSource = lm.gameObject.AddComponent<AudioSource>();
        lm.currentModeText = SceneObject("CurrentModeText").AddComponent<Text>();
        lm.currentModeText.text = "Mode: Positive";
        lm.accuracyText = SceneObject("AccuracyText").AddComponent<Text>();
        lm.restartText = SceneObject("RestartText").AddComponent<Text>();
        lm.restartText.text = "Press R to restart";

        var player = SceneObject("Player").AddComponent<Player>();
        player.animator = player.gameObject.AddComponent<Animator>();
        player.leftAttackLength = 0.3f;
        player.rightAttackLength = 0.3f;
        player.topAttackLength = 0.3f;

        var background = SceneObject("Background").AddComponent<Background>();
        background.speed = 1;
        background.originalX = 0;
        background.originalY = 0;
        background.destinationX = -20;
    }

    static GameObject SceneObject(string name)
    {
        var obj = new GameObject(name);
        SceneManager.Add(obj);
        return obj;
    }

    static GameObject Effect(string name)
    {
        var effect = new GameObject(name);
        effect.AddComponent<AnimationController>().animationLength = 0.5f;
        return effect;
    }

    /// <summary>
    /// Each enemy's hit clip is named after it, so a hit prints a line such as "Samurai(Clone)
    /// plays SamuraiHit".
    /// </summary>
    static T Enemy<T>(string name) where T : MonoBehaviour, new()
    {
        var enemy = new GameObject(name);
        enemy.AddComponent<SpriteRenderer>();
        enemy.AddComponent<AudioSource>().clip = new AudioClip { name = name + "Hit" };
        enemy.AddComponent<Destory>().DestinationX = -11;
        return enemy.AddComponent<T>();
    }

    static GameObject Bar(string name, General general)
    {
        var bar = new GameObject(name);
        bar.AddComponent<SpriteRenderer>();
        bar.transform.SetParent(general.transform);
        return bar;
    }
}
