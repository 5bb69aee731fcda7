// Stand-in for the Unity engine: time, randomness, logging, saved preferences, scene loading, and
// plain components for physics, animation, sound and rendering. There is no physics world,
// renderer or audio device: each keeps the state a reader can see.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        static float scale = 1f;

        public static float deltaTime { get; internal set; }
        public static float timeScale { get { return scale; } set { scale = Math.Max(0f, value); } }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>The maximum is excluded.</summary>
        public static int Range(int min, int max)
        {
            return min >= max ? min : random.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            return min + (float)random.NextDouble() * (max - min);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        /// <summary>
        /// Draws nothing here; in Unity the ray shows in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }
    }

    /// <summary>Values live in a plain text file, one "key=value" a line, whose path the host sets.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, string> values = new Dictionary<string, string>();
        static string path;

        internal static void Open(string file)
        {
            path = file;
            values.Clear();
            if (file != null && File.Exists(file))
            {
                foreach (string line in File.ReadAllLines(file))
                {
                    int split = line.IndexOf('=');
                    if (split > 0) values[line.Substring(0, split)] = line.Substring(split + 1);
                }
            }
        }

        /// <summary>
        /// Each set rewrites the whole file at once, while Unity keeps changes in memory until Save
        /// or quit.
        /// </summary>
        static void Set(string key, string value)
        {
            values[key] = value;
            if (path != null)
            {
                var lines = new List<string>();
                foreach (var pair in values) lines.Add(pair.Key + "=" + pair.Value);
                File.WriteAllLines(path, lines);
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out string v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int r) ? r : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return values.TryGetValue(key, out string v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float r) ? r : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return values.TryGetValue(key, out string v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value.ToString(CultureInfo.InvariantCulture));
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value.ToString("R", CultureInfo.InvariantCulture));
        }

        public static void SetString(string key, string value)
        {
            Set(key, value);
        }

        public static void DeleteAll()
        {
            values.Clear();
            if (path != null) File.WriteAllText(path, "");
        }
    }

    public static class Application
    {
        /// <summary>At the end of the frame every object is torn down and the host builds the scene again.</summary>
        public static void LoadLevel(string name)
        {
            Host.RequestLoad(name);
        }
    }

    public struct RaycastHit
    {
        public float distance;
        public Vector3 point;
        public Collider collider;
    }

    public static class Physics
    {
        /// <summary>There is no physics world: the ray hits nothing.</summary>
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance)
        {
            return new RaycastHit[0];
        }

        public static void IgnoreCollision(Collider collider1, Collider collider2)
        {
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
    }

    public class CapsuleCollider : Collider
    {
    }

    public class MeshCollider : Collider
    {
    }

    public class Rigidbody : Component
    {
        /// <summary>
        /// A new Unity Rigidbody starts with isKinematic false, but here it starts true, and the
        /// two force methods below do nothing, so no body ever moves.
        /// </summary>
        public bool isKinematic = true;

        public void AddForceAtPosition(Vector3 force, Vector3 position)
        {
        }

        public void AddRelativeForce(Vector3 force)
        {
        }
    }

    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8
    }

    /// <summary>Plays named clips by remembering the clip last played; clips have no length.</summary>
    public class Animation : Behaviour
    {
        public WrapMode wrapMode;
        public string lastPlayed = "";
        public bool isPlaying;

        public bool Play()
        {
            isPlaying = true;
            return true;
        }

        public bool Play(string animation)
        {
            lastPlayed = animation;
            return Play();
        }

        /// <summary>
        /// Unity blends the clips over fadeLength; here fadeLength is ignored and the new clip
        /// replaces lastPlayed at once.
        /// </summary>
        public void CrossFade(string animation, float fadeLength = 0.3f)
        {
            Play(animation);
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public bool IsPlaying(string name)
        {
            return isPlaying && lastPlayed == name;
        }
    }

    public class AudioClip : Object
    {
    }

    /// <summary>Plays until stopped or paused; timesPlayed counts Play and PlayOneShot.</summary>
    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public float pitch = 1f;
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        public int timesPlayed { get; private set; }

        public void Play()
        {
            isPlaying = true;
            timesPlayed++;
        }

        /// <summary>
        /// Unity's Pause keeps the playback position for UnPause, unlike Stop; here both only clear
        /// isPlaying, since no position is kept.
        /// </summary>
        public void Pause()
        {
            isPlaying = false;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            timesPlayed++;
        }
    }

    public class Texture : Object
    {
    }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    public class Sprite : Object
    {
    }

    public class TrailRenderer : Component
    {
        public float time;
    }

    public class SkinnedMeshRenderer : Component
    {
        public bool enabled = true;
    }
}
