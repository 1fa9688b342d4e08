// Stand-in for Unity's built-in components as plain data: Camera, AudioSource, AudioListener, Animator,
// Renderer, SpriteRenderer, LineRenderer, Canvas.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>
        /// Unity returns the first enabled camera tagged MainCamera; this returns the first active,
        /// enabled camera, whatever its tag.
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.Objects())
                {
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && c.isActiveAndEnabled) return c;
                }
                return null;
            }
        }

        // A plain camera: screen and world coordinates coincide.
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
    }

    public class AudioListener : Behaviour { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        public void UnPause() { isPlaying = clip != null; }

        /// <summary>
        /// Plays nothing here; Unity makes a temporary object with an AudioSource at the position
        /// and plays the clip there.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
    }

    public class Animator : Behaviour
    {
        public void Play(string stateName) { }
        public void Play(int stateNameHash) { }
    }

    public class Renderer : Component
    {
        public int sortingOrder;
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        readonly List<Vector3> m_Positions = new List<Vector3>();

        public void SetVertexCount(int count)
        {
            while (m_Positions.Count < count) m_Positions.Add(Vector3.zero);
            if (m_Positions.Count > count) m_Positions.RemoveRange(count, m_Positions.Count - count);
        }

        public void SetPosition(int index, Vector3 position) { m_Positions[index] = position; }
    }

    public class Canvas : Behaviour
    {
        public bool overrideSorting;
        public int sortingOrder;
    }
}
