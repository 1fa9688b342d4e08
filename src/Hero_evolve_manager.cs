/*
 * Drives a hero evolution screen. It lays out a tree of creature buttons and highlights the
 * current hero's ancestors and possible next forms. It also shows the cost and skill of the
 * selected target and sends the evolve request to the server. Awake builds the buttons once and
 * keys them by creature index, and one of the init overloads must run before any click handler
 * because they all read the hero field. A click sets the chosen target, and refresh_require
 * decides whether accepting is allowed. Accepting waits on the shared Define.has_call_back flag
 * and sends request 1011; the callback updates local data, replays highlights and animations, and
 * may send gallery bits with request 1108.
 */
using UnityEngine;
using System.Collections.Generic;

using UnityEngine.UI;

using DG.Tweening;

public class Hero_evolve_manager : MonoBehaviour
{
    /// <summary>
    /// Button objects, each carrying a ZhuanzhiButtonItem whose index is a Base_Data.creature
    /// index; init_btns keys BtnListDic by that index with Add, so each index must be unique.
    /// </summary>
    public List<GameObject> ItemList = new List<GameObject>();
    /// <summary>
    /// Sprite shown instead of the creature icon on any button whose creature has is_lock set.
    /// </summary>
    public Sprite locked_sp;

    public Transform TopItemTransform;

    /// <summary>
    /// Scrolled content: change_scroll_size sizes and centres it, move_left/move_right slide it
    /// horizontally and move_up_down shifts it vertically.
    /// </summary>
    public RectTransform Contaner;

    public GameObject FashiPanal;
    public GameObject ZhanshiPanal;
    public GameObject GongjianPanal;

    public GameObject SelectImg;
    
    public Text gold_txt;
    public Text glory_txt;

    public Text name_txt;
    public Text des_txt;

    public GameObject SkillInfoPanal;
    public GameObject JinjieInfoPanal;
    public Text SkillNameText;
    public Text SkillInfoText;
    public Image SkillIconImg;

    /// <summary>
    /// Tab highlight objects; set_skill_togo_state reads togo_info_dark at the same index, so that
    /// list must be at least as long as this one.
    /// </summary>
    public List<GameObject> togo_info_light = new List<GameObject>();
    public List<GameObject> togo_info_dark = new List<GameObject>();

    public GameObject btn_accept;
    /// <summary>
    /// Activated by refresh_require whenever the current target cannot be evolved to.
    /// </summary>
    public GameObject btn_accept_block;

    /// <summary>
    /// Material slots; refresh_require walks indices 0 to 3, so this list and
    /// material_count_txtlist each need at least four entries.
    /// </summary>
    public List<Image> material_img_list = new List<Image>();
    public List<Text> material_count_txtlist = new List<Text>();

    public RectTransform scroll_rect;
    
    public TextInfoTip textinfotip;

    /// <summary>
    /// Cost of the last target passed to refresh_require; the server callback deducts this same
    /// cost, so it must still describe the chosen target when the reply arrives.
    /// </summary>
    private Resource_Cost evolve_cost;
    /// <summary>
    /// Creature index the hero will become; set by the two-argument init or by item_Onclick, and
    /// sent to the server as EvoluteToType.
    /// </summary>
    private int evolve_to_type;
    private Hero hero;

    private int select_to_hero_indext;
    /// <summary>
    /// Index of the last clicked button, updated even when that creature is locked; tip_onclick
    /// reads it.
    /// </summary>
    private int click_hero_indext;
    private Dictionary<int, GameObject> BtnListDic = new Dictionary<int, GameObject>();

    /// <summary>
    /// Assigned from the evolve_to list of the hero's current type in set_evolution_icon_light, but
    /// only when hero.type is not 1.
    /// </summary>
    private List<int> evolution_list = new List<int>();

    /// <summary>
    /// Code of the last failed requirement found by refresh_require; mask_onclick turns 1 to 5 into
    /// tip strings.
    /// </summary>
    private int tip_type;

    //进化动画
    public UGUISpriteAnimation EvolveAnim;
    public Image EvolveImage;
    public UGUISpriteAnimation EvolveTipAnim;

    private Define.UI_submenu toMenuType;
    public void set_toMenuType(Define.UI_submenu type)
    {
        toMenuType = type;
    }

