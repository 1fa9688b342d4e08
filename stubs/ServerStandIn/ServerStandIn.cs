// Stand-in for the game's servers (directory, account and game server): listens on 127.0.0.1 and
// answers each posted action id with the reply written for it. A reply is either a JSON
// ResponseBody (account server), sent as written, or a short text of typed values that is encoded
// with the binary head DefaultHeadFormater reads:
//   status 3 some description   (optional; the reply's status, default 0)
//   int 2 | byte 1 | long 5 | float 0.5 | double 1.5 | string any text | begin | end
// "begin"/"end" enclose a record (NetReader.recordBegin/recordEnd). Lines starting with # are
// comments. An id with no reply gets status 1.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

/// <summary>
/// The reply table is shared by the caller's thread and the serving task, so every read and write
/// of it takes a lock on the dictionary. The listener field is touched only by Start and Stop on
/// the caller's side.
/// </summary>
public class ServerStandIn : IDisposable
{
    /// <summary>
    /// Any status other than 0 makes Net log the failure and skip the action's callback.
    /// </summary>
    public const int NoReplyStatus = 1;

    private readonly Dictionary<int, Reply> replies = new Dictionary<int, Reply>();
    private HttpListener listener;

    /// <summary>
    /// The folder sits beside the running program; LoadReplies accepts this folder or any other.
    /// </summary>
    public static string DefaultRepliesFolder
    {
        get { return Path.Combine(AppContext.BaseDirectory, "ServerStandIn", "replies"); }
    }

    public int Port { get; private set; }

    /// <summary>When set, each answered action id is written here.</summary>
    public TextWriter Log { get; set; }

    /// <summary>The value for GAME_SERVER_URL.</summary>
    public string Url
    {
        // Until Start sets Port, this names port 0.
        get { return "http://127.0.0.1:" + Port; }
    }

    /// <summary>Reads every reply file named after its action id, e.g. 1001.txt or 1002.json.</summary>
    public void LoadReplies(string folder)
    {
        // Files whose name without extension is not an int are skipped. The extension does not
        // choose the format, because Reply.Parse decides by the first non-blank character. If two
        // files share an id, such as 1001.txt and 1001.json, the one read later replaces the
        // other.
        foreach (string file in Directory.GetFiles(folder))
        {
            int actionId;
            if (int.TryParse(Path.GetFileNameWithoutExtension(file), out actionId))
            {
                try
                {
                    SetReply(actionId, File.ReadAllText(file));
                }
                catch (FormatException e)
                {
                    // The file path is put in front of the message so that a bad line can be
                    // found. Errors from reading the file itself pass through unwrapped.
                    throw new FormatException(file + ": " + e.Message, e);
                }
            }
        }
    }

    /// <summary>Sets the reply for actionId; null removes it.</summary>
    public void SetReply(int actionId, string reply)
    {
        lock (replies)
        {
            if (reply == null)
            {
                replies.Remove(actionId);
            }
            else
            {
                // Parsing happens here rather than on each request, so a malformed reply fails at
                // load time. An existing reply for the id is replaced.
                replies[actionId] = Reply.Parse(reply);
            }
        }
    }

