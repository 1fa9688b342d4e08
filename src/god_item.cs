/*
 * Drives one god's card: its name, icon, level text, and a bar scaled to level over
 * Define.GodMaxLevel, or a stripped, greyed card when the id is 0. rest_god_info fills the card
 * from Game_Data and Base_Data, and Update re-checks the upgrade hint against tribe faith every
 * frame. A press that can afford the cost sends request 10151 with that cost. Its callback deducts
 * faith locally and sends 1015, whose callback raises the level, redraws the card and plays the
 * effects. The shared Define.has_call_back flag and the local state flag block further presses
 * from the first send until the final callback.
 */
using UnityEngine;
using UnityEngine.UI;

using p31.winter;
using DG.Tweening;
using Sample;

public class god_item : MonoBehaviour
{
    public Text name;
    public Image god;
    public Image top;
    public Text level;
    public GameObject  exp_bar;
    public Image lock_icon;
    public Sprite exp_full;
    public Sprite exp_bar_org;
    public Button GodButton;
    public Button ZhuruButton;
    public Transform ExpAnim;
    public  GameObject   GodEffect;
    public  GameObject   button_tip;
    public GameObject button_gray;
    public Transform AnimTransform;

    public Text button_name;
    public GameObject  UpgeradAnimObj;
    private UGUISpriteAnimation UpgreadAnim;
    private Image UpgeradImage;

    private int god_id;
    bool AnimState;

    private UGUISpriteAnimation god_effect_anim;
    /// <summary>
    /// Faith needed for the next level, read from Base_Data.god_upgerade[level + 1]. It is
    /// recomputed on refresh, after a level-up and every frame, sent as Faith and deducted in
    /// exp_callback.
    /// </summary>
    private int next_level_faith;
    private bool isMaxLevelFullState;
    /// <summary>
    /// Set when the upgrade request is sent and cleared in update_UI, so this card ignores presses
    /// until its level-up finishes.
    /// </summary>
    private bool state;
    private int temp_tribe_faith;

    // Use this for initialization
    void Awake()
    {
         // OnEnd hooks make the effect hide itself and the upgrade overlay fade out once each
         // animation finishes.
         god_effect_anim = GodEffect.GetComponent<UGUISpriteAnimation>();
         god_effect_anim.OnEnd = god_effect_end;
         UpgreadAnim     = UpgeradAnimObj.GetComponent<UGUISpriteAnimation>();
         UpgeradImage    = UpgeradAnimObj.GetComponent<Image>();
         UpgreadAnim.OnEnd   = upgreade_anim_end_callback;

       }

    private void god_effect_end()
    {
        GodEffect.SetActive(false);
    }


    /// <summary>
    /// The overlay is made fully opaque at once (zero-length fade) before playing. On end it fades
    /// over one second, then anime_end hides it and resets ExpAnim.
    /// </summary>
    void play_upgerad_anim()
    {
        UpgeradAnimObj.SetActive(true);
        fade_in();
        UpgreadAnim.Play();
    }

    void upgreade_anim_end_callback()
    {

        fade_out();
    }
    void fade_in()
    {
        UpgeradImage.DOFade(1, 0.0f);
    }
    void fade_out()
    {
        UpgeradImage.DOFade(0, 1).OnComplete(anime_end);
    }
    void anime_end()
    {
        UpgeradAnimObj.SetActive(false);
        ExpAnim.localPosition = new Vector3(-50, -90, 0);
    }

