// Stand-in for the Unity engine (Renderer, Material, Camera, AudioSource, AudioClip,
// ParticleEmitter, Canvas): only the members that the game's scripts, its scenes and the console
// host call. Nothing is drawn or heard.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public Material material { get; set; }
    }

    public class Material : Object
    {
        public Color color { get; set; } = new Color(1, 1, 1);
    }

    public class Camera : Component
    {
        public Color backgroundColor { get; set; }
    }

    public class AudioSource : Component
    {
        float level = 1;

        public bool isPlaying { get; private set; }

        public float volume
        {
            get { return level; }
            set { level = Math.Clamp(value, 0, 1); }
        }

        public void Play()
        {
            isPlaying = true;
        }
    }

    public class AudioClip : Object
    {
    }

    public class ParticleEmitter : Component
    {
    }

    public class Canvas : Component
    {
    }
}
