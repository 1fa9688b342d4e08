/*
 * Fills a diamond shop list from Game_Data.shop_diamon each time the panel is enabled. It reuses
 * existing shop_element rows and instantiates more from Resources when there are more entries than
 * rows. Clicking a row sends request 1035 with that row's id, and the callback credits the
 * diamonds, adding first_reward on the first purchase of that pack. The grid is resized to fit the
 * entries, and an arrow hint hides once the list is scrolled to its end.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class ShopZuanshi_menu_manager : MonoBehaviour 
{
	public RectTransform mask_rect;
	public RectTransform grid_rect;

	public GameObject arrow;
	private GameObject shop_element;

	/// <summary>
	/// Set on click and read by the callback; the has_call_back gate keeps it from changing while a
	/// request is pending.
	/// </summary>
	private int select_id;
	private List<GameObject> itemList = new List<GameObject>();//所有的item

	IEnumerator init()
	{
		change_grid_size(Game_Data.shop_diamon.Count);
		// Shrink case: entries are read by keys 1 to Count, so keys must run contiguously from 1.
		// With 3 entries and 5 rows, rows 0 to 2 are filled and rows 3 and 4 are hidden.
		if (Game_Data.shop_diamon.Count < itemList.Count && itemList.Count != 0) {
			int leg = Game_Data.shop_diamon.Count;
			for (int i=0; i<itemList.Count; i++) {
				if (i+1 <= leg) {
					itemList[i].SetActive(true);
					shop_item item_info = itemList [i].GetComponent<shop_item> ();
					DiamondShop_Data shop_diamon_data = Game_Data.shop_diamon [i+1];
					item_info.nameText.text = shop_diamon_data.count+ "钻石";
					item_info.infoText.text = shop_diamon_data.detail;
					item_info.spriceText.text = ""+shop_diamon_data.cost;
					item_info.id = i+1;
					item_info.mask.SetActive (false);
					MyButton Btn = MyButton.Get(item_info.ButtonObj);
					Btn.onClick = null;
					// Assignment replaces any handler left on a reused row.
					Btn.onClick = item_clik;
					Common.setButtonEventListener (item_info.ButtonObj);
				}else{
					itemList[i].SetActive(false);
				}
			}
		}
		else {
			// Walks the dictionary values in enumeration order, reusing rows first; the prefab is
			// loaded once, cached in shop_element, and reused for every extra row.
			int index = 0;
			int item_leg = itemList.Count;
			foreach(DiamondShop_Data shop_diamon_data in Game_Data.shop_diamon.Values)
			{
				if (index < item_leg) {
					itemList[index].SetActive(true);
					shop_item item_info = itemList [index].GetComponent<shop_item> ();
					item_info.nameText.text = shop_diamon_data.count+ "钻石";
					item_info.infoText.text = shop_diamon_data.detail;
					item_info.spriceText.text = ""+shop_diamon_data.cost;
					item_info.id = shop_diamon_data.id;
					item_info.mask.SetActive (false);
					MyButton Btn = MyButton.Get(item_info.ButtonObj);
					Btn.onClick = null;
					Btn.onClick = item_clik;
					Common.setButtonEventListener (item_info.ButtonObj);
				}else{
					if(null == shop_element)
					{
						shop_element = Resources.Load ("Prefabs/UI/"+"shop_element") as GameObject;
					}
					GameObject item = GameObject.Instantiate(shop_element);
					item.transform.parent = grid_rect.transform;
					shop_item item_info = item.GetComponent<shop_item> ();
					itemList.Add (item);
					item_info.nameText.text = shop_diamon_data.count+ "钻石";
					item_info.infoText.text = shop_diamon_data.detail;
					item_info.spriceText.text = ""+shop_diamon_data.cost;
					item_info.id = shop_diamon_data.id;
					item_info.mask.SetActive (false);
					MyButton Btn = MyButton.Get(item_info.ButtonObj);
					Btn.onClick = null;
					Btn.onClick = item_clik;
					Common.setButtonEventListener (item_info.ButtonObj);
				}
				index ++;
			}
		}
		// All filling happens before this single yield, inside the first step of StartCoroutine.
		yield return null;
	}

	void OnEnable()
	{
		StartCoroutine (init ());
	}

	//购买
	public void item_clik(GameObject go)
	{
		// The button is a child of the row, so the row data is read from its parent.
		shop_item item_info = go.transform.parent.GetComponent<shop_item>();
		if (!Define.has_call_back) {
			return;
		}
		select_id = item_info.id;
		apply_buy_diamon ();
	}

	private void apply_buy_diamon()
	{
		if (!Define.has_call_back) {
			return;
		}
		ActionParam _Params = new ActionParam ();
		_Params ["DiamondID"] = select_id;

		NetWriter.SetUrl (GameSetting.GameHttpUrl, ResponseContentType.Stream, true);

		Net.Instance.Send (1035, BuyDiamondCallback, _Params, true);
		Define.has_call_back = false;
		TimeOutManager.getInstance ().start_timer ();
	}

	private void BuyDiamondCallback(ActionResult actionResult)
	{
		Define.has_call_back = true;
		TimeOutManager.getInstance ().stop_timer ();
		DiamondShop_Data d_info = Game_Data.shop_diamon [select_id];
		// isFirst true means the bonus was already granted; with count 60 and first_reward 60, the
		// first purchase adds 120 and later ones add 60.
		if (!d_info.isFirst) {
			Define.UI_Root_mngr.add_diamond (d_info.count + d_info.first_reward);//首次
			Game_Data.shop_diamon [select_id].isFirst = true;
		}
		else
		{
			Define.UI_Root_mngr.add_diamond (d_info.count);
		}
	}

	public void back()
	{
		Define.UI_Root_mngr.switch_to_submenu(Define.UI_submenu.Shop_menu, false, false);
	}

	public void scroll_rect_value_changed()
	{
		arrow.SetActive (true);
		// Hides the arrow once the grid has moved past half its overflow; a 716-high grid in a
		// 476-high mask gives a threshold of 120.
		if (grid_rect.localPosition.y > (grid_rect.rect.height - mask_rect.rect.height) / 2) {
			//item滑到最后面了
			arrow.SetActive (false);
		}
	}

	//根据列表的数据动态改变
	private void change_grid_size(int count)
	{
        // Keeps at least four rows of height, at 116 px per row plus 4 px gaps: 6 entries give
        // 716, and 3 entries give 476.
        if (count < 4)
        {
            count = 4;
        }

		grid_rect.sizeDelta = new Vector2 (416, 116 * count + 4 * (count - 1));
		// Offsets the grid by half the height difference, e.g. y = -120 for the 716/476 case, the
		// negative of the arrow threshold.
		grid_rect.localPosition = new Vector2(0,(mask_rect.rect.height - grid_rect.rect.height)/2);
	}

}