    #region func
    public void rest_god_info(int _god_id, Sprite icon)
    {

        god_id = _god_id;

        // Id 0 shows the icon only, with the name, level, bar and upgrade button hidden and the
        // grey overlay on.
        if (god_id == 0)
        {
            name.enabled = false;
            god.sprite = icon;

            level.enabled = false;
            ZhuruButton.gameObject.SetActive(false);
            button_gray.SetActive(true);
            exp_bar.SetActive(false);
            lock_icon.gameObject.SetActive(false);
            top.enabled = true;
        }
        else
        {
            name.enabled = true;
            god.enabled = true;

            level.enabled = true;
            ZhuruButton.gameObject.SetActive(true);
            button_gray.SetActive(false);
            exp_bar.SetActive(true);
            lock_icon.gameObject.SetActive(false);
            top.enabled = false;

            string str_name = string.Format("god_name_{0:D}", _god_id);
            name.text = Language_manager.get_value(Define.string_type.Ui, str_name);
            int level_num = Game_Data.gods[god_id].level;
            level.text = "Lv." + level_num;
            god.sprite = icon;

            // If GodMaxLevel were 10, level 3 would give an x scale of 0.3.
            float exp_scale = level_num * 1.0f / Define.GodMaxLevel;
            exp_bar.transform.localScale = new Vector3(exp_scale, 1f, 1f);

            Image img = exp_bar.GetComponent<Image>();

            if (level_num < Define.GodMaxLevel)
            {
                next_level_faith = Base_Data.god_upgerade[level_num + 1].faith;
                button_tip.SetActive(Game_Data.tribe.faith >= next_level_faith);
            }
            else
            {
                // A stored level above the maximum is clamped back down, and the card shows the
                // full sprite and Lv.Max with no hint.
                Game_Data.gods[god_id].level = Define.GodMaxLevel;

                button_gray.SetActive(true);
                img.sprite = exp_full;

                exp_bar.transform.localScale = new Vector3(1f, 1f, 0f);
                level.text = "Lv.Max";
                button_tip.SetActive(false);
            }

            Game_Data.reset_god_buffs();
        
        }

    }

    public int getId()
    {
        return god_id;
    }

    /// <summary>
    /// Applies one level-up locally: increments the level, zeroes currentFaith and clears state so
    /// the card accepts presses again.
    /// </summary>
    void update_UI()
    {

        Game_Data.gods[god_id].level++;
        Game_Data.gods[god_id].currentFaith = 0;
        state = false;

        // At or past the maximum, the level is clamped and the card switches to the full bar
        // sprite and Lv.Max.
        if (Game_Data.gods[god_id].level >= Define.GodMaxLevel)
        {
            Game_Data.gods[god_id].level = Define.GodMaxLevel;
            ZhuruButton.gameObject.SetActive(true);
            button_gray.SetActive(true);
            Image img = exp_bar.GetComponent<Image>();

            exp_bar.transform.localScale = new Vector3(1, 1, 1);
            img.sprite = exp_full;
            level.text = "Lv.Max";
        }
        else
        {
            int level_num = Game_Data.gods[god_id].level;
            level.text = "Lv." + level_num;

            float exp_scale = level_num * 1.0f / Define.GodMaxLevel;

            exp_bar.transform.localScale = new Vector3(exp_scale, 1f, 1f);
        
            button_gray.SetActive(false);
            Image img = exp_bar.GetComponent<Image>();
            if (img)
            {
                img.sprite = exp_bar_org;
            }
            if (level_num < Define.GodMaxLevel)
            {
                next_level_faith = Base_Data.god_upgerade[level_num + 1].faith;
            }
            else
            {
                next_level_faith = Base_Data.god_upgerade[Define.GodMaxLevel].faith;
            }
            
            ZhuruButton.gameObject.SetActive(true);
            button_tip.SetActive(Game_Data.tribe.faith >= next_level_faith);

        }
    }
    #endregion


    #region  btn
    /// <summary>
    /// Returns while any request is outstanding or this card is mid-upgrade. Otherwise it shrinks
    /// the button to 0.9 as press feedback, which btn_unpressed restores.
    /// </summary>
    public void btn_pressed(GameObject self)
    {
        if (!Define.has_call_back)
            return;

        if (state)
            return;

        self.transform.localScale = Common.set_v3(0.9f, 0.9f, 1);

        // Equal counts as affordable: with faith 50 and a cost of 50, the upgrade proceeds.
        if (Game_Data.tribe.faith - next_level_faith >= 0)
        {
            apply_exp();
            return;
        }
        else
        {
            // Not enough faith shows a tip built from two localized strings with the cost between
            // them.
            string str = Language_manager.get_value(Define.string_type.Tip, "god_lvup_cost")
                + next_level_faith + Language_manager.get_value(Define.string_type.Tip, "xinyangdian");
            Common.tip(str);
        }
    }