    /// <summary>Listens on 127.0.0.1:port; port 0 takes a free one.</summary>
    public void Start(int port = 0)
    {
        // HttpListener prefixes need a concrete port, so a TcpListener is bound to port 0 to let
        // the system pick a free one, and it is released again.
        if (port == 0)
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
        }
        Port = port;
        listener = new HttpListener();
        // The prefix must end in a slash. It covers every path on the port, so whatever path the
        // client's URL keeps reaches Answer.
        listener.Prefixes.Add(Url + "/");
        listener.Start();
        // The listener is captured in a local so the serving loop keeps its own listener after
        // Stop clears the field or a later Start replaces it.
        HttpListener current = listener;
        Task.Run(() => Serve(current));
    }

    public void Stop()
    {
        if (listener != null)
        {
            // Closing makes the blocked GetContext throw, which ends the Serve loop.
            listener.Close();
            listener = null;
        }
    }

    public void Dispose()
    {
        Stop();
    }

    private void Serve(HttpListener current)
    {
        // Requests are answered one at a time on this single task.
        while (current.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = current.GetContext();
            }
            catch (Exception)
            {
                // GetContext throws once the listener is closed, so the loop ends there.
                return;
            }
            try
            {
                Answer(context);
            }
            catch (Exception e)
            {
                // A failure while answering one request is logged, and the loop goes on to the
                // next request.
                Console.WriteLine("ServerStandIn: " + e.Message);
            }
            finally
            {
                // Closing the response sends whatever was written, so the client still gets an
                // answer after an error partway through.
                context.Response.Close();
            }
        }
    }

    private void Answer(HttpListenerContext context)
    {
        string body;
        using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
        {
            body = reader.ReadToEnd();
        }
        // The body is the form NetWriter.PostData builds: MsgId, Sid, Uid, actionId, and then the
        // action's own fields. Pairs with no '=' or an empty name are dropped, and a repeated name
        // keeps its last value.
        Dictionary<string, string> form = new Dictionary<string, string>();
        foreach (string pair in body.Split('&'))
        {
            int eq = pair.IndexOf('=');
            if (eq > 0)
            {
                form[Uri.UnescapeDataString(pair.Substring(0, eq))] = Uri.UnescapeDataString(pair.Substring(eq + 1));
            }
        }
        int actionId;
        int msgId;
        // A missing or non-numeric actionId or MsgId becomes 0, so such a request looks up the
        // reply written for action 0.
        int.TryParse(form.ContainsKey("actionId") ? form["actionId"] : null, out actionId);
        int.TryParse(form.ContainsKey("MsgId") ? form["MsgId"] : null, out msgId);

        Reply reply;
        lock (replies)
        {
            replies.TryGetValue(actionId, out reply);
        }
        // Net asks for application/json only when the content type is ResponseContentType.Json. A
        // missing reply therefore comes back as a JSON ResponseBody to those requests and as a
        // binary head to all others.
        string accept = context.Request.Headers["Accept"] ?? string.Empty;
        if (reply == null)
        {
            reply = Reply.Error(NoReplyStatus, "no reply written for action " + actionId, accept.Contains("json"));
        }
        if (Log != null)
        {
            Log.WriteLine("[server] action " + actionId + (reply.Status == 0 ? " answered" : " answered with status " + reply.Status));
        }
        // A JSON reply is sent exactly as written, with no head. A typed reply is encoded afresh
        // for each request, carrying that request's MsgId and actionId.
        byte[] data = reply.Json != null ? Encoding.UTF8.GetBytes(reply.Json) : reply.Encode(msgId, actionId);
        context.Response.ContentType = reply.Json != null ? "application/json" : "application/octet-stream";
        context.Response.ContentLength64 = data.Length;
        context.Response.OutputStream.Write(data, 0, data.Length);
    }

    /// <summary>
    /// When Json is set, it is the whole reply. Otherwise Status and Description go into the head
    /// that Encode builds, and Body holds only the typed values.
    /// </summary>
    private class Reply
    {
        public string Json;
        public int Status;
        public string Description = string.Empty;
        public byte[] Body = new byte[0];

        public static Reply Error(int status, string description, bool json)
        {
            Reply reply = new Reply { Status = status, Description = description };
            if (json)
            {
                // The JSON error carries only StateCode and StateDescription, and Data stays null.
                reply.Json = JsonConvert.SerializeObject(new ResponseBody { StateCode = status, StateDescription = description });
            }
            return reply;
        }

        public static Reply Parse(string text)
        {
            Reply reply = new Reply();
            // Text whose first non-blank character is '{' is taken as JSON without being checked.
            if (text.TrimStart().StartsWith("{"))
            {
                reply.Json = text;
                return reply;
            }
            MemoryStream body = new MemoryStream();
            Stack<long> records = new Stack<long>();
            // Carriage returns are removed so that files with Windows line ends split the same way
            // as others.
            string[] lines = text.Replace("\r", string.Empty).Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i].Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                int space = line.IndexOf(' ');
                // The first word chooses the kind, and the trimmed rest is its value. For example,
                // "string  two words" gives the kind string and the value "two words".
                string kind = space < 0 ? line : line.Substring(0, space);
                string value = space < 0 ? string.Empty : line.Substring(space + 1).Trim();
                try
                {
                    switch (kind)
                    {
                        case "status":
                            // Only the first space splits the value, so the description keeps its
                            // spaces. "status 2" gives Status 2 and an empty Description.
                            string[] parts = value.Split(new[] { ' ' }, 2);
                            reply.Status = int.Parse(parts[0], CultureInfo.InvariantCulture);
                            reply.Description = parts.Length > 1 ? parts[1] : string.Empty;
                            break;
                        // BitConverter writes in this machine's byte order, which is the order
                        // NetReader's BitConverter reads back.
                        case "int": Write(body, BitConverter.GetBytes(int.Parse(value, CultureInfo.InvariantCulture))); break;
                        case "byte": body.WriteByte(byte.Parse(value, CultureInfo.InvariantCulture)); break;
                        case "long": Write(body, BitConverter.GetBytes(long.Parse(value, CultureInfo.InvariantCulture))); break;
                        case "float": Write(body, BitConverter.GetBytes(float.Parse(value, CultureInfo.InvariantCulture))); break;
                        case "double": Write(body, BitConverter.GetBytes(double.Parse(value, CultureInfo.InvariantCulture))); break;
                        case "string": WriteString(body, value); break;
                        // A 4-byte length slot is reserved and its position remembered; the
                        // matching "end" fills it in. Because the positions are kept on a stack,
                        // records can nest.
                        case "begin":
                            records.Push(body.Position);
                            Write(body, new byte[4]);
                            break;
                        case "end":
                            // An "end" with no open "begin" makes Pop throw, and the catch below
                            // turns that into a FormatException naming the line.
                            long start = records.Pop();
                            long end = body.Position;
                            body.Position = start;
                            // The length excludes its own 4 bytes. A record holding one int starts
                            // at 0 and ends at 8, so 8 - 0 - 4 = 4 is written. The position then
                            // returns to the end so that later values follow the record.
                            Write(body, BitConverter.GetBytes((int)(end - start - 4)));
                            body.Position = end;
                            break;
                        default:
                            throw new FormatException("unknown value kind '" + kind + "'");
                    }
                }
                catch (Exception e)
                {
                    // The line number is 1-based and counts blank and comment lines, so it matches
                    // the file as shown in an editor.
                    throw new FormatException("line " + (i + 1) + " '" + line + "': " + e.Message, e);
                }
            }
            // A "begin" with no "end" would leave its length slot at zero, so the reply is
            // refused.
            if (records.Count > 0)
            {
                throw new FormatException("a record is not ended");
            }
            reply.Body = body.ToArray();
            return reply;
        }

        /// <summary>Total length, status, msg id, description, action id, time string, body.</summary>
        public byte[] Encode(int msgId, int actionId)
        {
            MemoryStream head = new MemoryStream();
            // This slot for the total length is filled in once the whole message is built.
            Write(head, new byte[4]);
            Write(head, BitConverter.GetBytes(Status));
            Write(head, BitConverter.GetBytes(msgId));
            WriteString(head, Description);
            Write(head, BitConverter.GetBytes(actionId));
            // The time string is the local time at encoding.
            WriteString(head, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
            Write(head, Body);
            byte[] data = head.ToArray();
            // The total counts the 4 length bytes too. For example, status 0 with an empty
            // description and an empty body gives 4+4+4+4+4+(4+19)+0 = 43.
            Buffer.BlockCopy(BitConverter.GetBytes(data.Length), 0, data, 0, 4);
            return data;
        }

        private static void Write(Stream stream, byte[] bytes)
        {
            stream.Write(bytes, 0, bytes.Length);
        }

        private static void WriteString(Stream stream, string value)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(value);
            // The count is of UTF-8 bytes, not characters, as NetReader.readString expects, so "é"
            // takes 4 + 2 bytes.
            Write(stream, BitConverter.GetBytes(bytes.Length));
            Write(stream, bytes);
        }
    }
}
