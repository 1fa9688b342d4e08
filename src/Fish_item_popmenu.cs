/*
 * Popup showing a fish item's icon, name, description and count. It closes when the player taps
 * outside bgRect, and it can hand the item on to the hero-selection popup for selling.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;


public class Fish_item_popmenu : MonoBehaviour {

	public RectTransform bgRect;
	public Image icon;
	public Text count;
	public Text title;
	public Text info;

	// fish_id 用来 匹配道具实例
	int fish_id;
	int fish_count;


	// 关闭弹框
	public void close_pop_menu()
	{
		
		if(!Define.has_call_back){
			return;
		}
				
		Define.UI_Root_mngr.close_popmenu();

	}


	public void init(int id, Sprite iconSprite, string _name, string _info, int _sprice, int _fish_count)
	{
		fish_id = id;
		icon.sprite = iconSprite;
		title.text = _name;
		info.text = _info;
		fish_count = _fish_count;
		count.text = fish_count.ToString();
	}


	//初始化出售页面数据
	public void open_sell_item_menu()
	{
		// This popup closes first, then the Select_hero popup opens and gets the id, icon and
		// count stored by init. While a request is pending, close_pop_menu returns early and this
		// popup stays open.
		close_pop_menu();
		
		Select_heroe_menu_manager sellItemMenuManager = Define.UI_Root_mngr.open_popmenu_and_get_manager<Select_heroe_menu_manager>(Define.UI_popmenu.Select_hero_Popmenu, true);
		sellItemMenuManager.init(fish_id, icon.sprite, fish_count);
	}



	// 当点击其它区域的时候，关闭 弹框
	private void Update () {
		
		// Reacts to a left mouse press or the start of the first touch; in both cases the position
		// is read from Input.mousePosition.
		if(Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)){
			
			Vector2 tap_position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
			
			if(Common.touch_out_pop_menu_bg(tap_position, bgRect.position, bgRect.sizeDelta.x, bgRect.sizeDelta.y)){
				close_pop_menu();
			}
		}
	}
	
	
}
