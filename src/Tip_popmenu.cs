/*
 * Reusable pop-up with four layouts. Each init variant turns on exactly one of the text, item,
 * harvest or soldier panels and sets the title. The opener assigns sure_click and exit_click.
 * ok_click runs sure_click, while no_click and close_pop_menu run exit_click, and all three then
 * close the pop menu. All three do nothing while Define.has_call_back is false. Every init resets
 * close_enable to true, so set_close_enable(false) only holds if it is called after init.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Tip_popmenu:MonoBehaviour
{
	public RectTransform bgRect;
	public GameObject TextTipPanel;
	public GameObject ItemTipPanal;
	public GameObject HarvestTipPanal;
	public GameObject SoldierTipPanal;
	public List<GameObject> harvest_object_list = new List<GameObject> ();
	public List<Image> harvest_item_icon_list = new List<Image> ();
	public List<Text> harvest_text_list = new List<Text> ();
	public Image soldierImg;
	public Image solddierFrameImg;
	public Text soldierText;
	public Text title;
	public Text info;
	public Image itemIconImg;
	public Text itemText;
	public Text item_btn_nameText;
	public GameObject YseBtnObj;
	public GameObject NoBtnObj;
	public Tip_popmenu.sureDelegate sure_click;
	public Tip_popmenu.sureDelegate exit_click;
	/// <summary>
	/// Only close_pop_menu checks this flag. no_click and ok_click ignore it.
	/// </summary>
	private bool close_enable = true;

	/// <summary>
	/// Both strings are localization keys in the Ui table, and need_btns shows or hides the yes and
	/// no buttons together.
	/// </summary>
	public void init (string title_key, string info_key, bool need_btns)
	{
		this.TextTipPanel.SetActive (true);
		this.ItemTipPanal.SetActive (false);
		this.HarvestTipPanal.SetActive (false);
		this.SoldierTipPanal.SetActive (false);
		this.title.text = Language_manager.get_value (Define.string_type.Ui, title_key);
		this.info.text = Language_manager.get_value (Define.string_type.Ui, info_key);
		this.YseBtnObj.SetActive (need_btns);
		this.NoBtnObj.SetActive (need_btns);
		this.close_enable = true;
	}

	/// <summary>
	/// Only title_key is localized. item_info and btn_name are shown as given, and the yes and no
	/// buttons are left unchanged.
	/// </summary>
	public void init (string title_key, string item_info, string btn_name, Sprite item_icon)
	{
		this.TextTipPanel.SetActive (false);
		this.ItemTipPanal.SetActive (true);
		this.HarvestTipPanal.SetActive (false);
		this.SoldierTipPanal.SetActive (false);
		this.title.text = Language_manager.get_value (Define.string_type.Ui, title_key);
		this.itemIconImg.sprite = item_icon;
		this.itemText.text = item_info;
		this.item_btn_nameText.text = btn_name;
		this.close_enable = true;
	}

	/// <summary>
	/// Takes already-localized text and always shows both buttons.
	/// </summary>
	public void init (string _title, string _info)
	{
		this.TextTipPanel.SetActive (true);
		this.ItemTipPanal.SetActive (false);
		this.HarvestTipPanal.SetActive (false);
		this.SoldierTipPanal.SetActive (false);
		this.title.text = _title;
		this.info.text = _info;
		this.YseBtnObj.SetActive (true);
		this.NoBtnObj.SetActive (true);
		this.close_enable = true;
	}

	/// <summary>
	/// Centers 1 to 3 harvest slots at y 38, spaced 104 apart. One slot sits at x 0, two at -52 and
	/// 52, three at -104, 0 and 104. Any other count leaves the slots as they were.
	/// </summary>
	public void init_harvest (string _title, int item_count)
	{
		this.TextTipPanel.SetActive (false);
		this.ItemTipPanal.SetActive (false);
		this.HarvestTipPanal.SetActive (true);
		this.SoldierTipPanal.SetActive (false);
		this.title.text = _title;
		this.close_enable = true;
		if (item_count == 1) {
			harvest_object_list [0].SetActive (true);
			harvest_object_list [1].SetActive (false);
			harvest_object_list [2].SetActive (false);
			harvest_object_list [0].transform.localPosition = new Vector2 (0f, 38f);
		}
		if (item_count == 2) {
			harvest_object_list [0].SetActive (true);
			harvest_object_list [1].SetActive (true);
			harvest_object_list [2].SetActive (false);
			harvest_object_list [0].transform.localPosition = new Vector2 (-52, 38f);
			harvest_object_list [1].transform.localPosition = new Vector2 (52, 38f);
		}
		if (item_count == 3) {
			harvest_object_list [0].SetActive (true);
			harvest_object_list [1].SetActive (true);
			harvest_object_list [2].SetActive (true);
			harvest_object_list [0].transform.localPosition = new Vector2 (-104, 38f);
			harvest_object_list [1].transform.localPosition = new Vector2 (0, 38f);
			harvest_object_list [2].transform.localPosition = new Vector2 (104, 38f);
		}
	}

	/// <summary>
	/// Only the title is set here. The soldier image and text fields are left to the caller.
	/// </summary>
	public void init_soldier (string _title)
	{
		this.TextTipPanel.SetActive (false);
		this.ItemTipPanal.SetActive (false);
		this.HarvestTipPanal.SetActive (false);
		this.SoldierTipPanal.SetActive (true);
		this.title.text = _title;
		this.close_enable = true;
	}

	public void close_pop_menu ()
	{
		// Closing is blocked while a request is in flight, so a confirm callback that sent a
		// request cannot be dismissed mid-call, and while the opener has disabled closing.
		if (!Define.has_call_back || !this.close_enable)
			return;
		// exit_click runs before the pop menu is closed.
		if (exit_click != null) {
			exit_click ();
		}
		Define.UI_Root_mngr.close_popmenu ();
	}

	public void no_click ()
	{
		if (!Define.has_call_back)
			return;
		if (exit_click != null) {
			exit_click ();
		}
		Define.UI_Root_mngr.close_popmenu ();
	}

	/// <summary>
	/// sure_click may itself start a request and clear Define.has_call_back. The menu still closes,
	/// because the flag is checked only on entry.
	/// </summary>
	public void ok_click ()
	{
		if (!Define.has_call_back)
			return;
		if (sure_click != null) {
			sure_click ();
		}

		Define.UI_Root_mngr.close_popmenu ();
	}

	public void set_close_enable (bool able)
	{
		this.close_enable = able;
	}

	public delegate void sureDelegate ();
}
