/*
 * Lists the player's seeds so one can be chosen for planting. Each time the object is enabled,
 * init builds or refreshes one element per warehouse item with id 501 or above, hides elements
 * whose count is zero, and selects the first visible one. Clicking an element moves a pulsing
 * highlight onto it and shows its name, count and description. select closes the popup, passes the
 * chosen id to OnSelectClick and takes one seed from the warehouse. Clicks and select also advance
 * the field tutorial.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using SimpleJSON;

public class Seed_bag_popmenu_manager : MonoBehaviour {
	
    public delegate void Delegate(int a);
    public RectTransform bgRect;
    public GameObject NoSeedPanal;
    public GameObject purchesBtn;
    public GameObject selectBtn;
    public Image iconImg;
    public Text countText;
    public Text infoText;
    public RectTransform grid_rect;
    public RectTransform mask_rect;
    public GameObject arrow;
    public GameObject selectItem;
    GameObject seed_element;
    /// <summary>
    /// Elements keyed by seed id and cached across openings, so each is instantiated once and
    /// afterwards only shown, hidden or updated.
    /// </summary>
    Dictionary<int, GameObject> seedList = new Dictionary<int, GameObject>();
    int select_seed_id;
    public Delegate OnSelectClick;
    private void Awake()
    {
        // Endless yoyo between full size and 0.9 over 0.36 s, started once in Awake so reopening
        // the popup does not add more tweens.
        selectItem.transform.DOScale(0.9f, 0.36f).SetLoops(-1, LoopType.Yoyo);
    }

    private void OnEnable()
    {
        // Runs on every activation, so the counts shown match the warehouse at the moment the
        // popup opens.
        init();
    }

    void init()
    {
        bool hasSeed = false;
        foreach (int key in Game_Data.warehouse_stock.items.Keys)
        {
            
                if (key >= 501)
                {
                    int itemCount = Game_Data.warehouse_stock.items[key];
                    if (seed_element == null)
                    {
                        // The prefab is loaded on the first seed id found and then reused.
                        seed_element = Resources.Load("Prefabs/UI/seed_element") as GameObject;
                    }

                    if (itemCount > 0)
                    {
                        hasSeed = true;
                        if (seedList.ContainsKey(key))
                        {
                            GameObject itemObj = seedList[key];
                            itemObj.SetActive(true);
                            seed_item item = itemObj.GetComponent<seed_item>();
                            item.countText.text = string.Empty + itemCount.ToString();
                        }
                        else
                        {
                            GameObject itemObj = GameObject.Instantiate(seed_element);
                            // New elements are parented to the grid and get item_click as their
                            // click handler.
                            itemObj.transform.parent = grid_rect;
                            seed_item item = itemObj.GetComponent<seed_item>();
                            item.seed_id = key;
                            item.iconImg.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_ITEM, Base_Data.plant[item.seed_id].icon_index);
                            item.countText.text = string.Empty + itemCount.ToString();
                            MyButton.Get(itemObj).onClick = item_click;
							Common.setButtonEventListener (itemObj);
                            seedList.Add(key, itemObj);
                        }

                    }
                    else
                    {
                        // A zero count hides an existing element instead of destroying it.
                        if (seedList.ContainsKey(key))
                        {
                            GameObject itemObj = seedList[key];
                            itemObj.SetActive(false);
                        }
                    }
                }
            
        }

        // purchesBtn is hidden either way; with no seeds, only the empty-state panel shows.
        if (hasSeed)
        {
            NoSeedPanal.SetActive(false);
            purchesBtn.SetActive(false);
            selectBtn.SetActive(true);
        }
        else
        {
            NoSeedPanal.SetActive(true);
            purchesBtn.SetActive(false);
            selectBtn.SetActive(false);
        }

        // Picks the first cached element in dictionary order that has a positive count, using
        // start_item_click so that opening the bag does not advance the tutorial.
        if (seedList.Count != 0)
            foreach (GameObject seed in seedList.Values)
        {
            seed_item item = seed.GetComponent<seed_item>();
            int itemCount = Game_Data.warehouse_stock.items[item.seed_id];
            if (itemCount > 0)
            {
                start_item_click(seed);
                break;
            }
        }
    }

    public void back()
    {
        close_pop_menu();
    }

    /// <summary>
    /// Same as item_click but without the tutorial step; init uses it for the automatic selection.
    /// </summary>
    public void start_item_click(GameObject go)
    {
        seed_item item = go.GetComponent<seed_item>();
        select_seed_id = item.seed_id;
        selectItem.SetActive(true);
        // Reparenting the highlight and zeroing its local position centers it on the chosen
        // element.
        selectItem.transform.parent = go.transform;
        selectItem.transform.localPosition = new Vector3(0, 0, 0);
        iconImg.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_ITEM, Base_Data.plant[item.seed_id].icon_index);
        string name_key = Base_Data.plant[select_seed_id].name_key;
        int count = Game_Data.warehouse_stock.items[select_seed_id];
        // Example: the item name, the localized word for seed, then "x3" for three in stock.
        countText.text = Language_manager.get_value(Define.string_type.Item, "name_" + name_key) + Language_manager.get_value(Define.string_type.Tip, "seed") + "x" + count;
        infoText.text = Language_manager.get_value(Define.string_type.Item, "des_" + name_key);

    }

    public void item_click(GameObject go)
    {
        seed_item item = go.GetComponent<seed_item>();
        select_seed_id = item.seed_id;
        selectItem.SetActive(true);
        selectItem.transform.parent = go.transform;
        selectItem.transform.localPosition = new Vector3(0, 0, 0);
        iconImg.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_ITEM, Base_Data.plant[item.seed_id].icon_index);
        string name_key = Base_Data.plant[select_seed_id].name_key;
        int count = Game_Data.warehouse_stock.items[select_seed_id];
        countText.text = Language_manager.get_value(Define.string_type.Item, "name_" + name_key) + Language_manager.get_value(Define.string_type.Tip, "seed") + "x" + count;
        infoText.text = Language_manager.get_value(Define.string_type.Item, "des_" + name_key);

		TutoralManager.getInstance().Next (Define.Tutoral_Type.FieldTutoral);
    }



    public void select()
    {
        // The popup closes before the callback runs, and unlike close_pop_menu this close is not
        // blocked by has_call_back.
        Define.UI_Root_mngr.close_popmenu();

        if (OnSelectClick != null)
            OnSelectClick(select_seed_id);
        // One seed of the last selection is removed after the callback gets its id; init makes
        // that selection whenever selectBtn is shown.
        Game_Data.warehouse_stock.items[select_seed_id]--;

		TutoralManager.getInstance().Next (Define.Tutoral_Type.FieldTutoral);
    }

    public void purches()
    {
        close_pop_menu();
    }
    public void close_pop_menu()
    {
        if (!Define.has_call_back)
            return;
        Define.UI_Root_mngr.close_popmenu();
    }
}
