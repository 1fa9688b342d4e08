/*
 * A popup for choosing how many of warehouse item 3 to spend on a totem synthesis. Each item adds
 * 10% to the base rate shown, and sure passes the chosen count to on_sure.
 */
using LitJson;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class totem_hecheng_popmenu_manager : MonoBehaviour
{
    public Image item_icon;
    public Text item_name;
    public Text item_count;
    public Text hecheng_rate_text;
    public Text item_rate_text;
    public SureDelegate on_sure;
    public delegate void SureDelegate(int count);

    private int use_item_count;
    /// <summary>
    /// Holds the warehouse stock not yet committed: add_click moves one item from here into
    /// use_item_count and reduce_click moves it back.
    /// </summary>
    private int total_count = 10;


    public void init(int he_rate)
    {
        use_item_count = 0;

        // Item id 3 is the item being counted; with no stock entry, adding is refused.
        if (Game_Data.warehouse_stock.items.ContainsKey(3))
        {
            total_count = Game_Data.warehouse_stock.items[3];
        }
        else
        {
            total_count = 0;
        }

        item_count.text = use_item_count.ToString();
        hecheng_rate_text.text = he_rate + "%";
        item_rate_text.text = "+ 0%";

    }

    public void add_click()
    {
        // For example, a stock of 2 allows two adds, showing "+ 20%", and a third add shows the
        // not-enough tip instead.
        if (total_count <= 0)
        {
            Common.tip(Language_manager.get_value(Define.string_type.Tip, "itme_count_nomach"));
            return;
        }
        use_item_count = use_item_count + 1;
        total_count = total_count - 1;
        item_count.text = use_item_count.ToString();
        item_rate_text.text = "+ " + use_item_count * 10 + "%";
    }

    public void reduce_click()
    {
        if (use_item_count <= 0)
        {
            return;
        }

        total_count = total_count + 1;
        use_item_count = use_item_count - 1;
        item_count.text = use_item_count.ToString();
        item_rate_text.text = "+ " + use_item_count * 10 + "%";
    }

    public void back()
    {
        Define.UI_Root_mngr.close_popmenu();
    }

    public void sure()
    {
        if (on_sure != null)
        {
            on_sure(use_item_count);
        }
        back();
    }

}
