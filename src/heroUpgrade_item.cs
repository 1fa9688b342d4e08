using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One hero row of the hero upgrade list: portrait, name, level, power and the next level's cost,
/// with an upgrade button that levels the hero through the server (request 1010). upgrade_btn is a
/// grandchild of the list container, so dragging it scrolls the list.
/// </summary>
public class heroUpgrade_item : MonoBehaviour {
	public Image iconImg;
	public Text nameText;
	public Text levelText;
	public Text attackText;
	public Text goldText;
	public Text expText;
	public GameObject upgrade_btn;
	public GameObject btn_mask;

	[HideInInspector]
	public int hero_id = -1;

	private Hero hero;
	private Hero_upgrade_manager manager;

	public void setManager(Hero_upgrade_manager _manager) {
		manager = _manager;
		EventTriggerListener.Get(upgrade_btn).onClick = upgrade_click;
		EventTriggerListener.Get(upgrade_btn).onDown = manager.btn_pressed;
		EventTriggerListener.Get(upgrade_btn).onUp = manager.btn_unpressed;
		EventTriggerListener.Get(upgrade_btn).onExit = manager.btn_unpressed;
		EventTriggerListener.Get(upgrade_btn).onDrag = manager.OnDrag;
	}

	public void init(Hero _hero) {
		hero = _hero;
		hero_id = hero.dictionary_index;
		iconImg.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_SAMLL_HERO, Base_Data.creature[hero.type].icon_index);
		nameText.text = hero.name;
	}

	/// <summary>
	/// Redraws level, power and cost. The mask covers the button when gold or exp is short; at max
	/// level the button is hidden.
	/// </summary>
	public void refresh() {
		levelText.text = "Lv." + hero.level;
		attackText.text = Common.convert_int_to_string(Common.get_attack_count(hero));
		btn_mask.SetActive(false);
		if (hero.level >= Base_Data.creature[hero.type].max_level) {
			upgrade_btn.SetActive(false);
			goldText.text = "-";
			expText.text = "-";
			return;
		}
		upgrade_btn.SetActive(true);
		int gold = Base_Data.creature[hero.type].level_data[hero.level + 1].upgrade_cost.gold;
		int exp = Base_Data.creature[hero.type].level_data[hero.level + 1].upgrade_cost.exp;
		goldText.text = gold.ToString();
		expText.text = exp.ToString();
		if (Game_Data.tribe.gold < gold || Game_Data.tribe.exp < exp) {
			btn_mask.SetActive(true);
		}
	}

	void upgrade_click(GameObject go) {
		if (!Define.has_call_back || btn_mask.activeSelf) {
			return;
		}
		ActionParam Params = new ActionParam();
		Params["HeroId"] = hero.dictionary_index;
		Params["Count"] = 1;
		NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream);
		Net.Instance.Send(ActionIDDefine.UpgradeHero, upgrade_callback, Params, true);
		Define.has_call_back = false;
		TimeOutManager.getInstance().start_timer();
	}

	/// <summary>
	/// MSG is the tribe's new skill point total. The cost is read before the level is raised.
	/// </summary>
	void upgrade_callback(ActionResult actionResult) {
		int new_Skillpoint = int.Parse(actionResult["MSG"].ToString());
		int add_point = new_Skillpoint - Game_Data.tribe.skillpoint;
		Game_Data.tribe.skillpoint = new_Skillpoint;
		if (add_point != 0) {
			Common.tip(Language_manager.get_value(Define.string_type.Tip, "skill_lvup") + add_point);
		}
		int old_attack = Common.get_attack_count(hero);
		Game_Data.tribe.gold -= Base_Data.creature[hero.type].level_data[hero.level + 1].upgrade_cost.gold;
		Game_Data.tribe.exp -= Base_Data.creature[hero.type].level_data[hero.level + 1].upgrade_cost.exp;
		Define.UI_Root_mngr.refresh_date();
		hero.level++;
		Game_Data.save_daliytask(Define.DaliyTaskType.kHeroLvUp, 1);

		refresh();
		manager.add_attack(Common.get_attack_count(hero) - old_attack);
		// Gold and exp changed, so the other rows' masks are redrawn.
		manager.refresh_elements(hero_id);

		Define.has_call_back = true;
		TimeOutManager.getInstance().stop_timer();
		Audio_manager.Ins().play_hero_lvup_sound();
	}
}
