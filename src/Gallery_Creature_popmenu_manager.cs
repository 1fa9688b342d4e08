/*
 * Shows the gallery card for one creature. init fills the title and the two description texts from
 * the language tables, sizes the panel to fit the second description, and spawns the creature's
 * model prefab as a child. page_up and page_down step the index through the creature's own group
 * (heroes or bosses), wrapping around and skipping entries whose bit is clear in that group's
 * unlock mask, then call init again. init recomputes is_hero from the new index, and paging always
 * stays in the same group.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using SimpleJSON;

public class Gallery_Creature_popmenu_manager : MonoBehaviour {
    public Text title_txt;
    public Text des1_txt;
    public Text des2_txt;
    public RectTransform rect_trans;
	/// <summary>
	/// Model spawned by the last init call, kept so the next call can destroy it before spawning
	/// another.
	/// </summary>
	private GameObject spine_obj;



    private bool is_hero;
    private int creature_index;

    public void init(int _index)
    {
        creature_index = _index;
        // Indexes below Define.boss_start are heroes and the rest are bosses.
        is_hero = creature_index < Define.boss_start;

        title_txt.text = Language_manager.get_value(Define.string_type.Creature, Base_Data.creature[creature_index].name_key);
        des1_txt.text = Language_manager.get_value(Define.string_type.Creature, "gallery_des_" + Base_Data.creature[creature_index].name_key);

        if (!is_hero)
        {
            des2_txt.text = Language_manager.get_value(Define.string_type.Creature, "gallery_skill_" + Base_Data.creature[creature_index].name_key);
        }
        else
        {
            // Heroes list each skill from the skill table as "-name: description" followed by a
            // blank line; bosses use one prepared text instead.
            des2_txt.text = string.Empty;
            foreach (int _skill_id in Base_Data.creature[creature_index].skill_list)
            {
                des2_txt.text += "-" + Language_manager.get_value(Define.string_type.Skill, "name_" + Base_Data.skill[_skill_id].name_key) + "：";
                des2_txt.text += Language_manager.get_value(Define.string_type.Skill, "des2_" + Base_Data.skill[_skill_id].name_key)+"\n\n";
            }
        }

        // Example: a preferredHeight of 300 gives a 528x260 panel with local y of -40; anything
        // under 220 keeps 528x220 at the origin.
        float height = des2_txt.preferredHeight;
        if (height < 220)
        {
            rect_trans.sizeDelta = Common.set_v2(528f,220);
            rect_trans.localPosition = Common.set_v3(0, 0, 0);
        }
        else
        {
            rect_trans.sizeDelta = Common.set_v2(528f, 220 + (height - 220) / 2);
            rect_trans.localPosition = Common.set_v3(0, -(height - 220) / 2, 0);
        }

		// init runs again on every page turn, so the previous model must go first or models would
		// pile up.
		if(spine_obj != null)
			Destroy(spine_obj);

		if (is_hero) {
			spine_obj = Instantiate (Resources.Load ("Prefabs/Creature/Hero/" + Base_Data.creature [creature_index].name_key.ToLower ())) as GameObject;
		} else {
			spine_obj = Instantiate (Resources.Load ("Prefabs/Creature/Monster/" + Base_Data.creature [creature_index].name_key.ToLower ())) as GameObject;
		}
        // Layer 5 is Unity's built-in UI layer; the model is turned 180 degrees about Y and placed
        // above the texts.
        spine_obj.layer = 5;
		spine_obj.transform.SetParent (this.transform);
		spine_obj.transform.localEulerAngles = Common.set_v3 (0f,180f,0f);
		spine_obj.transform.localPosition = Common.set_v3 (0f, 188f, -1f);
    }

    public void page_up()
    {
        // The loop ends only at an index whose bit is set. Heroes 1–64 use bits 0–63, and bosses
        // use bit (index - 901). Example: from hero 1 the index drops to 0, wraps to 64 and tests
        // bit 63.
        do
        {
            creature_index--;
            if (is_hero)
            {
                if (creature_index <= 0)
                    creature_index = 64;

                if ((Define.hero_gallery & (1L << (creature_index - 1))) >= 1)
                {
                    break;
                }
            }
            else
            {
                if (creature_index <= Define.boss_start)
                    creature_index = Define.boss_start + 64;

                if ((Define.boss_gallery & (1L << (creature_index - 901))) >= 1)
                {
                    break;
                }
            }
        } while (true);

        init(creature_index);
    }

    public void page_down()
    {
        do
        {
            // Example: from hero 64 the index becomes 65, wraps to 1 and tests bit 0; bosses wrap
            // from boss_start+64 back to boss_start+1.
            creature_index++;
            if (is_hero)
            {
                if (creature_index > 64)
                    creature_index = 1;
				
				if ((Define.hero_gallery & (1L << (creature_index - 1))) >= 1)
                {
                    break;
                }
            }
            else
            {
                if (creature_index > Define.boss_start + 64)
                    creature_index = Define.boss_start + 1;

                if ((Define.boss_gallery & (1L << (creature_index - 901))) >= 1)
                {
                    break;
                }
            }
        } while (true);

        init(creature_index);
    }

    public void back_onclick()
    {
        Define.UI_Root_mngr.close_popmenu();
    }

}
