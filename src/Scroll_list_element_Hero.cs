/*
 * Fills one hero cell of a scrolling list with the hero's icon, rank frame, talent icon, shortened
 * name and PVE/PVP tags, or with a blank placeholder. The hero-menu setter picks the frame and
 * name colour from light_contrast_state and the hero's is_for_battle_in_plan. The common-mode
 * setter picks the frame from an explicit highlight state. The hero and the blank flag are kept so
 * the list can read them back.
 */
using UnityEngine;
using UnityEngine.UI;
using Color = UnityEngine.Color;

public class Scroll_list_element_Hero : MonoBehaviour
{
    public GameObject frame_obj;
    public GameObject name_obj;
    public GameObject pve_tag;
    public GameObject pvp_tag;
    public Image img;
    public Image talent_img;
    public Image frame_img;
    public Text name_txt;

    private bool is_blank = false;
    private Hero hero;
    private bool is_light_contrast = false;

    /// <summary>
    /// Name colours: normal for regular and highlighted cells, dark for lowlighted ones.
    /// </summary>
    private readonly Color normal_color = Common.set_color_by_int(255, 255, 235, 255);
    private readonly Color dark_color = Common.set_color_by_int(160, 160, 152, 255);
    private readonly Color[] rank_color = new Color[5]{ Common.set_color_by_int(0, 0, 0, 255),
        Common.set_color_by_int(0, 0, 0, 255),
        Common.set_color_by_int(0, 0, 0, 255),
        Common.set_color_by_int(0, 0, 0, 255),
        Common.set_color_by_int(0, 0, 0, 255)
    };

    /// <summary>
    /// Hides the tags, frame, talent and name, and shows the dark blank sprite under light
    /// contrast. The stored hero is left as it was, so callers check is_element_blank before using
    /// get_hero.
    /// </summary>
    public void set_and_refresh_blank_element_by_hero_menu(bool light_contrast_state)
    {
        is_blank = true;
        is_light_contrast = light_contrast_state;
        pve_tag.SetActive(false);
        pvp_tag.SetActive(false);
        frame_obj.SetActive(false);
        talent_img.gameObject.SetActive(false);
        name_obj.SetActive(false);

        if (is_light_contrast)
        {
            img.sprite = Preload.getInstance().get_hero_ui_element_sprite("hero_blank_dark");
        }
        else
        {
            img.sprite = Preload.getInstance().get_hero_ui_element_sprite("hero_blank");
        }
    }

    public void set_and_refresh_element_by_hero_menu(Hero new_hero,bool is_pvp, bool light_contrast_state , bool need_show_level = true)
    {
        is_blank = false;
        hero = new_hero;
        // Presets the tag slots: the tag matching is_pvp sits at x 38 and the other at x -10. The
        // branches below move a tag back to x 38 when it shows alone.
        if (is_pvp == true)
        {
            pvp_tag.transform.localPosition = Common.set_v3(38, 50, 0);
            pve_tag.transform.localPosition = Common.set_v3(-10, 50, 0);
        }
        else
        {
            pve_tag.transform.localPosition = Common.set_v3(38, 50, 0);
            pvp_tag.transform.localPosition = Common.set_v3(-10, 50, 0);
        }
        pve_tag.SetActive(false);
        pvp_tag.SetActive(false);
        // A battle hero shows PVE, plus PVP only when it is also a PVP hero and the PVP menu state
        // is true. A PVP-only hero shows PVP alone. A hero that is neither shows no tag.
        if (hero.is_for_battle == true)
        {
            if (hero.is_for_pvp == false || Common.get_menu_state(Define.UI_submenu.pvp_main_menu) == false)
            {
                pvp_tag.SetActive(false);
                pve_tag.SetActive(true);
                pve_tag.transform.localPosition = Common.set_v3(38, 50, 0);
            }
            else
            {
                pvp_tag.SetActive(true);
                pve_tag.SetActive(true);
            }
        }
        else if(hero.is_for_pvp == true)
        {
            pvp_tag.SetActive(true);
            pve_tag.SetActive(false);
            pvp_tag.transform.localPosition = Common.set_v3(38, 50, 0);
        }
        is_light_contrast = light_contrast_state;
        frame_obj.SetActive(true);
        name_obj.SetActive(true);
        talent_img.gameObject.SetActive(true);
        // The talent sprite is chosen by the number of talents.
        talent_img.sprite = Preload.getInstance().get_talent_sp(new_hero.talents.Count);

        img.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_HERO, Base_Data.creature[hero.type].icon_index);
        // Frame sprite names are the prefix plus the creature rank, e.g. rank 3 gives frame_3,
        // frame_highlight_3 or frame_lowlight_3.
        if (is_light_contrast == true)
        {
            if (hero.is_for_battle_in_plan == true)
            {
                frame_img.sprite = Preload.getInstance().get_hero_ui_element_sprite("frame_highlight_" + Base_Data.creature[hero.type].rank);
                name_txt.color = normal_color;
            }
            else
            {
                frame_img.sprite = Preload.getInstance().get_hero_ui_element_sprite("frame_lowlight_" + Base_Data.creature[hero.type].rank);
                name_txt.color = dark_color;
            }
        }
        else
        {
            frame_img.sprite = Preload.getInstance().get_hero_ui_element_sprite("frame_" + Base_Data.creature[hero.type].rank);
            name_txt.color = normal_color;
        }

