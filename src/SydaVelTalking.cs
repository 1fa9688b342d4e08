/*
 * Logs a player into the Gotye chat SDK, keeps the SDK pumping, and sends private, world and guild
 * chat. Awake starts a background thread that calls MainLoop once a second. Start initialises the
 * API, registers the listeners, gives them the API through static fields and starts the login
 * coroutine. LoginFucktion.onLogin then joins the world group that SendToWorld and the pause
 * handlers use. The static fields m_thisComponent and m_playerNickName link the listener callbacks
 * back to this component.
 */
using UnityEngine;
using System.Collections;
using gotye;
using System.Threading;

/// <summary>
/// 这个类是专门用来管理聊天的
/// 是Gotye SDK的直接控制类
/// </summary>
public class SydaVelTalking : MonoBehaviour
{
	/// <summary>
	/// This static flag is written on the main thread and read by the background loop, which sees
	/// it only after its current one-second sleep.
	/// </summary>
	private static bool m_isShouldCloseBeat = false;			//是不是应该关闭心跳
	public static string m_playerNickName ;						//玩家的昵称
	private bool m_isQJPaused = false;							//是否暂停用
	public static SydaVelTalking m_thisComponent = null;			//自己的指针
	private System.Threading.Thread m_repeatThread = null;		//心跳的线程
	private GotyeAPI api;										//Gotye API的指针
	private GotyeStatusCode code;								//Gotye返回值
	public static GameObject m_thisGameObject = null;			//自己的指针
	private bool m_isLogining = false;							//是不是正在登录
	public long m_guildID;										//帮会的ID
	public static bool m_isSendingToGuild = false;				//是不是在发送帮会信息
	public static string m_senddingStr = string.Empty;          //要发送的帮会信息
	private GotyeGroup m_worldGroup = null;						//世界组的指针
	private bool m_isOutting = false;							//是不是正在退出

	/// <summary>
	/// Only raises the stop flag. The heartbeat thread exits on its next check.
	/// </summary>
	void OnDestroy()
	{
		m_isShouldCloseBeat = true;
		//停止心跳
	}

	/// <summary>
	/// 设置玩家名的方法
	/// </summary>
	/// <param name="name">玩家的名字</param>
	public static void SetPlayerNameAndID(string name)
	{
		m_playerNickName = name;
	}

	/// <summary>
	/// Only a real pause (true) leaves world chat. m_isQJPaused makes the next focus event rejoin
	/// it, and only once.
	/// </summary>
	void OnApplicationPause(bool pauseStatus)
	{
		if (!pauseStatus)
			return;
		OutofWorldTalk();
		m_isQJPaused = true;
	}

	void OnApplicationFocus()
	{
		if (m_isQJPaused)
		{
			ReInWorldTalk();
			m_isQJPaused = false;
		}
	}

	/// <summary>
	/// 心跳函数
	/// </summary>
	void Repeat()
	{
		// Runs on its own thread and calls GotyeAPI.GetInstance directly, not the api field, which
		// Start sets later than this thread begins.
		while (true)
		{
			GotyeAPI.GetInstance().MainLoop();
			System.Threading.Thread.Sleep(1000);

			if (m_isShouldCloseBeat == true)
			{
				break;
			}
		}
	}

	/// <summary>
	/// Awake
	/// </summary>
	void Awake()
	{
		m_isShouldCloseBeat = false;
		m_thisComponent = this.gameObject.GetComponent<SydaVelTalking>();
		m_repeatThread = new Thread(new ThreadStart(Repeat));
		m_repeatThread.Name = "NoParameterThread";
		m_repeatThread.Start();
	}

	/// <summary>
	/// Start
	/// </summary>
	void Start()
	{
		m_thisGameObject = this.gameObject;
		api = GotyeAPI.GetInstance();
		api.Init("YOUR_GOTYE_APP_KEY", "YOUR_GOTYE_PACKAGE_NAME");
		LoginListener loginFucktion = new LoginFucktion();
		api.AddListener(loginFucktion);
		UserListener userFucktion = new UsrFucktion();
		api.AddListener(userFucktion);
		ChatListener chatFucktion = new ChatFucktion();
		api.AddListener(chatFucktion);
		RoomListener roomFucktion = new RoomFucktion();
		api.AddListener(roomFucktion);
		GroupListener groupFucktion = new GroupFucktion();
		api.AddListener(groupFucktion);

		api.Logout();

		// The listener classes reach the SDK through these static fields. For example,
		// LoginFucktion.onLogout uses api to log in again.
		LoginFucktion.api = api;
		UsrFucktion.api = api;
		ChatFucktion.api = api;
		RoomFucktion.api = api;
		GroupFucktion.api = api;

		StartCoroutine(WaitLogin());
	}

