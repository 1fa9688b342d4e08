/*
 * Shows up to three of a hero's talents and lets the player reroll one slot, spending one of the
 * warehouse item keyed 6. talent_change checks that item, opens a Tip_popmenu confirmation and
 * remembers the slot. It then hands the pop-up sure_callback, which sends request 1098. The
 * response's NEWTALENT replaces or appends in hero.talents, and then this view and the hero
 * information menu are refreshed.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Talent_popmenu_manager:MonoBehaviour
{
	public List<Image> talent_tag;
	public List<Text> talent_name_text;
	public List<Text> talent_des_txt;
	public List<Image> talent_btn_img;
	public Sprite talent_sp;
	public Sprite blank_sp;
	public Sprite add_sp;
	public Sprite change_sp;
	public List<GameObject> mask_list;
	private Hero hero;
	/// <summary>
	/// Zero-based slot chosen in talent_change and read again in both callbacks.
	/// </summary>
	private int changing_index;

	public void init (Hero _hero)
	{
		this.hero = _hero;
		refresh_talent_des ();
	}

	/// <summary>
	/// Both masks are hidden first. Each filled slot shows the talent sprite, the change button and
	/// rank-colored name and description, and also hides mask i-1. Empty slots get the blank
	/// sprite, no button and empty texts.
	/// </summary>
	private void refresh_talent_des ()
	{
		mask_list [0].SetActive (false);
		mask_list [1].SetActive (false);
		for (int i = 0; i < 3; i++) {
			if (hero.talents.Count > i) {
				talent_tag [i].sprite = talent_sp;
				talent_btn_img [i].gameObject.SetActive (true);
				talent_btn_img [i].sprite = change_sp;

				if (i > 0) {
					mask_list [i - 1].SetActive (false);
				}

				int talent_index = hero.talents [i];
				int rank = Base_Data.talent [talent_index].rank;
				string name_value = Base_Data.talent [talent_index].name_key;
				talent_name_text [i].color = Common.get_talent_color (rank);
				talent_name_text [i].text = Language_manager.get_value (Define.string_type.Skill, name_value);

				int es_index = Base_Data.talent [talent_index].effect_index;
				string bouns_ = Base_Data.talent [talent_index].effect_value.ToString ();
				talent_des_txt [i].color = Common.get_talent_color (rank);
				// The description key is "common_bouns_des_" plus the effect index, with the
				// effect value inserted into the localized text.
				talent_des_txt [i].text = Language_manager.get_value_with_inserted_parameter_value (Define.string_type.Item, "common_bouns_des_" + es_index, bouns_);
			} else {
				talent_tag [i].sprite = blank_sp;
				talent_btn_img [i].gameObject.SetActive (false);
				talent_name_text [i].text = string.Empty;
				talent_des_txt [i].text = string.Empty;
			}
		}
	}

	public void close_pop ()
	{
		Define.UI_Root_mngr.close_popmenu ();
	}

	public void talent_change (int talent_index)
	{
		// A missing key and a zero or negative count both give the same tip.
		if (Game_Data.warehouse_stock.items.ContainsKey (6)) {
			if (Game_Data.warehouse_stock.items [6] <= 0) {
				Common.tip (Language_manager.get_value (Define.string_type.Tip, "talent_change_need_item"));
				return;
			}
		} else {
			Common.tip (Language_manager.get_value (Define.string_type.Tip, "talent_change_need_item"));
			return;
		}

		Tip_popmenu tip_pop = Define.UI_Root_mngr.open_popmenu_and_get_manager<Tip_popmenu> (Define.UI_popmenu.Tip_popmenu, true);
		string title = string.Empty;
		string inform = string.Empty;
		// A slot that already holds a talent uses the replace texts (title2/des2). An empty slot
		// uses the add texts (title1/des1).
		if (hero.talents.Count > talent_index) {
			title = Language_manager.get_value (Define.string_type.Tip, "talent_change_title2");
			inform = Language_manager.get_value (Define.string_type.Tip, "talent_change_des2");
		} else {
			title = Language_manager.get_value (Define.string_type.Tip, "talent_change_title1");
			inform = Language_manager.get_value (Define.string_type.Tip, "talent_change_des1");
		}
		changing_index = talent_index;
		tip_pop.init (title, inform);
		tip_pop.sure_click = sure_callback;
	}

	/// <summary>
	/// There is no pending-request check here, because Tip_popmenu.ok_click already returns while
	/// Define.has_call_back is false.
	/// </summary>
	private void sure_callback ()
	{
		ActionParam action = new ActionParam ();
		action ["HeroId"] = hero.dictionary_index;
		// The server position is one-based. For example, slot 0 is sent as Pos 1.
		action ["Pos"] = changing_index + 1;
		NetWriter.SetUrl (GameSetting.GameHttpUrl, ResponseContentType.Stream, true);
		Net.Instance.Send (1098, TalentChangeCallback, action, true);
		Define.has_call_back = false;
		TimeOutManager.getInstance ().start_timer ();
	}

	private void TalentChangeCallback (ActionResult actionResult)
	{
		int new_talent_index = int.Parse (actionResult ["NEWTALENT"].ToString ());
		// The item is spent on the client only after the server responds.
		--Game_Data.warehouse_stock.items [6];
		// Replaces the talent when the slot exists and appends otherwise.
		if (changing_index < hero.talents.Count) {
			hero.talents [changing_index] = new_talent_index;
		} else {
			hero.talents.Add (new_talent_index);
		}
		Define.has_call_back = true;
		TimeOutManager.getInstance ().stop_timer ();
		this.refresh_talent_des ();
		// Assumes the hero information menu is the current menu.
		Define.UI_Root_mngr.get_current_menu_manager<Hero_information_manager> ().init_menu (hero);
	}
}
