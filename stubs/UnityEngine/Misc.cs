// Part of the stand-in for the Unity engine: Debug, Time, Application, Resources, SystemInfo, sprites and audio.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine("[Log] " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("[Error] " + message);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Application
    {
        public static string persistentDataPath { get; internal set; } = "PersistentData";
        public static string streamingAssetsPath { get; internal set; } = "StreamingAssets";

        public static void OpenURL(string url)
        {
            Console.WriteLine("[OpenURL] " + url);
        }

        // The host ends the frame loop and destroys every object.
        public static void Quit()
        {
            EngineHost.QuitRequested = true;
        }
    }

    public static class Resources
    {
        /// <summary>
        /// Nothing is unloaded in this stub; Unity frees the assets no longer referenced.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation { doneFrame = 0 };
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get { return "device-" + Environment.MachineName; }
        }
    }

    public sealed class Sprite : Object
    {
    }

    public sealed class AudioClip : Object
    {
    }

    public sealed class AudioSource : Component
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }

        /// <summary>
        /// Play and Stop do nothing in this stub; Unity starts and stops the clip.
        /// </summary>
        public void Play()
        {
        }

        public void Stop()
        {
        }
    }
}