	// Use this for initialization
    void Awake()
    {
        init_btns();

        // A loop count of -1 with Yoyo makes the selection marker pulse between its scale and 0.9
        // indefinitely.
        SelectImg.transform.DOScale(0.9f, 0.36f).SetLoops(-1, LoopType.Yoyo);
        // The end callbacks chain the two animations: EvolveAnim ending can start EvolveTipAnim,
        // whose end fades EvolveImage out.
        EvolveAnim.OnEnd = evolve_end;
        EvolveTipAnim.OnEnd = evolve_tip_end;
        EvolveTipAnim.gameObject.SetActive(false);
        EvolveAnim.gameObject.SetActive(false);
    }


    static Dictionary<string, int> ur;

    /// <summary>
    /// Pops the info tip in, or bounces it when it is already open; DOKill stops any running scale
    /// tween first so two tweens do not fight over the scale. Trace of the hidden case: the scale
    /// starts at 0.6, grows to 1.1 over 0.1 s, then settles at 1. The pressed icon is then shrunk
    /// to 0.95, and the text is filled from the clicked creature's material or skill.
    /// </summary>
    public void tip_onclick(GameObject go)
    {
        if (!textinfotip.gameObject.activeSelf)
        {
            textinfotip.transform.DOKill();
            textinfotip.transform.localScale = Common.set_v3(0.6f, 0.6f, 1f);
            textinfotip.transform.DOScale(1.1f, 0.1f).OnComplete(() =>
                {
                    textinfotip.transform.DOScale(1, 0.05f);
                });
            textinfotip.gameObject.SetActive(true);
        }
        else
        {
            textinfotip.transform.DOKill();
            textinfotip.transform.DOScale(1.1f, 0.05f).OnComplete(() =>
                {
                    textinfotip.transform.DOScale(1, 0.05f);
                });
        }
        go.transform.localScale = Common.set_v3(0.95f, 0.95f, 1f);

        // Any icon name other than the four listed falls back to slot 0.
        int indext = 0;
        switch (go.name)
        {
            case "item_1_icon":
                indext = 0;
                break;
            case "item_2_icon":
                indext = 1;
                break;
            case "item_3_icon":
                indext = 2;
                break;
            case "item_4_icon":
                indext = 3;
                break;
        }

        // With the material panel open, the slot picks a material from the clicked creature's
        // evolve cost; a slot past the end of the list closes the tip.
        if (JinjieInfoPanal.activeSelf)
        {
            Resource_Cost cost = Base_Data.creature[click_hero_indext].evolve_cost;
            if (indext < cost.material_list.Count)
            {
                int material_indext = cost.material_list[indext].index;
                string key = Base_Data.material[material_indext].name_key;
                textinfotip.titleText.text = Language_manager.get_value(Define.string_type.Item, "name_" + key);
                textinfotip.infoText.text = Language_manager.get_value(Define.string_type.Item, "des_" + key);
                textinfotip.gameObject.SetActive(true);
            }
            else
            {
                textinfotip.gameObject.SetActive(false);
            }
        }
        else
        {
            // In the skill view the slot is ignored and the creature's last skill is shown; with
            // no skills the tip stays open with whatever text it already held.
            List<int> skill_list = Base_Data.creature[click_hero_indext].skill_list;
            if (skill_list.Count != 0)
            {
                int skill_indext = skill_list[skill_list.Count - 1];
                textinfotip.titleText.text = Language_manager.get_value(Define.string_type.Skill, "name_" + Base_Data.skill[skill_indext].name_key);
                textinfotip.infoText.text = Language_manager.get_value(Define.string_type.Skill, "des2_" + Base_Data.skill[skill_indext].name_key);
                textinfotip.gameObject.SetActive(true);
            }
        }
    }

    public void tip_close()
    {
        textinfotip.gameObject.SetActive(false);
    }

