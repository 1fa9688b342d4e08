using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

/// <summary>
/// The Unity player's part: starts the server stand-in, loads the first scene, drives frames in
/// real time and lets a person act on the screen. Each line typed on stdin (PlayerInput: a tap,
/// `object method [argument]`, `object = text`, `look`) is acted out once its object is on screen,
/// no request or scene load is pending and the screen has settled for 1 s of real time (the
/// new_game page takes its buttons as soon as its loading bar is full).
/// The run ends on Application.Quit, or at end of input once the typed lines are delivered and the
/// frames have settled.
/// </summary>
public static class Program
{
    const float FrameSeconds = 1f / 30f;
    const float LineSeconds = 1f;
    const float SettleSeconds = 8f;
    // Longer than the adventure's 5-minute boss search, which a line may wait out.
    const float GiveUpSeconds = 330f;

    public static int Main(string[] args)
    {
        using (ServerStandIn server = new ServerStandIn())
        {
            server.LoadReplies(ServerStandIn.DefaultRepliesFolder);
            // Each argument is a folder of the person's own reply files, over the shipped ones.
            foreach (string folder in args) server.LoadReplies(folder);
            server.Log = Console.Out;
            server.Start();
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Url);
            Console.WriteLine("[host] server stand-in at " + server.Url);

            Queue<string> typed = new Queue<string>();
            bool endOfInput = false;
            Thread reader = new Thread(() =>
            {
                string line;
                while ((line = Console.In.ReadLine()) != null)
                {
                    string l = line.Trim();
                    if (l.Length > 0 && !l.StartsWith("#")) Host.Post(() => typed.Enqueue(l));
                }
                Host.Post(() => endOfInput = true);
            });
            reader.IsBackground = true;
            reader.Start();

            Scenes.Register();
            Application.LoadLevel(Scenes.FirstScene);
            ScreenLog screen = new ScreenLog();
            string scene = null;
            // Real time (unscaled: a paused game still takes lines) of the last change.
            float lastChange = 0f, lastLine = 0f;
            Stopwatch clock = Stopwatch.StartNew();
            while (!Host.QuitRequested)
            {
                Host.Step(FrameSeconds);
                float now = Time.realtimeSinceStartup;
                if (!Define.has_call_back) lastChange = now;
                if (Application.loadedLevelName != scene)
                {
                    scene = Application.loadedLevelName;
                    lastChange = now;
                }
                screen.Look();
                if (typed.Count > 0 && (now - lastChange >= LineSeconds || PlayerInput.PageLoaded()) && PlayerInput.Act(typed.Peek()))
                {
                    typed.Dequeue();
                    lastChange = lastLine = now;
                }
                if (endOfInput && typed.Count == 0 && now - lastChange >= SettleSeconds) break;
                if (endOfInput && typed.Count > 0 && now - lastLine >= GiveUpSeconds)
                {
                    Console.WriteLine("[host] not delivered: " + string.Join(" | ", typed));
                    break;
                }
                int ahead = (int)(Time.realtimeSinceStartup * 1000f - clock.ElapsedMilliseconds);
                if (ahead > 0) Thread.Sleep(ahead);
            }
            bool quit = Host.QuitRequested;
            // The player's process ends as when a person closes it: the scripts get OnApplicationQuit.
            Host.Quit();
            Console.WriteLine("[host] " + (quit ? "Application.Quit" : "end of input") + " after " + Time.realtimeSinceStartup.ToString("0.0") + " s (game time " + Time.time.ToString("0.0") + " s), scene '" + Application.loadedLevelName + "'");
        }
        // As the player's process ends: threads the game started (Red_Dot_manager's) end with it.
        Environment.Exit(0);
        return 0;
    }
}

/// <summary>Prints what shows on the screen: the loading bar, tips and the groups that open.</summary>
class ScreenLog
{
    int loadingQuarter;
    Define.UI_submenu menu = Define.UI_submenu.KNULL;
    readonly HashSet<object> seen = new HashSet<object>();
    readonly HashSet<GameObject> shown = new HashSet<GameObject>();

    public void Look()
    {
        GameObject root = GameObject.Find("UI_Root");
        if (root == null) return;
        Root_Page page = root.GetComponent<Root_Page>();
        if (page != null && (int)(page.loading_bar_img.fillAmount * 4f) > loadingQuarter)
        {
            loadingQuarter = (int)(page.loading_bar_img.fillAmount * 4f);
            Console.WriteLine("[screen] loading bar " + loadingQuarter * 25 + "%");
        }
        if (Define.UI_Root_mngr != null && UI_Root_manager.get_current_ui() != menu)
        {
            menu = UI_Root_manager.get_current_ui();
            UI_Root_manager ui = Define.UI_Root_mngr;
            Console.WriteLine("[screen] " + menu + " of " + Game_Data.tribe.name + " (gold " + ui.GoldCountText.text + ", diamonds " + ui.DiamondsCountText.text + ", exp " + ui.ExpCountText.text + ", faith " + ui.BeliefCountText.text + ")");
        }
        TutoralManager tutorial = TutoralManager.getInstance();
        if (tutorial != null && tutorial.Panal.activeInHierarchy && tutorial.infoText.text.Length > 0 && seen.Add(tutorial.infoText.text))
            Console.WriteLine("[screen] tutorial: " + tutorial.infoText.text);
        foreach (Text_tip tip in root.GetComponentsInChildren<Text_tip>())
            if (seen.Add(tip)) Console.WriteLine("[screen] tip: " + tip.info.text);
        foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
        {
            if (!t.name.Contains("group")) continue;
            Server_select_manager servers = t.GetComponent<Server_select_manager>();
            if (t.gameObject.activeInHierarchy && shown.Add(t.gameObject))
                Console.WriteLine("[screen] " + t.name + " shown" + (servers != null ? ": " + servers.currentText.text : ""));
            else if (!t.gameObject.activeInHierarchy && shown.Remove(t.gameObject)) Console.WriteLine("[screen] " + t.name + " hidden");
        }
    }
}
