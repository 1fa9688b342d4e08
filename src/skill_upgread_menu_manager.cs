/*
 * Builds and drives a three-row hero skill upgrade panel. init fills each row from the hero's
 * creature skill list and skill levels, and wires the button and row click handlers. A button
 * click stores its row in select_info and sends an upgrade request; the response callback reads
 * select_info to deduct points, raise the level and refresh that row. Define.has_call_back is
 * cleared while a request is pending and set again in the callback, so clicks and the back button
 * are ignored meanwhile. Row clicks expand or collapse a detail panel by tweening the rows below,
 * and move_state blocks clicks during the expand tween.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class Skill_Upgread_menu_manager : MonoBehaviour
{
	/// <summary>
	/// init and check_skill_up read only the first three entries, so the list must hold at least
	/// three rows; element_click and the tween methods walk the whole list.
	/// </summary>
	public List<GameObject> mItemList = new List<GameObject>();

	//技能点
	public Text skill_countText;
	public Sprite yellowSprite;
	public Sprite greenSprite;
	/// <summary>
	/// Set by init and read by every other method, so init must run before any click is handled.
	/// </summary>
	private Hero hero;

	/// <summary>
	/// Row whose upgrade button was clicked last; written by item_onClick and read by
	/// UpgradeheroSkillClick when the server answers.
	/// </summary>
	private skill_upgread_item select_info;
	
    //--------------------------
    public void init(Hero _hero)                  //初始化 
    {	
		hero =_hero;
		for (int i = 0; i < 3; i++) {
			GameObject item = mItemList[i];
			// Rows are stacked 120 apart from y=222 (slot 0 at 222, slot 1 at 102, slot 2 at -18),
			// which also undoes offsets left by earlier expand tweens.
			item.transform.localPosition = new Vector3(4, 222-(i*120), 0);
			skill_upgread_item item_info = item.GetComponent<skill_upgread_item>();
			// Every row starts locked; only the branches below that find enough skill points clear
			// it.
			item_info.lock_state = true;
			// Handlers are removed first, so a slot past the hero's skill count keeps no click
			// handler from an earlier init; used slots get them back by assignment below.
			MyButton.Get(item_info.buttonObj).onClick -= item_onClick;
			MyButton.Get(item).onClick -=element_click;
			// Slot i maps to the i-th entry of the creature's skill list, and hero.skill_level
			// uses the same slot index.
			if (i < Base_Data.creature[hero.type].skill_list.Count) {
				item_info.LockPanal.SetActive(false);
				item_info.Arrow.gameObject.SetActive(true);
				item_info.button_indext = i;
				int skill_index = Base_Data.creature[hero.type].skill_list[i];
				int icon_index = Base_Data.skill[skill_index].icon_index;
				int skill_lev = hero.skill_level[i];
				string name_key = Base_Data.skill[skill_index].name_key;

				item_info.iconImg.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_SKILL, icon_index);
				item_info.nameText.text =  Language_manager.get_value(Define.string_type.Skill, "name_"+name_key);
				List<string> paramList = new List<string>();
				// Parameterised text is used only when the skill has a ten-row table and is
				// learned; level L reads row L-1 (level 3 reads row 2), and its '|'-separated
				// values fill the text. Otherwise the des2_ text is shown.
				if (Base_Data.skill[skill_index].des_data.Count == 10 && skill_lev >0) {
					paramList = new List<string>(Base_Data.skill[skill_index].des_data[skill_lev-1].Split('|'));
					item_info.desText.text = Language_manager.get_value_with_inserted_parameter(Define.string_type.Skill, "des_"+name_key, paramList);
				} else {
					item_info.desText.text = Language_manager.get_value(Define.string_type.Skill, "des2_"+name_key);
				}

				// The text box is at least 84 high, and extra height pushes it downward by half
				// the excess: a preferredHeight of 120 gives a 380x120 box at y -18.
				float hei = item_info.desText.preferredHeight;
				if (hei < 84) {
					hei = 84;
				}
				item_info.txt_rect.sizeDelta = Common.set_v2(380, hei);
				item_info.txt_rect.localPosition = Common.set_v3(0, -(hei - 84) / 2, 0);

				item_info.cdText.text = "Lv."+hero.skill_level[i];
				// The shown cost is the current level plus one, the same amount the response
				// callback deducts.
				item_info.costText.text = Language_manager.get_value(Define.string_type.Tip, "skill_get")+(hero.skill_level[i]+1);
				item_info.mask.SetActive(false);
				MyButton.Get(item_info.buttonObj).onClick =item_onClick;
				Common.setButtonEventListener(item_info.buttonObj);
				// Level 0 shows a learn button on the yellow sprite, lower levels an upgrade
				// button on green, and max level hides the button and shows max text.
				if (hero.skill_level[i] == 0) {
					item_info.buttonText.text = Language_manager.get_value(Define.string_type.Skill, "skill_learn");
					item_info.buttonObj.GetComponent<Image>().sprite = yellowSprite;
					MyButton.Get(item).onClick =element_click;
					// With enough points the row is unlocked; otherwise the mask covers it and it
					// stays locked.
					if (Game_Data.tribe.skillpoint >= hero.get_skill_up_cost(i)) {
						item_info.buttonObj.SetActive(true);
						item_info.mask.SetActive(false);
						item_info.lock_state = false;
					} else {
						item_info.mask.SetActive(true);
						item_info.lock_state = true;
					}
				} else if (hero.skill_level[i] < Define.Max_skill_level) {
					item_info.buttonText.text = Language_manager.get_value(Define.string_type.Skill, "skill_btn_upgread");
					item_info.buttonObj.GetComponent<Image>().sprite = greenSprite;
					MyButton.Get(item).onClick =element_click;
					if (Game_Data.tribe.skillpoint >= hero.get_skill_up_cost(i)) {
						item_info.buttonObj.SetActive(true);
						item_info.mask.SetActive(false);
						item_info.lock_state = false;
					} else {
						item_info.mask.SetActive(true);
					}
	                
				} else {
					item_info.buttonObj.SetActive(false);
					MyButton.Get(item).onClick =element_click;
					item_info.costText.text = string.Empty;
					item_info.costText.text = Language_manager.get_value(Define.string_type.Tip, "skill_max");
					item_info.cdText.text = "lv.max";
				}
			} else {
				item_info.LockPanal.SetActive(true);
				item_info.Arrow.gameObject.SetActive(false);
			}             
		}
		// Concatenating with string.Empty turns the point count into text.
		skill_countText.text = string.Empty+Game_Data.tribe.skillpoint;
		
		TutoralManager.getInstance().Next(Define.Tutoral_Type.Evole_2_UpTutoral);
    }

	public void item_onClick(GameObject go) {
		if (!Define.has_call_back) {
			return;
		}
		// The button is a child of the row, so the row's component is read from its parent.
		select_info = go.transform.parent.GetComponent<skill_upgread_item>();
		if (select_info.lock_state ) {
			return;
		}
		// The request numbers skill slots from 1, so slot 0 is sent as 1.
		apply_to_skill_up(select_info.button_indext+1);
	}

    private void apply_to_skill_up(int skill_index)          //点击事件，升级技能
    {
		if (!Define.has_call_back) {
			return;
		}

		
		ActionParam param = new ActionParam();
		param["SkillIndex"] = skill_index;                    //具体升级技能的id
		param["HeroId"] = hero.dictionary_index;              //英雄id
		
		NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream, true);
		Net.Instance.Send(1062, UpgradeheroSkillClick, param, true);
		
		// Blocks further upgrade clicks and the back button until UpgradeheroSkillClick sets the
		// flag again and stops the timer started next.
		Define.has_call_back = false;
		TimeOutManager.getInstance().start_timer();
    }

    private void UpgradeheroSkillClick(ActionResult actionResult)          //升级英雄技能  
    {
		//如果是未学习的技能，那么学习成功后则换成绿色按钮提示继续升级
		if (hero.skill_level[select_info.button_indext] == 0) {
			select_info.buttonText.text = Language_manager.get_value(Define.string_type.Skill, "skill_btn_upgread");
			select_info.buttonObj.GetComponent<Image>().sprite = greenSprite;
		}
		
		// Deducts level+1 before the increment: going from level 2 to 3 costs 3 points.
		Game_Data.tribe.skillpoint = Game_Data.tribe.skillpoint - (hero.skill_level[select_info.button_indext]+1);
		hero.skill_level[select_info.button_indext] +=1;
		
		skill_countText.text = string.Empty + Game_Data.tribe.skillpoint;

		
		
		select_info.cdText.text = "Lv."+hero.skill_level[select_info.button_indext];
		//针对达到最高等级时，控制相应的显示
		if (hero.skill_level[select_info.button_indext] < Define.Max_skill_level) {
			select_info.costText.text = Language_manager.get_value(Define.string_type.Tip, "skill_get")+(hero.skill_level[select_info.button_indext]+1);
		} else {
			select_info.costText.text = Language_manager.get_value(Define.string_type.Tip, "skill_max");
			select_info.cdText.text = "lv.max";
		}

		Game_Data.save_daliytask(Define.DaliyTaskType.kHeroSkillUp, 1);   //技能升级每日任务

		//刷新升级按钮指向的具体某个技能，包括icon,描述文本
		reset_skill_info(select_info,select_info.button_indext);
		
		//技能点不够的情况下自动使得相应的按钮进入置灰状态
		check_skill_up();
		
		TutoralManager.getInstance().Next(Define.Tutoral_Type.Evole_2_UpTutoral);

		// Clicks are allowed again only after the row and all buttons have been refreshed.
		Define.has_call_back = true;
		TimeOutManager.getInstance().stop_timer();
    }

	/// <summary>
	/// Rebuilds slot i's description text and box height from the hero's new level, by the same
	/// rules as init.
	/// </summary>
	private void reset_skill_info(skill_upgread_item item_info,int i) {
		//刷新item
		int skill_index = Base_Data.creature[hero.type].skill_list[i];
		int icon_index = Base_Data.skill[skill_index].icon_index;
		int skill_lev = hero.skill_level[i];
		string name_key = Base_Data.skill[skill_index].name_key;

		List<string> paramList = new List<string>();
		// As in init, parameterised text is used only for a ten-row description table once the
		// skill is learned.
		if (Base_Data.skill[skill_index].des_data.Count == 10  && skill_lev >0) {
			paramList = new List<string>(Base_Data.skill[skill_index].des_data[skill_lev-1].Split('|'));
			item_info.desText.text = Language_manager.get_value_with_inserted_parameter(Define.string_type.Skill, "des_"+name_key, paramList);
		} else {
			item_info.desText.text = Language_manager.get_value(Define.string_type.Skill, "des2_"+name_key);
		}
		
		float hei = item_info.desText.preferredHeight;
		if (hei < 84) {
			hei = 84;
		}
		item_info.txt_rect.sizeDelta = Common.set_v2(380, hei);
		item_info.txt_rect.localPosition = Common.set_v3(0, -(hei - 84) / 2, 0);
	}
    //-----------
    //界面间隔的点击
    public bool move_state;
    public void element_click(GameObject go)                    //列表点击事件  
    {
        // Clicks are ignored while an expand tween started by open_list is still running.
        if (move_state)
        {
            return;
        }
        skill_upgread_item item_info = go.transform.GetComponent<skill_upgread_item>();
        int click_index = item_info.button_indext;
		if (item_info.open_state) {             //item 为open
			item_info.close_info();
			close_list(click_index);
		} else {                                //item 为close
			//先定一个开关以记录当前是否开关状态
			bool find_opend = false;
			//a首先处理其他已经开启的情况
			for (int i = 0; i < mItemList.Count; ++i) {
				skill_upgread_item tempItem = mItemList[i].GetComponent<skill_upgread_item>();
				if (tempItem.open_state) {
					tempItem.close_info();
					close_list(i);
					//保存点击对象的开关
					temp_index = click_index;
					//此委托：使得在当前对象关闭的时候，找到当前点击对象，然后open它
					Invoke("delay_time",0.21f);
					//d: 说明有开关
					find_opend = true;
					break;
				}
			}
			//b:如果是没有开关状态的情况，直接做开功能
			if (!find_opend) {
				// No row was open, so the clicked row expands at once.
				open_list(click_index);
			}
		}
    }

	//自定方法：在a开关后，直接open点击对象
	private int temp_index;
	/// <summary>
	/// Invoke target that opens the row saved in temp_index.
	/// </summary>
	void delay_time() {
		open_list(temp_index);
	}
    
    /// <summary>
    /// Rows below click_index slide down 114 over 0.2s to make room for the opened panel; rows
    /// above are untouched.
    /// </summary>
    private void open_list(int click_index)                      //打开列表     
    {
		move_state = true;
        for (int i = 0; i < mItemList.Count; i++)
        {
            if (i >click_index)
            {
				Transform tempTransform = mItemList[i].transform;
				// DOKill stops any running tween on the row, so the new move starts from its
				// current position.
				tempTransform.DOKill();
				tempTransform.DOLocalMoveY(tempTransform.localPosition.y - 114, 0.2f);
            }
            else
            {
                if (i == click_index)
                {
					skill_upgread_item item_info = mItemList[i].GetComponent<skill_upgread_item>();
					item_info.open_info();
                }
                else
                {
                    continue;
                }
            }
        }
		// Restarting the timer keeps move_state true until 0.21s after the latest open.
		CancelInvoke("move_end");
		Invoke("move_end",0.21f);
    }

	private void move_end() {
		move_state = false;
	}

    /// <summary>
    /// Reverses open_list by sliding rows below click_index up 114; it does not set move_state.
    /// </summary>
    private void close_list(int click_index)                   //关闭列表  
    {
        for (int i = 0; i < mItemList.Count; i++)
        {
            if (i > click_index)
            {
				Transform tempTransform = mItemList[i].transform;
				tempTransform.DOKill();
				tempTransform.DOLocalMoveY(tempTransform.localPosition.y + 114, 0.2f);
            }
            else
            {
                continue;
            }
        }
    }

	public void back ()                                 //返回按钮监听
	{	if (!Define.has_call_back) {
			return;
		}
		// Returns to the hero information menu; ignored while an upgrade request is pending.
		Define.UI_Root_mngr.switch_to_submenu(Define.UI_submenu.Hero_Information_Menu, false, false);

	}
    //-------01  技能升级  数据和ui交互-------
    //--点击具体技能升级之后技能点的变化
    private void check_skill_up()
	{
		// Re-checks all three rows against the new point total: below max level, rows whose
		// get_skill_up_cost is covered show the button without the mask, others get the mask and
		// are locked; max-level rows hide the button.
		for (int i = 0; i < 3; i++) {
            GameObject item = mItemList[i];
			skill_upgread_item item_info = item.GetComponent<skill_upgread_item>();
			if (hero.skill_level[i] < Define.Max_skill_level) {
				if (Game_Data.tribe.skillpoint >= hero.get_skill_up_cost(i)) {
                    item_info.buttonObj.SetActive(true);
					item_info.mask.SetActive(false);
				} else {
					item_info.mask.SetActive(true);
					item_info.lock_state = true;
				}
			} else {
				item_info.buttonObj.SetActive(false);
			}
		}
	}

	//点击不够技能点之后的提示
	public void tip() {
		// Shows the localized not-enough-skill-points message as a tip.
		string str = Language_manager.get_value(Define.string_type.Tip, "notenough_skillpoint");
		Common.tip(str);
	}
}
