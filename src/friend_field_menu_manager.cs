/*
 * Fills the friend field menu's slot items from Game_Data.friend_fields, pairing each field with a
 * slot by index, and returns to the friends submenu when asked.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
public class friend_field_menu_manager : MonoBehaviour {

    public Sprite[] field_indext_Vec;
    public List<friend_filed_item> field_item_list = new List<friend_filed_item>();
    private void Awake() {
    }

	public void init(string _name){
		// Slots and index sprites are matched to fields by position, so both lists need at least
		// as many entries as there are friend fields.
		for(int i = 0;i<Game_Data.friend_fields.Count; i++){
			Field field_data = Game_Data.friend_fields[i];
			friend_filed_item ff_item = field_item_list[i];
			ff_item.indext.sprite = field_indext_Vec[i];
			ff_item.field_id = i;
			ff_item.friend_name = _name;
			
			// A seed_id of 0 leaves the slot's icon sprite unchanged.
			if(field_data.seed_id != 0){
				ff_item.itemImg.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_SEED,Field_manager.get_field_icon_index(field_data));
			}
			
			ff_item.refershField ();
		}
	}

	private void OnEnable(){
	}

    public void back_to_op_menu(){
        if (!Define.has_call_back) { return; }
			Define.UI_Root_mngr.switch_to_submenu(Define.UI_submenu.friends_menu,false,false);
    }
}
