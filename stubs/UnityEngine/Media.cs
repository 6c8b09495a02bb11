// A plain stand-in for the Unity engine's log, sound, animator, sprites and application: each prints what happens instead of doing it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Say("Log " + message);

        internal static void Say(string what) => Console.WriteLine(Time.time.ToString("0.00") + " " + what);
    }

    public static class Application
    {
        public static bool hasQuit;

        public static void Quit()
        {
            Debug.Say("Quit");
            hasQuit = true;
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;

        public void Play() => PlayOneShot(clip);
        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1);
        /// <summary>
        /// Only prints a line; volume and volumeScale are ignored, where Unity plays the clip
        /// scaled by both.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale) => Debug.Say(name + " plays " + clip.name);
    }

    public class Animator : Behaviour
    {
        Dictionary<string, int> integers = new Dictionary<string, int>();

        public int GetInteger(string name) => integers.GetValueOrDefault(name);

        public void SetInteger(string name, int value)
        {
            Debug.Say(this.name + " sets " + name + " " + value);
            integers[name] = value;
        }
    }

    public class SpriteRenderer : Component
    {
        public Color color = new Color(1, 1, 1, 1);
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }
}
