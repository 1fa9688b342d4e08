/*
 * A quantity picker popup: the add and reduce buttons and the slider choose a count from 0 to a
 * total, and the text shows count / total and price × count. sure_click passes the count to OnSure
 * and then closes the popup.
 */
using LitJson;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class paytax_item_popmenu_manager : MonoBehaviour
{
    public OnSureDelegate OnSure;
    public delegate void OnSureDelegate(int count);

    public RectTransform bgRect;
    public Text title;
    public Text info;
    public Slider slider;
    public Text selcountText;

    private int sel_total_count;
    private int sel_count;
    private int sprice;


    void Awake()
    {
        slider.value = 0.0f;
    }

    public void close_pop_menu()
    {
        Define.UI_Root_mngr.close_popmenu();
    }

    /// <summary>
    /// The picker opens at the full total, with the slider value on a 0 to 100 scale.
    /// </summary>
    public void init(string title_s, int total, int _sprice)
    {
        title.text = title_s;
        slider.value = 0.0f;
        sel_count = total;
        sprice = _sprice;
        sel_total_count = total;
        slider.value = sel_count * 1.0f / sel_total_count * 100;
        info.text = sel_count + "/" + sel_total_count;
        selcountText.text = Common.convert_int_to_string(sprice * sel_count);
    }

    public void sure_click()
    {
        if (this.OnSure != null)
        {
            this.OnSure(this.sel_count);
        }
        this.close_pop_menu();
    }

    public void add_btn()
    {
        sel_count = sel_count + 1;
        if (sel_count > sel_total_count)
        {
            sel_count = sel_total_count;
        }
        // Converts the count to a slider percentage. For example, 3 of 12 gives 25.
        slider.value = sel_count * 1.0f / sel_total_count * 100;
        info.text = sel_count + "/" + sel_total_count;
        selcountText.text = Common.convert_int_to_string(sprice * sel_count);
    }

    public void reduce_btn()
    {
        // Clamped at 0, just as add_btn clamps at the total.
        sel_count = sel_count - 1;
        if (sel_count < 0)
        {
            sel_count = 0;
        }
        slider.value = sel_count * 1.0f / sel_total_count * 100;
        info.text = sel_count + "/" + sel_total_count;
        selcountText.text = Common.convert_int_to_string(sprice * sel_count);
    }

    public void slider_change_value()
    {
        // The product is truncated toward zero. For example, a slider value of 50 with a total of
        // 7 gives 3.5, so the count becomes 3.
        sel_count = (int)(slider.value / 100 * sel_total_count);
        info.text = sel_count + "/" + sel_total_count;
        selcountText.text = Common.convert_int_to_string(sprice * sel_count);
    }
}