        // Names longer than 4 characters are cut to their first 4 followed by "...".
        if (new_hero.name.Length <= 4)
        {
            name_txt.text = new_hero.name;
        }
        else
        {
            name_txt.text = new_hero.name.Substring(0, 4) + "...";
        }

        if (need_show_level == true)
        {
        }
        setRankColor(Base_Data.creature[hero.type].rank);
    }

    /// <summary>
    /// The frame comes from highlight_state: 0 is normal, 1 is highlight and 2 is lowlight. Any
    /// other value keeps the current frame sprite, and the name colour is not changed here.
    /// </summary>
    public void set_and_refresh_element_common_mode_with_name(Hero new_hero, int highlight_state, bool need_show_level = true)
    {
        hero = new_hero;
        frame_obj.SetActive(true);
        // Tags start with PVE at x 38 and PVP at x -10 whatever the mode, then follow the same
        // show rules as the hero-menu setter.
        pve_tag.transform.localPosition = Common.set_v3(38, 50, 0);
        pvp_tag.transform.localPosition = Common.set_v3(-10, 50, 0);
        pve_tag.SetActive(false);
        pvp_tag.SetActive(false);
        if (hero.is_for_battle == true)
        {
            if (hero.is_for_pvp == false || Common.get_menu_state(Define.UI_submenu.pvp_main_menu) == false)
            {
                pvp_tag.SetActive(false);
                pve_tag.SetActive(true);
                pve_tag.transform.localPosition = Common.set_v3(38, 50, 0);
            }
            else
            {
                pvp_tag.SetActive(true);
                pve_tag.SetActive(true);
            }
        }
        else if (hero.is_for_pvp == true)
        {
            pvp_tag.SetActive(true);
            pve_tag.SetActive(false);
            pvp_tag.transform.localPosition = Common.set_v3(38, 50, 0);
        }
        name_obj.SetActive(true);
        img.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_HERO, Base_Data.creature[hero.type].icon_index);
        switch (highlight_state)
        {
            case 0:
                frame_img.sprite = Preload.getInstance().get_hero_ui_element_sprite("frame_" + Base_Data.creature[hero.type].rank);
                break;
            case 1:
                frame_img.sprite = Preload.getInstance().get_hero_ui_element_sprite("frame_highlight_" + Base_Data.creature[hero.type].rank);
                break;
            case 2:
                frame_img.sprite = Preload.getInstance().get_hero_ui_element_sprite("frame_lowlight_" + Base_Data.creature[hero.type].rank);
                break;
        }
        talent_img.gameObject.SetActive(true);
        talent_img.sprite = Preload.getInstance().get_talent_sp(new_hero.talents.Count);
        if (new_hero.name.Length <= 4)
        {
            name_txt.text = new_hero.name;
        }
        else
        {
            name_txt.text = new_hero.name.Substring(0, 4) + "...";
        }

        if (need_show_level == true)
        {
        }
        setRankColor(Base_Data.creature[hero.type].rank);
    }

    public bool is_element_blank()
    {
        return is_blank;
    }

    public Hero get_hero()
    {
        return hero;
    }

    private void setRankColor(int rank)
    {
    }
}
