/*
 * Shows the gallery card for one of 13 gods. init loads the name and two descriptions from the
 * language tables, sizes the panel the same way as the creature card, and picks the god's sprite.
 * page_up and page_down wrap within 1–13, skipping gods whose bit in Define.god_gallery is clear,
 * then call init again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using SimpleJSON;

public class Gallery_God_popmenu_manager : MonoBehaviour {
    public Text title_txt;
    public Text des1_txt;
    public Text des2_txt;
    public RectTransform rect_trans;
    public Image god_img;
	public List<Sprite> sp_list;

    private GameObject spine_obj;

    private int god_index;

    public void init(int _index)
    {
        god_index = _index;

        title_txt.text = Language_manager.get_value(Define.string_type.Ui, "god_name_" + god_index);
        des1_txt.text = Language_manager.get_value(Define.string_type.God, "gallery_des_god_" + god_index);
        des2_txt.text = Language_manager.get_value(Define.string_type.God, "gallery_skill_god_" + god_index);

        float height = des2_txt.preferredHeight;
        if (height < 220)
        {
            rect_trans.sizeDelta = Common.set_v2(528f, 220);
            rect_trans.localPosition = Common.set_v3(0, 0, 0);
        }
        else
        {
            rect_trans.sizeDelta = Common.set_v2(528f, 220 + (height - 220) / 2);
            rect_trans.localPosition = Common.set_v3(0, -(height - 220) / 2, 0);
        }
		
		// sp_list is zero-based, so god 1 uses sp_list[0] and the list needs a sprite for each of
		// the 13 indexes in order.
		god_img.sprite = sp_list [god_index-1];
    }

    public void page_up()
    {
        do
        {
            // Stops only at a god whose bit (index - 1) is set; from god 1 the index wraps to 13
            // and tests bit 12.
            god_index--;
            
			if (god_index < 1)
				god_index = 13;


			if ((Define.god_gallery & (1L << (god_index - 1))) >= 1)
			{
				break;
			}


        } while (true);

        init(god_index);
    }

    public void page_down()
    {
        do
        {
            god_index++;
            
			if (god_index > 13)
				god_index = 1;

			if ((Define.god_gallery & (1L << (god_index - 1))) >= 1)
			{
				break;
			}

        } while (true);

        init(god_index);
    }

    public void back_onclick()
    {
        Define.UI_Root_mngr.close_popmenu();
    }

}
