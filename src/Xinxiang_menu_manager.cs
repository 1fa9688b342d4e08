/*
 * Lists all mails in a scroll container, reusing pooled entries and creating new ones from a
 * prefab as needed. Each enable refreshes the new-mail flag and rebuilds the list in a coroutine.
 * Clicking an entry opens the mail view for its id.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class Xinxiang_menu_manager : MonoBehaviour {
    public RectTransform Contaner;
    public RectTransform Mask;
    public GameObject NoCountObj;

    private GameObject xinxiang_element;
    private List<xinxiang_item> item_list = new List<xinxiang_item>();

    void Awake()
    {
    }

    void OnEnable()
    {
        Red_Dot.has_new_mail = Game_Data.mail_date.Count > 0;
        StartCoroutine(init());
    }

    IEnumerator init()
    {
        // All pooled entries are hidden first, so entries beyond the current mail count stay
        // hidden.
        for (int j = 0; j < item_list.Count; j++)
        {
            item_list[j].gameObject.SetActive(false);
        }
        change_grid_size(Game_Data.mail_date.Count);

        if (Game_Data.mail_date.Count == 0)
        {
            NoCountObj.SetActive(true);
        }
        else
        {
            NoCountObj.SetActive(false);
        }

        int index = 0;
        foreach (Mail_Data data in Game_Data.mail_date.Values)
        {
            xinxiang_item item = null;
            if (index < item_list.Count)
            {
                item = item_list[index];
                item.gameObject.SetActive(true);
            }
            else
            {
                if (xinxiang_element == null)
                {
				    xinxiang_element = Resources.Load("Prefabs/UI/xinxiang_element") as GameObject;
                }
                GameObject obj = Instantiate(xinxiang_element) as GameObject;
                obj.transform.SetParent(Contaner);
                item = obj.GetComponent<xinxiang_item>();
                item_list.Add(item);
            }

            item.title.text = data.title;
            item.info.text = data.time.ToString();
            item.id=data.id;

            item.gameObject.SetActive(true);
            MyButton.Get(item.gameObject).onClick = item_click;

			Common.setButtonEventListener(item.gameObject);

            MyButton.Get(item.reward_btn).onClick = reward_click;

            index++;
            // Yields once, after the tenth entry, so the remaining entries are built in the next
            // frame.
            if (index == 10)
            {
                yield return null;
            }
        }
        yield return null;
    }

    void item_click(GameObject go)
    {
        if (!Define.has_call_back)
        {
            return;
        }
        xinxiang_item item = go.GetComponent<xinxiang_item>();
        Xinjian_menu_manager xj = Define.UI_Root_mngr.switch_to_submenu_and_get_menu_manager<Xinjian_menu_manager>(Define.UI_submenu.Xinjian_menu, false, false);
        xj.init(item.id);
    }

    void reward_click(GameObject go)
    { 
        
    }

    public void back()
    {
        if (!Define.has_call_back)
        {
            return;
        }
        Define.UI_Root_mngr.switch_to_submenu(Define.UI_submenu.Op_Menu, false, false);
    }

    /// <summary>
    /// Sizes the container for at least six 88-unit rows with 4-unit gaps, so six rows give
    /// 88*6+5*4 = 548. It then offsets the container by half the height difference from the mask.
    /// </summary>
    void change_grid_size(int count)
    {
        if (count < 6)
        { 
            count = 6;
        }
        Contaner.sizeDelta = new Vector2(416f, (float)(88 * count + (count - 1) * 4));
        Contaner.localPosition = new Vector3(0f, (Mask.rect.height - Contaner.rect.height) / 2f);
    }
}