	/// <summary>
	/// Logs in with m_playerNickName and an empty second argument. While Login returns
	/// CodeRecorderBusy or CodeSystemBusy, it retries every 0.1 seconds. Whenever LogOut has set
	/// m_isOutting, the coroutine logs out, clears m_isLogining and ends. Any other result code
	/// ends the loop, and LoginFucktion.onLogin handles the outcome.
	/// </summary>
	IEnumerator WaitLogin()
	{
		if (m_isOutting)
		{
			api.Logout();
			m_isLogining = false;
			yield break;
		}

		// m_isLogining stays true for the whole attempt, so ReLogIn cannot start a second login
		// coroutine while this one runs.
		m_isLogining = true;
		if (m_isOutting)
		{
			api.Logout();
			m_isLogining = false;
			yield break;
		}

		code = api.Login(m_playerNickName, string.Empty);
		if (m_isOutting)
		{
			api.Logout();
			m_isLogining = false;
			yield break;
		}

		while (code == GotyeStatusCode.CodeRecorderBusy ||
				code == GotyeStatusCode.CodeSystemBusy)
		{
			if (m_isOutting)
			{
				api.Logout();
				m_isLogining = false;
				yield break;
			}
			
			yield return new WaitForSeconds(0.1f);

			if (m_isOutting)
			{
				api.Logout();
				m_isLogining = false;
				yield break;
			}

			code = api.Login(m_playerNickName, string.Empty);

			if (m_isOutting)
			{
				api.Logout();
				m_isLogining = false;
				yield break;
			}
		}


		if (m_isOutting)
		{
			api.Logout();
			m_isLogining = false;
			yield break;
		}

		m_isLogining = false;

		if (m_isOutting)
		{
			api.Logout();
			m_isLogining = false;
			yield break;
		}
	}

	/// <summary>
	/// 根据玩家的名字发送消息
	/// </summary>
	/// <param name="strUserName">玩家的名字</param>
	/// <param name="strMessage">要发送的内容</param>
	public void SendToOnePlayer(string strUserName, string strMessage)
	{
		Debug.Log("Send to one player");
		Debug.Log("User Name is:" + strUserName + "\n" + "Message is:" + strMessage);
		GotyeUser user = new GotyeUser(strUserName);
		// Opens and pins the private session with this user before the message is built.
		api.ActiveSession(user);
		api.MarkSessionIsTop(user, true);

		GotyeMessage message = GotyeMessage.CreateTextMessage(user, strMessage);

		//添加自己的名字，使发送时候告诉另一方发送人是谁
		byte[] gameName = System.Text.Encoding.UTF8.GetBytes(m_playerNickName);
		// Extra data is the tag byte 2 followed by the sender's UTF-8 nickname, so a 3-byte name
		// gives a 4-byte array. SendToWorld uses the same layout with tag 0.
		byte[] extraData = new byte[gameName.Length + 1];
		extraData[0] = 2;

		for (int i = 0; i < gameName.Length; i++)
		{
			extraData[i + 1] = gameName[i];
		}

		message.PutExtraData(extraData);

		api.SendMessage(message);
    }

    public void SearchGuild()
    {
        StartCoroutine(IE_SearchGuild());
    }

    /// <summary>
    /// Searches for groups by the "Player_" prefix that CreateGuild adds to every guild name. If
    /// the SDK reports that login has not finished, it waits one second and searches once more.
    /// </summary>
    IEnumerator IE_SearchGuild()
    {
        GotyeStatusCode codde = api.ReqSearchGroup("Player_", 0);

        if (codde == GotyeStatusCode.CodeNotLoginYet)
        {
            yield return new WaitForSeconds(1.0f);
            codde = api.ReqSearchGroup("Player_", 0);
        }
    }

	public void CreateGuild(string strGroupName)
	{
		GotyeGroup group = new GotyeGroup();
		group.Name = "Player_" + strGroupName;
		group.NeedAuthentication = false;
		api.CreateGroup(group, null);
	}

    public void IntoGuild()
    {
		GotyeGroup guildGroup = new GotyeGroup(m_guildID);

		// The guild group is kept apart from m_worldGroup, so world chat and pause/resume keep
		// using the world channel.
		code = api.JoinGroup(guildGroup);
    }

    public void SendToGuild(string str)
    {
        // Only stores the text in the static fields and requests the group list; no message is
        // sent from this method.
        m_senddingStr = str;
        m_isSendingToGuild = true;

        api.ReqGroupList();
    }

    public void ClickOutofGuild()
    {
    }

    public void SelfOutofGuild()
    {
    }

    public void ChangeGuildNotice(string strGroupName)
    {
    }