    /// <summary>
    /// Returns without sending when the cost is 0. The global flag, state and the timeout timer are
    /// set only after the send, and are released in levelup_callback.
    /// </summary>
    void apply_exp()
    {
        if (!Define.has_call_back)
            return;
        ActionParam param = new ActionParam();
        int GodId = god_id;
        int Faith = next_level_faith;

        if (Faith == 0)
            return;
        param["GodId"] = GodId;
        param["Faith"] = Faith;

        NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream, true);
        Net.Instance.Send(10151, exp_callback, param, true);
        Define.has_call_back = false;
        state = true;
        TimeOutManager.getInstance().start_timer();
    }

    /// <summary>
    /// Does not inspect the result. It subtracts the current cost from tribe faith, refreshes the
    /// root UI, then chains the level-up request.
    /// </summary>
    private void exp_callback(ActionResult r)
    {
        Game_Data.tribe.faith -= next_level_faith;
        Define.UI_Root_mngr.refresh_date();
        apply_levelup();

    }



    /// <summary>
    /// Sends only the god id. has_call_back stays false until this request's callback runs.
    /// </summary>
    void apply_levelup()
    {

        ActionParam param = new ActionParam();
        int GodId = god_id;
        param["GodId"] = GodId;

        NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream, true);
        Net.Instance.Send(1015, levelup_callback, param, true);
   
    }

    /// <summary>
    /// Plays the effects, applies the level locally, re-enables presses globally, stops the timeout
    /// timer and advances the god tutorial step.
    /// </summary>
    void levelup_callback(ActionResult r)
    {
        GodEffect.SetActive(true);
        god_effect_anim.Play();
        update_UI();
        ExpAnim.localPosition = new Vector3(-50, -90, 0);
        play_upgerad_anim();
        Game_Data.reset_god_buffs();
        Define.has_call_back = true;
        TimeOutManager.getInstance().stop_timer();

        TutoralManager.getInstance().Next(Define.Tutoral_Type.God_Tutoral);
    }

    public void btn_unpressed(GameObject self)
    {
        self.transform.localScale = Common.set_v3(1f, 1f, 1);
    }
    #endregion


    /// <summary>
    /// Per-frame refresh keeps the hint in step with faith changed elsewhere. Cards with id 0 are
    /// skipped.
    /// </summary>
    void Update()
    {
        if (god_id == 0)
            return;
        int level = Game_Data.gods[god_id].level;
        if (level < Define.GodMaxLevel)
        {
            next_level_faith = Base_Data.god_upgerade[level + 1].faith;
            button_tip.SetActive(Game_Data.tribe.faith >= next_level_faith);
        }
        else
        {
            button_tip.SetActive(false);
        }

    }
    #region SacleAnimation
    /// <summary>
    /// Any running tween is killed first. r_l and l_r then chain each other through OnComplete,
    /// rocking between +1 and -1 degrees on z every 0.1 s, until stop_anim kills the tween and
    /// zeroes the rotation.
    /// </summary>
    public void start_anim()
    {
        AnimState = true;
        AnimTransform.DOKill();
        r_l();
    }
    public void stop_anim()
    {
        AnimState = false;
        AnimTransform.DOKill();
        AnimTransform.localEulerAngles = new Vector3(0,0,0);
    }

    void r_l()
    {
        AnimTransform.DOLocalRotate(new Vector3(0, 0, 1), 0.1f).OnComplete(l_r);
    }
    void l_r()
    {
        AnimTransform.DOLocalRotate(new Vector3(0, 0, -1), 0.1f).OnComplete(r_l);
    }
    #endregion
}
