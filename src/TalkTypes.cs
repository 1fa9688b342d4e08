/*
 * Holds one message store and one running id counter per channel, and swaps stores when the chat
 * view changes channel. Add puts every message of a listed channel into the world store. Private,
 * guild and battle messages also go into their own channel's store, and any other channel is
 * dropped. ChangeChannel stores the outgoing channel's controller back in its slot and returns the
 * incoming one with its counter.
 */
using System;
using UnityEngine;

 
[System.Serializable]
/// <summary>
/// 频道
/// </summary>
public class RankOtherBlocks
{
    #region 变量
    public string m_channel = "【世界】";//当前频道
    public StringController scWorld = new StringController(100);//世界频道
    public int m_iWorldID = -1;//世界频道的ID

    public StringController scFriend = new StringController(100);//朋友频道
    public int m_ifID = -1;//朋友ID

    public StringController scP2P = new StringController(300);//密聊频道
    public int m_ip2pID = -1;//密聊ID

    public StringController scGuild = new StringController(30);//工会频道
    public int m_iGID = -1;//工会ID

    public StringController scBattle = new StringController(30);//战斗频道
    public int m_iBID = -1;//战斗ID

    #endregion
    #region 函数

    #region 有新字符串，添加进去

    /// <summary>
    /// 有新信息
    /// </summary>
    /// <param name="channel">频道</param>
    /// <param name="playerNickName">名字</param>
    /// <param name="innerStr">内容</param>
    public void Add(string channel, string playerNickName, string innerStr)
    {
        switch (channel)
        {
            case "【世界】":
                // Each store has its own counter, so one message can carry different ids in the
                // world store and in its channel store.
                this.m_iWorldID++;
                scWorld.Add(channel, playerNickName, innerStr, m_iWorldID);
                break;
            case "【私聊】":
                this.m_iWorldID++;
                this.scWorld.Add(channel, playerNickName, innerStr, m_iWorldID);
                this.m_ip2pID++;
                this.scP2P.Add(channel, playerNickName, innerStr, m_ip2pID);
                break;
            case "【公会】":
                this.m_iWorldID++;
                this.scWorld.Add(channel, playerNickName, innerStr, m_iWorldID);
                this.m_iGID++;
                this.scGuild.Add(channel, playerNickName, innerStr, m_iGID);
                break;
            case "【战斗】":
                this.m_iWorldID++;
                this.scWorld.Add(channel, playerNickName, innerStr, m_iWorldID);
                this.m_iBID++;
                this.scBattle.Add(channel, playerNickName, innerStr, m_iBID);
                break;
            default:
                break;
        }
    }

    #endregion

    #region 频道转换

    /// <summary>
    ///  频道转换
    /// </summary>
    /// <param name="nowChannel">当前频道</param>
    /// <param name="toChannel">目标频道</param>
    /// <returns>目标ID,目标频道，目标StringController</returns>
    public ReturnChannel ChangeChannel(ReturnChannel nowChannel, string toChannel)
    {
        this.m_channel = nowChannel.channel;
        switch (nowChannel.channel)
        {
            case "【世界】":
                // Writes the passed-in store back into the slot for its channel name, so it is
                // there at the next switch.
                this.scWorld = nowChannel.m_sc;
                break;
            case "【私聊】":
                this.scP2P = nowChannel.m_sc;
                break;
            case "【公会】":
                this.scGuild = nowChannel.m_sc;
                break;
            case "【战斗】":
                this.scBattle = nowChannel.m_sc;
                break;
            default:
                break;
        }

        switch (toChannel)
        {
            case "【世界】":
                return new ReturnChannel(this.scWorld, this.m_iWorldID, "【世界】");
             
            case "【私聊】":
              return new ReturnChannel(this.scP2P, this.m_ip2pID, "【私聊】");
               

            case "【公会】":
                return new ReturnChannel(this.scGuild, this.m_iGID, "【公会】");
                
            case "【战斗】":

                return new ReturnChannel(this.scBattle, this.m_iBID, "【战斗】");
              
            default:
                break;
        }
        // Reached only for a channel name not listed above.
        return null;
    }
    #endregion

    #endregion
}

/// <summary>
/// Carries a channel's store, its id counter and its name between TalkScrollController and
/// RankOtherBlocks.
/// </summary>
[System.Serializable]
public class ReturnChannel
{
    public string channel = "【世界】";
    public StringController m_sc ; 
    public int m_id = -1;
    public ReturnChannel(StringController sc, int id, string chanel)
    {
        this.m_sc = sc;
        this.m_id = id;
        this.channel = chanel;
    }
}
