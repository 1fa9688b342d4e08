using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

// The Unity stand-in keeps one engine state per process, as the player does: tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// What each test starts from: an empty engine, a data folder of its own and the server stand-in
/// on 127.0.0.1 with the shipped replies. StartGame and OpenVillage load the program's scenes
/// (example/Scenes.cs) as it does; Dispose puts back the process-wide state.
/// </summary>
public abstract class GameFixture : IDisposable
{
    // The player's data, the game's flags and the session are kept for the whole process: their
    // values before the first test.
    private static readonly List<KeyValuePair<FieldInfo, object>> initial = new List<KeyValuePair<FieldInfo, object>>();

    protected readonly ServerStandIn server = new ServerStandIn();
    protected UI_Root_manager ui;
    private readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    static GameFixture()
    {
        // Game_Data's static constructor needs the first scene's object "XXX".
        Host.Reset();
        Host.CreateSceneObject("XXX");
        RuntimeHelpers.RunClassConstructor(typeof(Game_Data).TypeHandle);
        Host.Reset();
        foreach (Type type in new[] { typeof(Game_Data), typeof(Define), typeof(Red_Dot), typeof(GameSetting) })
            foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Static))
                if (!field.IsLiteral && !field.IsInitOnly) initial.Add(new KeyValuePair<FieldInfo, object>(field, Copy(field.GetValue(null))));
        foreach (FieldInfo field in typeof(GameSetting).GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
            initial.Add(new KeyValuePair<FieldInfo, object>(field, Copy(field.GetValue(GameSetting.Instance))));
    }

    // Collections and the game's own objects (Tribe, Stock...) are copied, so that what a test
    // changes in them does not reach the saved values.
    private static object Copy(object value)
    {
        if (value is Array) return ((Array)value).Clone();
        if (value is ICollection) return Activator.CreateInstance(value.GetType(), value);
        if (value == null || value.GetType().IsValueType || value is UnityEngine.Object || value.GetType().Assembly != typeof(Game_Data).Assembly)
            return value;
        object copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value, null);
        foreach (FieldInfo field in value.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            field.SetValue(copy, Copy(field.GetValue(value)));
        return copy;
    }

    protected GameFixture()
    {
        Directory.CreateDirectory(dataPath);
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", dataPath);
        Host.Reset();
        // GameStatsManager keeps the first instance that woke in the process: this test's first scene makes its own.
        typeof(GameStatsManager).GetField("Instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        // WarningManager is a plain singleton: a warning an earlier test left open would still show.
        typeof(WarningManager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        PlayerPrefs.DeleteAll();
        server.LoadReplies(ServerStandIn.DefaultRepliesFolder);
        server.Start();
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Url);
    }

    public void Dispose()
    {
        try
        {
            // A reply still on its way would land in the next test.
            for (int i = 0; i < 100 && !Define.has_call_back; i++)
            {
                Host.Step(0.05f);
                System.Threading.Thread.Sleep(5);
            }
            // As backto_login does: the menu and pop-up stacks are static and would outlive the scene.
            if (ui != null) ui.clean_all();
        }
        finally
        {
            // GAME_SERVER_URL keeps the stopped server's address, so a stray request stays on 127.0.0.1.
            server.Dispose();
            Host.Reset();
            foreach (KeyValuePair<FieldInfo, object> field in initial)
                field.Key.SetValue(field.Key.IsStatic ? null : GameSetting.Instance, Copy(field.Value));
            Directory.Delete(dataPath, true);
        }
    }

    /// <summary>The first scene as the program loads it, on through new_game to the login screen and its guest passport.</summary>
    protected static void StartGame()
    {
        Scenes.Register();
        Application.LoadLevel(Scenes.FirstScene);
        StepUntil(() => Application.loadedLevelName == "login" && GameSetting.Instance.Password != null);
    }

    /// <summary>The main scene, as entering the game from the login screen loads it.</summary>
    protected void OpenVillage()
    {
        // What login leaves and the village's red-dot thread reads (Red_Dot_manager.check_godness):
        // the equipped gods, where the test left none.
        foreach (int god in Game_Data.current_gods)
            if (god > 0 && !Game_Data.gods.ContainsKey(god)) Game_Data.gods[god] = new God(god, 1);
        Application.LoadLevel("main");
        Step(5);
        ui = Define.UI_Root_mngr;
    }

    protected static void Step(int frames)
    {
        for (int i = 0; i < frames; i++) Host.Step(0.05f);
    }

    /// <summary>Steps frames, giving the server's replies time to come in, until done holds.</summary>
    protected static void StepUntil(Func<bool> done)
    {
        Stopwatch watch = Stopwatch.StartNew();
        while (!done() && watch.Elapsed < TimeSpan.FromSeconds(30))
        {
            Host.Step(0.05f);
            System.Threading.Thread.Sleep(1);
        }
        Assert.True(done());
    }

    /// <summary>StepUntil done holds and no request is pending.</summary>
    protected static void StepUntilAnswered(Func<bool> done)
    {
        StepUntil(() => done() && Define.has_call_back);
    }

    /// <summary>
    /// Taps the boss as a person does, on a settled screen: once the search is over and the wave,
    /// fully spawned, rushes in. A tap whose answer lands while a wave spawns leaves no boss.
    /// </summary>
    protected static void TapTheBoss(RiskMenu risk)
    {
        StepUntilAnswered(() => risk.BossBtnEffect.activeSelf
            && Define.UI_Root_mngr.battle_mngr.combat_mngr.get_bg_speed() == Define.BG_Rush_Speed);
        risk.BossBattal_OnClick();
        StepUntil(() => Define.current_boss.Count > 0);
    }

    /// <summary>A tap, delivered once no request is pending, as the program delivers a person's clicks.</summary>
    protected static void Click(GameObject button)
    {
        StepUntil(() => Define.has_call_back);
        MyButton.Get(button).OnPointerClick(null);
    }
}
