// Stand-in for the Scut client SDK's Net: sends an action over HTTP to the URL last named by
// NetWriter.SetUrl and hands the decoded reply to the callback on a later frame. Compiled into the
// game's assembly (as the SDK's scripts are in Unity), because its callbacks take ActionResult.
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Text;
using UnityEngine;

public class Net
{
    private static readonly Net instance = new Net();
    private static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false });
    private readonly IHeadFormater formater = new DefaultHeadFormater();
    private byte[] heartbeat;

    public static Net Instance
    {
        get { return instance; }
    }

    /// <summary>
    /// Finds Action{actionId}, lets it write its parameters now, and posts them. On status 0 the
    /// action decodes the body and callback gets its result on a later frame; any other status,
    /// an unreadable reply or a failed request is logged and the callback is not called.
    /// Every request carries the session and user id (setAuth; no caller turns it off).
    /// </summary>
    public void Send(int actionId, Action<ActionResult> callback, ActionParam actionParam = null, bool setAuth = true)
    {
        Send<ActionResult>(actionId, callback, actionParam, setAuth);
    }

    /// <summary>As Send, for a callback that takes the action's own result type.</summary>
    public void Send<T>(int actionId, Action<T> callback, ActionParam actionParam = null, bool setAuth = true) where T : ActionResult
    {
        GameAction action = CreateAction(actionId);
        if (action == null)
        {
            Debug.Log("Net: no action class for action " + actionId);
            return;
        }
        string url = NetWriter.Url;
        ResponseContentType contentType = NetWriter.ContentType;
        Uri uri;
        if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || !uri.Scheme.StartsWith("http"))
        {
            Debug.Log("Net: action " + actionId + " has no valid URL '" + url + "'");
            return;
        }
        HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, uri);
        request.Content = new ByteArrayContent(action.BuildPackage(actionParam));
        request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
        request.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue(contentType == ResponseContentType.Json ? "application/json" : "application/octet-stream"));
        client.SendAsync(request).ContinueWith(task =>
        {
            byte[] reply = null;
            string error = null;
            try
            {
                reply = task.Result.Content.ReadAsByteArrayAsync().Result;
            }
            catch (Exception e)
            {
                error = e.GetBaseException().Message;
            }
            Host.Post(() =>
            {
                if (error != null)
                {
                    Debug.Log("Net: action " + actionId + " to " + url + " failed: " + error);
                    return;
                }
                Receive(action, contentType, reply, callback);
            });
        });
    }

    public void ReBuildHearbeat()
    {
        heartbeat = formater.BuildHearbeatPackage();
    }

    private void Receive<T>(GameAction action, ResponseContentType contentType, byte[] reply, Action<T> callback) where T : ActionResult
    {
        PackageHead head;
        NetReader reader;
        bool parsed;
        if (contentType == ResponseContentType.Json)
        {
            object body;
            parsed = formater.TryParse(Encoding.UTF8.GetString(reply), NetworkType.Http, out head, out body);
            reader = new NetReader(body);
        }
        else
        {
            byte[] body = null;
            try
            {
                parsed = formater.TryParse(reply, out head, out body);
            }
            catch (ArgumentException)
            {
                parsed = false;
                head = null;
            }
            reader = new NetReader(body);
        }
        if (!parsed)
        {
            Debug.Log("Net: action " + action.ActionId + " got an unreadable reply");
            return;
        }
        if (head.StatusCode != 0)
        {
            Debug.Log("Net: action " + action.ActionId + " failed with status " + head.StatusCode + ": " + head.Description);
            return;
        }
        action.Decode(reader);
        if (callback != null)
        {
            callback((T)action.GetResponseData());
        }
    }

    private static GameAction CreateAction(int actionId)
    {
        Assembly assembly = typeof(GameAction).Assembly;
        Type type = assembly.GetType("Action" + actionId) ?? assembly.GetType("com.melrorix.G38046.Action" + actionId);
        if (type == null || !typeof(GameAction).IsAssignableFrom(type))
        {
            return null;
        }
        return (GameAction)Activator.CreateInstance(type);
    }
}
