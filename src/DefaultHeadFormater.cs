/*
 * Turns a server reply into a PackageHead and a body, from JSON text or from a length-prefixed
 * binary buffer, and builds a heartbeat request. The binary parser moves one cursor by reference
 * through GetInt and GetString, so the header fields must be read in a fixed order: status,
 * message id, description, action id, time.
 */
using System;
using System.Text;
using Newtonsoft.Json;

internal class DefaultHeadFormater : IHeadFormater
{
    #region IHeadFormater 成员

    public bool TryParse(string data, NetworkType type, out PackageHead head, out object body)
    {
        body = null;
        head = null;
        try
        {
            ResponseBody response = JsonConvert.DeserializeObject<ResponseBody>(data);
            if (response == null)
            {
                return false;
            }
            head = new PackageHead();
            head.StatusCode = response.StateCode;

            head.Description = response.StateDescription;

            body = response.Data;
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }

    public bool TryParse(byte[] data, out PackageHead head, out byte[] bodyBytes)
    {
        bodyBytes = null;
        head = null;
        int pos = 0;

        if (data == null || data.Length == 0)
        {
            return false;
        }

        // The leading 4-byte value must equal the whole buffer length, prefix included: a 30-byte
        // buffer must start with 30.
        int length = GetInt(data, ref pos);
        if (length != data.Length)
        {
            return false;
        }

        head = new PackageHead();

        head.StatusCode = GetInt(data, ref pos);
        head.MsgId = GetInt(data, ref pos);
        head.Description = GetString(data, ref pos);
        head.ActionId = GetInt(data, ref pos);
        head.StrTime = GetString(data, ref pos);

        // Everything after the time string is the body; if nothing remains, an empty array is
        // returned, not null.
        int bodyLen = data.Length - pos;

        if (bodyLen > 0)
        {
            bodyBytes = new byte[bodyLen];
            Buffer.BlockCopy(data, pos, bodyBytes, 0, bodyLen);
        }
        else
        {
            bodyBytes = new byte[0];
        }
        return true;
    }

    /// <summary>
    /// Writes actionId 1 through the shared NetWriter instance and resets it after PostData, before
    /// its next use.
    /// </summary>
    public byte[] BuildHearbeatPackage()
    {
        NetWriter netWriter = NetWriter.Instance;

        netWriter.writeInt32("actionId", 1);

        byte[] data = netWriter.PostData();

        NetWriter.resetData();

        return data;
    }

    /// <summary>
    /// Reads a 4-byte length and then that many UTF-8 bytes; a length of zero or less gives an
    /// empty string.
    /// </summary>
    private string GetString(byte[] data, ref int pos)
    {
        string str = string.Empty;
        int length = GetInt(data, ref pos);

        if (length > 0)
        {
            str = Encoding.UTF8.GetString(data, pos, length);
            pos = pos + length;
        }

        return str;
    }

    private int GetInt(byte[] data, ref int pos)
    {
        int value = BitConverter.ToInt32(data, pos);
        pos = pos + sizeof(Int32);
        return value;
    }

    #endregion
}
