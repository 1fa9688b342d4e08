/*
 * Runs a fishing menu with three ways to get a fish: a gold try played as a mini-game, a diamond
 * try that is free once its timer has passed, and a ten-fish diamond draw. Prices are checked
 * locally, then a numbered request goes out through Net.Instance.Send, and each callback charges
 * the player, adds fish to Game_Data.warehouse_stock and shows tips. Define.has_call_back acts as
 * a shared one-request gate: each send clears it and starts TimeOutManager's timer, and the
 * callbacks set it again. After a gold round, request 1046 reloads prices and the diamond timer,
 * and update_fishg_ui redraws the panels and the countdown.
 */
using System;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine;
using UnityEngine.UI;

public class Fish_menu_mamager : MonoBehaviour
{
    public GameObject yuerLayer;

    public List<GameObject> yuerBtnList = new List<GameObject>();
    public GameObject StartButtonObj;

    public GameObject fishLayer;
    public Fishing_Game_manager fishing_game;

    public GameObject yuerBg;
    public Button humianBtn;

    /// <summary>
    /// Cursor into yuerBtnList for the one-by-one reveal and hide steps; revealing moves it up,
    /// hiding moves it down.
    /// </summary>
    private int indext;

    /// <summary>
    /// Becomes true only after every yuer button has been revealed; yuer_select_btn_click ignores
    /// clicks until then.
    /// </summary>
    private bool btn_click_enable;
    private bool btn_start_enable;

    public GameObject OneBtnObj;
    public GameObject TenBtnObj;

    private List<int> fish_id_list = new List<int>();


    public GameObject freeTextPanal;
    public Text freeText;
    public GameObject goldTextPanal;
    public Text goldText;
    public Text diamonTimeText;
    /// <summary>
    /// True while the next free diamond try is still in the future; Update draws the countdown only
    /// while it is set.
    /// </summary>
    private bool state_timer;

    public GameObject zhuanshiGameObj;
    public GameObject zhuanshifreeGameObj;

    /// <summary>
    /// Carried from zhuanshi_fishing to DiamondFishingCallback: true means the callback resets the
    /// 24-hour free timer instead of taking 50 diamonds.
    /// </summary>
    private bool free_diamon_fishing;
    /// <summary>
    /// Captured in start_btn_click before the free counter drops, so GoldFishingCallback knows
    /// whether to charge gold.
    /// </summary>
    private bool free_gold_fishing;

    /// <summary>
    /// Position in fish_id_list of the next fish that show_one_by_one announces.
    /// </summary>
    private int fish_index;



