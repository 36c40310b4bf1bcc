// Stand-in for the Unity engine: sound, particles, rendering, animation and UI components.
// Nothing is drawn or heard; each effect prints one line as it happens.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object { }

    public class Texture : Object { }

    public class AudioSource : Behaviour
    {
        public bool played;

        public void Play()
        {
            played = true;
            Engine.Print($"sound {gameObject.name} #{Array.IndexOf(GetComponents<AudioSource>(), this) + 1}");
        }
    }

    public class ParticleSystem : Component
    {
        public bool played;

        public void Play()
        {
            played = true;
            Engine.Print($"particles {gameObject.name}");
        }
    }

    public class Renderer : Behaviour { }

    public class SpriteRenderer : Renderer { }

    public class Canvas : Behaviour { }

    public class Animator : Behaviour
    {
        internal Dictionary<string, object> parameters = new Dictionary<string, object>();
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && (bool)v;
    }

    public class Debug
    {
        public static readonly Debug logger = new Debug();
        public void Log(object message) => Engine.Print($"log {message}");
    }

    public static class Application
    {
        public static bool quit { get; internal set; }

        /// <summary>
        /// This only sets the quit flag, which the host's loop reads, and prints a line; Unity's
        /// Application.Quit shuts the player down.
        /// </summary>
        public static void Quit()
        {
            quit = true;
            Engine.Print("application quit");
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen here is a fixed 1024 by 768, whereas Unity's Screen.width and height report
        /// the actual window size.
        /// </summary>
        public const int width = 1024, height = 768;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        float fill = 1;
        public Color color = new Color(1, 1, 1);

        /// <summary>Clamped to 0..1.</summary>
        public float fillAmount { get => fill; set => fill = Math.Clamp(value, 0, 1); }
    }
}