    /// <summary>
    /// Gives each button a locked or grey icon and a localized name, wires its click to
    /// item_Onclick and registers it in BtnListDic. It then opens the skill tab.
    /// </summary>
    public void init_btns()
    {
        for (int i = 0; i < ItemList.Count; i++)
        {
            GameObject go = ItemList[i];
            ZhuanzhiButtonItem item = go.GetComponent<ZhuanzhiButtonItem>();
            if (Base_Data.creature[item.index].is_lock == true)
            {
                item.iconImg.sprite = locked_sp;
            }
            else
            {
                item.iconImg.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_SAMLL_HERO_GAY, Base_Data.creature[item.index].icon_index);
            }
            item.nameText.text = Language_manager.get_value(Define.string_type.Creature, Base_Data.creature[item.index].name_key);
            MyButton.Get(go).onClick = item_Onclick;
            Common.setButtonEventListener(go);
            BtnListDic.Add(item.index, go);
        }
        togo_skill_OnClick(0);
    }

    /// <summary>
    /// Index 0 shows the skill panel and index 1 the other panel, and index 1 also advances the
    /// StartBattleTutoral step. Any other value only updates the tab highlights.
    /// </summary>
    public void togo_skill_OnClick(int index)
    {
        if (index == 0)
        {
            SkillInfoPanal.SetActive(true);
            JinjieInfoPanal.SetActive(false);
        }

        if (index == 1)
        {
            SkillInfoPanal.SetActive(false);
            JinjieInfoPanal.SetActive(true);
            TutoralManager.getInstance().Next(Define.Tutoral_Type.StartBattleTutoral);
        }

        set_skill_togo_state(index);
    }

    private void set_skill_togo_state(int index)
    {
        for (int i = 0; i < togo_info_light.Count; i++)
        {
            if (index == i)
            {
                togo_info_light[i].SetActive(true);
                togo_info_dark[i].SetActive(false);
            }
            else
            {
                togo_info_light[i].SetActive(false);
                togo_info_dark[i].SetActive(true);
            }
        }
    }

    /// <summary>
    /// Shows the panel for the hero's own branch, then highlights the tree and scrolls to and
    /// selects the hero's current type. BtnListDic must contain hero.type, or the lookup throws.
    /// </summary>
    public void init(Hero _hero)
    {
        hero = _hero;
        Define.Hero_Type type = Common.get_hero_type(hero.type);
        switch (type)
        {
            case Define.Hero_Type.kFashi:
                FashiPanal.SetActive(true);
                ZhanshiPanal.SetActive(false);
                GongjianPanal.SetActive(false);
                break;
            case Define.Hero_Type.kGongjian:
                FashiPanal.SetActive(false);
                ZhanshiPanal.SetActive(false);
                GongjianPanal.SetActive(true);
                break;
            case Define.Hero_Type.kZhanshi:
                FashiPanal.SetActive(false);
                ZhanshiPanal.SetActive(true);
                GongjianPanal.SetActive(false);
                break;
        }

        change_scroll_size(type);
        set_evolution_icon_light();
        set_current_hero_pos_center(hero.type);
        item_Onclick(BtnListDic[hero.type]);
    }

    /// <summary>
    /// Variant that preselects a fixed creature index per branch as the target, as in the switch
    /// below; an unlisted type leaves evolve_to_type unchanged. evolve_to_type is set before
    /// set_evolution_icon_light because that method's hero.type == 1 branch lights this entry.
    /// </summary>
    public void init(Hero _hero, Define.Hero_Type type)
    {
        hero = _hero;

        switch (type)
        {
            case Define.Hero_Type.kFashi:
                FashiPanal.SetActive(true);
                ZhanshiPanal.SetActive(false);
                GongjianPanal.SetActive(false);
                evolve_to_type = 26;
                break;
            case Define.Hero_Type.kGongjian:
                FashiPanal.SetActive(false);
                ZhanshiPanal.SetActive(false);
                GongjianPanal.SetActive(true);
                evolve_to_type = 18;
                break;
            case Define.Hero_Type.kZhanshi:
                FashiPanal.SetActive(false);
                ZhanshiPanal.SetActive(true);
                GongjianPanal.SetActive(false);
                evolve_to_type = 2;
                break;
        }


        change_scroll_size(type);
        set_evolution_icon_light();
        set_current_hero_pos_center(evolve_to_type);
        item_Onclick(BtnListDic[evolve_to_type]);

        // Hides both evolve animations so a reopened screen starts without leftovers.
        EvolveTipAnim.gameObject.SetActive(false);
        EvolveAnim.gameObject.SetActive(false);
    }

    /// <summary>
    /// First resets every button to its locked or grey icon with no glow. When hero.type is not 1,
    /// it lights the current type, lights its unlocked evolve_to entries with an animation, and
    /// walks evolve_from back toward type 1 lighting each ancestor. When hero.type is 1, it lights
    /// only evolve_to_type.
    /// </summary>
    private void set_evolution_icon_light()
    {

        for (int i = 0; i < ItemList.Count; i++)
        {
            GameObject go = ItemList[i];
            ZhuanzhiButtonItem item = go.GetComponent<ZhuanzhiButtonItem>();
            if (Base_Data.creature[item.index].is_lock == true)
            {
                item.iconImg.sprite = locked_sp;
            }
            else
            {
                item.iconImg.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_SAMLL_HERO_GAY, Base_Data.creature[item.index].icon_index);
            }
            item.light_state = false;
            item.anim.SetActive(false);
        }
        if (hero.type != 1)
        {
            evolution_list = Base_Data.creature[hero.type].evolve_to;

            GameObject go = BtnListDic[hero.type];
            ZhuanzhiButtonItem item = go.GetComponent<ZhuanzhiButtonItem>();
            if (Base_Data.creature[item.index].is_lock == true)
            {
                item.iconImg.sprite = locked_sp;
            }
            else
            {
                item.iconImg.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_SAMLL_HERO, Base_Data.creature[hero.type].icon_index);
            }
            item.light_state = true;


            for (int i = 0; i < evolution_list.Count; i++)
            {
                GameObject _go = BtnListDic[evolution_list[i]];
                ZhuanzhiButtonItem _item = _go.GetComponent<ZhuanzhiButtonItem>();
                if (Base_Data.creature[_item.index].is_lock == true)
                {
                    _item.iconImg.sprite = locked_sp;
                    _item.anim.SetActive(false);
                    _item.light_state = false;
                }
                else
                {
                    _item.iconImg.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_SAMLL_HERO, Base_Data.creature[evolution_list[i]].icon_index);
                    _item.anim.SetActive(true);
                    _item.light_state = true;
                }
            }

            //back
            int from = Base_Data.creature[hero.type].evolve_from;
            // The walk stops when it reaches type 1 or after six passes, whichever comes first. If
            // evolve_from is already 1, the body runs once and lights nothing.
            int times = 0;
            do
            {
                if (from != 1)
                {
                    GameObject _go = BtnListDic[from];
                    ZhuanzhiButtonItem _item = _go.GetComponent<ZhuanzhiButtonItem>();
                    if (Base_Data.creature[_item.index].is_lock == true)
                    {
                        _item.iconImg.sprite = locked_sp;
                    }
                    else
                    {
                        _item.iconImg.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_SAMLL_HERO, Base_Data.creature[from].icon_index);
                    }
                    _item.light_state = true;

                    from = Base_Data.creature[from].evolve_from;
                }
                times++;
                if (times > 5)
                {
                    break;
                }
            } while (from != 1);
        }
        else
        {
            GameObject go = BtnListDic[evolve_to_type];
            ZhuanzhiButtonItem item = go.GetComponent<ZhuanzhiButtonItem>();
            if (Base_Data.creature[item.index].is_lock == true)
            {
                item.iconImg.sprite = locked_sp;
            }
            else
            {
                item.iconImg.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_SAMLL_HERO, Base_Data.creature[evolve_to_type].icon_index);
            }
            item.light_state = true;
        }
    }

    /// <summary>
    /// Moves the selection marker onto the button for the given index and scrolls to it. Example: a
    /// button at local y 100 gives des = |-100 + 220| = 120, so the content rises 120. With no
    /// matching button the position stays zero, so the content rises 220 and plevel_type stays
    /// Level_1.
    /// </summary>
    private void set_current_hero_pos_center(int index)
    {

        Define.HerosLevel_Type plevel_type = Define.HerosLevel_Type.Level_1;
        Vector3 Selected_poi = Vector3.zero;
        for (int i = 0; i < ItemList.Count; i++)
        {
            ZhuanzhiButtonItem item = ItemList[i].GetComponent<ZhuanzhiButtonItem>();

            Button btn = ItemList[i].GetComponent<Button>();
            if (index == item.index)
            {
                plevel_type = item.type;

                Selected_poi = item.transform.localPosition;
                SelectImg.transform.parent = ItemList[i].transform;
                // A small fixed offset from the button centre; item_Onclick instead places the
                // marker at (0, 0).
                SelectImg.transform.localPosition = new Vector3(-2, 2, 0);
                item.iconImg.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_SAMLL_HERO, Base_Data.creature[index].icon_index);
                break;
            }
        }

        // Slides left when the enum's integer value is 2 or more.
        if ((int)plevel_type >= 2)
        {
            move_left();
        }
        if (Selected_poi.y >= 220)
        {
            return;
        }
        else
        {
            float des = Mathf.Abs(-Selected_poi.y + 220);
            move_up_down(des);
        }
    }

    /// <summary>
    /// Selects a target button. A locked creature only shows a tip and returns, after
    /// click_hero_indext has already changed. The position checks make Level_3 slide left only from
    /// the right-hand position and Level_2 slide right only from the left, so repeated clicks do
    /// not restart the tween.
    /// </summary>
    public void item_Onclick(GameObject go)
    {
        ZhuanzhiButtonItem item = go.GetComponent<ZhuanzhiButtonItem>();
        click_hero_indext = item.index;
        if (Base_Data.creature[click_hero_indext].is_lock == true)
        {
            Common.tip(Language_manager.get_value(Define.string_type.Tip, "hero_locked"));
            return;
        }

        SelectImg.transform.parent = go.transform;
        SelectImg.transform.localPosition = new Vector2(0, 0);
        float posX = Contaner.localPosition.x;
        if (item.type == Define.HerosLevel_Type.Level_3 && posX >= 0)
        {
            move_left();
        }
        if (item.type == Define.HerosLevel_Type.Level_2 && posX < 0)
        {
            move_right();
        }
        refresh_require(item.index);
        refresh_info(item.index);
        // evolve_to_type changes only when the clicked creature is a direct next form; otherwise
        // it keeps its earlier value and refresh_require blocks the accept button.
        if (hero.type != 1)
        {
            for (int i = 0; i < evolution_list.Count; i++)
            {
                if (item.index == evolution_list[i])
                {
                    evolve_to_type = evolution_list[i];
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Slides the content to x -130 and the top item to x -70 over 0.2 s; move_right returns them
    /// to 0 and 70.
    /// </summary>
    private void move_left()
    {
        Contaner.DOLocalMoveX(-130, 0.2f);
        TopItemTransform.DOLocalMoveX(-70, 0.2f);
    }

    private void move_right()
    {
        Contaner.DOLocalMoveX(0, 0.2f);
        TopItemTransform.DOLocalMoveX(70, 0.2f);
    }

    /// <summary>
    /// Moves relative to the current y, so repeated calls add up, and a call during a running tween
    /// starts from the midway position.
    /// </summary>
    private void move_up_down(float des)
    {
        Contaner.DOLocalMoveY( Contaner.localPosition.y + des, 0.2f);
    }

    /// <summary>
    /// Checks level and rank against the hero's current type, and gold, exp and materials against
    /// the target's cost. Each failure sets tip_type, so the last failing check wins. Example: a
    /// hero below max level who is also short of gold ends with tip_type 3.
    /// </summary>
    private void refresh_require(int to_index)
    {
        bool canEvolve = true;

        if (hero.level < Base_Data.creature[hero.type].max_level)
        {
            canEvolve = false;
            tip_type = 1;
        }

        if (Base_Data.creature[hero.type].rank >= 4)
        {
            canEvolve = false;
            tip_type = 5;
        }

        evolve_cost = Base_Data.creature[to_index].evolve_cost;
        // An affordable cost is shown plainly; a shortfall is wrapped in a red rich-text colour
        // tag and blocks evolving.
        if (Game_Data.tribe.gold >= evolve_cost.gold)
        {
            gold_txt.text = evolve_cost.gold.ToString();
        }
        else
        {
            gold_txt.text = "<color=" + Define.UI_color_str_red + ">" + evolve_cost.gold.ToString() + "</color>";
            canEvolve = false;
            tip_type = 3;
        }

        if (Game_Data.tribe.exp >= evolve_cost.exp)
        {
            glory_txt.text = evolve_cost.exp.ToString();
        }
        else
        {
            glory_txt.text = "<color=" + Define.UI_color_str_red + ">" + evolve_cost.exp.ToString() + "</color>";
            canEvolve = false;
            tip_type = 4;
        }

        for (int i = 0; i < 4; i++)
        {
            if (i >= evolve_cost.material_list.Count)
            {
                material_img_list[i].sprite = Preload.getInstance().get_item_ui_element_sprite("item_blank");
                material_count_txtlist[i].gameObject.SetActive(false);
                continue;
            }
            int material_indext = evolve_cost.material_list[i].index;
            int material_icon_indext = Base_Data.material[material_indext].icon_index;

            material_img_list[i].sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_MATERIAL, material_icon_indext);
            material_count_txtlist[i].gameObject.SetActive(true);
            // The count reads have/need. Example: need 5 with 6 in stock shows "5/5", while 2 in
            // stock shows a red "2" followed by "/5".
            if (Game_Data.warehouse_stock.materials[material_indext] >= evolve_cost.material_list[i].num)
            {
                material_count_txtlist[i].text = evolve_cost.material_list[i].num.ToString();
            }
            else
            {
                material_count_txtlist[i].text = "<color=" + Define.UI_color_str_red + ">" + Game_Data.warehouse_stock.materials[material_indext].ToString() + "</color>";
                canEvolve = false;
                tip_type = 2;
            }
            material_count_txtlist[i].text += "/" + evolve_cost.material_list[i].num.ToString();
        }

        btn_accept_block.SetActive(!canEvolve);

        // A target outside the hero's next forms stays blocked even if affordable, except when the
        // hero is Define.FARMAER_ID.
        if (!evolution_list.Contains(to_index) && hero.type != Define.FARMAER_ID)
        {
            btn_accept_block.SetActive(true);
        }
    }

    /// <summary>
    /// Fills the name and description, hides both skill texts, and shows the icon of the last skill
    /// in the list. It also preloads that skill into the tip so tip_onclick can show it.
    /// </summary>
    private void refresh_info(int to_index)
    {
        name_txt.text = Language_manager.get_value(Define.string_type.Creature, Base_Data.creature[to_index].name_key);
        des_txt.text = Language_manager.get_value(Define.string_type.Creature, "des_" + Base_Data.creature[to_index].name_key);

        List<int> skill_list = Base_Data.creature[to_index].skill_list;
        if (skill_list.Count == 0)
        {
            SkillNameText.gameObject.SetActive(false);
            SkillInfoText.gameObject.SetActive(false);
            SkillIconImg.gameObject.SetActive(false);

        }
        else
        {
            SkillNameText.gameObject.SetActive(false);
            SkillInfoText.gameObject.SetActive(false);
            SkillIconImg.gameObject.SetActive(true);

            int skill_indext = skill_list[skill_list.Count - 1];
            SkillIconImg.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_SKILL, Base_Data.skill[skill_indext].icon_index);

            textinfotip.titleText.text = Language_manager.get_value(Define.string_type.Skill, "name_" + Base_Data.skill[skill_indext].name_key);
            textinfotip.infoText.text = Language_manager.get_value(Define.string_type.Skill, "des2_" + Base_Data.skill[skill_indext].name_key);
        }
    }

    /// <summary>
    /// Outside a tutorial it evolves at once. During a tutorial it switches to tab 1 and opens a
    /// confirm popup; the -= followed by = leaves tip_sure_click as the only handler on that popup.
    /// </summary>
    public void evolve_btn_click()
    {
        if (TutoralManager.getInstance().current_type == Define.Tutoral_Type.None)
        {
            tip_sure_click();
        }
        else
        {
            togo_skill_OnClick(1);
            Tip_popmenu tip_manager = Define.UI_Root_mngr.open_popmenu_and_get_manager<Tip_popmenu>(Define.UI_popmenu.Tip_popmenu, true);
            tip_manager.init("tip_evolve_title", "tip_evolve_info", true);
            tip_manager.sure_click -= tip_sure_click;
            tip_manager.sure_click = tip_sure_click;
        }
    }
    private void tip_sure_click()
    {
        accept_and_evolve_hero();
    }

    /// <summary>
    /// Installed as the tutorial's OnClick after an evolve; it opens the hero information menu for
    /// this hero and then clears itself, so it runs once.
    /// </summary>
    private void tutoral_callback()
    {
        Hero_information_manager manager = Define.UI_Root_mngr.switch_to_submenu_and_get_menu_manager<Hero_information_manager>(Define.UI_submenu.Hero_Information_Menu, false, false);
        manager.init_menu(hero);

        TutoralManager.getInstance().OnClick = null;
    }

    public void accept_and_evolve_hero()
    {
        delay_apply_evolve();
    }

    /// <summary>
    /// While has_call_back is false another request is in flight, so this method reschedules itself
    /// every 0.1 s, and CancelInvoke keeps only one pending retry. Once clear, it sends request
    /// 1011 with the hero id and target, clears the flag and starts the timeout timer; the callback
    /// restores both.
    /// </summary>
    private void delay_apply_evolve()
    {
        if (!Define.has_call_back)
        {
            CancelInvoke("delay_apply_evolve");
            Invoke("delay_apply_evolve", 0.1f);

            return;
        }
        ActionParam param = new ActionParam();

        param["HeroId"] = hero.dictionary_index;
        param["EvoluteToType"] = evolve_to_type;

        NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream, true);
        Net.Instance.Send(1011, accept_and_evolve_hero_callback, param, true);
        Define.has_call_back = false;
        TimeOutManager.getInstance().start_timer();
    }

    /// <summary>
    /// Applies the evolve locally from the cached evolve_cost and evolve_to_type without reading
    /// actionResult. It then refreshes the screen, runs tutorial steps and records the gallery bit.
    /// </summary>
    private void accept_and_evolve_hero_callback(ActionResult actionResult = null)
    {
        CancelInvoke("delay_apply_evolve");
        // The deductions use the same evolve_cost that refresh_require displayed for the target.
        Game_Data.tribe.gold -= evolve_cost.gold;
        Game_Data.tribe.exp -= evolve_cost.exp;
        Define.UI_Root_mngr.refresh_date();

        for (int i = 0; i < 4; i++)
        {
            if (i >= evolve_cost.material_list.Count)
            {
                continue;
            }
            int material_indext = evolve_cost.material_list[i].index;
            Game_Data.warehouse_stock.materials[material_indext] -= evolve_cost.material_list[i].num;
        }
        // The new form starts again at level 1.
        hero.type = evolve_to_type;
        hero.level = 1;
        // Each rank reached adds one to the matching permanent task counter.
        if (Base_Data.creature[hero.type].rank == 1)
        {
            Game_Data.save_foevertask(Define.ForEverTaskType.kHero_1_Rank, 1);
        }
        if (Base_Data.creature[hero.type].rank == 2)
        {
            Game_Data.save_foevertask(Define.ForEverTaskType.kHero_2_Rank, 1);
        }
        if (Base_Data.creature[hero.type].rank == 3)
        {
            Game_Data.save_foevertask(Define.ForEverTaskType.kHero_3_Rank, 1);
        }
        if (Base_Data.creature[hero.type].rank == 4)
        {
            Game_Data.save_foevertask(Define.ForEverTaskType.kHero_4_Rank, 1);
        }
        // hero.type is already updated, so the highlights, info and costs that follow describe the
        // new form.
        play_evolve_anim();
        //进化动画
        set_evolution_icon_light();
        refresh_info(hero.type);
        refresh_require(hero.type);
        if (TutoralManager.getInstance().current_type == Define.Tutoral_Type.None)
        {
            TutoralManager.getInstance().Next(Define.Tutoral_Type.StartBattleTutoral);
        }
        // The rank-2 tutorial is shown only once, and its click then leads to the hero information
        // menu through tutoral_callback.
        if (Base_Data.creature[hero.type].rank >= 2 && !TutoralManager.getInstance().get_tutoral_state(Define.Tutoral_Type.Evole_2_UpTutoral))
        {
            TutoralManager.getInstance().show_tutoral_bytype(Define.Tutoral_Type.Evole_2_UpTutoral);
            TutoralManager.getInstance().OnClick = tutoral_callback;
        }
        Define.has_call_back = true;
        TimeOutManager.getInstance().stop_timer();

        // Creature type n maps to bit n - 1; for example, type 18 tests and sets bit 17. Because a
        // long shift count wraps modulo 64, only types 1 to 64 get distinct bits.
        int bitIndex = evolve_to_type - 1;
        if ((Define.hero_gallery & (1L << bitIndex)) == 0L)
        {
            Define.hero_gallery |= (1L << bitIndex);
            apply_gallery();    // 更新图鉴
        }
    }

    /// <summary>
    /// Sends all three gallery masks as unsigned values with request 1108, using the same flag and
    /// timer handshake as the evolve request.
    /// </summary>
    void apply_gallery()
    {
        ActionParam param = new ActionParam();

        param["p1"] = (ulong)Define.hero_gallery;
        param["p2"] = (ulong)Define.god_gallery;
        param["p3"] = (ulong)Define.boss_gallery;

        NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream, true);
        Net.Instance.Send(1108, gallery_callback, param, true);
        Define.has_call_back = false;
        TimeOutManager.getInstance().start_timer();
    }

    void gallery_callback(ActionResult actionResult)
    {
        Define.has_call_back = true;
        TimeOutManager.getInstance().stop_timer();
    }

    /// <summary>
    /// Sets the content height per branch and centres it vertically. Example: a 700-high viewport
    /// with height 876 gives y = (700 - 876) / 2 = -88. An unlisted type gives height 0. The top
    /// item is reset to x 70, the same spot move_right uses.
    /// </summary>
    private void change_scroll_size(Define.Hero_Type type)
    {
        float sizeY = 0;
        switch (type)
        {
            case Define.Hero_Type.kFashi:
                sizeY = 876;
                break;
            case Define.Hero_Type.kGongjian:
                sizeY = 330;
                break;
            case Define.Hero_Type.kZhanshi:
                sizeY = 876;
                break;
        }
        Contaner.sizeDelta = new Vector2(600, sizeY);
        Contaner.localPosition = new Vector2(20, (scroll_rect.rect.height - Contaner.rect.height) / 2);

        TopItemTransform.localPosition = new Vector3(70, 0, 0);
    }

    /// <summary>
    /// Ignored while a request is pending. It returns to the menu stored by set_toMenuType, and
    /// both FarmerEvolve_menu and Hero_Upgrade_Menu lead to Hero_Upgrade_Menu.
    /// </summary>
    public void back_to_hero_info_menu()
    {
        if (!Define.has_call_back)
        {
            return;
        }
        if (toMenuType == Define.UI_submenu.Army_Menu)
        {
            Define.UI_Root_mngr.switch_to_submenu(Define.UI_submenu.Army_Menu, false, false);
        }
        if (toMenuType == Define.UI_submenu.Heroes_Menu)
        {
            Heroes_menu_manager manager = Define.UI_Root_mngr.switch_to_submenu_and_get_menu_manager<Heroes_menu_manager>(Define.UI_submenu.Heroes_Menu, false, false);
            // The heroes menu is told to come back to this evolve screen.
            manager.set_toMenuType(Define.UI_submenu.Hero_Evolve_Menu);
        }
        if (toMenuType == Define.UI_submenu.FarmerEvolve_menu)
        {
            Define.UI_Root_mngr.switch_to_submenu(Define.UI_submenu.Hero_Upgrade_Menu, false, false);
        }
        if (toMenuType == Define.UI_submenu.Hero_Upgrade_Menu)
        {
            Define.UI_Root_mngr.switch_to_submenu(Define.UI_submenu.Hero_Upgrade_Menu,false,false);
        }
        if (toMenuType == Define.UI_submenu.Hero_Information_Menu)
        {
            Define.UI_Root_mngr.switch_to_submenu(Define.UI_submenu.Hero_Information_Menu, false, false);
        }
    }

    /// <summary>
    /// Shows the tip for the last failed requirement. A tip_type of 0 or an unknown value passes an
    /// empty string to Common.tip, and the level tip key depends on whether the hero is
    /// Define.FARMAER_ID.
    /// </summary>
    public void mask_onclick()
    {
        string tip = string.Empty;
        switch (tip_type)
        {
            case 0:
                break;
            case 1:
                if (hero.type == Define.FARMAER_ID)
                {
                    tip = Language_manager.get_value(Define.string_type.Tip, "notenough_lv10");
                }
                else
                {
                    tip = Language_manager.get_value(Define.string_type.Tip, "notenough_lv50");
                }
                break;
            case 2:
                tip = Language_manager.get_value(Define.string_type.Tip, "notenough_sucai");
                break;
            case 3:
                tip = Language_manager.get_value(Define.string_type.Tip, "notenough_gold");
                break;
            case 4:
                tip = Language_manager.get_value(Define.string_type.Tip, "notenough_exp");
                break;
            case 5:
                tip = Language_manager.get_value(Define.string_type.Tip, "max_rank");
                break;
            default:
                break;
        }
        Common.tip(tip);
    }

    #region 动画

    /// <summary>
    /// Plays the evolve effect over the selection marker and sets evolve_end_state, so that
    /// evolve_end then starts the tip animation.
    /// </summary>
    void play_evolve_anim()
    {
        EvolveAnim.transform.position = SelectImg.transform.position;
        EvolveAnim.gameObject.SetActive(true);
        EvolveAnim.Play();

        evolve_end_state = true;

    }

    private bool evolve_end_state = false;

    /// <summary>
    /// fade_in sets EvolveImage fully opaque at once, since its duration is 0.
    /// </summary>
    void evolve_end()
    {
        EvolveAnim.gameObject.SetActive(false);
        fade_in();
        //进化头像换了，所以还是要播放一次动画！！
        if (evolve_end_state)
        {
            EvolveTipAnim.gameObject.SetActive(true);
            EvolveTipAnim.Play();
        }
    }

    /// <summary>
    /// Fades EvolveImage out over 1 s, after which fade_end hides the tip animation.
    /// </summary>
    void evolve_tip_end()
    {
        fade_out();
    }

    private void fade_in()
    {
        EvolveImage.DOFade(1, 0);
    }

    private void fade_out()
    {
        EvolveImage.DOFade(0, 1).OnComplete(fade_end);
    }

    private void fade_end()
    {
        EvolveTipAnim.gameObject.SetActive(false);
    }

    #endregion

    /// <summary>
    /// Closes the tip and clears evolve_end_state, so an EvolveAnim that finishes after the screen
    /// reopens does not start the tip animation. It also hides a tip animation that is still
    /// playing.
    /// </summary>
    private void OnEnable()
    {
        tip_close();
        evolve_end_state = false;
        if (EvolveTipAnim.IsPlaying == true)
        {
            EvolveTipAnim.gameObject.SetActive(false);
        }
    }

}
