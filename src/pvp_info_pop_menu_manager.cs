/*
 * Shows another player's head icon, name, power and up to six PvP army heroes, with buttons to
 * challenge them, add them as a friend or delete them as a friend. init picks which buttons to
 * show from the friend flag and the pvp target records. Deleting asks for confirmation through a
 * Tip_popmenu, then sends request 1024 and keeps Define.has_call_back false until
 * DeleteFriendCallback runs.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using Model.DataModel;

public class pvp_info_pop_menu_manager : MonoBehaviour
{
    public delegate void AddFriendDelegate(string name);
    public AddFriendDelegate OnAddFriendCallback;

    public delegate void CallBack();
    public CallBack onBack;

    public Image iconImg;
    public Text nameText;
    public Text attackText;

    public GameObject Button_Challenge;
    public GameObject Button_AddFriend;
    public GameObject Button_Delete;
    private string role_name;
    private Pvp_Army_Data army_data;
    private bool isFriend;

    public List<Image> item_icon_list = new List<Image>();
    public List<Image> item_kuang_list = new List<Image>();
    public List<Text> item_name_list = new List<Text>();
    public List<Text> item_attack_list = new List<Text>();


    public void init(string _role_name,string head_icon, int attack, bool _isfriend, Pvp_Army_Data data)
    {
        this.army_data = data;
        this.role_name = _role_name;
        this.isFriend = _isfriend;

        // head_icon must be a numeric string; int.Parse throws otherwise. It is then used as an
        // index into the small hero icons.
        int index = int.Parse(head_icon);
        iconImg.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_SAMLL_HERO,index);
        nameText.text = _role_name;
        attackText.text = attack.ToString();

        Button_Challenge.SetActive(true);

        if (_isfriend)
        {
            Button_Delete.SetActive(true);
            Button_AddFriend.SetActive(false);
        }
        else
        {
            Button_Delete.SetActive(false);
            Button_AddFriend.SetActive(true);
            
            // For a non-friend, the challenge button is hidden if any pvp target with the same
            // role name has a WinDetailInfo other than 2.
            foreach (Pvp_target_Data pvp_target_Data in Game_Data.pvp_target_Data.Values)
            {
                if (pvp_target_Data.RoleName.Equals(role_name))
                {
                    if (pvp_target_Data.WinDetailInfo != 2)
                    {
                        Button_Challenge.SetActive(false);
                    }
                }
            }
        }

        // There are six hero slots. Slots beyond the army's hero count are hidden, and the name
        // text stays hidden in both branches.
        for (int i = 0; i < 6; i++)
        {
            if (i < data.herodata.Count)
            {
                item_icon_list[i].gameObject.SetActive(true);
                item_kuang_list[i].gameObject.SetActive(true);
                item_name_list[i].gameObject.SetActive(false);
                item_attack_list[i].gameObject.SetActive(true);

                HeroData tmpdata = data.herodata[i];
                int herosIndex = Base_Data.creature[tmpdata.HeroType].icon_index;
                item_icon_list[i].sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_HERO, herosIndex);
                item_name_list[i].text = tmpdata.HeroName;
                // The frame key uses the creature's rank, which Preload only provides for ranks 0
                // to 4.
                item_kuang_list[i].sprite = Preload.getInstance().get_hero_ui_element_sprite(("frame_" + Base_Data.creature[tmpdata.HeroType].rank));
                item_attack_list[i].text = "Lv." + tmpdata.Level;
            }
            else
            {
                item_icon_list[i].gameObject.SetActive(false);
                item_kuang_list[i].gameObject.SetActive(false);
                item_name_list[i].gameObject.SetActive(false);
                item_attack_list[i].gameObject.SetActive(false);
            }

        }
    }

    /// <summary>
    /// Both branches differ only in the value of Define.is_friend_pvp, which is set before
    /// switching to the pvp view.
    /// </summary>
    public void Challenge_OnClick()
    {
        if (isFriend)
        {
            Define.is_friend_pvp = true;
            Define.UI_Root_mngr.switch_to_pvp();
            this.exit_menu();
        }
        else
        {
            Define.is_friend_pvp = false;
            Define.UI_Root_mngr.switch_to_pvp();
            this.exit_menu();
        }
    }

    public void add_friend_Click()
    {
        if (OnAddFriendCallback != null)
        {
            OnAddFriendCallback(role_name);
        }

        // The button is hidden whether or not a callback is registered.
        Button_AddFriend.SetActive(false);
    }

    public void delete_friend_Click()
    {
        Tip_popmenu menu = Define.UI_Root_mngr.open_popmenu_and_get_manager<Tip_popmenu>(Define.UI_popmenu.Tip_popmenu, true);
        string title = Language_manager.get_value(Define.string_type.Tip, "delete_friend_title");
        string tip_s = Language_manager.get_value(Define.string_type.Tip, "delete_friend_tip");
        menu.init(title, tip_s);
        menu.sure_click = sure_delet;
    }

    public void exit_menu()
    {
        if (!Define.has_call_back)
        {
            return;
        }

        // onBack runs before the popup is closed. Like the close itself, it is skipped while a
        // request is outstanding.
        if (onBack != null)
        {
            onBack();
        }
        Define.UI_Root_mngr.close_popmenu();
    }

    private void sure_delet()
    {
        apply_delet_friend(role_name);
    }

    /// <summary>
    /// Clearing has_call_back and starting the timeout timer blocks exit_menu and this method until
    /// DeleteFriendCallback sets the flag back.
    /// </summary>
    private void apply_delet_friend(string _name)
    {
        if (!Define.has_call_back)
        {
            return;
        }

        ActionParam action = new ActionParam();
        string name = _name;
        Debug.Log("删除好友= Name " + name);
        action["Name"] = name;

        NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream, true);
        Net.Instance.Send(1024, DeleteFriendCallback, action, true);
        Define.has_call_back = false;
        TimeOutManager.getInstance().start_timer();
    }

    /// <summary>
    /// The actionResult is not inspected: the success tip, the removal from friends_list and the
    /// unblocking all follow any callback.
    /// </summary>
    private void DeleteFriendCallback(ActionResult actionResult)
    {
        Common.tip(Language_manager.get_value(Define.string_type.Tip, "delete_friend_ok"));

        if (Game_Data.friends_list.ContainsKey(role_name))
        {
            Game_Data.friends_list.Remove(role_name);
        }
        Button_Delete.SetActive(false);
        Define.has_call_back = true;
        TimeOutManager.getInstance().stop_timer();
    }


}
