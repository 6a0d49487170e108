// Stand-in for the Unity engine's assets and built-in components (Sprite, Animator, AudioSource,
// ParticleSystem, CanvasGroup, and UnityEngine.UI's Image and Text), with only the members that the
// game's scripts call. Nothing is drawn or heard: each keeps what was asked of it, so a run can read
// it. Art is a blank placeholder: a Sprite is only a name and the bounds that the host gives it.
namespace UnityEngine
{
    public class Sprite : Object
    {
        public Bounds bounds;
    }

    public class Animator : Component
    {
        public string state;

        public void Play(string stateName)
        {
            state = stateName;
        }
    }

    public class AudioSource : Component
    {
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;
        public int particleCount;

        public void Emit(int count)
        {
            particleCount += count;
        }

        public void Play()
        {
            isPlaying = true;
        }
    }

    public class CanvasGroup : Component
    {
        public bool interactable = true;
        public bool blocksRaycasts = true;
        public float alpha = 1f;
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
        public Color color = new Color(1f, 1f, 1f, 1f);
    }

    public class Text : Component
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    // Imported by the scripts; none of its members is called.
    static class SceneManager
    {
    }
}
