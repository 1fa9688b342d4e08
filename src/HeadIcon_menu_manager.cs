/*
 * Builds a grid of hero head icons and, when one is picked and confirmed, sends a request to
 * change the player's head icon. Awake fills grid_rect once. item_click records the choice and
 * opens a confirm popup whose buttons either lead to apply_change_icon or reset the choice, and
 * the reply stores the icon in Game_Data.HeadIconId.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class HeadIcon_menu_manager : MonoBehaviour {
    public RectTransform grid_rect;
    public RectTransform mask_rect;
    public GameObject arrow;
    public GameObject itemSelectObj;

    /// <summary>
    /// Prefab loaded on the first loop pass and reused after that.
    /// </summary>
    private GameObject headicon_element;
    /// <summary>
    /// Icon index chosen last; set to 0 after a cancel, so the same icon can be picked again.
    /// </summary>
    private int select_icon_index;
	// Use this for initialization
    void Awake()
    {
        // Creates one icon for each creature index from 1 to hero_count - 1. Only indexes below 20
        // are unlocked and clickable; the rest keep their lock.
        for (int i = 1; i < Define.hero_count; i++)
        {
            if (headicon_element == null)
            {
                headicon_element = Resources.Load("Prefabs/UI/headicon_element") as GameObject;
            }
            GameObject go = GameObject.Instantiate(headicon_element);
            go.transform.parent = grid_rect;
            var item = go.GetComponent<headicon_item>();
            item.iconImg.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_SAMLL_HERO, Base_Data.creature[i].icon_index);
            item.icon_index = Base_Data.creature[i].icon_index;
            if( i < 20)
            {
                item.lockObj.SetActive(false);
                MyButton.Get(item.iconImg.gameObject).onClick = item_click;
                Common.setButtonEventListener(item.iconImg.gameObject);
            }
        }


        // Counts rows of five, rounded up, with at least seven; hero_count 40 gives (40 + 4) / 5 =
        // 8. change_grid_size is given one less.
        int count = (Define.hero_count + 4) / 5 < 7 ? 7: (Define.hero_count + 4) / 5; 
        change_grid_size(count - 1);
        itemSelectObj.transform.DOScale(0.9f, 0.36f).SetLoops(-1, LoopType.Yoyo);

    }

    private void item_click(GameObject go)
    {
        itemSelectObj.transform.parent = go.transform;
        itemSelectObj.transform.localPosition = new Vector3(0, 0, 0);
        // go is the icon image, so its parent holds the headicon_item.
        headicon_item headicon = go.transform.parent.GetComponent<headicon_item>();
        // Picking the icon already chosen only shows a tip; picking a new one asks for
        // confirmation.
        if (select_icon_index == headicon.icon_index)
        {
            string tip = Language_manager.get_value(Define.string_type.Tip, "disbale4headicon_samle");
            Common.tip(tip);
        }
        else
        {
            select_icon_index = headicon.icon_index;
            Tip_popmenu tip_popmenu = Define.UI_Root_mngr.open_popmenu_and_get_manager<Tip_popmenu>(Define.UI_popmenu.Tip_popmenu);
            tip_popmenu.init("tip_headicon_title", "tip_headicon_info", true);
            tip_popmenu.sure_click = tip_sure_click;
            tip_popmenu.exit_click = tip_cancel_click;
        }
    }
    #region  修改头像发送方法
    private void tip_sure_click()
    {
        apply_change_icon();
    }
    private void tip_cancel_click()
    {
        select_icon_index = 0;
    }

    /// <summary>
    /// Sends request 1017 with the icon index as a string. has_call_back stays false until the
    /// reply, which blocks further requests and navigation.
    /// </summary>
    private void apply_change_icon()
    {
        if (!Define.has_call_back)
        {
            return;
        }
        var data = new ActionParam();
        string headImg = select_icon_index.ToString(); 
        Debug.Log("改玩家头像=" + headImg);
        data["HeadImg"] = headImg;
        NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream);
        Net.Instance.Send<ActionResult>(1017, ChangeRoleHeadImgCallback, data);
        Define.has_call_back = false;
        TimeOutManager.getInstance().start_timer();
    }

    void ChangeRoleHeadImgCallback(ActionResult actionResult)
    {
        Game_Data.HeadIconId = select_icon_index;
        string tip = Language_manager.get_value(Define.string_type.Tip, "suecc4headicon");
        Common.tip(tip);
        Define.has_call_back = true;
        TimeOutManager.getInstance().stop_timer();
    }
    #endregion
    public void back()
    {
        if (!Define.has_call_back)
        {
            return;
        }
        Op_menu_manager op_menu_manager = Define.UI_Root_mngr.switch_to_submenu_and_get_menu_manager<Op_menu_manager>(Define.UI_submenu.Op_Menu);
    }

    /// <summary>
    /// The arrow shows at the starting y set by change_grid_size and hides once the grid moves
    /// above it.
    /// </summary>
    public void scroll_rect_value_changed()
    {
        arrow.SetActive(true);
        if (grid_rect.localPosition.y > (mask_rect.rect.height - grid_rect.rect.height) / 2)
        {
            arrow.SetActive(false);
        }
    }



    /// <summary>
    /// The height is count rows of 76 with 4 between them, at a width of 400; count 7 gives 532 +
    /// 24 = 556. The y shifts the grid down by half its excess height over the mask.
    /// </summary>
    private void change_grid_size(int count )
    {
        grid_rect.sizeDelta = new Vector2(400, 76 * count + 4 * (count - 1));
        grid_rect.localPosition = new Vector2(0, (mask_rect.rect.height - grid_rect.rect.height) / 2);
    }




}
