/*
 * Shows one mail and handles its attachment. init fills the text fields and builds one reward icon
 * per attachment entry. Claiming sends request 1053, and its callback adds the rewards to local
 * game data and then sends delete request 1052. The delete callback removes the mail locally and
 * returns to the mail list. Define.has_call_back is cleared while a request is pending and is set
 * again only in the delete callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Xinjian_menu_manager : MonoBehaviour {
    public UnityEngine.UI.Text title;
    public UnityEngine.UI.Text info;
    public UnityEngine.UI.Text sender;
    public UnityEngine.UI.Text time;
    public Transform reward_conter;
    public GameObject xinjian_reward_obj;
    public GameObject reward_obj;
    public GameObject delate_obj;

    private int id;
    /// <summary>
    /// True once the rewards have been applied; it picks which tip is shown after deletion.
    /// </summary>
    private bool state;
    private List<GameObject> item_list = new List<GameObject>();

    public void init(int _id)
    {
        id = _id;
        Mail_Data data = Game_Data.mail_date[id];
        title.text = data.title;
        info.text = data.content;
        sender.text = data.sender;
        time.text = data.time.ToString();

        state = false;
        // Reward objects from a previously shown mail are destroyed before the attachment is
        // checked, so an empty attachment leaves none behind.
        for (int i = 0; i < item_list.Count; i++)
        {
            Destroy(item_list[i]);
        }
        item_list.Clear();

        string attach = data.attach;
        Common.log(attach);
        // With no attachment, only the delete button is shown.
        if (attach.Equals(string.Empty))
        {
            reward_obj.SetActive(false);
            delate_obj.SetActive(true);
            return;
        }
        else
        {
            reward_obj.SetActive(true);
            delate_obj.SetActive(false);
        }

        // The attachment is a list of entries separated by |, each either type_value or
        // type_id_count. For example, 0_500|3_7_2 gives two icons: 500 gold and 2 of totem 7.
        string[] str1 = attach.Split('|');
        for (int i = 0; i < str1.Length; i++)
        {
            GameObject obj = GameObject.Instantiate<GameObject>(xinjian_reward_obj);
            obj.transform.SetParent(reward_conter);
            item_list.Add(obj);
        }

        // j advances with i, so entry i fills the i-th created object.
        int j = 0;
        for (int i = 0; i < str1.Length; i++)
        {
            GameObject obj = item_list[j];
            xinjianreward_item obj_item = obj.GetComponent<xinjianreward_item>();
            string[] str2 = str1[i].Split('_');
            int type = int.Parse(str2[0]);
            // Type 0 is gold, 1 diamonds, 2 fish, 3 totems and 4 materials; any other type leaves
            // the object with its prefab content.
            switch (type)
            { 
                case 0:
                    int gold_count = int.Parse(str2[1]);
                    obj_item.itemIcon.sprite = Preload.getInstance().GoldSprite;
                    obj_item.countText.text = Common.convert_int_to_string(gold_count);
                    break;
                case 1:
                    int diamond_count = int.Parse(str2[1]);
                    obj_item.itemIcon.sprite = Preload.getInstance().DiamondSprite;
                    obj_item.countText.text = Common.convert_int_to_string(diamond_count);
                    break;
                case 2:
                    int fish_id = int.Parse(str2[1]);
                    int fish_count = int.Parse(str2[2]);
                    obj_item.itemIcon.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_FISH, Base_Data.fish[fish_id].icon_index);
                    obj_item.countText.text = Common.convert_int_to_string(fish_count); 
                    break;
                case 3:
                    int totem_id = int.Parse(str2[1]);
                    int totem_count = int.Parse(str2[2]);
                    obj_item.itemIcon.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_TOTEM, Base_Data.totem[totem_id].icon_index);
                    obj_item.countText.text = Common.convert_int_to_string(totem_count); 
                    break;
                case 4:
                    int material_id = int.Parse(str2[1]);
                    int material_count = int.Parse(str2[2]);
                    obj_item.itemIcon.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_MATERIAL, Base_Data.material[material_id].icon_index);
                    obj_item.countText.text = Common.convert_int_to_string(material_count); 
                    break;
            }
            j++;
        }
    }

    public void back()
    {
        if (!Define.has_call_back)
        {
            return;
        }
        Define.UI_Root_mngr.switch_to_submenu(Define.UI_submenu.Xinxiang_menu, false, false);
    }

    public void reward_click()
    {
        apply_reward();
    }

    private void apply_reward()
    {
        if (!Define.has_call_back)
        {
            return;
        }
        ActionParam actionParam = new ActionParam();
		actionParam["ID"] = id;
        NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream, true);
        Net.Instance.Send(1053, ReceiveMailRewardCallback, actionParam, true);
        // The flag is cleared after sending, so further button presses are ignored until the
        // delete callback restores it.
        Define.has_call_back = false;
		TimeOutManager.getInstance().start_timer();
        Common.log("请求邮件奖励");
    }

    /// <summary>
    /// Parses the attachment in the same format as init and adds each amount to the tribe or
    /// warehouse stock. has_call_back stays false here, since the delete request sent next keeps
    /// the menu blocked.
    /// </summary>
    void ReceiveMailRewardCallback(ActionResult result) {
        Mail_Data data = Game_Data.mail_date[id];
        data.isReward = true;
        string attach = data.attach;
        string[] str1 = attach.Split('|');
        for (int i = 0; i < str1.Length; i++)
        {
            string[] str2 = str1[i].Split('_');
            int type = int.Parse(str2[0]);
            switch (type)
            {
                case 0:
                    int gold_count = int.Parse(str2[1]);
                    Game_Data.tribe.gold += gold_count;
                    break;
                case 1:
                    int diamond_count = int.Parse(str2[1]);
                    Game_Data.tribe.diamond += diamond_count;
                    break;
                case 2:
                    int fish_id = int.Parse(str2[1]);
                    int fish_count = int.Parse(str2[2]);
                    Game_Data.warehouse_stock.fishes[fish_id] += fish_count;
                    break;
                case 3:
                    int totem_id = int.Parse(str2[1]);
                    int totem_count = int.Parse(str2[2]);
                    Game_Data.warehouse_stock.totems[totem_id] += totem_count;
                    break;
                case 4:
                    int material_id = int.Parse(str2[1]);
                    int material_count = int.Parse(str2[2]);
                    Game_Data.warehouse_stock.materials[material_id] += material_count;
                    break;
            }
        }
        
        Define.UI_Root_mngr.refresh_date();
        state = true;
		TimeOutManager.getInstance().stop_timer();
		// apply_del_mail is called directly rather than del_mail, because del_mail would return
		// while has_call_back is still false.
		apply_del_mail();
    }

    public void del_mail()
    {
        if (!Define.has_call_back)
        {
            return;
        }
        apply_del_mail();
    }

    void apply_del_mail()
    {
        ActionParam actionParam = new ActionParam();
		actionParam["ID"] = id;
        NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream, true);
        Net.Instance.Send(1052, DeleteMailCallback, actionParam, true);
        Define.has_call_back = false;
		TimeOutManager.getInstance().start_timer();
    }


    void DeleteMailCallback(ActionResult actionResult)
    {
        if (state)
        {
            Common.tip("成功领取邮件奖励");
        }
        else
        {
            Common.tip("成功删除邮件");
        }
        Game_Data.mail_date.Remove(id);
        // The flag is restored before back(), which would otherwise return early.
        Define.has_call_back = true;
		TimeOutManager.getInstance().stop_timer();
        back();
    }

}
