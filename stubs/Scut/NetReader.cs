// Stand-in for the Scut client SDK's NetReader: reads a reply body in the order the server wrote it.
// Binary bodies hold 4-byte ints, 8-byte longs and doubles, 4-byte floats and single bytes in
// machine byte order; a string is an int length and that many UTF-8 bytes; a date is a long of
// Unix seconds; a record is an int byte length and its content (recordEnd skips what was left
// unread). A JSON reply (account server) carries its body as one value that readValue converts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ProtoBuf.Meta;

public class NetReader
{
    private readonly byte[] data;
    private readonly object jsonData;
    private readonly Stack<int> recordEnds = new Stack<int>();
    private int pos;

    public NetReader(byte[] body)
    {
        data = body ?? new byte[0];
    }

    public NetReader(object jsonBody)
    {
        jsonData = jsonBody;
    }

    public int getInt()
    {
        return BitConverter.ToInt32(Take(4), pos - 4);
    }

    public byte getByte()
    {
        return Take(1)[pos - 1];
    }

    public long getLong()
    {
        return BitConverter.ToInt64(Take(8), pos - 8);
    }

    public float getFloat()
    {
        return BitConverter.ToSingle(Take(4), pos - 4);
    }

    public double getDouble()
    {
        return BitConverter.ToDouble(Take(8), pos - 8);
    }

    public DateTime getDateTime()
    {
        return DateTimeOffset.FromUnixTimeSeconds(getLong()).LocalDateTime;
    }

    public string readString()
    {
        int length = getInt();
        if (length <= 0)
        {
            return string.Empty;
        }
        return Encoding.UTF8.GetString(Take(length), pos - length, length);
    }

    public void recordBegin()
    {
        int length = getInt();
        recordEnds.Push(pos + length);
    }

    public void recordEnd()
    {
        pos = recordEnds.Pop();
    }

    /// <summary>
    /// The JSON body converted to T, or the rest of a binary body as a protobuf message
    /// (DataContract classes, DataMember Order + 1 as field number).
    /// </summary>
    public T readValue<T>()
    {
        if (data == null)
        {
            string text = jsonData as string;
            if (text != null)
            {
                return JsonConvert.DeserializeObject<T>(text);
            }
            return jsonData == null ? default(T) : JToken.FromObject(jsonData).ToObject<T>();
        }
        // protobuf field numbers start at 1, DataMember orders at 0.
        RuntimeTypeModel model = RuntimeTypeModel.Create();
        MetaType meta = model.Add(typeof(T), false);
        foreach (PropertyInfo property in typeof(T).GetProperties())
        {
            DataMemberAttribute member = property.GetCustomAttribute<DataMemberAttribute>();
            if (member != null)
            {
                meta.Add(member.Order + 1, property.Name);
            }
        }
        using (MemoryStream stream = new MemoryStream(data, pos, data.Length - pos))
        {
            pos = data.Length;
            return (T)model.Deserialize(stream, null, typeof(T));
        }
    }

    private byte[] Take(int count)
    {
        if (data == null || pos + count > data.Length)
        {
            throw new EndOfStreamException("Reply body read past its end at byte " + pos + ".");
        }
        pos += count;
        return data;
    }
}
