/*
 * Shows one item cell as a blank, a locked slot, or an item's icon and count. The item class picks
 * which Base_Data table supplies the icon and which warehouse_stock collection supplies the count;
 * the _with_num variant shows a count passed in instead. Awake caches the Image and Text, so it
 * must run before any setter.
 */
using UnityEngine;
using UnityEngine.UI;

public class Scroll_list_element_Item : MonoBehaviour
{
    public GameObject num_txt_obj;
    public GameObject tip_obj;
    private Image img;
    private Text num_txt;

    private bool is_blank;
    private bool is_lock;
    private Define.Item_class item_class;
    private int item_index;

    private void Awake()
    {
        img = GetComponent<Image>();
        num_txt = num_txt_obj.GetComponent<Text>();
    }

    /// <summary>
    /// Sets is_blank but leaves is_lock and the stored class and index as they were.
    /// </summary>
    public void set_and_refresh_element()
    {
        is_blank = true;
        tip_obj.SetActive(false);
        num_txt_obj.SetActive(false);
        img.sprite = Preload.getInstance().get_item_ui_element_sprite("item_blank");
    }

    /// <summary>
    /// Sets is_lock but leaves is_blank and the stored class and index as they were.
    /// </summary>
    public void set_lock_element()
    {
        is_lock = true;
        tip_obj.SetActive(false);
        num_txt_obj.SetActive(false);
        img.sprite = Preload.getInstance().get_item_ui_element_sprite("item_lock");
    }

    public void set_and_refresh_element(Define.Item_class new_class, int new_index)
    {
        is_blank = false;
        is_lock = false;
        item_class = new_class;
        item_index = new_index;
        tip_obj.SetActive(false);
        num_txt_obj.SetActive(true);

        // Any other class leaves the previous icon and count text in place.
        switch (item_class)
        {
            case Define.Item_class.Use_Items:
                refresh_item_display();
                break;
            case Define.Item_class.Materials:
                refresh_material_display();
                break;
            case Define.Item_class.Totems:
                refresh_totem_display();
                break;
            default:
                break;
        }
    }

    private void refresh_item_display()
    {
        // Indices of 501 and above come from the plant table and lower ones from the item table;
        // both use the ICON_ITEM icons.
        if (item_index >= 501)
        {
            img.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_ITEM, Base_Data.plant[item_index].icon_index);
        }
        else
        {
            img.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_ITEM, Base_Data.item[item_index].icon_index);
        }
        num_txt.text = Game_Data.warehouse_stock.items[item_index].ToString();
        // A known index shows its stored new flag. An unseen index is added to item_is_new as not
        // new, so this display call also writes to Game_Data.
        if (Game_Data.warehouse_stock.item_is_new.ContainsKey(item_index))
        {
            tip_obj.SetActive(Game_Data.warehouse_stock.item_is_new[item_index]);
        }
        else
        {
            Game_Data.warehouse_stock.item_is_new.Add(item_index, false);
            tip_obj.SetActive(false);
        }
    }

    private void refresh_material_display()
    {
        img.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_MATERIAL, Base_Data.material[item_index].icon_index);
        num_txt.text = Game_Data.warehouse_stock.materials[item_index].ToString();
    }

    private void refresh_totem_display()
    {
        img.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_TOTEM, Base_Data.totem[item_index].icon_index);
        num_txt.text = Game_Data.warehouse_stock.totems[item_index].ToString();
    }

    public void set_and_refresh_element_with_num(Define.Item_class new_class, int new_index, int new_num)
    {
        // Like the overload above, is_lock is cleared and indices of 501 and above come from the
        // plant table.
        is_blank = false;
        is_lock = false;
        item_class = new_class;
        item_index = new_index;
        tip_obj.SetActive(false);
        num_txt_obj.SetActive(true);
        // The count shown is the argument, not the stock, and the new-item tip stays hidden for
        // every class.
        num_txt.text = new_num.ToString();

        switch (item_class)
        {
            case Define.Item_class.Use_Items:
                if (item_index >= 501)
                {
                    img.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_ITEM, Base_Data.plant[item_index].icon_index);
                }
                else
                {
                    img.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_ITEM, Base_Data.item[item_index].icon_index);
                }
                break;
            case Define.Item_class.Materials:
                img.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_MATERIAL, Base_Data.material[item_index].icon_index);
                break;
            case Define.Item_class.Totems:
                img.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_TOTEM, Base_Data.totem[item_index].icon_index);
                break;
            default:
                break;
        }
    }

    public bool is_element_blank()
    {
        return is_blank;
    }

    public bool is_element_lock()
    {
        return is_lock;
    }

    public Define.Item_class get_item_class()
    {
        return item_class;
    }

    public int get_item_index()
    {
        return item_index;
    }
}
