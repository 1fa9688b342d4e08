/*
 * Shows the PvP victory panel. init stores the new point total, shows the gain and records tasks
 * and sound; 0.5 s later play_anim compares the rank implied by the points with the stored rank. A
 * higher rank plays a rank-specific effect whose end updates the rank text and icon; otherwise the
 * stored rank is shown at once. The five-second auto-close starts from play_anim, and back_onclick
 * returns to PvE and the Pvp menu.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Pvp_Win_manager : MonoBehaviour {

    public GameObject panal;
    public float rotate_time = 1f;
    public float fade_in_time = 1f;
    public float fade_out_time = 1f;
    public Image light_1;
    public Image light_2;
    public Image light_3;

    public Image RankIconImg;
    public Text RankNameText, RankPointText, CurrentPointText;

    public Transform EffectPos;

    void Start()
    {
        panal.transform.localPosition = new Vector3(0, 0, 0);
        fade_in();
    }

    

    /// <summary>
    /// The difference is shown with a leading plus, so 1020 after 1000 shows +20. WinPoints has to
    /// be stored before play_anim runs, because play_anim derives the new rank from it.
    /// </summary>
    public void init(int winpoint)
    {
        CurrentPointText.text = winpoint + " 点";
        RankPointText.text ="+"+(winpoint - Game_Data.tribe.WinPoints).ToString();
        Game_Data.tribe.WinPoints = winpoint;

        Invoke("play_anim",0.5f);
        Game_Data.save_daliytask(Define.DaliyTaskType.kPvpBattle, 1);
        Game_Data.save_foevertask(Define.ForEverTaskType.kPVpWin,1);
        Audio_manager.Ins().play_battle_win_sound();
    }
    void play_anim()
    {
        int new_rank = Common.get_pvp_rank_by_winpoint(Game_Data.tribe.WinPoints);
        // pvp_info_data.rankTypeEnum is compared here but not updated.
        if (new_rank > Game_Data.pvp_info_data.rankTypeEnum)
        {
            play_rank_anim(new_rank);
        }
        else
        {
            RankNameText.text = Define.rank_type[Game_Data.pvp_info_data.rankTypeEnum];
            RankIconImg.sprite = Preload.getInstance().pvp_rank_icon_list[Game_Data.pvp_info_data.rankTypeEnum];
        }
        CancelInvoke("back_onclick");
        Invoke("back_onclick", 5f);
    }

    /// <summary>
    /// light_1 and light_2 pulse endlessly between opaque and clear, one second each way.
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



    void OnEnable()
    {
        // The icon starts at the stored rank; play_anim or anim_end may replace it.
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
    /// Sends main index, stage index and difficulty as action 1068 when no request is pending; the
    /// callback restarts the manual battle and calls fight_boss one second later.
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
        CancelInvoke("back_onclick");
        gameObject.SetActive(false);
        Define.UI_Root_mngr.switch_to_pve();
        Define.UI_Root_mngr.switch_to_submenu(Define.UI_submenu.Pvp_Menu, false);
    }

    /// <summary>
    /// Loads the effect prefab named by rank index, so rank 4 loads pvp_rank_anim_4, parents it
    /// under EffectPos and plays it. Removing anim_end before adding it keeps a single subscription
    /// on the component.
    /// </summary>
    void play_rank_anim(int rank)
    {
        string path = "Prefabs/UI/Effect/pvp_rank_anim_" + rank;
        effect = Instantiate(Resources.Load(path) as GameObject);
        effect.transform.parent = EffectPos;
        effect.transform.localPosition = new Vector3(0, 0, 0);
        UGUISpriteAnimation SA = effect.GetComponent<UGUISpriteAnimation>();
        SA.OnEnd -= anim_end;
        SA.OnEnd += anim_end;
        SA.Play();

    }

    /// <summary>
    /// The latest rank effect instance, which anim_end destroys.
    /// </summary>
    private GameObject effect;
    /// <summary>
    /// Recomputes the rank from WinPoints for the final text and icon.
    /// </summary>
    void anim_end()
    {        
        int new_rank = Common.get_pvp_rank_by_winpoint(Game_Data.tribe.WinPoints);

        RankNameText.text = Define.rank_type[new_rank];
        RankIconImg.sprite = Preload.getInstance().pvp_rank_icon_list[new_rank];
        Destroy(effect);
    }
}
