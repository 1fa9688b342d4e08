/*
 * Checks engine behaviour the game relies on. DestroyByTime counts its lifetime from Start rather
 * than from creation. The audio manager survives a scene load, stays the same instance and can
 * still play its music.
 */
using UnityEngine;
using Xunit;

public class UnityStandInTests : GameFixture
{
    [Fact]
    public void DestroyByTime_counts_its_time_from_Start()
    {
        GameObject effect = Host.CreateSceneObject("effect", typeof(DestroyByTime));
        Host.Step(0.5f); // Start runs in this frame, at 0.5 s

        // At 1.0 s, which is 0.5 s after Start, the effect still exists; by 1.5 s it is gone.
        // Destroyed Unity objects compare equal to null.
        Host.Step(0.5f);
        Assert.True(effect != null);
        Host.Step(0.5f);
        Assert.True(effect == null);
    }

    [Fact]
    public void Audio_manager_survives_a_scene_load_and_loads_its_music()
    {
        Host.RegisterScene("new_game", () => Host.CreateSceneObject("UI_Root"));
        Host.CreateSceneObject("Audio_manager", typeof(Audio_manager), typeof(AudioListener));
        GameObject first_scene_object = Host.CreateSceneObject("XXX");
        Audio_manager manager = Audio_manager.Ins();

        Application.LoadLevel("new_game");
        // A few short frames let the level load finish before the scene is inspected.
        for (int i = 0; i < 5; i++)
        {
            Host.Step(0.02f);
        }

        Assert.Equal("new_game", Application.loadedLevelName);
        Assert.True(first_scene_object == null);
        Assert.True(GameObject.Find("UI_Root") != null);
        Assert.Same(manager, Audio_manager.Ins());
        manager.set_village_audio_clip("medieval_age");
        Assert.True(manager.village_as.isPlaying);
    }
}