    /// <summary>
    /// 加入世界频道
    /// </summary>
    public void IntoWorldGroup()
    {
		// int.Parse throws a FormatException if the configured world channel key is not a plain
		// integer.
		int worldChannelID = int.Parse (Define.chat_world_channel_key);

		m_worldGroup = new GotyeGroup(worldChannelID);

		code = api.JoinGroup(m_worldGroup);
    }

    /// <summary>
    /// 向世界聊天
    /// </summary>
    /// <param name="str">世界聊天内容</param>
    public void SendToWorld(string str)
    {
        //首先判断是不是私聊
        // An '@' with no full-width colon is sent to the world, as TalkUIControl shows it there.
        if (str.Length > 0 && str.ToCharArray()[0] == '@' && str.IndexOf('：') >= 0)
        {
            //私聊
            //查找冒号
            int index = 0;

			// Finds the first full-width colon. Example: "@Bob：hi" stops at index 4, so the name
			// is Substring(1, 3) = "Bob" and the text is Substring(5, 7 − 4 − 1) = "hi".
			while(index < str.Length)
			{
				if (str.ToCharArray()[index] == '：')
				{
	                break;
				}

				index += 1;
			}

            //没找到冒号
            if (index == str.Length)
            {
                Debug.Log("发到世界");
            }
            else //否则，查找冒号
            {
                // A private message that ends in the colon has no text, so it is dropped without
                // sending.
                if (str[str.Length - 1] == '：')
                {
                    return;
                }

                SendToOnePlayer(str.Substring(1, index - 1), str.Substring(index + 1, str.Length - index - 1));
            }
        }
        else
        {
            // Only world messages pass through SB_Fliter; private messages are sent exactly as
            // typed.
            str = SB_Fliter.ins().fliter(str);

            api.ActiveSession(m_worldGroup);
                api.MarkSessionIsTop(m_worldGroup, true);

            Debug.Log("我的名字:" + m_playerNickName);
            GotyeMessage message = GotyeMessage.CreateTextMessage(m_worldGroup, str);

            string finalStr = m_playerNickName;
			byte[] stuffArray = System.Text.Encoding.UTF8.GetBytes(finalStr.ToCharArray());

			// World extra data is the tag byte 0 followed by the sender's UTF-8 nickname, the same
			// layout SendToOnePlayer uses with tag 2.
			byte[] extraData = new byte[stuffArray.Length + 1];
            extraData[0] = 0;

			for (int i = 1; i < stuffArray.Length + 1; i++)
            {
				extraData[i] = stuffArray[i - 1];
            }

            message.PutExtraData(extraData);

            api.SendMessage(message);
        }
    }

    /// <summary>
    /// 退出连接
    /// </summary>
    public void LogOut()
    {
		// Set before logging out so that a running WaitLogin abandons its attempt at its next
		// check. ReLogIn clears the flag again.
		m_isOutting = true;
		GotyeStatusCode code = api.Logout();
        System.GC.Collect();
    }

    /// <summary>
    /// 重新登录
    /// </summary>
    public void ReLogIn()
    {
		// Ignored while WaitLogin is still running, so this method never starts a second login
		// coroutine alongside an active one.
		if (m_isLogining) 
		{
			return;
		}

		m_isOutting = false;

        Debug.Log("Relog");
		StartCoroutine (WaitLogin ());
    }

    public void OutofWorldTalk()
    {
        code = api.LeaveGroup(m_worldGroup);
    }

    public void ReInWorldTalk()
    {
        code = api.JoinGroup(m_worldGroup);
    }
}

#region LoginFucktion

/// <summary>
/// 登录
/// </summary>
class LoginFucktion : GotyeListener, LoginListener
{
	public static GotyeAPI api;
	public static GotyeStatusCode cold;

    public void onLogin(GotyeStatusCode codee, GotyeUser user)
    {
        // Marks login as done and joins the world group whatever the result code is; the code only
        // chooses which message is logged.
        TalkUIControl.m_isLogInOK = true;
        SydaVelTalking.m_thisComponent.IntoWorldGroup();

		if (codee == GotyeStatusCode.CodeOK ||
				codee == GotyeStatusCode.CodeReloginOK)
			Debug.Log("已经成功登录");
		else
			Debug.Log("登录失败，错误码 " + codee);

    }

	public void onLogout(GotyeStatusCode codee)
	{
		Debug.Log ("登出结果:" + codee);
        // Each logout the SDK reports leads straight to a new login with the stored nickname. This
        // call does not go through WaitLogin, so m_isOutting has no effect on it.
        api.Login(SydaVelTalking.m_playerNickName, string.Empty);
	}

	public void onReconnecting(GotyeStatusCode codee, GotyeUser currentUser)
	{
		Debug.Log ("重新登录结果:" + codee);
	}
}

#endregion
