/*
 * Shows chat in a scroll rect using a pool of at most m_nMaxCount TextBlock objects, while m_temps
 * keeps every message stored per channel. New messages come in through AddTalk. Drags call
 * MoveUpATalk and MoveDownATalk, which move a block from one end of the pool to the other so it
 * shows the stored message just before or just after the drawn range. After each change the rect's
 * height is the sum of the block heights, and ResetPos stacks the blocks from the top down. The
 * scroll and screen rects are read from TalkUIControl's static fields, so those fields must be set
 * before any call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
/// <summary>
///  对话框滚动条控制器
/// </summary>
public class TalkScrollController
{
    #region 变量

    /// <summary>
    /// Read from TalkUIControl.RTtalkScroll in the constructor; its height is kept equal to the
    /// summed height of m_textBlocks.
    /// </summary>
    private RectTransform m_talkScroll;//对话滚动条
    public string downMoveMode = "文字下拉到底";//文字下推模式
    /// <summary>
    /// Drawn blocks in top-to-bottom order; once the count reaches m_nMaxCount, blocks are reused
    /// through ChangeTest instead of being created.
    /// </summary>
    public List<TextBlock> m_textBlocks = new List<TextBlock>();//文字区块列表
    /// <summary>
    /// Incremented at the start of each AddTalk, so the first message after a reset gets id 0,
    /// which becomes its block's id.
    /// </summary>
    private int m_nowID = -1;//当前ID
    public string m_talkChannel = "【世界】";//当前频道
    /// <summary>
    /// ChangeChannel clears this while it replays stored messages, so AddTalk does not store them a
    /// second time.
    /// </summary>
    private bool m_isAddString = true;//是否记录字符串、
    public StringController sconller;
    public RankOtherBlocks m_temps = new RankOtherBlocks();//排列其他区块
    public int m_nMaxCount = 12;

    #endregion

    #region 函数

    #region 构造函数

    /// <summary>
    ///  构造函数
    /// </summary>
    public TalkScrollController()
    {
        sconller = m_temps.scWorld;
        // Construction must come after TalkUIControl.Start assigns RTtalkScroll, which is the
        // order Start uses.
        m_talkScroll = TalkUIControl.RTtalkScroll;
        
    }
#endregion

    #region 重置位置

    /// <summary>
    ///  重置位置
    /// </summary>
    private void ResetPos()
    {
        float totalHeight = 0.0f;
        for (int i = 0; i < m_textBlocks.Count; i++)
        {
            // Block i is centred at half the scroll height, minus the heights above it, minus half
            // its own height. For example, scroll height 100 with blocks of 30 and 20 gives y = 35
            // and y = 10.
            m_textBlocks[i].position = new Vector2(0.0f, m_talkScroll.sizeDelta.y / 2 - totalHeight - m_textBlocks[i].height / 2);
            totalHeight += m_textBlocks[i].height;
        }
    }

    #endregion

    #region 清空

    /// <summary>
    ///  清空
    /// </summary>
    public void Clean()
    {
        // Also empties the current channel's stored messages, so unlike ChangeChannel nothing is
        // left to scroll back to.
        this.sconller.talkList.Clear();

        for (int i = 0; i < m_textBlocks.Count; i++)
        {
            m_textBlocks[i].Clean();
        }
        m_textBlocks.Clear();
        
        // Back to -1 so the next AddTalk numbers from 0.
        m_nowID = -1;

        GC.Collect();

        m_talkScroll.anchoredPosition = new Vector2(0.0f, 0.0f);
        // Zero height matches the now empty pool; AddTalk adds each new block's height back on.
        m_talkScroll.sizeDelta = new Vector2(m_talkScroll.sizeDelta.x, 0.0f);
    }

    #endregion

    #region 换频道

    /// <summary>
    ///  转换频道
    /// </summary>
    /// <param name="toChannel">频道</param>
    public void ChangeChannel(string toChannel)
    {
        // Drops every drawn block and zeroes the rect as Clean does, but leaves the stored
        // messages intact.
        for (int i = 0; i < m_textBlocks.Count; i++)
        {
            m_textBlocks[i].Clean();
        }
        m_textBlocks.Clear();
        GC.Collect();

        m_talkScroll.anchoredPosition = new Vector2(0.0f, 0.0f);
        m_talkScroll.sizeDelta = new Vector2(m_talkScroll.sizeDelta.x, 0.0f);
        ReturnChannel a;
        // Hands the current store, id and name to m_temps, which files the store under its channel
        // and returns the target channel's store.
        a = m_temps.ChangeChannel(new ReturnChannel(this.sconller, this.m_nowID, this.m_talkChannel), toChannel);
        this.m_talkChannel = a.channel;
        m_nowID = -1;
        sconller = a.m_sc;
        this.ToDown();
        this.m_isAddString = false;
        // Replays every stored message with storing off; once the pool is full, each one recycles
        // the top block, so the newest m_nMaxCount end up drawn.
        for (int i = 0; i < sconller.talkList.Count; i++)
        {
            this.AddTalk(sconller.talkList[i].m_channel, sconller.talkList[i].m_name, sconller.talkList[i].m_inner, TextColor.Parse(sconller.talkList[i].m_channel), TextColor.Parse(toChannel));
        }
        this.m_isAddString = true;


    }

    #endregion

    #region 最后一个相差id

    /// <summary>
    ///  最后一个相差多少
    /// </summary>
    /// <returns></returns>
    public int GapOfTheHideOfLast()
    {
        // Counts stored messages newer than the last drawn block by id difference. For example,
        // newest stored id 20 and last block id 14 gives 6; an empty pool gives 0.
        if (m_textBlocks.Count == 0)
        {
            return 0;
        }
        int lastid = m_textBlocks[m_textBlocks.Count-1].m_id;
        int lastAbso = sconller.talkList[sconller.talkList.Count - 1].m_id;

        return lastAbso - lastid;
    }

    #endregion

    #region 是否需要上移

    /// <summary>
    /// 向上是否需要处理
    /// </summary>
    /// <returns></returns>
    private bool IsNeedUpMove()
    {
        RectTransform screen = TalkUIControl.RTtalkScreen;
        RectTransform scroll = this.m_talkScroll;
        float dist = scroll.sizeDelta.y - screen.sizeDelta.y;

        // True only when y is at or below (screen - scroll) / 2, the lowest position the drag code
        // allows. With centred rects, that is where the top of the drawn blocks meets the top of
        // the screen.
        if (dist / 2 + scroll.anchoredPosition.y > 0)
        {
            return false;
        }
        return true;
    }
    #endregion

    #region 是否需要下移

    /// <summary>
    ///向下是否需要处理
    /// </summary>
    /// <returns></returns>
    private bool IsNeedDownMove()
    {
        RectTransform screen = TalkUIControl.RTtalkScreen;
        RectTransform scroll = this.m_talkScroll;
        float dist = scroll.sizeDelta.y - screen.sizeDelta.y;

        // Mirror test: true only when y is at or above (scroll - screen) / 2, where the bottom of
        // the drawn blocks meets the bottom of the screen.
        if (dist / 2 - scroll.anchoredPosition.y > 0)
        {
            return false;
        }
        return true;
    }
    #endregion

    #region 向上移动一对话

    /// <summary>
    ///  向上移动一对话
    /// </summary>
    public void MoveUpATalk()
    {
        if (!IsNeedUpMove())
        {
            return;
        }
        if (sconller.talkList.Count == 0)
        {
            return;
        }

        // multi is the id distance from the oldest stored message to the first drawn block; 0 or
        // less means nothing older is stored.
        int lastAbso = sconller.talkList[0].m_id;
        int firstid = m_textBlocks[0].GetID();
        int multi = firstid - lastAbso;
        if (multi <= 0)
        {
            return;
        }
        // multi - 1 serves as a talkList index, which names the message just before the first
        // block while talkList ids rise by one per entry. For example, oldest id 40 and first
        // block 45 gives index 4, id 44.
        multi -= 1;
        // The bottom block becomes the new top block, so the pool size stays the same.
        TextBlock tb = m_textBlocks[m_textBlocks.Count-1];

        m_textBlocks.RemoveAt(m_textBlocks.Count-1);
        m_textBlocks.Insert(0, tb);
        float h = tb.height;
        Color textColor;
        textColor = new Color();
        // Colour comes from the message's own channel; an unlisted channel keeps the all-zero
        // Color.
        switch (sconller.talkList[multi].m_channel)
        {
            case "【世界】":
                textColor = TextColor.World; break;
            case "【公会】":
                textColor = TextColor.Guild;
                break;
            case "【私聊】":
                textColor = TextColor.P2P; break;
            case "【战斗】":
                textColor = TextColor.Battle; break;
            default:
                break;
        }
        Color otherColor = textColor;
        tb.ChangeTest(sconller.talkList[multi].m_id, sconller.talkList[multi].m_channel, sconller.talkList[multi].m_name, sconller.talkList[multi].m_inner, textColor, otherColor, m_talkScroll.sizeDelta.x, new Vector2(0.0f, 0.0f));
        m_talkScroll.sizeDelta = new Vector2(m_talkScroll.sizeDelta.x, m_talkScroll.sizeDelta.y - h + tb.height);
        // Raising y by half the old height plus half the new one keeps the remaining blocks still
        // on screen. The rect grew by new minus old, and those blocks moved down by the new height
        // inside it.
        m_talkScroll.anchoredPosition = new Vector2(0.0f, m_talkScroll.anchoredPosition.y + h / 2 + tb.height / 2);
    
        this.ResetPos();
    }
    #endregion

    #region 向下移动一对话

    /// <summary>
    ///  向下移动一对话
    /// </summary>
    public void MoveDownATalk()
    {
        if (!IsNeedDownMove())
        {
            return;
        }
        bool isIdAdd = false;
        if (sconller.talkList.Count == 0)
        {
            return;
        }
        // If the last block's id is older than every stored message, it is set to the oldest
        // stored id so the index below comes out as 0.
        if (m_textBlocks[m_textBlocks.Count - 1].GetID() < sconller.talkList[0].m_id)
        {
            m_textBlocks[m_textBlocks.Count - 1].GiveID(sconller.talkList[0].m_id);
            isIdAdd = true;
        }
        int lastAbso = sconller.talkList[sconller.talkList.Count - 1].m_id;
        int lastid = m_textBlocks[m_textBlocks.Count - 1].GetID();
        int multi = lastAbso - lastid;
        if (multi <= 0)
        {
            return;
        }
        // Turns the count of newer messages into the index of the next one. For example, 10 stored
        // with ids 30 to 39 and last block 35 gives 4 newer, index 6, id 36. If the id was raised
        // to 30, the result is 1, and the decrement makes it 0.
        multi = sconller.talkList.Count - multi;

        if (isIdAdd)
        {
            multi--;
        }
        // The top block becomes the new bottom block.
        TextBlock tb = m_textBlocks[0];
       
       
        m_textBlocks.RemoveAt(0);
        m_textBlocks.Add(tb);
        float h = tb.height;
        Color textColor;
        textColor = new Color();
        switch (sconller.talkList[multi].m_channel)
        {
            case "【世界】":
                textColor = TextColor.World; break;
            case "【公会】":
                textColor = TextColor.Guild;
                break;
            case "【私聊】":
                textColor = TextColor.P2P; break;
            case "【战斗】":
                textColor = TextColor.Battle; break;
            default:
                break;
        }
        Color otherColor = textColor;
        tb.ChangeTest(sconller.talkList[multi].m_id, sconller.talkList[multi].m_channel, sconller.talkList[multi].m_name, sconller.talkList[multi].m_inner, textColor, otherColor, m_talkScroll.sizeDelta.x, new Vector2(0.0f, 0.0f));
        m_talkScroll.sizeDelta = new Vector2(m_talkScroll.sizeDelta.x, m_talkScroll.sizeDelta.y- h + tb.height);
        // Mirror of MoveUpATalk: lowering y by half of each height keeps the remaining blocks
        // still while the top one leaves.
        m_talkScroll.anchoredPosition = new Vector2(0.0f, m_talkScroll.anchoredPosition.y - h / 2 - tb.height/2);
        this.ResetPos();
    }
    #endregion

    #region 添加对话

    /// <summary>
    ///  添加一个对话
    /// </summary>
    /// <param name="chanel">频道</param>
    /// <param name="playerNickName">玩家的昵称</param>
    /// <param name="innerStr">文字</param>
    public void AddTalk(string chanel, string playerNickName, string innerStr, Color textColor, Color otherColor)
    {
        // Numbered even when the message is only stored and not drawn.
        this.m_nowID++;
        if (this.m_isAddString)
        {
            // Stored per channel so scrolling and channel switches can bring it back later.
            this.m_temps.Add(chanel, playerNickName, innerStr);
        }
        // Outside the pull-to-bottom and keep-in-place modes, and in keep-in-place mode at capacity,
        // the message is only stored; MoveDownATalk draws it as the player scrolls down.
        if (this.downMoveMode != "文字下拉到底" && (this.downMoveMode != "文字保持原位" || this.m_textBlocks.Count >= m_nMaxCount))
        {
            return;
        }

        if (this.m_textBlocks.Count >= m_nMaxCount)
        {
          
            // Pool full: the top block is reused for the new bottom message instead of creating
            // one.
            TextBlock tb = m_textBlocks[0];
           
            m_textBlocks.RemoveAt(0);
            m_textBlocks.Add(tb);
            float h = tb.height;
            tb.ChangeTest(m_nowID, chanel, playerNickName, innerStr, textColor, otherColor, m_talkScroll.sizeDelta.x,new Vector2(0.0f, 0.0f));
            // Height changes by new minus old block height, so it stays the sum of the blocks.
            m_talkScroll.sizeDelta = new Vector2(m_talkScroll.sizeDelta.x, m_talkScroll.sizeDelta.y - h + tb.height);
            if(downMoveMode == "文字下拉到底")
            {
                // Short content is top-aligned at screen/2 - scroll/2; taller content is
                // bottom-aligned at scroll/2 - screen/2 so the newest line shows. For example,
                // screen 300 and scroll 500 gives y = 100.
                if (m_talkScroll.sizeDelta.y <= TalkUIControl.RTtalkScreen.sizeDelta.y)
                {
                    m_talkScroll.anchoredPosition = new Vector2(0.0f, TalkUIControl.RTtalkScreen.sizeDelta.y / 2 - m_talkScroll.sizeDelta.y / 2);
                }
                else
                {
                    m_talkScroll.anchoredPosition = new Vector2(0.0f, m_talkScroll.sizeDelta.y / 2 - TalkUIControl.RTtalkScreen.sizeDelta.y / 2);
                }
            }
            if(downMoveMode == "文字保持原位")
            {
                if(m_talkScroll.sizeDelta.y <= TalkUIControl.RTtalkScreen.sizeDelta.y)
                {
                    m_talkScroll.anchoredPosition = new Vector2(0.0f, TalkUIControl.RTtalkScreen.sizeDelta.y / 2 - m_talkScroll.sizeDelta.y/2);
                }
                else
                {
                    m_talkScroll.anchoredPosition = new Vector2(0.0f, m_talkScroll.anchoredPosition.y - tb.height / 2 + h / 2);
                   
                }
            }
            this.ResetPos();
            return;
        }

        // Below capacity, a fresh block is created and the rect grows by its height.
        TextBlock tbnew = new TextBlock();
        tbnew.Init(m_nowID, chanel, playerNickName, innerStr, textColor, otherColor,m_talkScroll.sizeDelta.x, new Vector2(0.0f, 0.0f));
        m_textBlocks.Add(tbnew);
        m_talkScroll.sizeDelta = new Vector2(m_talkScroll.sizeDelta.x, m_talkScroll.sizeDelta.y + tbnew.height);
        if (downMoveMode == "文字下拉到底")
        {
            if (m_talkScroll.sizeDelta.y <= TalkUIControl.RTtalkScreen.sizeDelta.y)
            {
                m_talkScroll.anchoredPosition = new Vector2(0.0f, TalkUIControl.RTtalkScreen.sizeDelta.y / 2 - m_talkScroll.sizeDelta.y / 2);
            }
            else
            {
                m_talkScroll.anchoredPosition = new Vector2(0.0f, m_talkScroll.sizeDelta.y / 2 - TalkUIControl.RTtalkScreen.sizeDelta.y / 2);
            }
        }
        if (downMoveMode == "文字保持原位")
        {
            if (m_talkScroll.sizeDelta.y <= TalkUIControl.RTtalkScreen.sizeDelta.y)
            {
                m_talkScroll.anchoredPosition = new Vector2(0.0f, TalkUIControl.RTtalkScreen.sizeDelta.y / 2 - m_talkScroll.sizeDelta.y / 2);
            }
            else
            {
                // Lowering y by half the new height cancels the half that the top edge rose when
                // the rect grew, so text already shown stays put.
                m_talkScroll.anchoredPosition = new Vector2(0.0f, m_talkScroll.anchoredPosition.y - tbnew.height / 2);

            }
        }
        this.ResetPos();
        return;
    }

    #endregion
    #region 向下到底的自动调整

    /// <summary>
    ///  向下到底的自动调整
    /// </summary>
    public void ToDown()
    {
   
        // Short content is just top-aligned; otherwise the pool is refilled with the newest stored
        // messages and bottom-aligned.
        if (m_talkScroll.sizeDelta.y <= TalkUIControl.RTtalkScreen.sizeDelta.y)
        {
            m_talkScroll.anchoredPosition = new Vector2(0.0f, TalkUIControl.RTtalkScreen.sizeDelta.y / 2 - m_talkScroll.sizeDelta.y / 2);
        }
        else
        {
            // With fewer stored messages than the pool size, blocks 0 to Count-1 get them in
            // order, so the pool must already hold at least that many blocks.
            if (sconller.talkList.Count < m_nMaxCount)
            {
                for (int i = 0; i < sconller.talkList.Count; i++)
                {
                    StringInner inner = sconller.talkList[i];
                    
                    m_textBlocks[i].ChangeTest(inner.m_id, inner.m_channel, inner.m_name, inner.m_inner, TextColor.Parse(inner.m_channel), TextColor.Parse(inner.m_channel), m_talkScroll.sizeDelta.x,new Vector2(0.0f,0.0f));
                }
            }
            else
            {
                // Takes the last m_nMaxCount messages. For example, 30 stored with a limit of 12
                // copies indices 18 to 29 into blocks 0 to 11.
                for (int i = sconller.talkList.Count - this.m_nMaxCount; i < sconller.talkList.Count; i++)
                {
                    StringInner inner = sconller.talkList[i];
                    m_textBlocks[i - sconller.talkList.Count + this.m_nMaxCount].ChangeTest(inner.m_id, inner.m_channel, inner.m_name, inner.m_inner, TextColor.Parse(inner.m_channel), TextColor.Parse(inner.m_channel), m_talkScroll.sizeDelta.x, new Vector2(0.0f, 0.0f));
                }
            }
            // Refilled blocks may change height, so the total is summed from scratch rather than
            // adjusted.
            float totalH = 0.0f;
            for (int i = 0; i < m_textBlocks.Count; i++)
            {
                totalH += m_textBlocks[i].height;
            }

           
            m_talkScroll.sizeDelta = new Vector2(m_talkScroll.sizeDelta.x, totalH);
            m_talkScroll.anchoredPosition = new Vector2(0.0f, m_talkScroll.sizeDelta.y/2 - TalkUIControl.RTtalkScreen.sizeDelta.y / 2);
        }
        this.ResetPos();

        // Being at the bottom again means new messages should follow.
        this.downMoveMode = "文字下拉到底";
     
    }
    #endregion
    #region 隐藏

    /// <summary>
    ///  隐藏
    /// </summary>
    /// <param name="isHide">是否激活</param>
    public void Hide(bool isHide)
    {
        for (int i = 0; i < m_textBlocks.Count; i++)
        {
            // isHide goes straight to SetActive, so true shows the blocks.
            m_textBlocks[i].SetActive(isHide);
        }
    }
    #endregion

    #endregion
}
