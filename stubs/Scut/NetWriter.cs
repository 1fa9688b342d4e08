// Stand-in for the Scut client SDK's NetWriter: the URL and content type of the next request, the
// session and user the client carries, and the parameters of the request being written. Requests
// are posted form-encoded: MsgId, Sid, Uid, then the written parameters in order.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

public class NetWriter
{
    private static readonly NetWriter instance = new NetWriter();
    private static readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
    private static int msgId;
    private static string sessionId = string.Empty;

    public static NetWriter Instance
    {
        get { return instance; }
    }

    public static string Url { get; private set; }

    public static ResponseContentType ContentType { get; private set; }

    public static string SessionID
    {
        get { return sessionId; }
    }

    public static ulong UserID { get; private set; }

    /// <summary>
    /// Names where the next request goes and how its reply is read. When the setting
    /// GAME_SERVER_URL is set, it replaces the URL's scheme, host and port; the path is kept.
    /// </summary>
    public static void SetUrl(string url, ResponseContentType contentType = ResponseContentType.Stream, bool showLoading = false)
    {
        string server = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
        Uri uri;
        if (!string.IsNullOrEmpty(server) && Uri.TryCreate(url, UriKind.Absolute, out uri))
        {
            url = server.TrimEnd('/') + uri.PathAndQuery;
        }
        Url = url;
        ContentType = contentType;
    }

    public static void setSessionID(string sessionID)
    {
        sessionId = sessionID ?? string.Empty;
    }

    public static void setUserID(ulong userID)
    {
        UserID = userID;
    }

    public static void resetData()
    {
        lock (fields)
        {
            fields.Clear();
        }
    }

    public void writeInt32(string name, int value)
    {
        Add(name, value.ToString(CultureInfo.InvariantCulture));
    }

    public void writeInt64(string name, ulong value)
    {
        Add(name, value.ToString(CultureInfo.InvariantCulture));
    }

    public void writeString(string name, string value)
    {
        Add(name, value ?? string.Empty);
    }

    /// <summary>The request body of what has been written so far; each call takes a new MsgId.</summary>
    public byte[] PostData()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append("MsgId=").Append(++msgId);
        sb.Append("&Sid=").Append(Uri.EscapeDataString(sessionId));
        sb.Append("&Uid=").Append(UserID);
        lock (fields)
        {
            foreach (KeyValuePair<string, string> field in fields)
            {
                sb.Append('&').Append(Uri.EscapeDataString(field.Key)).Append('=').Append(Uri.EscapeDataString(field.Value));
            }
        }
        return Encoding.UTF8.GetBytes(sb.ToString());
    }

    private static void Add(string name, string value)
    {
        lock (fields)
        {
            fields.Add(new KeyValuePair<string, string>(name, value));
        }
    }
}
