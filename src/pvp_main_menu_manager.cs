/*
 * Runs the PVP main screen: player head, name, rank number, win points, rank badge and the summed
 * arena fight power. On enable it refreshes these values and plays a rank-up animation when win
 * points now map to a higher rank than the stored one. The animation's end handler stores that
 * rank. On Start it sends request 1059 through the shared Define.has_call_back gate, retrying
 * every 0.05 seconds while another reply is pending. A tutorial overlay shows until the player
 * closes it with the checkbox ticked, which is saved in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class pvp_main_menu_manager : MonoBehaviour
{
    public Image headImg;
    public Text NameText;
    public Text RankText;
    public Text RankPoint;
    public Image PvpRankImg;
    public Text DuanweiText;
    public Transform EffectPos;
    private int temp;
    public GameObject red_dot_tip;
    public Text fp_txt;
    private GameObject effect;

    public GameObject TutoralObj;
    public Text touchcloseText;

    public GameObject checkObj;

    bool check_state=false;

    void Awake() {
        // A stored 1 means the player closed the tutorial with the checkbox ticked; any other
        // value shows it again.
        int is_read=PlayerPrefs.GetInt("PVP_TUTORAL",0);
        if (is_read == 1) {
            TutoralObj.SetActive(false);
            return;
        }
        else {
            TutoralObj.SetActive(true);
            checkObj.SetActive(false);

            // The close hint fades in and out forever, because -1 loops with Yoyo.
            touchcloseText.DOFade(0, 1).SetLoops(-1,LoopType.Yoyo);

            TutoralObj.transform.localPosition = new Vector3(60, 199, 0);
            // The overlay is placed for right-hand layout; closeTutor restores the player's own
            // mode.
            Define.UI_Root_mngr.force_right_hand_mode();
        }
    }

     void Start() {
        apply_pvp_target();
    }

     void init() {
        headImg.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_SAMLL_HERO, Game_Data.HeadIconId);
        NameText.text = Game_Data.HeroName;
        RankText.text = ""+Game_Data.pvp_info_data.rankNo;
        RankPoint.text = "" + Game_Data.tribe.WinPoints;
        // The red dot shows once the current time passes the free refresh time.
        red_dot_tip.SetActive(DateTime.Now > Game_Data.RequestFreePVPFreashTime);
        fp_txt.text = get_pvp_fight_power().ToString();

        int rank = Common.get_pvp_rank_by_winpoint(Game_Data.tribe.WinPoints);
        // A rank above the stored one plays the animation, and anim_end updates the badge
        // afterwards. Otherwise the stored rank is shown at once.
        if (rank > Game_Data.pvp_info_data.rankTypeEnum) {
            play_rank_anim(rank);
        }
        else {
            DuanweiText.text = Define.rank_type[Game_Data.pvp_info_data.rankTypeEnum];
            PvpRankImg.sprite = Preload.getInstance().pvp_rank_icon_list[Game_Data.pvp_info_data.rankTypeEnum];
        }

    }

    void OnEnable() {
        init();
    }

    public void enter_pvp() {
        Define.UI_Root_mngr.switch_to_submenu(Define.UI_submenu.Pvp_Menu,false,false);
    }

    private void apply_pvp_target() {
        // Another request is waiting for its reply, so sending is deferred to delay_apply.
        if (!Define.has_call_back) {
			Invoke("delay_apply",0.05f);
            return;
        }
		NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream, true);
		Net.Instance.Send(1059, GetPVPTargetsClick, null, true);
		
        // Clearing the flag blocks other menus' requests until GetPVPTargetsClick sets it again;
        // the timeout timer covers the wait.
        Define.has_call_back = false;
        TimeOutManager.getInstance().start_timer();         
    }


    private void delay_apply() {
        if (!Define.has_call_back) {
            // Re-arms itself every 0.05 seconds until the flag frees, then sends once.
            Invoke("delay_apply", 0.05f);
        }
        else {

			NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream, true);
			Net.Instance.Send(1059, GetPVPTargetsClick, null, true);
			
			Define.has_call_back = false;
			TimeOutManager.getInstance().start_timer();
        }
    }


	private void GetPVPTargetsClick(ActionResult actionResult)
	{
        // Any reply reopens the gate and stops the timeout timer; the result itself is not read
        // here.
        Define.has_call_back = true;
        TimeOutManager.getInstance().stop_timer();
	}    

    public void enter_rank() {
        Define.UI_Root_mngr.switch_to_submenu(Define.UI_submenu.pvp_rank_menu, false, false);
    }

    public void enter_2_fromate() {
        // Prepares the formation plans before opening the formation menu. The menu is told to
        // return here afterwards.
        Game_Data.copy_to_formation_plan_list(true);
        Heros_Format_Menu hero_f_manager_menu =Define.UI_Root_mngr.switch_to_submenu_and_get_menu_manager<Heros_Format_Menu>(Define.UI_submenu.Heroes_format_menu,false,true);
        hero_f_manager_menu.init(true);
        hero_f_manager_menu.set_toMenuType(Define.UI_submenu.pvp_main_menu);
    }

    public void enter_2_shop() {
        tip();
    }

    private void tip() {
        GameObject tip_obj = Singleton<ResourcesManager>.GetInstance().CreatePrefab("Prefabs/UI/Tips/TextTip");
        Text_tip text_tip = tip_obj.GetComponent<Text_tip>();
        string content = "该功能暂未开放，敬请期待！";
        text_tip.init(content, 2f);
    }

    private void play_rank_anim(int rank) {
        string path = "Prefabs/UI/Effect/pvp_rank_anim_" + rank;
        effect = GameObject.Instantiate(Resources.Load(path) as GameObject);
        effect.transform.parent = EffectPos;
        effect.transform.localPosition = new Vector3(0,0,0);
        UGUISpriteAnimation uiAnim = effect.GetComponent<UGUISpriteAnimation>();
        // Removing first keeps the handler from being added twice.
        uiAnim.OnEnd -= anim_end;
        uiAnim.OnEnd += anim_end;
        uiAnim.Play();
    }

    private void anim_end() {
        // The rank is computed again from win points and stored, so the next enable only animates
        // a further rise.
        int rank = Common.get_pvp_rank_by_winpoint(Game_Data.tribe.WinPoints);
        Game_Data.pvp_info_data.rankTypeEnum = rank;
        DuanweiText.text = Define.rank_type[Game_Data.pvp_info_data.rankTypeEnum];
        PvpRankImg.sprite = Preload.getInstance().pvp_rank_icon_list[Game_Data.pvp_info_data.rankTypeEnum];
        Destroy(effect);
    }
    public void pvpruler_click() {
        Define.UI_Root_mngr.open_popmenu_and_get_manager<PvpRuler_popmenu_manager>(Define.UI_popmenu.Pvp_guize_popmenu,true);
    }

    /// <summary>
    /// Sums the attack value of each hero listed in the_arena_hero_index, or returns 0 for an empty
    /// list.
    /// </summary>
    private int get_pvp_fight_power() {
        int all_fp = 0;
        foreach (int hid in Game_Data.the_arena_hero_index) {
            all_fp += Common.get_attack_count(Game_Data.heroes[hid], 0);
        }
        return all_fp;
    }

    public void closeTutor() {
        // The tutorial is remembered only when the checkbox is ticked; otherwise it shows on the
        // next load.
        if (check_state) {
            PlayerPrefs.SetInt("PVP_TUTORAL", 1);
        }
        TutoralObj.SetActive(false);
        Define.UI_Root_mngr.set_ui_position_by_habit_mode();
    }

    public void check_select_state() {
        check_state = !check_state;
        checkObj.SetActive(check_state);
    }
}
