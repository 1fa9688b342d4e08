/*
 * Unity component behind the chat panel. Start copies inspector references into static fields,
 * sets TextBlock's fonts and size, then creates the TalkScrollController that reads those statics.
 * Each Update handles a pending close, draws one queued incoming message, and turns mouse or
 * first-touch drags into position changes plus block recycling. Releasing a drag starts inertia
 * scrolling and polling for the jump-to-bottom button. Channel buttons switch the controller's
 * channel, and OnSend validates, filters, echoes and sends typed text.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using SampleClassLibrary;
using UnityEngine;
using UnityEngine.UI;
using Texts;


public class TalkUIControl : MonoBehaviour
{
    #region GameObject

    //起名字输入框
    public InputField m_inputName = null;
    /// <summary>
    /// Static copies of inspector fields let other classes such as TalkScrollController reach these
    /// objects; they are assigned in Start.
    /// </summary>
    static public InputField inputName = null;
    public Font m_font;                         //字体
    public Font m_underLineFont;                //下划线字体
    //四大频道按钮
    public Button m_btnDarkWorld = null;
    public Button m_btnDarkGuild = null;
    public Button m_btnDarkP2P = null;
    public Button m_btnDarkBattle = null;
    //this对象
    static public GameObject thisGameObj = null;
    public GameObject m_talkScroll = null;
    static public GameObject talkScroll = null;
    public GameObject m_talkScreen = null;
    static public GameObject talkScreen = null;
    public RectTransform m_RTtalkScroll = null;
    static public RectTransform RTtalkScroll = null;
    public RectTransform m_RTtalkScreen = null;
    static public RectTransform RTtalkScreen = null;
    static public TalkScrollController talkScreenController;
    public TalkScrollController m_tsc;
    static public TalkUIControl m_thisComponent = null;

    #endregion
    #region 变量

    #region public

    /// <summary>
    /// Queue of incoming messages; Update draws and removes one entry per frame.
    /// </summary>
    public List<StringInner> m_strInnerList = new List<StringInner>();//加入了对话框的字符信息列表
    static public bool m_isLogInOK { get; set; }//是否登陆成功
    static public bool m_isIntoWorldOK { get; set; }//是否传送成功
    /// <summary>
    /// Static, so any code can request a clear; Update performs it on the next frame and resets the
    /// flag.
    /// </summary>
    static public bool m_isClose = false;//是否自动关闭
    private bool isInScrollRect = false;//是否在滚动条区块中
    private bool m_isMoveScroll = false;//是否拖动
    [SerializeField]
    private Button m_btnToDown;//自动向下移动

    #endregion
    #region private
    private Vector3 m_pointPos = new Vector3();//起始点
    /// <summary>
    /// Reset together with m_pointPos on every dragged frame, so the speed read on release is the
    /// movement since the last such frame, not since the press.
    /// </summary>
    private Vector3 m_autoPointPos = new Vector3();//自动结束拖动起始点
    private float m_dragSpeed = 0.0f;//鼠标拖动的速度 √
    private bool m_isOnDowning = false;//是否正在自动到底
    private bool m_isColorChanging = false;
    /// <summary>
    /// Set while AutoMoveTo runs, so a second call returns at once.
    /// </summary>
    private bool m_isAutoMovingScroll = false;
    private SydaVelTalking api_qj;


    #endregion

    #region other
    public string m_nowChannel = "【世界】";
    public InputField m_inputChat;
    private string m_inputInner = string.Empty;
    /// <summary>
    /// Static re-entry guard for OnSend; each exit path of OnSend clears it.
    /// </summary>
    private static bool m_isSendding;//是否正在发送
    #endregion
    #endregion

    #region MonoBehaviour 函数
    public void OnApplicationFocus()
    {
        m_talkScroll.gameObject.SetActive(false);
        if (talkScreenController != null)
        {
            talkScreenController.ToDown();
        }
        m_talkScroll.gameObject.SetActive(true);
    }
    public void ToDown()
    {
        if(talkScreenController != null)
        {
            // Zeroing the speed also ends a running AutoMoveTo, whose loop needs m_dragSpeed and
            // its own speed to share a sign.
            m_dragSpeed = 0.0f;
            talkScreenController.ToDown();
        }
    }
    #region Awake
    /// <summary>
    /// awake
    /// </summary>
    private void Awake()
    {
        m_thisComponent = this.gameObject.GetComponent<TalkUIControl>();
        m_isLogInOK = false;                //登陆设置为false
        m_isIntoWorldOK = false;            //世界设置为false
    }
    #endregion
    #region Start
    /// <summary>
    /// start
    /// </summary>

    private void Start()
    {
        
        api_qj = this.gameObject.GetComponent<SydaVelTalking>();
        

        thisGameObj = this.gameObject;

        talkScroll = m_talkScroll;
        talkScreen = m_talkScreen;
        RTtalkScroll = m_RTtalkScroll;
        RTtalkScreen = m_RTtalkScreen;
        // TextBlock's static fonts and size must be set before the controller creates any block.
        TextBlock.m_font = m_font;
        TextBlock.m_underLineFont = m_underLineFont;
        TextBlock.m_textSize = 23;

        // Created only after RTtalkScroll is assigned above, because its constructor reads that
        // static.
        talkScreenController = new TalkScrollController();
        talkScreenController.downMoveMode = "文字下拉到底";
        m_tsc = talkScreenController;
        inputName = m_inputName;

    }
    #endregion
    #region 进滚动条区块

    /// <summary>
    ///  进滚动条区块
    /// </summary>
    public void OnPointerEnter()
    {
        isInScrollRect = true;
    }

    #endregion
    #region 出滚动条区块

    /// <summary>
    ///  出滚动条区块
    /// </summary>
    public void OnPointerExit()
    {
        isInScrollRect = false;
	}

	#endregion

    #region Update
    /// <summary>
    /// 每帧更新数据
    /// </summary>
    private void Update()
    {
        //如果需要自动关闭（比如换场景）
        if (m_isClose)
        {
            m_talkScroll.SetActive(false);
            talkScreenController.Clean();
            m_isClose = false;
            m_talkScroll.SetActive(true);
        }

		// One message per frame; only world and private entries are drawn, but every entry is
		// removed.
		if (m_strInnerList.Count > 0 && !m_isClose)
		{
			talkScreen.SetActive(false);
            if (m_strInnerList[0].m_channel == "【世界】")
            {
                talkScreenController.AddTalk(m_strInnerList[0].m_channel, m_strInnerList[0].m_name, m_strInnerList[0].m_inner, TextColor.World, TextColor.World);
            }

            if (m_strInnerList[0].m_channel == "【私聊】")
            {
                talkScreenController.AddTalk(m_strInnerList[0].m_channel, m_strInnerList[0].m_name, m_strInnerList[0].m_inner, TextColor.P2P, TextColor.P2P);
            }

            m_strInnerList.RemoveAt(0);
			talkScreen.SetActive(true);
        }

        //获取鼠标左键状态
        if (Input.GetMouseButtonDown(0) || (Input.touchCount>0
                                            && Input.GetTouch(0).phase == TouchPhase.Began))
        {
            // A press starts a drag only when the pointer is inside the scroll area, as tracked by
            // OnPointerEnter and OnPointerExit.
            if (isInScrollRect)
            {
                m_dragSpeed = 0.0f;
                //保存起始位置
                m_autoPointPos = Input.mousePosition;
                m_pointPos = Input.mousePosition;
                //标记m_isMoveScroll为开始
                m_isMoveScroll = true;

            }
        }

        // With no touches present and the mouse button up, any active drag is treated as released.
        if (Input.touchCount <= 0 && !Input.GetMouseButton(0))
        {
            //鼠标左键释放事件
            if (m_isMoveScroll)
            {
                // Starts the 0.5-second polling that shows or hides the jump-to-bottom button.
                StartCoroutine(OnDownToLastTalk());
            }
            //如果是弹起的，则if m_isMoveScroll说明是需要滚动动画的
            if (m_isMoveScroll)
            {
                // Inertia applies only when the content is taller than the screen; the speed is
                // the vertical mouse movement since m_autoPointPos.
                if (this.m_talkScroll.GetComponent<RectTransform>().sizeDelta.y > this.m_talkScreen.GetComponent<RectTransform>().sizeDelta.y)
                {
                    Vector3 endMousePos = Input.mousePosition;
                    Vector3 mouseUp = endMousePos;
                    mouseUp -= m_autoPointPos;
                    m_dragSpeed = mouseUp.y;
                    StartCoroutine(AutoMoveTo());
                }
            }

            //标记m_isMoveScroll为结束
            m_isMoveScroll = false;
        }

       
        
        
        //如果鼠标左键按下，则说明在下拉
        if (m_isMoveScroll)
        {
            //获取当前位置
            if (this.m_talkScroll.GetComponent<RectTransform>().sizeDelta.y < this.m_talkScreen.GetComponent<RectTransform>().sizeDelta.y)
            {
                // Content shorter than the screen cannot scroll, so the drag is dropped.
                this.m_isMoveScroll = false;
                return;
            }
            Vector3 curMousePos = Input.mousePosition;
            //计算目标位置
            curMousePos -= m_pointPos;

            //是否到达分界线，少显示一个
            if (curMousePos.y < 0.0f)
            {
                // A negative delta (dragging down) asks for an older message at the top, a
                // positive one for a newer one at the bottom. Each call does nothing unless the
                // view sits at the matching edge.
                talkScreenController.MoveUpATalk();
            }

            //是否到达分界限，多显示一个
            if (curMousePos.y > 0.0f)
            {
                talkScreenController.MoveDownATalk();
            }

            // Lower limit screen/2 - scroll/2: a downward drag that would pass it is clamped
            // there, and the mode becomes keep-in-place.
            if (this.m_talkScroll.GetComponent<RectTransform>().anchoredPosition.y + curMousePos.y <
                this.m_talkScreen.GetComponent<RectTransform>().sizeDelta.y / 2 -
                this.m_talkScroll.GetComponent<RectTransform>().sizeDelta.y / 2 &&
                curMousePos.y < 0.0f)
            {
                talkScreenController.downMoveMode = "文字保持原位";
                this.m_talkScroll.GetComponent<RectTransform>().anchoredPosition = new Vector2(0.0f,
                    this.m_talkScreen.GetComponent<RectTransform>().sizeDelta.y / 2 -
                    this.m_talkScroll.GetComponent<RectTransform>().sizeDelta.y / 2);
                this.m_pointPos = Input.mousePosition;
                this.m_autoPointPos = Input.mousePosition;
            }
            else
            {
                // Upper limit scroll/2 - screen/2 is the bottom of the content. Reaching it
                // switches to pull-to-bottom so new messages follow, but the view is snapped there
                // only on an upward drag.
                if (this.m_talkScroll.GetComponent<RectTransform>().anchoredPosition.y + curMousePos.y >=
                    this.m_talkScroll.GetComponent<RectTransform>().sizeDelta.y / 2 -
                    this.m_talkScreen.GetComponent<RectTransform>().sizeDelta.y / 2)
                {

                    talkScreenController.downMoveMode = "文字下拉到底";
                    if (curMousePos.y > 0.0f)
                    {
                        this.m_talkScroll.GetComponent<RectTransform>().anchoredPosition = new Vector2(0.0f,
                            this.m_talkScroll.GetComponent<RectTransform>().sizeDelta.y / 2 -
                            this.m_talkScreen.GetComponent<RectTransform>().sizeDelta.y / 2);
                        this.m_pointPos = Input.mousePosition;
                        this.m_autoPointPos = Input.mousePosition;
                    }

                }
                else
                {
                    talkScreenController.downMoveMode = "文字保持原位";
                    // Between the limits the view follows the pointer; resetting both start points
                    // makes the next frame's delta incremental.
                    this.m_talkScroll.GetComponent<RectTransform>().anchoredPosition = new Vector2(this.m_talkScroll.GetComponent<RectTransform>().anchoredPosition.x,this.m_talkScroll.GetComponent<RectTransform>().anchoredPosition.y + curMousePos.y);
                    this.m_pointPos = Input.mousePosition;
                    this.m_autoPointPos = Input.mousePosition;
                }
            }






        }

    }
    #endregion

    #endregion

    #region 协同（调整、等待自动运动结束）

    #region 向下对齐最后一个
    /// <summary>
    /// 向下对齐最后一个
    /// </summary>
    /// <returns>每0.5秒检查一次</returns>
    private IEnumerator OnDownToLastTalk()
    {
        while (true)
        {
            //判断条件
            int aidAll = talkScreenController.GapOfTheHideOfLast();
            // Shows the button once at least 5 stored messages are newer than the last drawn
            // block; for example, a gap of 6 shows it and 4 hides it.
            if (aidAll >= 5)
            {
                this.m_btnToDown.gameObject.SetActive(true);
            }
            else
            {
                this.m_btnToDown.gameObject.SetActive(false);
            }
            yield return new WaitForSeconds(0.5f);
        }
    }
    #endregion
    #region 自动向上移动
    /// <summary>
    /// 自动拖动到
    /// </summary>
    /// <returns>效果为按拖动速度惯性滚动</returns>
    private IEnumerator AutoMoveTo()
    {
        if(this.m_isAutoMovingScroll)
        {
            yield break;
        }
        this.m_isAutoMovingScroll = true;

        // The loop runs while m_dragSpeed and nowSpeed share a sign; each 0.05 s step moves by
        // nowSpeed, then moves nowSpeed 0.5 towards zero. Speed 2 gives steps of 2, 1.5, 1, 0.5
        // and 0, since 2/0 is positive infinity; then nowSpeed becomes -0.5 and the loop ends. A
        // speed of 0 gives NaN and no steps.
        float nowSpeed = m_dragSpeed;

       
        //开始移动到顶
        while (m_dragSpeed / nowSpeed > 0)
        {
            m_talkScroll.gameObject.GetComponent<RectTransform>().anchoredPosition =
                new Vector2(m_talkScroll.gameObject.GetComponent<RectTransform>().anchoredPosition.x,
                            m_talkScroll.gameObject.GetComponent<RectTransform>().anchoredPosition.y + nowSpeed);

            if (nowSpeed < 0.0f)
            {
                talkScreenController.MoveUpATalk();
            }
            if (nowSpeed > 0.0f)
            {
                talkScreenController.MoveDownATalk();
            }
            RectTransform rtScroll = m_talkScroll.gameObject.GetComponent<RectTransform>();
            RectTransform rtScreen = m_talkScreen.gameObject.GetComponent<RectTransform>();

            // Reaching either scroll limit clamps the position and ends the inertia at once.
            if (rtScroll.anchoredPosition.y > (rtScroll.sizeDelta.y - rtScreen.sizeDelta.y) / 2)
            {
                rtScroll.anchoredPosition = new Vector2(0, (rtScroll.sizeDelta.y - rtScreen.sizeDelta.y) / 2);
                this.m_isAutoMovingScroll = false;
                yield break;
            }
            else if (rtScroll.anchoredPosition.y < (rtScreen.sizeDelta.y - rtScroll.sizeDelta.y)/2)
                {
                rtScroll.anchoredPosition = new Vector2(0, (rtScreen.sizeDelta.y - rtScroll.sizeDelta.y) / 2 );
                this.m_isAutoMovingScroll = false;
                yield break;
            }

            if (nowSpeed < 0)
            {
                nowSpeed += 0.5F;
            }
            else
            {
                nowSpeed -= 0.5f;
            }
            yield return new WaitForSeconds(0.05f);
        }
        this.m_isAutoMovingScroll = false;
        yield break;
    }

    #endregion
    #endregion

    #region 按钮
  
	#region 频道大按钮
  
    /// <summary>
    /// 世界按钮
    /// </summary>
    public void OnWorldClick()
    {
      
        m_nowChannel = "【世界】";
        
        // Zeroing the speed stops any inertia before the channel's blocks are rebuilt.
        m_dragSpeed = 0.0f;
        talkScreenController.ChangeChannel("【世界】");
    }

    /// <summary>
    /// 公会按钮
    /// </summary>
    public void OnGuildClick()
    {
    
        m_nowChannel = "【公会】";
        m_dragSpeed = 0.0f;
        talkScreenController.ChangeChannel("【公会】");
     
    }

    /// <summary>
    /// 私聊按钮
    /// </summary>
    public void OnP2PClick()
    {
        m_nowChannel = "【私聊】";
        m_dragSpeed = 0.0f;
        talkScreenController.ChangeChannel("【私聊】");
    }

    /// <summary>
    /// 战斗按钮
    /// </summary>
    public void OnBattleClick()
    {
        m_nowChannel = "【战斗】";
        m_dragSpeed = 0.0f;
        talkScreenController.ChangeChannel("【战斗】");
    }
    /// <summary>
    /// 系统按钮
    /// </summary>
    public void OnSystemClick()
    {
        m_nowChannel = "【系统】";
        m_dragSpeed = 0.0f;
        talkScreenController.ChangeChannel("【系统】");
    }
	#endregion

	#region 底部布局
	/// ///////////////////////////////////////////////底部的布局////////////////////////////////
    public void OnSend()
    {
        // A second send while one is in progress is ignored.
        if (!m_isSendding)
        {
            m_isSendding = true;
        }
        else
        {
            return;
        }
        // Sending needs both the login and enter-world flags, which Awake sets to false.
        if (!m_isLogInOK)
        {
            m_isSendding = false;
            return;
        }
        if (!m_isIntoWorldOK)
        {
            m_isSendding = false;
            return;
        }
		m_talkScreen.SetActive(false);
		m_inputInner = m_inputChat.text;

        //空的验证////////////////////////////////////////////////
        string str1 = m_inputInner;
		if (str1 == string.Empty)
		{
			m_talkScreen.SetActive(true);
			m_isSendding = false;
			return;
		}



        //判断是不是私聊////////////////////////////////
        if (m_inputInner.Length > 0 && m_inputInner.ToCharArray()[0] =='@')
		{
            // Text of the form @name：body, with the full-width colon, is a private message;
            // without that colon it falls through to the channel send below.
            int i = 0;
            for(;i < m_inputInner.Length;i++)
            {
                if(m_inputInner.ToCharArray()[i] == '：')
                {
                    break;
                }
            }

            //判断发到哪里去
            //发世界
            if(i == m_inputInner.Length)
            {
                Debug.Log("发到世界");
            }
            //私聊
            else
            {
                // A colon as the last character means an empty body, so nothing is sent.
                if(m_inputInner[m_inputInner.Length - 1] == '：')
                {
                    m_talkScreen.SetActive(true);
                    m_isSendding = false;
                    return;
                }

                //已经提示可以说话
                string str = SB_Fliter.ins().fliter(m_inputInner.Substring(i + 1, m_inputInner.Length - i - 1));
                // For example, @abc：xy has the colon at index 4, giving name abc and body xy; only
                // the body is filtered.
                string nameOther =m_inputInner.Substring(1, i - 1);
                // A message addressed to the player's own name is dropped.
                if(nameOther == SydaVelTalking.m_playerNickName)
                {
                    m_talkScreen.SetActive(true);
                    m_isSendding = false;
                    return;
                }
                // The local echo appears only while the world or private channel is shown, but the
                // message is sent either way.
                if(m_nowChannel == "【世界】")
                {
                    talkScreenController.AddTalk("【私聊】", "@" + nameOther, str, TextColor.P2P, TextColor.P2P);
                }
                if (m_nowChannel == "【私聊】")
                {
                    talkScreenController.AddTalk("【私聊】", "@" + nameOther, str, TextColor.P2P, TextColor.P2P);
                }
                api_qj.SendToOnePlayer(m_inputInner.Substring(1, i - 1), str);
                
                m_inputChat.text = string.Empty;
                m_talkScreen.SetActive(true);
                m_isSendding = false;
                return;
            }

        }

        m_inputInner = SB_Fliter.ins().fliter(m_inputInner);

        m_inputChat.text = string.Empty;
        // Only the world and private cases draw and send; the input box is cleared for every
        // channel.
        switch (m_nowChannel)
        {
            case "【世界】":
                talkScreenController.AddTalk("【世界】", SydaVelTalking.m_playerNickName, m_inputInner, TextColor.World, TextColor.World);
                api_qj.SendToWorld(m_inputInner);
                break;
            case "【公会】":

                break;
            case "【私聊】":
                talkScreenController.AddTalk("【私聊】", SydaVelTalking.m_playerNickName, m_inputInner, TextColor.P2P, TextColor.P2P);
                api_qj.SendToOnePlayer("用户ID", m_inputInner);
                break;
            case "【战斗】":

                break;
            case "【系统】":

                break;
            default:
                break;
        }
        m_talkScreen.SetActive(true);
        m_isSendding = false;
       
    }


    #endregion

    /// <summary>
    /// 当这个游戏对象被Destroy了，则重置发送状态
    /// </summary>
    private void OnDestroy()
    {
        m_isSendding = false;
    }

    public void Up()
    {
    }

    #endregion
}
