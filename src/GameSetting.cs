using System;
using System.Collections.Generic;
using UnityEngine;
using Game.Model;
using Model.DataModel;

/// <summary>
/// The client's settings and session: the server URLs, the channel, the account and device, the
/// chosen server and the role data the replies fill in.
/// </summary>
public class GameSetting
{
    public static GameSetting Instance
    {
        get { return instance; }
    }

    // 账号服务器
    public static readonly string CenterHttpUrl = "http://203.0.113.10:103/default.ashx";
    // 分服列表
    public static readonly string GetServerListUrl = "http://203.0.113.10:90/Service.aspx";
    // Set from the chosen server's BaseUrl.
    public static string GameHttpUrl = string.Empty;

    public static Define.Channel_Type CHANNEL_TYPE = (Define.Channel_Type)Enum.Parse(typeof(Define.Channel_Type), Environment.GetEnvironmentVariable("GAME_CHANNEL") ?? "kEditor");

    // The retail id each channel logs in with.
    public static readonly Dictionary<Define.Channel_Type, string> chanellist = new Dictionary<Define.Channel_Type, string>
    {
        { Define.Channel_Type.kEditor, "0000" },
        { Define.Channel_Type.kAppStory, "0001" },
        { Define.Channel_Type.kGPStory, "0002" },
        { Define.Channel_Type.kMIStory, "0003" },
        { Define.Channel_Type.kVIVOStory, "0004" },
        { Define.Channel_Type.kTencentStory, "0005" },
        { Define.Channel_Type.kTencentQQStory, "0006" },
        { Define.Channel_Type.kTencentWXStory, "0007" },
        { Define.Channel_Type.kAiBei, "0008" },
    };

    // Made after chanellist, which the new instance reads.
    private static readonly GameSetting instance = new GameSetting();

    private string deviceId;

    public string Pid;
    public string Password;
    public string UserId;
    public string UserToken;
    public int MobileType;
    public string RetailID = chanellist[CHANNEL_TYPE];
    public string MI_UID;
    public string MI_Session;

    public List<ServerInfo> serverList = new List<ServerInfo>();
    public string ServerName;

    public RoleData roleData = new RoleData();
    public AdventureData adventureData;
    public Dictionary<int, LandData> LandsData = new Dictionary<int, LandData>();
    public Dictionary<int, LandData> Friend_LandsData = new Dictionary<int, LandData>();
    public int FriendLandsClickCount;

    /// <summary>Made once per install and kept in PlayerPrefs.</summary>
    public string DeviceID
    {
        get
        {
            if (string.IsNullOrEmpty(deviceId))
            {
                deviceId = PlayerPrefs.GetString("device_id", string.Empty);
                if (deviceId.Length == 0)
                {
                    deviceId = Guid.NewGuid().ToString("N");
                    PlayerPrefs.SetString("device_id", deviceId);
                }
            }
            return deviceId;
        }
    }

    // The chosen server, as Server_select_manager keeps it.
    public int ServerID
    {
        get { return PlayerPrefs.GetInt("server_id", 1); }
    }
}
