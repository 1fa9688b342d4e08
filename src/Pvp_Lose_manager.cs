/*
 * Shows the PvP defeat panel. init records the new point total, shows the change and the current
 * rank, counts the daily PvP task and schedules back_onclick five seconds later. OnEnable
 * refreshes the rank icon and pops the panel in, releasing the click blocker when the animation
 * ends. back_onclick returns to PvE and the Pvp menu.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Pvp_Lose_manager : MonoBehaviour {

    public GameObject panal;
    public float rotate_time = 1f;
    public float fade_in_time = 1f;
    public float fade_out_time = 1f;
    public Image light_1;
    public Image light_2;

    public Image RankIconImg;
    public Text RankNameText, RankPointText, CurrentPointText;

    void Start()
    {
        panal.transform.localPosition = new Vector3(0, 0, 0);
        fade_in();
    }

    /// <summary>
    /// light_1 and light_2 pulse between opaque and clear every second, chained through the
    /// completion of light_2's tween.
    /// </summary>
    void fade_in()
    {
        light_1.DOFade(1, 1);
        light_2.DOFade(1, 1).OnComplete(fade_out);
    }

    void fade_out()
    {
        light_1.DOFade(0, 1);
        light_2.DOFade(0, 1).OnComplete(fade_in);
    }

    public void init(int winpoint)
    {
        CurrentPointText.text = winpoint + " 点";
        // Shows the difference from the stored total before overwriting it; a drop keeps its minus
        // sign, so 980 after 1000 shows -20.
        RankPointText.text = (winpoint - Game_Data.tribe.WinPoints).ToString();
        Game_Data.tribe.WinPoints = winpoint;
        // The rank comes from the stored pvp_info_data, not from winpoint.
        RankNameText.text = Define.rank_type[Game_Data.pvp_info_data.rankTypeEnum];
        RankIconImg.sprite = Preload.getInstance().pvp_rank_icon_list[Game_Data.pvp_info_data.rankTypeEnum];
        Game_Data.save_daliytask(Define.DaliyTaskType.kPvpBattle, 1);
        Audio_manager.Ins().play_battle_lose_sound();
        CancelInvoke("back_onclick");
        Invoke("back_onclick", 5f);
    }

    void OnEnable()
    {
        RankIconImg.sprite = Preload.getInstance().pvp_rank_icon_list[Game_Data.pvp_info_data.rankTypeEnum];
        panal.transform.localScale = new Vector3(0, 0, 1);
        start_anim();
    }

    void start_anim()
    {
        panal.transform.DOScale(1, 0.5f).SetEase(Ease.OutBack).OnComplete(()=>{
            Define.UI_Root_mngr.click_blocker.SetActive(false);
        });
    }

    public void replay_onclick()
    {
    }

    /// <summary>
    /// Sends main index, stage index and difficulty as action 1068 when no request is pending. The
    /// callback hides the panel, restarts the manual battle on the map and calls fight_boss one
    /// second later.
    /// </summary>
    void apply_boss_battle()
    {
        if (!Define.has_call_back)
            return;

        ActionParam param = new ActionParam();
        param["BigLevel"] = Game_Data.current_map_area.main_index;
        param["SmallLevel"] = Game_Data.current_map_area.stage_index;
        param["Difficulty"] = Game_Data.current_map_area.difficulty;
        NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream, true);
        Net.Instance.Send(1068, RequestFightCallback, param, true);
        Define.has_call_back = false;
        TimeOutManager.getInstance().start_timer();
    }

    void RequestFightCallback(ActionResult actionResult)
    {
        gameObject.SetActive(false);
        Define.current_boss.Clear();
        Define.UI_Root_mngr.manual_mngr.battle_again();
        Define.UI_Root_mngr.battle_mngr.switch_map(false);
        Invoke("fight_boss", 1);
        Define.has_call_back = true;
        TimeOutManager.getInstance().stop_timer();
    }

    void fight_boss()
    {
        Define.UI_Root_mngr.battle_mngr.combat_mngr.ready_to_fight_boss();
    }

    public void back_onclick()
    {
        // Cancels the auto-close so that a manual exit does not trigger a second one.
        CancelInvoke("back_onclick");
        gameObject.SetActive(false);
        Define.UI_Root_mngr.switch_to_pve();
        Define.UI_Root_mngr.switch_to_submenu(Define.UI_submenu.Pvp_Menu, false);
    }
}
