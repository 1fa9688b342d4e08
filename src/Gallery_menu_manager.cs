/*
 * Shows a collection gallery with four tabs whose pooled elements are filled from unlock data: bit
 * masks for heroes and bosses, the unlocked god list for gods, and only blank covers for the
 * fourth tab. The chosen tab is kept in gallery_type, so enabling the menu again refills the same
 * tab. Each tab switch stops any running fill before starting a new one, because every fill writes
 * into the same pooled elements. The panel slides in and out with tweens while the UI root's click
 * blocker is active. A click on an element opens a detail popup only if that element's unlock bit
 * is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Model.DataModel;

public class Gallery_menu_manager : MonoBehaviour {

	/// <summary>
	/// Pooled elements and their controllers, kept at matching indexes; both lists grow together
	/// and never shrink.
	/// </summary>
	List<GameObject> element_list = new List<GameObject>();
	List<Gallery_element> element_ctl_list = new List<Gallery_element>();

	public Transform trans;
	public GameObject hero_highlight;
	public GameObject hero_lowlight;
	public GameObject god_highlight;
	public GameObject god_lowlight;
	public GameObject boss_highlight;
	public GameObject boss_lowlight;
	public GameObject cast_highlight;
	public GameObject cast_lowlight;
	public Transform grid_trans;
	public Sprite normal_cover;
	public Sprite unkown_cover;

	/// <summary>
	/// 1 is heroes, 2 gods, 3 bosses, 4 the cast tab; the menu starts on heroes.
	/// </summary>
	int gallery_type = 1;
	RectTransform grid_rect ;

	void Awake()
	{
		grid_rect = grid_trans.GetComponent<RectTransform>();
	}
	
	
	void OnEnable()
	{

        switch (gallery_type)
        {
            case 1:
                switch_to_hero();
                break;
            case 2:
                switch_to_god();
                break;
            case 3:
                switch_to_boss();
                break;
            case 4:
                switch_to_cast();
                break;
            default:
                break;
        }

	
	}


	/// <summary>
	/// Places the panel at y -1136, then slides it to local y 0 over one second, with clicks
	/// blocked until the tween completes.
	/// </summary>
	public void pop_out()
	{
        trans.position = Common.set_v3(0, -1136, 0);
		Define.UI_Root_mngr.click_blocker.SetActive(true);
		trans.DOLocalMoveY (0 , 1.0f).OnComplete( 
		                                         ()=>
		                                         {
			Define.UI_Root_mngr.click_blocker.SetActive(false);
		}
		                                         
		                                         );
	}

	public void switch_to_hero()
	{
		hero_highlight.SetActive(true);
		hero_lowlight.SetActive(false);
		god_highlight.SetActive(false);
		god_lowlight.SetActive(true);
		boss_highlight.SetActive(false);
		boss_lowlight.SetActive(true);
		cast_highlight.SetActive(false);
		cast_lowlight.SetActive(true);
		// These two calls come after the pair above, so both cast tab objects end up inactive
		// after every tab switch.
		cast_highlight.SetActive(false);
		cast_lowlight.SetActive(false);
		gallery_type = 1;
		// Stopping a fill that is still running keeps it from writing the old tab's data into
		// elements used by the new tab.
		StopAllCoroutines();
		StartCoroutine( fill_all() );
	}

	public void switch_to_god()
	{
		hero_highlight.SetActive(false);
		hero_lowlight.SetActive(true);
		god_highlight.SetActive(true);
		god_lowlight.SetActive(false);
		boss_highlight.SetActive(false);
		boss_lowlight.SetActive(true);
		cast_highlight.SetActive(false);
		cast_lowlight.SetActive(true);
		cast_highlight.SetActive(false);
		cast_lowlight.SetActive(false);
		gallery_type = 2;
		StopAllCoroutines();
		StartCoroutine( fill_all() );
	}

	public void switch_to_boss()
	{
		hero_highlight.SetActive(false);
		hero_lowlight.SetActive(true);
		god_highlight.SetActive(false);
		god_lowlight.SetActive(true);
		boss_highlight.SetActive(true);
		boss_lowlight.SetActive(false);
		cast_highlight.SetActive(false);
		cast_lowlight.SetActive(true);
		cast_highlight.SetActive(false);
		cast_lowlight.SetActive(false);
		gallery_type = 3;
		StopAllCoroutines();
		StartCoroutine( fill_all() );
	}

	public void switch_to_cast()
	{
		hero_highlight.SetActive(false);
		hero_lowlight.SetActive(true);
		god_highlight.SetActive(false);
		god_lowlight.SetActive(true);
		boss_highlight.SetActive(false);
		boss_lowlight.SetActive(true);
		cast_highlight.SetActive(true);
		cast_lowlight.SetActive(false);
		cast_highlight.SetActive(false);
		cast_lowlight.SetActive(false);
		gallery_type = 4;
		StopAllCoroutines();
		StartCoroutine( fill_all() );
	}


	/// <summary>
	/// Slides the panel back to -1136, and once the tween ends it unblocks clicks and closes the
	/// popup menu.
	/// </summary>
	public void back_to_army_menu()
	{
		Define.UI_Root_mngr.click_blocker.SetActive(true);
        trans.DOLocalMoveY(-1136, 1.0f).OnComplete(
                                                   
                                                   () =>
                                                   {
                                                       Define.UI_Root_mngr.click_blocker.SetActive(false);
                                                       Define.UI_Root_mngr.close_popmenu();
                                                   }
                                                   
                                                   );
	}
	

	/// <summary>
	/// Sizes the grid for the current tab, fills one element per entry while growing the pool as
	/// needed, then hides elements left over from a longer tab.
	/// </summary>
	IEnumerator fill_all()
	{
		
		int element_count = 0;
		switch ( gallery_type )
		{
		case 1:
			element_count = Define.hero_count;
			break;
		case 2:
			element_count = Define.god_count;
			break;
		case 3:
			element_count = Define.boss_count;
			break;
		case 4:
			element_count = 10;
			break;
		default:
			break;
		}
		// Four elements per row, each 136 units high with 8-unit gaps, never below 812. 30 entries
		// give 8 rows, so 8*136+7*8 = 1144; 10 entries give 3 rows and 440, so 812 is used.
		int row = Mathf.CeilToInt( element_count /4f );
		
		grid_rect.sizeDelta = Common.set_v2(568,Mathf.Max(812,row * 136 + (row - 1) * 8));
		grid_rect.localPosition = Common.set_v3(0,(-812 - grid_rect.rect.height) / 2,0);
		
		for ( int a = 0 ; a < element_count ; ++a )
		{
			if ( element_list.Count <= a )
			{
				element_list.Add(GameObject.Instantiate(Resources.Load("Prefabs/UI/gallery_element") as GameObject) as GameObject);
				element_ctl_list.Add(element_list[a].GetComponent<Gallery_element>());
				element_list[a].transform.SetParent(grid_trans);
				element_ctl_list[a].index = a;
				Common.setButtonEventListener(element_list[a] );
				
				// Assigning instead of adding makes btn_click the only click handler on a new
				// element.
				MyButton.Get(element_list[a]).onClick = new MyButton.VoidDelegate(btn_click);
			}
			
			// Elements 0 to 16 are filled in the first frame; after that the loop waits a frame
			// before each further element.
			if ( a > 16 )
			{
				yield return null;
			}
			
			Gallery_element ctl = element_ctl_list[a];
			
			switch( gallery_type )
			{
			case 1 :
			{
				int index = a+1;
				// Bit a of the mask unlocks element a, which shows creature a+1; for a = 3 the
				// test uses 1<<3 = 8. Locked heroes still show their name on the unknown cover.
				if ( (Define.hero_gallery & ((long)1<<(a))) >= 1 )
				{
					ctl.f_img.sprite = normal_cover;
					ctl.img.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.GALLERY_HERO, Base_Data.creature[index].icon_index);
					ctl.txt.text = Language_manager.get_value(Define.string_type.Creature,Base_Data.creature[index].name_key);
				}
				else
				{
					ctl.f_img.sprite = unkown_cover;
					ctl.txt.text = Language_manager.get_value(Define.string_type.Creature,Base_Data.creature[index].name_key);
				}
			}
				break;
			case 2:
			{
				int index = a+1;
				// Gods count as unlocked when their id is in Game_Data.the_god_index; names come
				// from "god_name_" plus the id.
				if ( Game_Data.the_god_index.Contains(index) )
				{
					ctl.f_img.sprite = normal_cover;
					ctl.img.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.GALLERY_GOD, Base_Data.god[index].icon_index);
					ctl.txt.text = Language_manager.get_value(Define.string_type.Ui, "god_name_" + index );
				}
				else
				{
					ctl.f_img.sprite = unkown_cover;
					ctl.txt.text = Language_manager.get_value(Define.string_type.Ui,"god_name_"+index );
				}
			}
				break;
			case 3:
			{
				// Boss ids start at 901, so element 0 is creature 901, while its icon is looked up
				// by the element index itself; locked bosses share one placeholder name.
				int index = a+901;
				if (  (Define.boss_gallery & ((long)1<<(a))) >= 1 )
				{
					ctl.f_img.sprite = normal_cover;
					ctl.img.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.GALLERY_BOSS, a);
					ctl.txt.text = Language_manager.get_value(Define.string_type.Creature,Base_Data.creature[index].name_key)  ;
				}
				else
				{
					ctl.f_img.sprite = unkown_cover;
					ctl.txt.text = Language_manager.get_value(Define.string_type.Creature,"unknow_boss");
				}
			}
				break;
			case 4:
			{
				ctl.f_img.sprite = unkown_cover;
				ctl.txt.text = string.Empty;
			}
				break;
			default:
				break;
			}
			element_list[a].SetActive(true);
		}
		
		// Elements beyond this tab's count stay pooled but are hidden.
		for ( int a = element_list.Count - 1 ; a >= element_count  ; --a )
		{
			element_list[a].SetActive(false);
		}
		
		yield return null;
	}

	/// <summary>
	/// Maps the element's index to a bit and an id in the same way fill_all does; locked elements
	/// and the fourth tab ignore the click.
	/// </summary>
	void btn_click( GameObject go )
	{
		int index = go.GetComponent<Gallery_element>().index;
		switch ( gallery_type )
		{
		case 1:
			if ( (Define.hero_gallery & ((long)1<<(index))) >= 1 )
			{
				Gallery_Creature_popmenu_manager tmp_mngr = Define.UI_Root_mngr.open_popmenu_and_get_manager<Gallery_Creature_popmenu_manager>(Define.UI_popmenu.Gallery_Creature_popmenu,false);
				tmp_mngr.init(index+1);
			}
			else
			{
			}
			break;
		case 2:
			// This checks bits of Define.god_gallery, while fill_all shows gods as unlocked from
			// Game_Data.the_god_index.
			if ( (Define.god_gallery & ((long)1<<(index))) >= 1 )
			{
				Gallery_God_popmenu_manager tmp_mngr =Define.UI_Root_mngr.open_popmenu_and_get_manager<Gallery_God_popmenu_manager>(Define.UI_popmenu.Gallery_God_popmenu,false);
				tmp_mngr.init(index+1);
			}
			else
			{
			}
			break;
		case 3:
			if ( (Define.boss_gallery & ((long)1<<(index))) >= 1 )
			{
                Gallery_Creature_popmenu_manager tmp_mngr = Define.UI_Root_mngr.open_popmenu_and_get_manager<Gallery_Creature_popmenu_manager>(Define.UI_popmenu.Gallery_Creature_popmenu, false);
                // Bosses open the creature popup with id index+901, so element 3 opens creature
                // 904.
                tmp_mngr.init(index + 901);
			}
			else
			{
			}
			break;
		case 4:
			break;
		default:
			break;
			
		}
	}
}
