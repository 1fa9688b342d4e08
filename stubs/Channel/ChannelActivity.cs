// Stand-in for the game's Android activity (GameStatsManager.androidClassName) and the store
// channel SDK behind it (Xiaomi, vivo, AiBei: sign-in and payment services, not rebuilt).
// It answers as the SDK does, through UnitySendMessage to the object holding GameStatsManager:
// - login opens the channel's sign-in screen, the object "channel_login"; signing in there with an
//   account name (`channel_login sign_in <account>`) answers callback_login_success with
//   "uid|session": the channel user id of that account and a new session;
// - pay takes no money: the purchase is kept in Payments and answered with callback_pay_fails.
//   Only a test's own call can report a payment as made.
using System;
using System.Collections.Generic;
using UnityEngine;

public class ChannelActivity : AndroidJavaObject
{
    // The first scene's object that holds GameStatsManager.
    const string Receiver = "XXX";

    /// <summary>Each payment the game asked for, as it passed it (none was paid).</summary>
    public static readonly List<string> Payments = new List<string>();

    public override void Call(string methodName, params object[] args)
    {
        if (methodName == "login")
        {
            new GameObject("channel_login").AddComponent<ChannelSignIn>();
            Debug.Log("[channel] sign-in screen shown");
        }
        else if (methodName == "pay")
        {
            string item = (string)args[0];
            lock (Payments) Payments.Add(item);
            Debug.Log("[channel] payment asked: " + item + " (not paid)");
            UnitySendMessage("callback_pay_fails", item);
        }
    }

    // As UnityPlayer.UnitySendMessage: delivered on the main thread on a later frame.
    internal static void UnitySendMessage(string method, string message)
    {
        Host.Post(() =>
        {
            GameObject receiver = GameObject.Find(Receiver);
            if (receiver != null) receiver.SendMessage(method, message);
        });
    }
}

/// <summary>The channel's sign-in screen.</summary>
public class ChannelSignIn : MonoBehaviour
{
    public void sign_in(string account)
    {
        ChannelActivity.UnitySendMessage("callback_login_success", account + "|" + Guid.NewGuid().ToString("N"));
        Debug.Log("[channel] signed in as " + account);
        Destroy(gameObject);
    }
}
