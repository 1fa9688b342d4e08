/*
 * Lets the player feed one fish to a hero. init stores the hero, the fish and the stack size, then
 * calls reset_ui to show the hero's attributes beside the fish's bonus for each. Confirming sends
 * a request to the server. The reply handler applies the bonus locally, records task progress,
 * updates the Creel menu underneath, and closes the popup when the stack runs out.
 * Define.has_call_back is false while a request is pending, and that blocks both sending again and
 * closing.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


public class Hero_UseFish_popmenu : MonoBehaviour {

    public RectTransform bgRect;
    public Image fish_icon;
    public Text fish_countText;
    public Image hero_icon;
    public Text title;

    public List<Text> attribute_value_txt_list= new List<Text>();
    public List<Text> attribute_add_value_txt_list = new List<Text>();

    int fish_count;

    Hero hero;
    int fishId;

    public void init(Hero new_hero, Sprite fish_sprite, int fish_id,int _fish_count)
    {
        fish_icon.sprite = fish_sprite;
        hero = new_hero;
        fishId = fish_id;
        fish_count = _fish_count;
        hero_icon.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_SAMLL_HERO,Base_Data.creature[hero.type].icon_index);
        reset_ui();
    }


    private void reset_ui()
    {
        Fish_Data _fishData = Base_Data.fish[fishId];

        // Attribute_type values 0 to Count-1 are read in order, so attribute_value_txt_list needs
        // at least as many entries as the dictionary has keys.
        Dictionary<Define.Attribute_type, int> dic_attribute = hero.get_hero_attribute_with_bouns(false);
        for (int health_index = 0; health_index < dic_attribute.Count; health_index++)
        {
            attribute_value_txt_list[health_index].text = dic_attribute[(Define.Attribute_type)health_index].ToString();
        }


        title.text = hero.name;

        // Covers eight attribute types. A zero bonus hides its label, a positive one gets a "+"
        // prefix, and a negative one keeps its own minus sign: 5 shows "+5" and -3 shows "-3".
        for (int j = 0; j < 8; j++)
        {
            int _bouns = _fishData.attribute_bouns[(Define.Attribute_type)j];
            if (_bouns == 0)
            {
                attribute_add_value_txt_list[j].enabled = false;
            }
            else
            {
                attribute_add_value_txt_list[j].enabled = true;
                if (_bouns > 0)
                {
                    attribute_add_value_txt_list[j].text = "+" + _bouns.ToString();
                }
                else
                {
                    attribute_add_value_txt_list[j].text = _bouns.ToString();
                }
            }
        }

        fish_countText.text = fish_count.ToString();

    }

    public void close_pop_menu()
    {
        if (!Define.has_call_back)
            return;

        Define.UI_Root_mngr.close_popmenu();
    }

    public void sure_btn_click()
    {
        // eate_fish_count is the hero's remaining allowance; at zero or below only a tip is shown
        // and nothing is sent.
        if (hero.eate_fish_count <= 0)
        {
            Common.tip(Language_manager.get_value(Define.string_type.Tip, "disable_eat_fish"));
        }
        else
        {
            apply_eate_fish();
        }
    }

    void apply_eate_fish()
    {
        if (!Define.has_call_back)
            return;

        ActionParam _param = new ActionParam();
        _param["ID"] = fishId;
        _param["HeroId"] = hero.dictionary_index;

        // Action 1056 carries the fish id and the hero's dictionary index; has_call_back stays
        // false and the timeout timer runs until EatFishCallback.
        NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream, true);
        Net.Instance.Send(1056, EatFishCallback, _param, true);
        Define.has_call_back = false;

        TimeOutManager.getInstance().start_timer();
    }

    void EatFishCallback(ActionResult actionResult)
    {
        // The content of actionResult is not read; the arrival of the reply is treated as success.
        hero.eate_fish_count--;

        Dictionary<Define.Attribute_type, int> dic_fish = Base_Data.fish[fishId].attribute_bouns;
        Dictionary<Define.Attribute_type, int> dic_hero = hero.attribute_bouns;
        for (int j = 0; j < 8; j++)
        {
            // The eight fish bonuses are added onto the hero's stored bonuses before reset_ui, so
            // the refreshed values include them.
            dic_hero[(Define.Attribute_type)j] += dic_fish[(Define.Attribute_type)j];
        }

        reset_ui();
        Game_Data.save_daliytask(Define.DaliyTaskType.kHeroEateFish, 1);
        Game_Data.save_foevertask(Define.ForEverTaskType.kEateFish, 1);

        // The current menu is fetched as a Creel_menu_manager and told that one fish was used.
        Creel_menu_manager _manager = Define.UI_Root_mngr.get_current_menu_manager<Creel_menu_manager>();
        _manager.use_fish(1);
        fish_count -= 1;
        fish_countText.text = fish_count.ToString();

        // has_call_back must be restored before the close_pop_menu call below, which returns early
        // while it is false.
        Define.has_call_back = true;
        TimeOutManager.getInstance().stop_timer();
        if (fish_count <= 0)
        {
            close_pop_menu();
        }
    }


}
