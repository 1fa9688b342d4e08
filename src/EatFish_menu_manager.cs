/*
 * Lets the player feed fish from the warehouse to a hero to raise its attributes. On enable, a
 * coroutine fills a four-column grid with every stocked fish of quality above 1 and pads it with
 * empty cells. Clicking a cell moves the pulsing highlight onto it and shows the hero's stats next
 * to the fish's bonuses. Eating sends a request, and only the reply applies the bonus, lowers
 * stock and refreshes the grid. empty_list is the pool of every cell object, fishList maps a fish
 * id to its filled cell, and Define.has_call_back blocks overlapping requests.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using System.Linq;
using UnityEngine.UI;

public class EatFish_menu_manager : MonoBehaviour
{
    public RectTransform mask_rect;
    public RectTransform grid_rect;
    public GameObject left_arrow;
    public GameObject right_arrow;
    public GameObject ItemSelect;
    public GameObject btnUseMask;
    public Text NameText;
    private GameObject fish_element;
    private GameObject currentFishObj;
    private Fish_item currentFishItem;

    /// <summary>
    /// Set by init; fish_item_click skips the attribute display while it is null.
    /// </summary>
    private Hero hero;

    public List<Text> attribute_value_txt_list = new List<Text>();
    public List<Text> attribute_add_value_txt_list = new List<Text>();

    /// <summary>
    /// Fish id → grid cell for fish still in stock; its first value is the fish selected by
    /// default.
    /// </summary>
    private Dictionary<int, GameObject> fishList = new Dictionary<int, GameObject>();

    /// <summary>
    /// Every cell in the grid, filled or empty; cell position i in the grid is empty_list[i].
    /// </summary>
    private List<GameObject> empty_list = new List<GameObject>();

    /// <summary>
    /// Fish ids that pass the filter, in sort order; fill_grid fills cells from it.
    /// </summary>
    private List<int> index_list = new List<int>();

    void Awake()
    {
        btnUseMask.SetActive(true);
        ItemSelect.transform.DOScale(.9f,.36f).SetLoops(-1, LoopType.Yoyo);
    }

    public void init(Hero _hero)
    {
        hero = _hero;
        NameText.text = hero.name;
        Dictionary<Define.Attribute_type, int> attribute = hero.get_hero_attribute_with_bouns();
        for (int i = 0; i < attribute.Count; i++)
        {
            // Casts the position to Attribute_type, so the enum's values must run 0..Count-1 and
            // the text list must be at least that long.
            attribute_value_txt_list[i].text = attribute[(Define.Attribute_type)i].ToString();
        }
        if (fishList.Count!=0)
        {
            fish_item_click(fishList.Values.First());
        }
    }

    private IEnumerator fill_grid()
    {
        index_list.Clear();
        fishList.Clear();
        // Walks sort positions 1 to fishes_count-1 and turns each into a fish id.
        for (int i = 1; i < Define.fishes_count; i++)
        {
            int fish_index = Base_Data.get_fish_index_by_sort_index(i);
            if (Game_Data.warehouse_stock.fishes[fish_index] > 0 && Base_Data.fish[fish_index].quality > 1)
            {
                index_list.Add(fish_index);
            }
        }
        int fish_count = index_list.Count;

        // Rows of four, rounded up, at least four: 9 fish give (9+3)/4 = 3, raised to 4 rows (16
        // cells); 21 fish give 6 rows.
        int count = (fish_count + 3) / 4<4?4:(fish_count + 3) / 4;
        change_grid_size(count);

        int index = 0;

        bool need_size_reduce = false;
        int lastLine = fish_count%4;
        for (int i = 0; i < count * 4; i++)
        {
            // From the twelfth cell on, the loop yields one frame per cell, so a long list fills
            // over several frames.
            if (i > 10)
            {
                yield return null;
            }
            // The pool grows one cell per pass until it has count*4; a pool already that big is
            // trimmed after the loop instead.
            if (empty_list.Count < count * 4)
            {
                add_empty_fish_inContaner();
            }
            else
            {
                need_size_reduce = true;
            }

            // Every pooled cell is first reset to the empty look with no click handler; fish cells
            // are then filled over it in order.
            if (i < empty_list.Count)
            {
                Fish_item info = empty_list[i].GetComponent<Fish_item>();
                info.Id = -1;
                info.countText.enabled = false;
                info.img.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_FISH, 0);
                MyButton.Get(empty_list[i]).onClick = null;
                Common.setButtonEventListener(empty_list[i]);
                Common.log(string.Empty);
            }

            if (i < fish_count)
            {
                // index_list only holds stocked fish, so index advances with i.
                if (Game_Data.warehouse_stock.fishes[index_list[i]] > 0)
                {
                    add_fish_inContaner(index_list[i], index);
                    index++;
                }
            }
        }
        if (need_size_reduce)
        {
            // Walks backwards so removing items does not shift positions still to be visited.
            for (int i = empty_list.Count - 1; i >= 0; i--)
            {
                if (i>= count * 4)
                {
                    Destroy(empty_list[i]);
                    empty_list.Remove(empty_list[i]);
                }
            }
        }
        yield return 0;
    }

    public void fish_item_click(GameObject go)
    {
        currentFishItem = go.GetComponent<Fish_item>();
        currentFishObj = go;
        ItemSelect.SetActive(true);
        btnUseMask.SetActive(false);
        // Parenting the highlight to the cell keeps it on that cell while the grid scrolls.
        ItemSelect.transform.SetParent(go.transform);
        ItemSelect.transform.localPosition = new Vector3(0, 0, 0);
        if (hero == null)
        {
            return;
        }
        Dictionary<Define.Attribute_type, int> fish_att = Base_Data.fish[currentFishItem.Id].attribute_bouns;
        Dictionary<Define.Attribute_type, int> hero_att = hero.get_hero_attribute_with_bouns();
        // Always shows eight attributes; bonus text is hidden for 0, green with a plus sign when
        // positive, and plain (with its minus sign) when negative.
        for (int i = 0; i < 8; i++)
        {
            attribute_value_txt_list[i].text = hero_att[(Define.Attribute_type)i].ToString();
            int value = fish_att[(Define.Attribute_type)i];
            if (value == 0)
            {
                attribute_add_value_txt_list[i].enabled = false;
            }
            else
            {
                attribute_add_value_txt_list[i].enabled = true;
                if (value > 0)
                {
                    attribute_add_value_txt_list[i].text = "<color=#00ff00ff>" + "+" + value + "</color>";
                }
                else
                {
                    attribute_add_value_txt_list[i].text = value.ToString();
                }
            }
        }

    }

    public void scroll_rect_value_changed()
    {
        right_arrow.SetActive(true);
        // Hides the arrow once the grid has scrolled past half the height difference, i.e. the
        // bottom is reached.
        if (grid_rect.localPosition.y > (grid_rect.rect.height - mask_rect.rect.height) / 2)
        {
            right_arrow.SetActive(false);
        }
    }

    public void back()
    {
        if (!Define.has_call_back) { return; }
        Define.UI_Root_mngr.switch_to_submenu(Define.UI_submenu.Hero_Information_Menu);
    }

    private void change_grid_size(int count)
    {
        // 96 units per row (88 cell + 8 gap): 4 rows give height 384.
        grid_rect.sizeDelta = new Vector2(400, 88 * count + 8 * count);
        // y = (mask − grid)/2 − 5; with a 400-high mask and 384-high grid, y = 3.
        grid_rect.localPosition= new Vector2(12, (mask_rect.rect.height - grid_rect.rect.height) / 2-5);
    }
    void OnEnable()
    {
        btnUseMask.SetActive(true);
        // StartCoroutine runs fill_grid up to its first yield (cell 11) before returning, so
        // fishList already holds any fish from the first eleven cells below.
        StartCoroutine(fill_grid());
        scroll_rect_value_changed();
        if (fishList.Count != 0)
        {
            fish_item_click(fishList.Values.First());
        }
    }

    public void use_fish(int use_count)
    {
        // Called only from the server reply; it permanently adds the fish's bonuses to
        // hero.attribute_bouns and spends one eat.
        hero.eate_fish_count--;
        Dictionary<Define.Attribute_type, int> fish_att = Base_Data.fish[currentFishItem.Id].attribute_bouns;
        Dictionary<Define.Attribute_type, int> hero_att = hero.attribute_bouns;
        for (int i = 0; i < 8; i++)
        {
            hero_att[(Define.Attribute_type)i] = hero_att[(Define.Attribute_type)i] + fish_att[(Define.Attribute_type)i];
        }
        currentFishItem.count -= use_count;
        currentFishItem.countText.text = currentFishItem.count.ToString();
        Game_Data.warehouse_stock.fishes[currentFishItem.Id]-= use_count;
        btnUseMask.SetActive(true);
        if (Game_Data.warehouse_stock.fishes[currentFishItem.Id] <= 0)
        {
            fishList.Remove(currentFishItem.Id);
            // The highlight is moved out before the cell is destroyed, since Destroy would take
            // child objects with it.
            ItemSelect.transform.parent = mask_rect;
            ItemSelect.SetActive(false);

            empty_list.Remove(currentFishObj);
            Destroy(currentFishObj);

            currentFishObj.SetActive(false);
            // A new empty cell keeps the grid's cell count unchanged.
            add_empty_fish_inContaner();
            if (fishList.Count != 0)
            {
                fish_item_click(fishList.Values.First());
            }
        }
        else
        {
            // Re-selecting the same cell refreshes the stat and bonus text after the change.
            fish_item_click(currentFishItem.gameObject);
        }      
    }
    public void Fish_Use_OnClick()
    {
        // The hero's remaining eat count is checked before any request is sent.
        if (hero.eate_fish_count <= 0)
        {
            string tip= Language_manager.get_value(Define.string_type.Tip, "disable_eat_fish");
            Common.tip(tip);
        }
        else
        {
            apply_to_eate_fishs();
        }
    }
    private void apply_to_eate_fishs()
    {
        if (!Define.has_call_back) { return; }
        ActionParam param = new ActionParam();
        param["ID"] = currentFishItem.Id;
        // Sends the selected fish id and the hero's dictionary_index.
        param["HeroId"] = hero.dictionary_index;
        NetWriter.SetUrl(GameSetting.GameHttpUrl);
        Net.Instance.Send((int)MessageID.GameActionIndex.kHeroEateFish, EatFishCallback, param);
        Define.has_call_back = false;
        TimeOutManager.getInstance().start_timer();
    }
    private void EatFishCallback(ActionResult actionResult)
    {
        // Each reply consumes exactly one fish and counts one step toward the daily and permanent
        // fish tasks.
        use_fish(1);
        Game_Data.save_daliytask(Define.DaliyTaskType.kHeroEateFish, 1);
        Game_Data.save_foevertask(Define.ForEverTaskType.kEateFish, 1);
        Define.has_call_back = true;
        TimeOutManager.getInstance().stop_timer();
    }
    private void add_empty_fish_inContaner()
    {
        if (fish_element == null)
        {
            // The prefab is loaded once and reused for every new cell.
            fish_element = Resources.Load("Prefabs/UI/fish_element") as GameObject;
        }

        GameObject go = Instantiate(fish_element);
        go.transform.SetParent(grid_rect);
        Fish_item item = go.GetComponent<Fish_item>();
        item.Id = -1;
        item.countText.enabled = false;
        empty_list.Add(go);
    }

    public void add_fish_inContaner(int fish_id, int index)
    {
        GameObject go = null;
        if (empty_list.Count != 0)
        {
            go = empty_list[index];
        }

        go.transform.SetParent(grid_rect);
        Fish_item item = go.GetComponent<Fish_item>();
        item.Id = fish_id;
        item.count = Game_Data.warehouse_stock.fishes[fish_id];
        item.countText.text = item.count.ToString();
        item.countText.enabled = true;
        Fish_Data fish = Base_Data.fish[fish_id];
        item.img.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_FISH, fish.icon_index);
        MyButton.Get(go).onClick = fish_item_click;
        Common.setButtonEventListener(go);
        // Dictionary.Add throws on a duplicate id; fill_grid clears fishList first so each refill
        // starts empty.
        fishList.Add(fish_id, go);
    }

    /// <summary>
    /// 使用后刷新元素
    /// </summary>
    private void refresh_elemets()
    {
        // Cells below fishList.Count copy id, current stock and sprite from the fishList entry
        // keyed by that position; the rest are reset to empty.
        for (int i = 0; i < empty_list.Count; i++)
        {
            GameObject go = empty_list[i];
            Fish_item item = go.GetComponent<Fish_item>();
            if (i < fishList.Count)
            {
                GameObject fish = fishList[i];
                Fish_item item_fish = fish.GetComponent<Fish_item>();
                item.Id = item_fish.Id;
                item.count = Game_Data.warehouse_stock.fishes[item.Id];
                item.countText.text = item.count.ToString();
                item.countText.enabled = true;
                item.img.sprite = item_fish.img.sprite;
            }
            else
            {
                item.Id = -1;
                item.countText.enabled = false;
                item.img.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_FISH, 0);
            }
        }
    }
}
