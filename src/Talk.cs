/*
 * Bridges Gotye SDK callbacks to the game's chat UI, and builds and lays out chat lines with Unity
 * UI. Four listener classes receive SDK callbacks. The chat listener decodes incoming text
 * messages and appends world and private ones to a list on TalkUIControl. The group listener sets
 * TalkUIControl.m_isIntoWorldOK and finishes guild sends that SydaVelTalking has queued. Incoming
 * messages carry a one-byte channel code followed by the sender's UTF-8 nickname in their extra
 * data, and outgoing guild messages carry the single code byte 1. TextBlock builds one chat line
 * as a row of channel label, clickable name and wrapped content, coloured by TextColor.Parse from
 * TalkChannel labels, and StringController keeps a capped history of lines.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Every user callback has an empty body, so user, friend and block-list results arrive and are
/// dropped without any effect.
/// </summary>
internal class UsrFucktion : gotye.GotyeListener ,gotye.UserListener  {
	
	/// <summary>
	/// GotyeApi分配
	/// </summary>
	public static gotye.GotyeAPI api;
	public static gotye.GotyeStatusCode cold;

	#region UserListener
	void gotye.UserListener.onGetUserDetail (gotye.GotyeStatusCode code ,gotye.GotyeUser user)
	{
	}
	void gotye.UserListener.onModifyUserInfo (gotye.GotyeStatusCode code ,gotye.GotyeUser user)
	{
	}
	void gotye.UserListener.onSearchUserList (gotye.GotyeStatusCode code ,int pageIndex ,System.Collections.Generic.List<gotye.GotyeUser> curPageList ,System.Collections.Generic.List<gotye.GotyeUser> allList)
	{
	}
	void gotye.UserListener.onAddFriend (gotye.GotyeStatusCode code ,gotye.GotyeUser user)
	{
	}
	void gotye.UserListener.onGetFriendList (gotye.GotyeStatusCode code ,System.Collections.Generic.List<gotye.GotyeUser> mList)
	{
	}
	void gotye.UserListener.onAddBlocked (gotye.GotyeStatusCode code ,gotye.GotyeUser user)
	{
	}
	void gotye.UserListener.onRemoveFriend (gotye.GotyeStatusCode code ,gotye.GotyeUser user)
	{
	}
	void gotye.UserListener.onRemoveBlocked (gotye.GotyeStatusCode code ,gotye.GotyeUser user)
	{
	}
	void gotye.UserListener.onGetBlockedList (gotye.GotyeStatusCode code ,System.Collections.Generic.List<gotye.GotyeUser> mList)
	{
	}
	void gotye.UserListener.onGetProfile (gotye.GotyeStatusCode code ,gotye.GotyeUser user)
	{
	}
	#endregion
}

/// <summary>
/// 聊天
/// </summary>
internal class ChatFucktion : gotye.ChatListener ,gotye.GotyeListener {

	/// <summary>
	/// GotyeApi分配
	/// </summary>
	public static gotye.GotyeAPI api;
	public static gotye.GotyeStatusCode cold;

	#region ChatListener
	/// <summary>
	/// Only logs the text; the status code is not checked, so a failed send logs the same line as a
	/// successful one.
	/// </summary>
	void gotye.ChatListener.onSendMessage (gotye.GotyeStatusCode code ,gotye.GotyeMessage message)
	{
		Debug.Log ("已发送消息:" +message.Text);
	}
	/// <summary>
	/// Byte 0 of the extra data is the channel code and every byte after it is the UTF-8 nickname,
	/// so the extra data must hold at least one byte. For example, extra data {2, 0x41, 0x42} gives
	/// channel 2 and nickname "AB", which produces a private-chat entry.
	/// </summary>
	void gotye.ChatListener.onReceiveMessage (gotye.GotyeMessage message)
	{
		Debug.Log ("收到消息：" + message.Text);

		byte[] exData = message.GetExtraData ();

		//获得玩家昵称
		byte[] nameData = new byte[exData.Length-1];
		// Copies bytes 1 through Length-1; a one-byte payload gives an empty copy, and the
		// nickname becomes an empty string.
		for (int i = 0;i<nameData.Length;i++){
			nameData[i] = exData[i+1];
		}
		string nameStr = System.Text.Encoding.UTF8.GetString(nameData);
		Debug.Log(nameStr);

		StringInner stringInner = new StringInner ();

		//检查是不是聊天内容
		switch(exData[0])
		{
		case 0://世界
			// Codes 0 and 2 write labels equal to TalkChannel.World and TalkChannel.P2P, which
			// lets TextColor.Parse match them later; the entry's m_id keeps its default of 0.
			stringInner.m_channel = "【世界】";
			stringInner.m_name = nameStr;
			stringInner.m_inner = message.Text;
			// The entry goes into the list held by TalkUIControl.m_thisComponent, so that
			// component must exist before any message arrives.
			TalkUIControl.m_thisComponent.m_strInnerList.Add(stringInner);
			break;
		// Code 1, which onGetGroupList stamps on guild messages, adds nothing here, so received
		// guild messages are only logged; unknown codes are ignored the same way.
		case 1://公会
			break;
		case 2://私聊
			stringInner.m_channel = "【私聊】";
			stringInner.m_name = nameStr;
			stringInner.m_inner = message.Text;
			TalkUIControl.m_thisComponent.m_strInnerList.Add(stringInner);
			break;

		default:
			break;
		}
	}
	/// <summary>
	/// This callback and all the ones below it only write to the log; nothing they carry reaches
	/// the UI.
	/// </summary>
	void gotye.ChatListener.onGetMessageList (gotye.GotyeStatusCode code ,System.Collections.Generic.List<gotye.GotyeMessage> list)
	{
		Debug.Log ("GetMessageList");
	}
	void gotye.ChatListener.onGetOfflineMessageList (gotye.GotyeStatusCode code ,System.Collections.Generic.List<gotye.GotyeMessage> msgList)
	{
		Debug.Log ("GetOfflineMessageList");
	}
	void gotye.ChatListener.onGetHistoryMessageList (gotye.GotyeStatusCode code ,System.Collections.Generic.List<gotye.GotyeMessage> msgList)
	{
		Debug.Log ("GetHistoryMessageList");
	}
	void gotye.ChatListener.onUpdateUnreadMessageCount (gotye.GotyeStatusCode code)
	{
		Debug.Log ("UpdateUnreadMessageCount");
	}
	void gotye.ChatListener.onDownloadMediaInMessage (gotye.GotyeStatusCode code ,gotye.GotyeMessage message)
	{
		Debug.Log ("----");
	}
	void gotye.ChatListener.onReport (gotye.GotyeStatusCode code ,gotye.GotyeMessage message)
	{
		Debug.Log ("----");
	}
	void gotye.ChatListener.onStartTalk (gotye.GotyeStatusCode code ,gotye.GotyeChatTarget target ,bool isRealTime)
	{
		Debug.Log ("----");
	}
	void gotye.ChatListener.onStopTalk (gotye.GotyeStatusCode code ,bool realtime ,gotye.GotyeMessage message)
	{
		Debug.Log ("----");
	}
	void gotye.ChatListener.onDecodeMessage (gotye.GotyeStatusCode code ,gotye.GotyeMessage message)
	{
		Debug.Log ("----");
	}
	void gotye.ChatListener.onSetGroupMsgConfig (gotye.GotyeStatusCode code ,gotye.GotyeGroup group ,GotyeGroupMsgConfig msgConfig)
	{
		Debug.Log ("----");
	}
	void gotye.ChatListener.onGetGroupMsgConfig (gotye.GotyeStatusCode code ,gotye.GotyeGroup group ,GotyeGroupMsgConfig msgConfig)
	{
		Debug.Log ("----");
	}
	void gotye.ChatListener.onStartAPNS (gotye.GotyeStatusCode code)
	{
		Debug.Log ("----");
	}
	void gotye.ChatListener.onStopAPNS (gotye.GotyeStatusCode code)
	{
		Debug.Log ("----");
	}
	void gotye.ChatListener.onGetLastMessage (gotye.GotyeChatTarget target ,gotye.GotyeMessage message)
	{
		Debug.Log ("----");
	}
	void gotye.ChatListener.onGetSessionList (System.Collections.Generic.List<gotye.GotyeChatTarget> list)
	{
		Debug.Log ("----");
	}
	void gotye.ChatListener.onGetUnreadMessageCount (gotye.GotyeChatTarget target ,int count)
	{
		Debug.Log ("----");
	}
	void gotye.ChatListener.onGetTotalUnreadMessageCount (int count)
	{
		Debug.Log ("----");
	}
	void gotye.ChatListener.onGetTotalUnreadMessageCountOfTypes (System.Collections.Generic.List<gotye.GotyeChatTargetType> types ,int count)
	{
		Debug.Log ("----");
	}
	#endregion
}

/// <summary>
/// Every room callback only writes to the log; none of them changes game state.
/// </summary>
internal class RoomFucktion : gotye.GotyeListener ,gotye.RoomListener 
{
	/// <summary>
	/// GotyeApi分配
	/// </summary>
	public static gotye.GotyeAPI api;
	public static gotye.GotyeStatusCode cold;

	#region RoomListener 
	void gotye.RoomListener.onEnterRoom (gotye.GotyeStatusCode code ,gotye.GotyeRoom room)
	{
		Debug.Log ("进入房间结果为："+code);
	}
	void gotye.RoomListener.onLeaveRoom (gotye.GotyeStatusCode code ,gotye.GotyeRoom room)
	{
		Debug.Log ("RoomListener");
	}
	/// <summary>
	/// Numbers the rooms from 0 within the current page, then logs a separate line when the page is
	/// empty; the status code and the full list are not read.
	/// </summary>
	void gotye.RoomListener.onGetRoomList (gotye.GotyeStatusCode code ,int pageIndex ,System.Collections.Generic.List<gotye.GotyeRoom> curPageRoomList ,System.Collections.Generic.List<gotye.GotyeRoom> allRoomList)
	{
		int i = 0;
		foreach(gotye.GotyeRoom room in curPageRoomList)
		{
			Debug.Log("房间" +i +": "+room.Name);
			i++;
		}
		if(curPageRoomList.Count== 0)
			Debug.Log ("房间列表为空");
	}
	void gotye.RoomListener.onGetRoomMemberList (gotye.GotyeStatusCode code ,gotye.GotyeRoom room ,int pageIndex ,System.Collections.Generic.List<gotye.GotyeUser> currentPageMembers ,System.Collections.Generic.List<gotye.GotyeUser> totalMembers)
	{
		Debug.Log ("RoomListener");
	}
	void gotye.RoomListener.onGetLocalRoomList (System.Collections.Generic.List<gotye.GotyeRoom> curPageRoomList)
	{
		Debug.Log ("RoomListener");
	}
	void gotye.RoomListener.onGetRoomDetail (gotye.GotyeStatusCode code ,gotye.GotyeRoom room)
	{
		Debug.Log ("RoomListener");
	}
	void gotye.RoomListener.onGetRoomStatus (gotye.GotyeRoom room ,bool In)
	{
		Debug.Log ("RoomListener");
	}
	void gotye.RoomListener.onGetRoomRealtimeStatus (gotye.GotyeRoom room ,bool support)
	{
		Debug.Log ("RoomListener");
	}
	#endregion
}

/// <summary>
/// Only the join, leave, group-list and user-join handlers change anything or act. The join and
/// group-list handlers dereference api, so it must be assigned before the SDK delivers those
/// events.
/// </summary>
internal class GroupFucktion : gotye.GotyeListener ,gotye.GroupListener 
{
	/// <summary>
	/// GotyeApi分配
	/// </summary>
	public static gotye.GotyeAPI api;
	public static gotye.GotyeStatusCode cold;

	#region GroupListener
	void gotye.GroupListener.onCreateGroup (gotye.GotyeStatusCode code ,gotye.GotyeGroup group)
	{
		if(code == gotye.GotyeStatusCode.GotyeStatusCodeOK)
		{
			Debug.Log ("创建公会 "+ group.Name +" 成功,ID是 " + group.ID);
		}
		else
		{
			Debug.Log("创建公会失败，错误码 "+ code);
		}
	}
	/// <summary>
	/// The world flag is set to true after either outcome, because the assignment comes after the
	/// if/else; group.Name is also read for both outcomes.
	/// </summary>
	void gotye.GroupListener.onJoinGroup (gotye.GotyeStatusCode code ,gotye.GotyeGroup group)
	{
		if(code == gotye.GotyeStatusCode.GotyeStatusCodeOK)
			Debug.Log ("加群成功，加入了“" + group.Name + "”");
		else
			Debug.Log ("加群失败，错误码：" +code);
		TalkUIControl.m_isIntoWorldOK = true;

		//发送信息给公会
		if(group.Name.Contains("Player_"))
		{
			// Joining a group whose name contains "Player_" announces the join to the guild
			// through SydaVelTalking.SendToGuild, using the logged-in user's nickname.
			SydaVelTalking.m_thisComponent.SendToGuild(api.GetLoginUser().NickName + "已加入公会");
		}
	}
	/// <summary>
	/// Clears the world flag on every leave, whatever the group or status code.
	/// </summary>
	void gotye.GroupListener.onLeaveGroup (gotye.GotyeStatusCode code ,gotye.GotyeGroup group)
	{
		Debug.Log ("Leave Group, code is:"+ code.ToString());
		TalkUIControl.m_isIntoWorldOK = false;
	}
	void gotye.GroupListener.onDismissGroup (gotye.GotyeStatusCode code ,gotye.GotyeGroup group)
	{
		Debug.Log ("GroupListener");
	}
	void gotye.GroupListener.onKickoutGroupMember (gotye.GotyeStatusCode code ,gotye.GotyeGroup group ,gotye.GotyeUser user)
	{
		Debug.Log ("GroupListener");
	}
	void gotye.GroupListener.onGetGroupList (gotye.GotyeStatusCode code ,System.Collections.Generic.List<gotye.GotyeGroup> grouplist)
	{
		// This handler finishes a pending guild send: the text waits in
		// SydaVelTalking.m_senddingStr until the group list arrives, then goes to every "Player_"
		// group found.
		foreach(gotye.GotyeGroup group in grouplist)
		{
			// The pending flag is tested for each group, so nothing is sent when no send is
			// pending; if several "Player_" groups are in the list, each one gets its own copy of
			// the message.
			if(group.Name.Contains("Player_") && SydaVelTalking.m_isSendingToGuild)
			{
				// The session is activated and pinned to the top before the send, so the guild
				// conversation exists locally before its message does.
				api.ActiveSession(group);
				api.MarkSessionIsTop(group,true);

				// The text is prefixed with the sender's nickname and a full-width colon. The
				// extra data is the single byte 1 with no nickname bytes after it, so
				// onReceiveMessage reads it as code 1 with an empty nickname.
				gotye.GotyeMessage message = gotye.GotyeMessage.CreateTextMessage(group
				                                                                  ,api.GetLoginUser().NickName+"："+SydaVelTalking.m_senddingStr);
				//消息状态
				byte[] exData = 
				{
					1//工会消息
				};
				message.PutExtraData(exData);
				api.SendMessage(message);
			}
		}
		// The pending state is cleared after the loop whatever the list held, so text queued when
		// no "Player_" group is returned is dropped.
		SydaVelTalking.m_isSendingToGuild = false;
		SydaVelTalking.m_senddingStr = string.Empty;
	}
	void gotye.GroupListener.onGetGroupDetail (gotye.GotyeStatusCode code ,gotye.GotyeGroup group)
	{
		Debug.Log ("GroupListener");
	}
	void gotye.GroupListener.onGetGroupMemberList (gotye.GotyeStatusCode code ,gotye.GotyeGroup group ,int pagerIndex ,System.Collections.Generic.List<gotye.GotyeUser> curList ,System.Collections.Generic.List<gotye.GotyeUser> allList)
	{
		Debug.Log ("GroupListener");
	}
	/// <summary>
	/// Logs the name and ID of each group on the current page only; the full list is not read.
	/// </summary>
	void gotye.GroupListener.onSearchGroupList (gotye.GotyeStatusCode code ,int pageIndex ,System.Collections.Generic.List<gotye.GotyeGroup> curList ,System.Collections.Generic.List<gotye.GotyeGroup> mList)
	{
		foreach(gotye.GotyeGroup group in curList)
		{
			Debug.Log("Name:"+group.Name+"  ID:"+group.ID);
		}
	}
	void gotye.GroupListener.onModifyGroupInfo (gotye.GotyeStatusCode code ,gotye.GotyeGroup gotyeGroup)
	{
		Debug.Log ("GroupListener");
	}
	void gotye.GroupListener.onChangeGroupOwner (gotye.GotyeStatusCode code ,gotye.GotyeGroup group ,gotye.GotyeUser user)
	{
		Debug.Log ("GroupListener");
	}
	/// <summary>
	/// Logs only when the group's name lacks "Player_"; joins to such groups produce no output.
	/// </summary>
	void gotye.GroupListener.onUserJoinGroup (gotye.GotyeGroup group ,gotye.GotyeUser user)
	{
		if(!group.Name.Contains("Player_"))
		 	Debug.Log ("你已加入公聊");
	}
	void gotye.GroupListener.onUserLeaveGroup (gotye.GotyeGroup group ,gotye.GotyeUser user)
	{
		Debug.Log ("GroupListener");
	}
	void gotye.GroupListener.onUserDismissGroup (gotye.GotyeGroup group ,gotye.GotyeUser user)
	{
		Debug.Log ("GroupListener");
	}
	void gotye.GroupListener.onUserKickedFromGroup (gotye.GotyeGroup group ,gotye.GotyeUser kicked ,gotye.GotyeUser actor)
	{
		Debug.Log ("GroupListener");
	}
	void gotye.GroupListener.onSendNotify (gotye.GotyeStatusCode code ,gotye.GotyeNotify notify)
	{
		Debug.Log ("GroupListener");
	}
	void gotye.GroupListener.onReceiveNotify (gotye.GotyeStatusCode code ,gotye.GotyeNotify notify)
	{
		Debug.Log ("GroupListener");
	}
	#endregion
}

/// <summary>
/// These values serve both as display labels and as switch keys in TextColor.Parse.
/// onReceiveMessage writes literal strings equal to World and P2P, so changing a value here breaks
/// that match.
/// </summary>
public class TalkChannel
{
	/// <summary>
	/// 全部
	/// </summary>
	public const string All = "【全部】";
	/// <summary>
	/// 世界
	/// </summary>
	public const string World = "【世界】";
	/// <summary>
	/// 工会
	/// </summary>
	public const string Guild = "【公会】";
	/// <summary>
	/// 私聊
	/// </summary>
	public const string P2P = "【私聊】";
	/// <summary>
	/// 战斗
	/// </summary>
	public const string Battle = "【战斗】";
	/// <summary>
	/// 系统
	/// </summary>
	public const string System = "【系统】";
}

/// <summary>
/// Colours are built from 0-255 components divided by 255f; for example, World is (1, 1, 200/255 ≈
/// 0.78, 1). Guild and Battle have alpha 0, so text in those colours draws invisibly.
/// </summary>
public class TextColor
{
	public static Color World =  new Color(255/ 255f, 255/ 255f, 200/ 255f, 255/ 255f);
	public static Color Guild =  new Color(0 / 255f, 0/ 255f, 0/ 255f, 0/ 255f);
	public static Color P2P =  new Color(172/ 255f, 22/ 255f, 199/ 255f, 255/ 255f);
	public static Color Battle =  new Color(0/ 255f, 0/ 255f, 0/ 255f, 0/ 255f);
	public static Color System =  new Color(243/ 255f, 196/ 255f, 32/ 255f, 255/ 255f);

	private static Dictionary<string, int> ux;

	/// <summary>
	/// Matches the exact label string; TalkChannel.All, any other string and null all fall through
	/// to transparent black (0, 0, 0, 0).
	/// </summary>
	public static Color Parse(string channel)
	{
		switch(channel)
		{
		case TalkChannel.World:
			return World;
		case TalkChannel.Guild:
			return Guild;
		case TalkChannel.P2P:
			return P2P;
		case TalkChannel.Battle:
			return Battle;
		case TalkChannel.System:
			return System;
		}
		return new Color(0, 0, 0, 0);
	}
}

/// <summary>
/// 单个易对话文本
/// </summary>
[System.Serializable]
public class TextBlock
{
	/// <summary>
	/// 频道字体
	/// </summary>
	public static Font m_font;
	/// <summary>
	/// 用户名的下划线字体
	/// </summary>
	public static Font m_underLineFont;

	/// <summary>
	/// Root of the line, parented to TalkUIControl.RTtalkScroll; its height equals the content
	/// text's height, and its children are placed relative to its centre.
	/// </summary>
	RectTransform m_talkBlock;

	/// <summary>
	/// 字体大小
	/// </summary>
	public static int m_textSize;

	Text m_chanel;

	/// <summary>
	/// The name button holds two child texts: the name, and an underline drawn from underscores.
	/// </summary>
	Button m_btnPlayerName;
	Text m_textPlayerName;
	Text m_textPN___;

	Text m_inner;
	
	/// <summary>
	/// Set by Init, ChangeTest and GiveID; within this class only GetID reads it.
	/// </summary>
	public int m_id;

	/// <summary>
	/// Destroying the root also destroys every child. Unity's Object.Destroy takes effect at the
	/// end of the frame, and this block's references must not be used afterwards.
	/// </summary>
	public void Clean()
	{
		Object.Destroy (m_talkBlock.gameObject);
	}

	/// <summary>
	/// Equals the content text's preferred height at the width passed to the last Init or
	/// ChangeTest.
	/// </summary>
	public float height
	{
		get
		{
			return m_talkBlock.sizeDelta.y;
		}
	}

	/// <summary>
	/// Moves the whole line by the root's anchored position, which is measured against the anchors
	/// Init leaves at their defaults.
	/// </summary>
	public Vector2 position
	{
		get
		{
			return m_talkBlock.anchoredPosition;
		}
		set
		{
			m_talkBlock.anchoredPosition = new Vector2(value.x,value.y);
		}
	}

	public void OnClick()
	{
		string str = TalkUIControl.inputName.text;
		if(str.Length == 0)
			TalkUIControl.inputName.text = "@"+ m_textPlayerName.text;
		else
		{
			if(str.ToCharArray()[0] != '@')
				TalkUIControl.inputName.text = "@"+m_textPlayerName.text+str;
			else
				TalkUIControl.inputName.text = "@"+m_textPlayerName.text;
		}
	}
	/// <summary>
	/// Builds the line's objects once and needs m_font, m_underLineFont, m_textSize and
	/// TalkUIControl.RTtalkScroll to be set first. Channel, name and content sit left to right,
	/// each placed by the widths before it. That is why channel and name are sized first: the
	/// content gets whatever width they leave.
	/// </summary>
	public void Init(int id
	                 ,string chanel
	                 ,string playerNickName
	                 ,string innerStr
	                 ,Color textColor
	                 ,Color otherColor
	                 ,float width
	                 ,Vector2 pos
	                 )
	{
		m_id = id;
		//创建父类
		GameObject ui = new GameObject();
		m_talkBlock = ui.AddComponent<RectTransform>();
		m_talkBlock.transform.SetParent(TalkUIControl.RTtalkScroll);//挂载
		m_talkBlock.name = "Block";

		//频道
		GameObject text = new GameObject();
		text.AddComponent<RectTransform>();
		m_chanel = text.AddComponent<Text>();
		m_chanel.alignment = TextAnchor.UpperCenter;
		m_chanel.transform.SetParent(m_talkBlock.transform);//挂载
		text.name = "频道";
		
		m_chanel.text = chanel;
		m_chanel.color = textColor;
		m_chanel.font = m_font;
		m_chanel.fontSize = m_textSize;
		// The channel takes its text's preferred width, with 2 extra units of height.
		m_chanel.rectTransform.sizeDelta = new Vector2(m_chanel.preferredWidth,m_chanel.preferredHeight+2);

		//玩家姓名
		GameObject btnName = new GameObject();
		btnName.AddComponent<RectTransform>();
		btnName.AddComponent<Image>();
		m_btnPlayerName = btnName.AddComponent<Button>();
		m_btnPlayerName.transform.SetParent(m_talkBlock.transform);//挂载
		btnName.name = "姓名按钮";

		// The button image is nearly transparent, so only the name text shows over it.
		m_btnPlayerName.image.color = new Color(255/255f,255/255f,255/255f, 0.02f);
		m_btnPlayerName.onClick.AddListener(OnClick);

		GameObject textName = new GameObject();
		textName.AddComponent<RectTransform>();
		m_textPlayerName = textName.AddComponent<Text>();
		m_textPlayerName.transform.SetParent(m_btnPlayerName.transform);//挂载
		textName.name = "姓名文字";

		m_textPlayerName.text = playerNickName+"：";
		m_textPlayerName.color = textColor;
		m_textPlayerName.font = m_font;
		m_textPlayerName.alignment = TextAnchor.MiddleLeft;
		m_textPlayerName.fontSize = m_textSize;
		m_textPlayerName.rectTransform.sizeDelta = new Vector2(m_textPlayerName.preferredWidth,m_textPlayerName.preferredHeight);
		// The button takes the name text's preferred size, so its click area matches the name.
		m_btnPlayerName.rectTransform().sizeDelta = new Vector2(m_textPlayerName.preferredWidth,m_textPlayerName.preferredHeight);

		//名字的下划线
		GameObject textPN = new GameObject();
		textPN.AddComponent<RectTransform>();
		m_textPN___ = textPN.AddComponent<Text>();
		m_textPN___.transform.SetParent(m_btnPlayerName.transform);//挂载
		textPN.name = "下划线";

		m_textPN___.text = "__________________";
		m_textPN___.color = textColor;
		m_textPN___.font = m_underLineFont;
		m_textPN___.fontSize = m_textSize;
		m_textPN___.alignment = TextAnchor.MiddleLeft;
		m_textPN___.fontStyle = FontStyle.Bold;
		// The underline is sized to the name's width, with 3 more units of height than the name.
		m_textPN___.rectTransform.sizeDelta = new Vector2(m_textPlayerName.preferredWidth,m_textPlayerName.preferredHeight+3);
		
		//说话内容
		GameObject msg = new GameObject();
		msg.AddComponent<RectTransform>();
		m_inner = msg.AddComponent<Text>();
		m_inner.transform.SetParent(m_talkBlock.transform);//挂载
		msg.name = "说话内容";

		m_inner.text = innerStr;
		m_inner.color = textColor;
		m_inner.font = m_font;
		m_inner.fontSize = m_textSize;
		// The first assignment fixes the content width to what channel and name leave, so the next
		// line's preferredHeight reflects wrapping at that width. The height set here was measured
		// before the width changed.
		m_inner.rectTransform.sizeDelta = new Vector2(width-m_btnPlayerName.rectTransform().sizeDelta.x-m_chanel.rectTransform.sizeDelta.x,m_inner.preferredHeight);
		m_inner.rectTransform.sizeDelta = new Vector2(m_inner.rectTransform.sizeDelta.x,m_inner.preferredHeight);

		//设置大小
		m_talkBlock.sizeDelta = new Vector2(width,m_inner.rectTransform.sizeDelta.y);
		
		//设置位置
		m_chanel.rectTransform.anchoredPosition = new Vector2(m_chanel.rectTransform.sizeDelta.x /2 - m_talkBlock.sizeDelta.x/2
		                                                       ,m_talkBlock.sizeDelta.y/2 - m_chanel.rectTransform.sizeDelta.y /2);

		// Each x position converts a left-edge offset into a centre coordinate: own half width
		// minus block half width, plus the widths to the left. With width 400, channel 60 and name
		// 80, the channel gets 30 − 200 = −170 and the name gets 40 − 200 + 60 = −100. The
		// 260-wide content gets 130 − 200 + 140 = 70, so it ends at the block's right edge.
		m_btnPlayerName.rectTransform().anchoredPosition 
			= new Vector2(m_btnPlayerName.rectTransform().sizeDelta.x/2 - m_talkBlock.sizeDelta.x/2
			              + m_chanel.rectTransform.sizeDelta.x
		              ,m_talkBlock.sizeDelta.y/2-m_btnPlayerName.rectTransform().sizeDelta.y/2);

		// Channel and name are top-aligned (y = block half height − own half height), while the
		// content is centred at y 0 and fills the block's full height.
		m_inner.rectTransform.anchoredPosition = new Vector2(
			ComponentExtensions.rectTransform(m_inner).sizeDelta.x /2 - m_talkBlock.sizeDelta.x/2
			+m_chanel.rectTransform.sizeDelta.x +m_btnPlayerName.rectTransform().sizeDelta.x 
			,0);
	}
	/// <summary>
	/// Reuses the objects made by Init and reruns the same sizing and layout with new values, so
	/// Init must already have run on this block. Fonts, font size and the underline text stay as
	/// Init set them.
	/// </summary>
	public void ChangeTest(int id
	                       ,string chanel
	                       ,string playerNickName
	                       ,string innerStr
	                       ,Color textColor
	                       ,Color otherColor
	                       ,float width
	                       ,Vector2 pos
	                       )
	{
		m_id = id;

		m_chanel.text = chanel;
		m_chanel.color = textColor;
		m_chanel.rectTransform.sizeDelta = new Vector2(m_chanel.preferredWidth,m_chanel.preferredHeight+2);
		
		m_textPlayerName.text = playerNickName+"：";
		m_textPlayerName.color = textColor;
		m_textPlayerName.rectTransform.sizeDelta = new Vector2(m_textPlayerName.preferredWidth,m_textPlayerName.preferredHeight);
		m_btnPlayerName.rectTransform().sizeDelta = new Vector2(m_textPlayerName.preferredWidth,m_textPlayerName.preferredHeight);

		m_textPN___.color = textColor;
		m_textPN___.rectTransform.sizeDelta = new Vector2(m_textPlayerName.preferredWidth,m_textPlayerName.preferredHeight+3);

		m_inner.text = innerStr;
		m_inner.color = textColor;
		m_inner.rectTransform.sizeDelta = new Vector2(width-m_btnPlayerName.rectTransform().sizeDelta.x-m_chanel.rectTransform.sizeDelta.x,m_inner.preferredHeight);
		m_inner.rectTransform.sizeDelta = new Vector2(m_inner.rectTransform.sizeDelta.x,m_inner.preferredHeight);

		//设置大小
		m_talkBlock.sizeDelta = new Vector2(width,m_inner.rectTransform.sizeDelta.y);
		
		//设置位置
		m_chanel.rectTransform.anchoredPosition = new Vector2(m_chanel.rectTransform.sizeDelta.x /2 - m_talkBlock.sizeDelta.x/2
		                                                       ,m_talkBlock.sizeDelta.y/2 - m_chanel.rectTransform.sizeDelta.y /2);
		
		m_btnPlayerName.rectTransform().anchoredPosition 
			= new Vector2(m_btnPlayerName.rectTransform().sizeDelta.x/2 - m_talkBlock.sizeDelta.x/2
			              + m_chanel.rectTransform.sizeDelta.x
			              ,m_talkBlock.sizeDelta.y/2-m_btnPlayerName.rectTransform().sizeDelta.y/2);
		
		m_inner.rectTransform.anchoredPosition = new Vector2(
			ComponentExtensions.rectTransform(m_inner).sizeDelta.x /2 - m_talkBlock.sizeDelta.x/2
			+m_chanel.rectTransform.sizeDelta.x +m_btnPlayerName.rectTransform().sizeDelta.x 
			,0);
	}
	/// <summary>
	/// 把TextBlock的ID给设置了
	/// </summary>
	/// <param name="id">Identifier.</param>
	public void GiveID(int id)
	{
		m_id = id;
	}
	/// <summary>
	/// b获得ID
	/// </summary>
	public int GetID()
	{
		return m_id;
	}

	/// <summary>
	/// Shows or hides the whole line without destroying it, so its objects remain for a later
	/// ChangeTest.
	/// </summary>
	public void SetActive(bool active)
	{
		m_talkBlock.gameObject.SetActive(active);
	}
}

/// <summary>
/// 消息下移模式
/// </summary>
[System.Serializable]
public class DownMoveMode
{
	/// <summary>
	/// 文字下拉到底
	/// </summary>
	public const string Down = "文字下拉到底";
	/// <summary>
	/// 文字保持原位
	/// </summary>
	public const string NotDown = "文字保持原位";
}

/// <summary>
/// 单个要说的字符串
/// </summary>
[System.Serializable]
public class StringInner
{
	/// <summary>
	/// Parse colours this label only when it equals a TalkChannel value other than All.
	/// </summary>
	public string m_channel;
	public string m_name;
	public string m_inner;
	/// <summary>
	/// Stays 0 for entries built in onReceiveMessage; StringController.Add sets it.
	/// </summary>
	public int m_id;
}

/// <summary>
/// Keeps at most m_maxCount entries, ordered oldest first.
/// </summary>
[System.Serializable]
public class StringController
{
	/// <summary>
	/// 最大数量
	/// </summary>
	int m_maxCount;

	/// <summary>
	/// 要谈论的字符串列表
	/// </summary>
	[SerializeField]
	List<StringInner> m_talkList = new List<StringInner>();

	/// <summary>
	/// b构造函数
	/// </summary>
	/// <param name="maxCount">t最大数量.</param>
	public StringController(int maxCount)
	{
		// With a cap of 0 or less, the first Add finds Count >= m_maxCount on an empty list, and
		// reading m_talkList[0] throws.
		m_maxCount = maxCount;
	}

	/// <summary>
	/// Leaves m_maxCount at 0.
	/// </summary>
	private StringController()
	{
	}

	/// <summary>
	/// Returns the live list itself, so a caller's edits change this history.
	/// </summary>
	public List<StringInner> talkList
	{
		get
		{
			return m_talkList;
		}
	}

	/// <summary>
	/// When the list is full, the oldest entry object is moved to the end and overwritten instead
	/// of a new one being allocated. With a cap of 3 and entries a, b, c, adding d gives b, c, then
	/// a's object holding d's values. Any other reference to that object sees d's values too.
	/// </summary>
	public void Add(string channel ,string name ,string inner ,int id)
	{
		//判断是否超过最大数量
		if(m_talkList.Count >= m_maxCount)
		{
			StringInner stringInner = m_talkList[0];
			m_talkList.RemoveAt(0);

			stringInner.m_channel = channel;
			stringInner.m_name = name;
			stringInner.m_inner = inner;
			stringInner.m_id = id;

			m_talkList.Add(stringInner);
		}
		else
		{
			StringInner stringInner = new StringInner();

			stringInner.m_channel = channel;
			stringInner.m_name = name;
			stringInner.m_inner = inner;
			stringInner.m_id = id;

			m_talkList.Add(stringInner);
		}
	}
}
