// Stand-in for 2D Toolkit's sprite animation (tk2dSpriteAnimator, tk2dSpriteAnimationClip): frames are
// blank art, so every clip lasts ClipLength seconds; the animator plays its default clip from Start,
// as the prefabs' animators do, and calls AnimationCompleted when a clip has run its length.
using UnityEngine;

public class tk2dSpriteAnimationClip
{
    public string name;
}

public class tk2dSpriteAnimator : MonoBehaviour
{
    public const float ClipLength = 1f;

    public System.Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;
    tk2dSpriteAnimationClip current;
    bool playing;
    bool playedOnce;
    float clipTime;

    void Start()
    {
        if (!playedOnce)
            Play();
    }

    public void Play()
    {
        Play(current != null ? current.name : "default");
    }

    public void Play(string name)
    {
        if (playing && current != null && current.name == name)
            return;
        current = new tk2dSpriteAnimationClip { name = name };
        playing = true;
        playedOnce = true;
        clipTime = 0f;
    }

    public void Stop()
    {
        playing = false;
    }

    void Update()
    {
        if (!playing)
            return;
        clipTime += Time.deltaTime;
        if (clipTime < ClipLength)
            return;
        playing = false;
        if (AnimationCompleted != null)
            AnimationCompleted(this, current);
    }
}
