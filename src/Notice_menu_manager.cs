/*
 * Lists game notices as tappable rows and opens a detail panel for one notice. Each enable
 * destroys the earlier rows and rebuilds them from Game_Data.game_notice, storing each notice's
 * index on its row. notice_click uses that index to look the notice up again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Notice_menu_manager : MonoBehaviour
{
	public GameObject obj;
	public Transform trans;
	public RectTransform rect_trans;
	
	public GameObject detail_obj;
	public Text d_title;
	public Text d_content;
	public Text d_date;
	public RectTransform d_rect_trans;
	
	List<GameObject> bans = new List<GameObject>();
	
	public void back()
	{
		if(!Define.has_call_back)
		{
			return;
		}
		Define.UI_Root_mngr.switch_to_submenu(Define.UI_submenu.Op_Menu, false, false);
	}
	
	void OnEnable()
	{
		init();
	}
	
	void init()
	{
		foreach(GameObject old_element in bans)
		{
			// Skips rows that have already been destroyed elsewhere.
			if(old_element != null)
			{
				Destroy(old_element);
			}
		}
		bans.Clear();
		foreach(Game_Notice game_notice in Game_Data.game_notice.Values)
		{
			GameObject element = GameObject.Instantiate(obj);
			notice_element element_ctl = element.GetComponent<notice_element>();
			element_ctl.notice_index = game_notice.index;
			element_ctl.title.text = game_notice.title;
			element_ctl.date.text = game_notice.date;
			
			element.transform.SetParent(trans);
			bans.Add(element);
			MyButton.Get(element).onClick = notice_click;
			Common.setButtonEventListener(element);
		}
	}
	
	void notice_click(GameObject go)
	{
		notice_element element_ctl = go.GetComponent<notice_element>();
		Game_Notice game_notice = Game_Data.game_notice[element_ctl.notice_index];
		
		detail_obj.SetActive(true);
		d_title.text = game_notice.title;
		d_content.text = game_notice.content;
		
		// The panel is at least 440 tall and grows with the text. It moves down by half the extra
		// height, so a preferred height of 540 gives a size of 408 by 540 at y = -50.
		float height = d_content.preferredHeight;
		if(height < 440f)
		{
			height = 440f;
		}
		d_rect_trans.sizeDelta = Common.set_v2(408f, height);
		d_rect_trans.localPosition = Common.set_v3(0f, -(height - 440.0f) / 2.0f, 0.0f);
	}
	
	/// <summary>
	/// Hides the detail panel; the list stays as it is.
	/// </summary>
	public void close_detail()
	{
		detail_obj.SetActive(false);
	}
}
