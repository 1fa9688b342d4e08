/*
 * Shows the win-point ranking six entries per page, requesting each page with call 1057 behind the
 * shared Define.has_call_back gate. The callback sets the Next and Up buttons from page_index and
 * fills the six slots from Game_Data.pvp_rank_data. The top three ranks get icons and the rest get
 * numbers. next and up change the page only when no reply is pending.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;

public class pvp_rank_menu_manager : MonoBehaviour
{
    public RectTransform grid_rect;
    public RectTransform mask_rect;
    public GameObject arrow;
    public GameObject Next;
    public GameObject Up;
    public List<pvp_rank_item> item_list = new List<pvp_rank_item>();
    public List<Sprite> top = new List<Sprite>();

    /// <summary>
    /// The page number is 1-based and is kept across enables, so reopening the menu requests the
    /// last viewed page.
    /// </summary>
    private int page_index = 1;

    /// <summary>
    /// Indexed by an entry's RankType, so it needs an entry for every rank type used.
    /// </summary>
    Color[] colors = new Color[]{Common.set_color_by_int(160,110,60,255),
        Common.set_color_by_int(222,222,222,255),
        Common.set_color_by_int(255,200,0,255),
        Common.set_color_by_int(70,200,230,255),
        Common.set_color_by_int(230,70,160,255),
        Common.set_color_by_int(255,125,0,255)};

    void OnEnable() {
        applay_rank_info();
    }

    void applay_rank_info() {
        // Drops the request when another is in flight; next and up then keep the page.
        if (!Define.has_call_back) {
            return;
        }
        ActionParam param = new ActionParam();
        int pageIndex = page_index;
        // Six matches the six slots filled in resetUI.
        int pageSize = 6;
        param["PageIndex"] = pageIndex;
        param["PageSize"] = pageSize;
		NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream, true);
        Net.Instance.Send(1057, GetWinpointRankingCallback, param, true);
        Define.has_call_back = false;
        TimeOutManager.getInstance().start_timer();

    }

    void GetWinpointRankingCallback(ActionResult actionResult) {
        // Page 9 is treated as the last page, so Next is hidden there.
        if(page_index>=9)
        {
            Next.SetActive(false);
        } else {
            Next.SetActive(true);
        }

        if (page_index > 1) {
            Up.SetActive(true);
        } else {
            Up.SetActive(false);
        }

        resetUI();
        Define.has_call_back = true;
        TimeOutManager.getInstance().stop_timer();
    }

    private void resetUI() {
        for (int i = 0; i < 6; i++) {
            pvp_rank_item item = item_list[i];
            // Slots beyond the returned entries are hidden, so a short or empty page shows fewer
            // rows.
            if (i < Game_Data.pvp_rank_data.Count)
            {
                // Converts a slot to its overall rank: on page 2, slot 0 is rank 7.
                int index = (page_index - 1) * 6 + i + 1;
                Pvp_rank_data data = Game_Data.pvp_rank_data[i];
                item.gameObject.SetActive(true);
                item.headImg.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_SAMLL_HERO, int.Parse(data.head_icon));
                item.NameText.text = data.name;
                item.AttackText.text = "";
                item.otherText.text = data.WinPoint.ToString();
                item.desText.text = Define.rank_type[data.RankType];
                item.otherText.color = colors[data.RankType];
                item.desText.color = colors[data.RankType];
                // Ranks 1 to 3 use the top sprites in order; the rest show the number.
                if (index <= 3) {
                    item.rankText.gameObject.SetActive(false);
                    item.rank_icon_Img.gameObject.SetActive(true);
                    item.rank_icon_Img.sprite = top[index - 1];
                } else {
                    item.rank_icon_Img.gameObject.SetActive(false);
                    item.rankText.gameObject.SetActive(true);
                    item.rankText.text = index.ToString();
                }

            } else
                item.gameObject.SetActive(false);
        }

    }
    public void next() {
        if (!Define.has_call_back) return;
        // The page moves only when a request can be sent, so the page number and the data shown
        // stay matched.
        page_index++;
        applay_rank_info();
    }

    public void up() {
        if (!Define.has_call_back) return;
        page_index--;
        applay_rank_info();
    }

    public void scroll_rect_value_changed()
    {
		arrow.SetActive(true);
        // The arrow hides once the grid is above its centered starting offset.
        if (grid_rect.localPosition.y >( mask_rect.rect.height-grid_rect.rect.height) / 2)
        {
            arrow.SetActive(false);
        }
    }

    private void change_grid_size(int count) {

    }

    public void back() {
        Define.UI_Root_mngr.switch_to_submenu(Define.UI_submenu.pvp_main_menu, false, false);
    }
}