    private void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
        // Shows the one and ten buttons and draws the price panels from whatever Game_Data holds
        // at start.
        OneBtnObj.SetActive(true);
        TenBtnObj.SetActive(true);
        update_fishg_ui();
    }


    public void humian_btn_click()
    {
        // Moves the panel to its pre-start state; the one and ten buttons stay hidden until
        // GetFishingInfoDataCallback shows them again.
        StartButtonObj.SetActive(true);
        humianBtn.interactable = false;
        OneBtnObj.SetActive(false);
        TenBtnObj.SetActive(false);
    }


    /// <summary>
    /// A free gold try is taken from the local counter here, before the server is called. Gold is
    /// only checked here and is deducted later, in GoldFishingCallback, for a paid try.
    /// </summary>
    public void start_btn_click()
    {
        // Must be read before the decrement below: with one free try left it is true and the
        // counter then drops to 0.
        free_gold_fishing = Game_Data.FreeGoldFishingCount > 0;
        if (Game_Data.FreeGoldFishingCount>0)
        {
            Game_Data.FreeGoldFishingCount--;
        }
        else if( Game_Data.tribe.gold >= Game_Data.GoldFishingCost)
        {

        }
        else
        {
            // Neither a free try nor enough gold, so only the tip is shown and the menu stays as
            // it was.
            string showstr = Language_manager.get_value(global::Define.string_type.Tip, "disable4fishing_gold");
            Common.tip(showstr);
          
            return;
        }

        StartButtonObj.SetActive(false);

        fishLayer.SetActive(true);

        // The fishing layer sits at x 0 for right-hand habit and x -120 otherwise; y is -36 in
        // both cases.
        if (Define.right_hand_habit)
        {
            fishLayer.transform.localPosition = Common.set_v3(0, -36, 0);
        }
        else
        {
            fishLayer.transform.localPosition = Common.set_v3(-120, -36, 0);
        }


        // Random.Range with int bounds excludes the upper bound, so deft is 1 to 10.
        int deft = UnityEngine.Random.Range(1, 11);

        fish_start(deft);
        OneBtnObj.SetActive(false);
        TenBtnObj.SetActive(false);
        // Stays true until get_fish_succ or get_fish_fail clears it.
        Define.FinshingState = true;
    }


    private void yuer_btn_onebyone_out()
    {
        // Each call shows the next button; once indext passes the last one the repeating invoke is
        // cancelled and selection clicks are allowed.
        if (indext >= yuerBtnList.Count)
        {
            CancelInvoke("yuer_btn_onebyone_out");
            btn_click_enable = true;
            return;
        }
        yuerBtnList[indext].SetActive(true);
        indext++;
    }



    private void yuer_btn_onebyone_in()
    {
        // Walks indext back down, hiding one button per call; when it falls below 0 the repeat
        // stops and the one and ten buttons return.
        if (indext < 0)
        {
            CancelInvoke("yuer_btn_onebyone_in");
            btn_start_enable = false;

            OneBtnObj.SetActive(true);
            TenBtnObj.SetActive(true);

            return;
        }
        yuerBtnList[indext].SetActive(false);
        indext--;
    }

    public void back_to_humian()
    {


    }

    public void yuer_select_btn_click()
    {

        if (!btn_click_enable)
            return;

        for (int i = 0; i < yuerBtnList.Count; i++)
        {
            yuerBtnList[i].SetActive(false);
        }


        StartButtonObj.SetActive(false);
        yuerBg.SetActive(false);

        fishLayer.SetActive(true);

        int deft = UnityEngine.Random.Range(1, 11);

        fish_start(deft);
    }


    public void fish_start(int deft)
    {

        Define.UI_Root_mngr.JoyStick.SetActive(true);

        // The mini-game gets the pair deft and deft + 10; with deft 4 that is init(4, 14).
        fishing_game.init(deft, deft + 10);

        Define.UI_Root_mngr.EtcJoyStick.rest();
    }


    public void get_fish_succ()
    {

        // The reward request is started before the fishing layer and joystick are hidden and
        // FinshingState is cleared.
        apply_gold_fishing();


        fishLayer.SetActive(false);
        Define.UI_Root_mngr.JoyStick.SetActive(false);
        Define.FinshingState = false;


    }

    private void apply_gold_fishing()
    {

        // If another request is in flight, the reward is retried through delay_apply_fish every
        // 0.05 s rather than dropped.
        if (!Define.has_call_back)
        {
            Invoke("delay_apply_fish", 0.05f);
            return;
        }

        // add fish
        NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream, true);
        // Request 1045 returns the caught fish; the gate stays closed and the timeout timer runs
        // until GoldFishingCallback.
        Net.Instance.Send(1045, GoldFishingCallback, null, true);
        Define.has_call_back = false;
        TimeOutManager.getInstance().start_timer();
    }

    private void GoldFishingCallback(ActionResult actionResult)
    {
        Define.has_call_back = true;
        TimeOutManager.getInstance().stop_timer();

        // The server picks the fish; its id indexes Base_Data.fish for the icon, builds the name
        // key (id 7 gives name_fish_7) and selects the warehouse counter.
        int id = int.Parse(actionResult["fish_id"].ToString());

        Sprite sp = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_FISH, Base_Data.fish[id].icon_index);


        string nid = string.Format("name_fish_{0:D}", id);
        string neme = Language_manager.get_value(Define.string_type.Ui, nid);


        string showstr = neme + "x1";


        // Gold is charged only for a try that start_btn_click did not take from the free tries.
        if (!free_gold_fishing)
        {
            Game_Data.tribe.gold -= Game_Data.GoldFishingCost;
            Define.UI_Root_mngr.refresh_date();
        }

        Game_Data.warehouse_stock.fishes[id]++;



        Tip_popmenu tipmenu = Define.UI_Root_mngr.open_popmenu_and_get_manager<Tip_popmenu>(Define.UI_popmenu.Tip_popmenu, true);
        string tip = Language_manager.get_value(Define.string_type.Tip, "putin_ceel");
        tipmenu.init("tip_reward_title", showstr, tip, sp);

        // Confirming and closing the popup both lead to tip_end, which reloads fishing info from
        // the server.
        tipmenu.sure_click = tip_end;
        tipmenu.exit_click = tip_end;

        //任务
        Game_Data.save_daliytask(Define.DaliyTaskType.kFishing, 1);
    }

    private void delay_apply_fish()
    {
        // Re-arms itself until the gate opens; CancelInvoke drops any pending duplicate before the
        // next call is scheduled.
        if (!Define.has_call_back)
        {
            CancelInvoke("delay_apply_fish");
            Invoke("delay_apply_fish", 0.05f);
            return;
        }


        // add fish
        NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream, true);
        Net.Instance.Send(1045, GoldFishingCallback, null, true);
        Define.has_call_back = false;
        TimeOutManager.getInstance().start_timer();
    }


    private void tip_end()
    {
        apply_fish_msg();
    }

    private void apply_fish_msg()
    {

        if (!Define.has_call_back)
        {
            // Either waits for the gate in 0.1 s steps or sends request 1046 at once.
            Invoke("delay_apply_fish_msg", 0.1f);
        }
        else
        {
            delay_apply_fish_msg();
        }




    }

    private void delay_apply_fish_msg()
    {
        if (!Define.has_call_back)
        {
            CancelInvoke("delay_apply_fish_msg");
            Invoke("delay_apply_fish_msg", 0.1f);
            return;
        }

        NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream, true);
        // Request 1046 loads the free gold count, the gold cost and the next free diamond time.
        Net.Instance.Send(1046, GetFishingInfoDataCallback, null, true);
        Define.has_call_back = false;
        TimeOutManager.getInstance().start_timer();
    }

    private void GetFishingInfoDataCallback(ActionResult actionResult)
    {

        Game_Data.FreeGoldFishingCount = int.Parse(actionResult["FreeFishingCount"].ToString());
        Game_Data.GoldFishingCost = int.Parse(actionResult["GoldFishingCost"].ToString());

        // A cost of 0 from the server is replaced by 1000.
        if (Game_Data.GoldFishingCost == 0)
            Game_Data.GoldFishingCost = 1000;

        string dfish = actionResult["DiamondFishingTime"].ToString();


        Game_Data.DiamondFishingTime = DateTime.Parse(dfish);


        // Restores the start and diamond buttons hidden when the round began, then redraws the
        // prices.
        StartButtonObj.SetActive(true);
        OneBtnObj.SetActive(true);
        TenBtnObj.SetActive(true);


        update_fishg_ui();

        // The gate reopens only after the panels have been redrawn.
        Define.has_call_back = true;
        TimeOutManager.getInstance().stop_timer();
    }

    public void get_fish_fail()
    {
        fishLayer.SetActive(false);

        Define.UI_Root_mngr.JoyStick.SetActive(false);



        string showstr = Language_manager.get_value(Define.string_type.Tip, "fish_run");

        Common.tip(showstr);

        // The fail tip is followed 2.1 s later by tip_end, so a lost fish also reloads fishing
        // info.
        Invoke("tip_end", 2.1f);

        Define.FinshingState = false;

     

    }
    //返回到大厅按钮回调

    public void back_to_op_menu()
    {
        // Leaving is blocked while a request is pending.
        if (!Define.has_call_back)
            return;

        Define.UI_Root_mngr.switch_to_submenu(global::Define.UI_submenu.Manor_Menu, true, true);
    }

    public void switch_to_creel_menu()
    {
        if (!Define.has_call_back)
            return;


        Define.UI_Root_mngr.switch_to_submenu(global::Define.UI_submenu.Creel_menu, false, false);
    }


    //钻石钩鱼
    public void zhuanshi_fishing()
    {
        DateTime nbTime = Game_Data.DiamondFishingTime;

       
        // Free once the stored time has passed; otherwise 50 diamonds are checked here and taken
        // in DiamondFishingCallback.
        if (DateTime.Now >= nbTime)
        {
            apply_diamon();

            free_diamon_fishing = true;
        }
        else
        {
            if ( Game_Data.tribe.diamond >= 50)
            {
                free_diamon_fishing = false;

                apply_diamon();
            }
            else
            {
             
                string tip = Language_manager.get_value(Define.string_type.Tip, "disable4fishing_diamond");
                Common.tip(tip);
                return;
            }
        }
 

    }


    private void apply_diamon()
    {

        // Unlike the gold path, a click while a request is pending is dropped rather than retried.
        if (!Define.has_call_back)
            return;


        NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream, true);
        Net.Instance.Send(1047, DiamondFishingCallback, null, true);
        Define.has_call_back = false;
        TimeOutManager.getInstance().start_timer();

    }

    private void DiamondFishingCallback(ActionResult actionResult)
    {

        if (!free_diamon_fishing)
        {
            Game_Data.tribe.diamond -= 50;
            Define.UI_Root_mngr.refresh_date();
        }
        else
        {
            DateTime nowtime = DateTime.Now;
            // The next free try is set 24 hours ahead on the device clock.
            Game_Data.DiamondFishingTime = nowtime.AddHours(24);
        }



        int id = int.Parse(actionResult["fish_id"].ToString());

        string nid = string.Format("name_fish_{0:D}", id);

        string congratulate_getfish = Language_manager.get_value(Define.string_type.Tip, "congratulate_getfish");


        // The tip joins the congratulation text, the fish name and "x1".
        string showstr = congratulate_getfish + Language_manager.get_value(Define.string_type.Ui, nid) + "x1";

        Common.tip(showstr);

        Game_Data.warehouse_stock.fishes[id]++;


        update_fishg_ui();
        Game_Data.save_daliytask(Define.DaliyTaskType.kFishing, 1);

        Define.has_call_back = true;
        TimeOutManager.getInstance().stop_timer();
    }

    public void ten_fishing()
    {

        // Ten fish cost 500 diamonds: checked here, taken in Diamond10FishingCallback.
        if ( Game_Data.tribe.diamond >= 500)
        {
            apply_ten_diamon();
        }
        else
        {

            string e = Language_manager.get_value(Define.string_type.Tip, "disable4fishing_diamond");
            Common.tip(e);
            return;
        }
    }
    private void apply_ten_diamon()
    {

        if (!Define.has_call_back)
            return;


        NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream, true);
        Net.Instance.Send(1048, Diamond10FishingCallback, null, true);
        Define.has_call_back = false;
        TimeOutManager.getInstance().start_timer();
    }
    private void Diamond10FishingCallback(ActionResult actionResult)
    {

        Define.has_call_back = true;
        TimeOutManager.getInstance().stop_timer();

        Game_Data.tribe.diamond -= 500;

        Define.UI_Root_mngr.refresh_date();
        Game_Data.save_daliytask(Define.DaliyTaskType.kFishing, 1);

        // MSG holds ids joined by '-': "3-7-12" gives ids 3, 7 and 12, each added to the warehouse
        // right away.
        string idlist = actionResult["MSG"].ToString();

        string[]  idsarry = idlist.Split('-');

        fish_id_list.Clear();
        fish_index = 0;
        for (int i=0;i< idsarry.Length; i++)
        {
            int idt = int.Parse(idsarry[i]);

            fish_id_list.Add(idt);

            Game_Data.warehouse_stock.fishes[idt]++;

        }
       
        // The tips then appear one every 0.5 s, starting after 0.1 s.
        InvokeRepeating("show_one_by_one", 0.1f, 0.5f);

    }


    private void show_one_by_one()
    {
        // Stops the repeat once every id has been announced.
        if (fish_index >= fish_id_list.Count)
        {
            CancelInvoke("show_one_by_one");
            return;
        }
   
        int idt = fish_id_list[fish_index];


        string nid = string.Format("name_fish_{0:D}", idt);

        string congratulate_getfish = Language_manager.get_value(Define.string_type.Tip, "congratulate_getfish");


        string showstr = congratulate_getfish + Language_manager.get_value(Define.string_type.Ui, nid) + "x1";

        Common.tip(showstr);
        fish_index++;
    }


    //更新Ui
    private void update_fishg_ui()
    {
        // With free tries left, the count panel replaces the gold price panel.
        if (Game_Data.FreeGoldFishingCount > 0)
        {
            freeTextPanal.SetActive(true);
            goldTextPanal.SetActive(false);

            freeText.text = string.Empty + Game_Data.FreeGoldFishingCount + string.Empty;
        }
        else
        {
            freeTextPanal.SetActive(false);
            goldTextPanal.SetActive(true);
            goldText.text = Common.convert_int_to_string(Game_Data.GoldFishingCost);
        }

        DateTime nbTime = Game_Data.DiamondFishingTime;

        Common.log("上一次免费钻石钓鱼时间" + nbTime);
        // A stored time at or before now means the free diamond button shows; otherwise the paid
        // button shows and Update runs the countdown.
        if (DateTime.Now >= nbTime)
        {
            zhuanshifreeGameObj.SetActive(true);
            zhuanshiGameObj.SetActive(false);

            state_timer = false;
        }
        else
        {
            zhuanshifreeGameObj.SetActive(false);
            zhuanshiGameObj.SetActive(true);

            state_timer = true;
        }

    }

    // Update is called once per frame
    void Update()
    {

        if (!state_timer)
            return;

        TimeSpan nowtime = Game_Data.DiamondFishingTime - DateTime.Now;

        // Once the remaining time reaches zero the free button returns and the countdown stops.
        if (TimeSpan.Zero >= nowtime)
        {
            zhuanshifreeGameObj.SetActive(true);
            zhuanshiGameObj.SetActive(false);
            state_timer = false;
        }
        else
        {
            zhuanshifreeGameObj.SetActive(false);
            zhuanshiGameObj.SetActive(true);
            state_timer = true;

            string strtime = nowtime.ToString();

          

            // For spans under a day TimeSpan text starts with hh:mm:ss, so 05:03:07.1234567 shows
            // as 05:03:07.
            diamonTimeText.text = strtime.Substring(0, 8);
        }

    }
}
