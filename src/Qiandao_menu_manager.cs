/*
 * Shows and handles a seven-day sign-in. init reads the number of signed days and whether today's
 * sign-in is still open, fills each day tile from its Base_Data.sign reward string, marks earlier
 * days complete and animates the day that can be signed now; day seven's three rewards sit in a
 * separate panel. A click on the current day's tile or on the day-seven panel sends a sign-in
 * request, and its callback marks tiles complete, grants that day's rewards and records that today
 * is signed.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Qiandao_menu_manager : MonoBehaviour {
	public Sprite nomalSprite;
	public Sprite completeSprite;
	public Sprite seven_nomalSprite;
	public Sprite seven_completeSprite;

	public List<GameObject> item_list = new List<GameObject>();
	public List<Image> seven_item_list = new List<Image>();
	public List<Text> seven_item_count_list = new List<Text>();
	public List<UGUISpriteAnimation> seven_anim_list = new List<UGUISpriteAnimation>();

	public Image seven_bg;
	public GameObject seven_duihao;
	public Text seventext;

	public RectTransform Contaner;
	private GameObject qiandao_element;
	/// <summary>
	/// Days already signed, which is also the zero-based tile index of the next day to sign.
	/// </summary>
	private int qiandao_index;
	private bool can_sign;
	private Color nomalcolor = Common.set_color_by_int(255,255,200,255);
	private Color signcolor = Common.set_color_by_int(255,200,0,255);

	void Awake () {
	}
	
	void OnEnable() {
		init ();
	}

	private void init() {
		qiandao_index = Game_Data.TotalSignDay;
		can_sign = !Red_Dot.has_sign_in;
		for (int i = 0; i < item_list.Count; i++) {
			qiandao_item info = item_list [i].GetComponent<qiandao_item> ();
			// The sign table is read from key 1, so tile i shows day i + 1. A reward is
			// "type_amount" for types 0 and 1, or "type_id_count" for types 2 and 3.
			string[] item_value = Base_Data.sign [i + 1].Reward.Split ('_');
			// 0 is gold, 1 is diamonds, 2 is a material and 3 is a totem; id and count come from
			// the second and third fields.
			switch (int.Parse (item_value [0])) {
			case 0: 
				info.itemImg.sprite = Preload.getInstance().GoldSprite;
				info.countText.text = "" + int.Parse (item_value [1]);
				break;
			case 1: 
				info.itemImg.sprite = Preload.getInstance().DiamondSprite;
				info.countText.text = "" + int.Parse (item_value [1]);
				break; 
			case 2: 
				int material_icon = Base_Data.material [int.Parse (item_value [1])].icon_index;
				info.itemImg.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_MATERIAL, material_icon);
				info.countText.text = "" + int.Parse (item_value [2]);
				break;
			case 3: 
				int totem_icon = Base_Data.totem [int.Parse (item_value [1])].icon_index;
				info.itemImg.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_TOTEM, totem_icon);
				info.countText.text = "" + int.Parse (item_value [2]);
				break; 
			}
			info.dayText.color = nomalcolor;
			info.bgImg.sprite = nomalSprite;
			info.duihao.SetActive(false);
			info.anim.gameObject.SetActive (false);
			//事件绑定
			MyButton.Get (info.itemImg.gameObject).onClick = item_click;
			Common.setButtonEventListener (info.itemImg.gameObject);
			//判断完成状态
			if (i < qiandao_index) {
				info.bgImg.sprite = completeSprite;
				info.duihao.SetActive (true);
				info.dayText.color = signcolor;
			}
			if (i == qiandao_index && can_sign) {
				info.anim.gameObject.SetActive (true);
				info.anim.Play ();
			}
		} 
		// Day seven's reward has '|'-separated entries, and the first three fill the panel.
		string[] seven_item_value = Base_Data.sign [7].Reward.Split ('|');
		for (int i = 0; i < 3; i++) {
			string[] seven_reward_value = seven_item_value [i].Split ('_');
			switch (int.Parse (seven_reward_value [0])) {
			case 0: 
				seven_item_list [i].sprite = Preload.getInstance().GoldSprite;
				seven_item_count_list [i].text = "" + int.Parse (seven_reward_value [1]);
				break;
			case 1: 
				seven_item_list [i].sprite = Preload.getInstance().DiamondSprite;
				seven_item_count_list [i].text = "" + int.Parse (seven_reward_value [1]);
				break; 
			case 2: 
				int material_icon = Base_Data.material [int.Parse (seven_reward_value [1])].icon_index;
				seven_item_list [i].sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_MATERIAL, material_icon);
				seven_item_count_list [i].text = "" + int.Parse (seven_reward_value [2]);
				break;
			case 3: 
				int totem_icon = Base_Data.totem [int.Parse (seven_reward_value [1])].icon_index;
				seven_item_list [i].sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_TOTEM, totem_icon);
				seven_item_count_list [i].text = "" + int.Parse (seven_reward_value [2]);
				break;
			}
			seven_anim_list [i].gameObject.SetActive (false);
		}
		// Removing before adding keeps a single handler across repeated init calls.
		MyButton.Get (seven_bg.gameObject).onClick -= seven_item_click;
		MyButton.Get (seven_bg.gameObject).onClick += seven_item_click;
		Common.setButtonEventListener (seven_bg.gameObject);
		// 7天奖励部分显示
		seventext.color = nomalcolor;
		// With qiandao_index 7 the seventh day is done; with 6 and can_sign true it is today and
		// its rewards animate.
		if (qiandao_index + 1 > 7) {
			seven_duihao.SetActive (true);
			seven_bg.sprite = seven_completeSprite;
			seventext.color = signcolor;
		} else if (qiandao_index + 1 == 7 && can_sign) {
			seven_duihao.SetActive (false);
			seven_bg.sprite = seven_nomalSprite;
			for (int i = 0; i < 3; i++) {
				seven_anim_list [i].gameObject.SetActive(true);
				seven_anim_list [i].Play ();
			}
		} else {
			seven_duihao.SetActive (false);
			seven_bg.sprite = seven_nomalSprite;
		}
	}

	/// <summary>
	/// Tile parents are named "qiandao_element_N" with N the day number, so with qiandao_index 2
	/// only "qiandao_element_3" can sign.
	/// </summary>
	public void item_click(GameObject go) {
		string go_name = go.gameObject.transform.parent.name;
		string qiandao_name = "qiandao_element_" + (qiandao_index + 1);
		if (go_name.Equals (qiandao_name)) {
			if (can_sign) {
				qiandao_click ();
			} else {
				string msg = Language_manager.get_value (Define.string_type.Tip, "disable_sing");
				Common.tip (msg);
			}
		} else {
			string msg = Language_manager.get_value (Define.string_type.Tip, "disable_sing");
			Common.tip (msg);
		}
	}

	/// <summary>
	/// The panel checks only can_sign before sending the request.
	/// </summary>
	public void seven_item_click(GameObject go) {
		if (can_sign) {
			qiandao_click ();
		} else {
			string msg = Language_manager.get_value (Define.string_type.Tip, "disable_sing");
			Common.tip (msg);
		}
	}

	public void qiandao_click() {
		apply_sign ();
	}
		
	/// <summary>
	/// Ignored while a request is pending; sends request 1032 with no parameters and blocks further
	/// requests until SignInCallback.
	/// </summary>
	private void apply_sign() {
		if (!Define.has_call_back) {
			return;
		}
        NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream, true);
        Net.Instance.Send(1032, SignInCallback, null, true);
		Define.has_call_back = false;
		TimeOutManager.getInstance().start_timer();
	}

	void SignInCallback(ActionResult actionResult) {
		Define.has_call_back = true;
		TimeOutManager.getInstance().stop_timer();
		//已签到设置
		for (int i = 0; i < item_list.Count; i++) {
			qiandao_item info = item_list [i].GetComponent<qiandao_item> ();
			// Tiles up to and including the just-signed day are marked complete.
			if (i <= qiandao_index) {
				info.bgImg.sprite = completeSprite;
				info.duihao.SetActive (true);
				info.anim.gameObject.SetActive (false);
			} 
		}
		if (qiandao_index + 1 == 7) {
			seven_duihao.SetActive (true);
			seven_bg.sprite = seven_completeSprite;
			for (int i = 0; i < 3; i++) {
				seven_anim_list [i].gameObject.SetActive(false);
			}
		}
		//获得大礼并设置
		string[] reward_value = Base_Data.sign [qiandao_index + 1].Reward.Split ('|');
		for (int i = 0; i < reward_value.Length; i++) {
			string [] item_value = reward_value[i].Split ('_');
			switch (int.Parse (item_value [0])) {
			case 0:
				Define.UI_Root_mngr.add_gold (int.Parse (item_value [1]));
				break;
			case 1:
				Define.UI_Root_mngr.add_diamond (int.Parse (item_value [1]));
				break;
			case 2:
				Game_Data.warehouse_stock.materials [int.Parse (item_value [1])] += int.Parse (item_value [2]);
				break;
			case 3:
				Game_Data.warehouse_stock.totems[int.Parse(item_value[1])] += int.Parse(item_value[2]);
				break;
			}
		}
		// Clearing can_sign makes later clicks show the unavailable tip instead of sending again.
		can_sign = false;
		tip_1 ();
		Red_Dot.has_sign_in = true;
	}
		
	//签到成功提示
	private void tip_1() {
		string msg = Language_manager.get_value (Define.string_type.Tip, "sing_succ");
		Common.tip (msg);
	}

	public void back() {
		Define.UI_Root_mngr.switch_to_submenu (Define.UI_submenu.Op_Menu, false, false);
	}
}
