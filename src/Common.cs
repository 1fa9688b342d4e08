/*
 * Shared static helpers for the game's UI and data layers. They format numbers for display, split
 * and join delimited strings, press-scale buttons and play the click sound, compute a hero's fight
 * power from the static tables in Base_Data, gate submenus on Game_Data.CurrentUnlockLevel[0],
 * show text tips, and send a payment check to the server. The vector and color builders reuse one
 * static scratch value per type and return it by value. The talent color table is built once from
 * those builders.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic; 
using System.Text.RegularExpressions;
public class  Common : MonoBehaviour {
	public Common(){}

	/// <summary>
	/// Scratch structs shared by every call. Vector2, Vector3 and Color are structs, so each return
	/// hands back a copy, and a caller's value is not changed by later calls.
	/// </summary>
	static Vector2 tmp_v2;
	static Vector3 tmp_v3;
	static Color tmp_color;
	public static Vector2 set_v2 (float x = 0, float y = 0) {
		tmp_v2.x = x;
		tmp_v2.y = y;
		return tmp_v2;
	}
	public static Vector3 set_v3 (float x = 0, float y = 0, float z = 0) {
		tmp_v3.x = x;
		tmp_v3.y = y;
		tmp_v3.z = z;
		return tmp_v3;
	}
	public static Color set_color (float r = 1, float g = 1, float b = 1, float a = 1) {
		tmp_color.r = r;
		tmp_color.g = g;
		tmp_color.b = b;
		tmp_color.a = a;
		return tmp_color;
	}
	public static Color set_color_by_int (int r = 255,
		int g = 255,
		int b = 255,
		int a = 255
		) {
		tmp_color.r = (float)r / 255;
		tmp_color.g = (float)g / 255;
		tmp_color.b = (float)b / 255;
		tmp_color.a = (float)a / 255;
		return tmp_color;
	}

	/// <summary>
	/// Colors for ranks 1 to 5, read through get_talent_color. Each entry is a copy of tmp_color,
	/// so the five entries stay distinct.
	/// </summary>
	static	List<Color> talent_color = new List<Color> {  
		set_color_by_int (217, 214, 207, 255),
		set_color_by_int (178, 235, 56, 255),
		set_color_by_int (56, 178, 235, 255),
		set_color_by_int (199, 56, 235, 255),
		set_color_by_int (232, 132, 15, 255),
	};

	//转换数值首部，用K或者M表示
	public static string convert_int_to_string (int value) {
		// Values below 10000 print in full, for example 9999 gives "9999". From 10000 they are
		// shown in thousands, so 12345 gives 12.345, then "12.3K". From one million they are shown
		// in millions, so 2500000 gives "2.50M".
		if (value >= 1000000) {
			return get_pre_num ((float)value / 1000000.0f) + "M";
		} else if (value >= 10000) {
			return get_pre_num ((float)value / 1000.0f) + "K";
		}
		return value.ToString ();
	}
	/// <summary>
	/// Picks two, one or zero decimals so the number keeps about three significant digits: 2.5
	/// gives "2.50", 12.345 gives "12.3" and 250 gives "250".
	/// </summary>
	static string get_pre_num (float value) {
		if (value < 10) {
			return string.Format ("{0:F2}", value);
		} else if (value < 100) {
			return string.Format ("{0:F1}", value);
		}
		return string.Format ("{0:F0}", value);
	}

	public static List<string> Regex_Split (string new_string) {
		// The alternatives are tried in order. A tag in angle brackets that has no whitespace
		// stays attached to the character after it. For example, "a<b>c" yields "a" and "<b>c".
		// Characters that no alternative matches are left out of the list.
		Regex reg = new Regex (@"([^<>]|<\S*?>[^<>]|[^<>]<\S*?>)");
		MatchCollection mc = reg.Matches (new_string);
		List<string> term_list = new List<string> ();
		foreach (Match m in mc) {
			term_list.Add (m.Value);
		}
		return term_list;
	}



	public static void OnDrag (GameObject btn_obj, Vector2 delta_v2) {
		// delta_v2 is a copy, so zeroing x only limits this move to the vertical axis. The
		// caller's vector is unchanged.
		delta_v2.x = 0;
		btn_obj.transform.parent.Translate (delta_v2);
	}

	public static void btn_PointDown (GameObject go) {
		go.transform.localScale = Common.set_v3 (0.95f, 0.95f, 1.0f);
		Audio_manager.Ins().play_ui_button_sound ();
	}

	public static void btn_PointUp (GameObject go) {
		go.transform.localScale = Common.set_v3 (1.0f, 1.0f, 1.0f);
	}
	/// <summary>
	/// Wires press-down feedback (shrink to 95% and play the click sound) and release (restore
	/// scale) through MyButton.
	/// </summary>
	public static void setButtonEventListener (GameObject go) {
		MyButton.Get (go).onDown = Common.btn_PointDown;
		MyButton.Get (go).onUp = Common.btn_PointUp;
	}

	public static void btn_pressed (GameObject btn_obj) {
		btn_obj.transform.localScale = Common.set_v3 (0.95f, 0.95f, 1.0f);
		Audio_manager.Ins().play_ui_button_sound ();
	}

	public static void btn_pressed2 (GameObject btn_obj) {
		btn_obj.transform.localScale = Common.set_v3 (1.05f, 1.05f, 1.0f);
	}

	public static void btn_unpressed (GameObject btn_obj) {
		btn_obj.transform.localScale = Common.set_v3 (1.0f, 1.0f, 1.0f);
	}

	/// <summary>
	/// Wires the same shrink and sound through EventTriggerListener and adds vertical dragging of
	/// the parent. onExit also restores the scale, so a pointer leaving the button does not leave
	/// it shrunk.
	/// </summary>
	public static void set_event_listener (GameObject btn_obj) {
		EventTriggerListener.Get (btn_obj).onDrag = Common.OnDrag;
		EventTriggerListener.Get (btn_obj).onDown = Common.btn_pressed;
		EventTriggerListener.Get (btn_obj).onUp = Common.btn_unpressed;
		EventTriggerListener.Get (btn_obj).onExit = Common.btn_unpressed;
	}

	// "1|2|3" -> List<int> { 1, 2, 3}
	public static List<int> split_string_to_int (string str) {
		// int.Parse throws on any empty or non-numeric piece, so both "" and "1||2" throw a
		// FormatException.
		string[] splits = str.Split ('|');
		List<int> result = new List<int> ();
		for (int i = 0; i < splits.Length; i++) {
			result.Add (int.Parse (splits [i]));
		}
		return result;
	}

	public static void swap<T> (ref T a, ref T b) {
		T tmp = a;
		a = b;
		b = tmp;
	}

	public static void swap_list_element<T> (ref List<T> the_list, int index_a, int index_b) {
		T tmp = the_list [index_a];
		the_list [index_a] = the_list [index_b];
		the_list [index_b] = tmp;
	}

	public static int get_random_sign () {
		// The int overload of Random.Range excludes its upper bound, so it returns 0 or 1 and each
		// sign has an even chance.
		if (Random.Range (0, 2) == 0) {
			return -1;
		} else {
			return 1;
		}
	}

	public static string convert_int_array_to_string (int[] int_array) {
		string str = string.Empty;

		// Writes every element except the last with a trailing comma, then appends the last one:
		// {1,2,3} gives "1,2,3". This is the inverse of convert_string_to_int_array.
		for (int i = 0; i < int_array.Length - 1; i++) {
			str += int_array [i].ToString ();
			str += ",";
		}
		str += int_array [int_array.Length - 1].ToString ();

		return str;
	}
	public static int[] convert_string_to_int_array (string str) {
		string[] str_array = str.Split (',');

		int[] temp = new int[str_array.Length];
		for (int i = 0; i < str_array.Length; i++) {
			temp [i] = int.Parse (str_array [i]);
		}

		return temp;
	}
	public static Color get_talent_color(int rank) {
		// Ranks are 1-based, so rank 1 reads index 0. A rank outside 1 to 5 throws.
		return talent_color [rank-1];
	}
	public static bool touch_out_pop_menu_bg(Vector2 touch_pos, Vector2 position, float width, float height) {
		// position is the menu's center, so the rect starts half a width and half a height back.
		// Example: center (100,100) and size 200x100 cover x 0–200 and y 50–150, so a touch at
		// (250,100) counts as outside and returns true.
		if (!new Rect (position.x - width/2, position.y - height/2, width, height).Contains (touch_pos)) {
			return true;
		}
		return false;
	}
	public static Define.Hero_Type get_hero_type (int id) {
		// The tags are checked in order, so a creature tagged both kZhanshi and kFashi is reported
		// as kZhanshi.
		if (Base_Data.creature [id].has_tag (Define.Tag_type.kZhanshi)) {
			return Define.Hero_Type.kZhanshi;
		} else if (Base_Data.creature [id].has_tag (Define.Tag_type.kGongjian)) {
			return Define.Hero_Type.kGongjian;
		} else if (Base_Data.creature [id].has_tag (Define.Tag_type.kFashi)) {
			return Define.Hero_Type.kFashi;
		} 
		return Define.Hero_Type.kNull;
	}


	/// <summary>
	/// Fight power is the sum of the level row's fight_power, the fight_power of each learned skill
	/// and of each equipped totem, and the weighted attribute bonuses rounded once at the end.
	/// add_level lets a caller preview a higher level, for example the next one with add_level 1.
	/// level_data is a dictionary keyed by level, so a level with no row throws.
	/// </summary>
	public static int get_attack_count(Hero hero, int add_level=0) {
		int count = 0;
		int level = hero.level + add_level;
		count = Base_Data.creature [hero.type].level_data [level].fight_power;
		// Skill slot i of the hero matches entry i of the creature's skill_list. A skill at level
		// 0 is skipped. Level n reads entry n-1 of the skill's fight_power.
		for (int i = 0; i < hero.skill_level.Count; ++i) {
			if (hero.skill_level [i] > 0) {
				int skill_id = Base_Data.creature [hero.type].skill_list [i];
				count += Base_Data.skill [skill_id].fight_power [hero.skill_level [i]-1];
			}
		}
		for (int i = 0; i < hero.totem_list.Count; ++i) {
			// A totem type of 0 marks an empty slot and adds nothing.
			if (hero.totem_list [i].type > 0) {
				count += Base_Data.totem [hero.totem_list [i].type].fight_power;
			}
		}
		float bouns = hero.attribute_bouns[Define.Attribute_type.Hit_Point] * 0.26f
			+ hero.attribute_bouns[Define.Attribute_type.Armor_Rating] * 9.499f
			+ hero.attribute_bouns[Define.Attribute_type.Spell_Resistance] * 10.295f
			+ hero.attribute_bouns[Define.Attribute_type.Evade_Chance] * 9.794f
			+ hero.attribute_bouns[Define.Attribute_type.Physical_Damage] * 12.345f
			+ hero.attribute_bouns[Define.Attribute_type.Magic_Damage] * 10.493f
			+ hero.attribute_bouns[Define.Attribute_type.Critical_Chance] * 24.484f
			+ hero.attribute_bouns[Define.Attribute_type.Attack_Speed] * 20.377f;
		count += Mathf.RoundToInt(bouns);
		return count;
	}

	/// <summary>
	/// Same formula as the Hero overload, reading the HeroData model instead. ToteIndex plays the
	/// role of the totem type.
	/// </summary>
	public static int get_attack_count(Model.DataModel.HeroData hero) {
		int count=0;
		int level = hero.Level;
		count = Base_Data.creature[hero.HeroType].level_data[level].fight_power;
		for (int i = 0; i < hero.HeroSkillDatas.Count; ++i) {
			if (hero.HeroSkillDatas[i].Level > 0) {
				int skill_id = Base_Data.creature[hero.HeroType].skill_list[i];
				count += Base_Data.skill[skill_id].fight_power [hero.HeroSkillDatas[i].Level-1];
			}
		}
		for (int i = 0; i < hero.HeroTotemDatas.Count; ++i) {
			if (hero.HeroTotemDatas[i].ToteIndex > 0) {
				count += Base_Data.totem[hero.HeroTotemDatas[i].ToteIndex].fight_power;
			}
		}
		float bouns = hero.Extra_Hit_Point * 0.26f
			+ hero.Extra_Armor_Rating * 9.499f
			+ hero.Extra_Spell_Resistance * 10.295f
			+ hero.Extra_Evade_Chance * 9.794f
			+ hero.Extra_Physical_Damage * 12.345f
			+ hero.Extra_Magic_Damage * 10.493f
			+ hero.Extra_Critical_Chance * 24.484f
			+ hero.Extra_Attack_Speed * 20.377f;
		count += Mathf.RoundToInt(bouns);
		return count;
	}

	public static bool get_menu_state(Define.UI_submenu type) {
		// Gates are read from CurrentUnlockLevel[0]: 6 for manor, field and shop; 16 for totems;
		// 20 for gods; 25 for pvp; 26 for fish and river god. A menu type with no case stays open.
		// Notice_menu is always closed.
		bool is_open = true;
		switch (type) {
		case Define.UI_submenu.Manor_Menu:
		case Define.UI_submenu.Field_Menu:
		case Define.UI_submenu.Shop_menu:
			if (Game_Data.CurrentUnlockLevel[0] >= 6) {
				is_open = true;
			} else {
				is_open = false;
			}
			break;
		case Define.UI_submenu.Fish_menu:
		if (Game_Data.CurrentUnlockLevel[0] >= 26)
        {
            is_open = true;
        }
        else
        {
            is_open = false;
        }
			break;
        case Define.UI_submenu.Rivergod_menu:
            if (Game_Data.CurrentUnlockLevel[0] >= 26)
            {
                is_open = true;
            }
            else
            {
                is_open = false;
            }
            break;     
        case Define.UI_submenu.Army_Menu:
        case Define.UI_submenu.Heroes_format_menu:
        case Define.UI_submenu.Hero_Information_Menu:
        case Define.UI_submenu.Hero_Evolve_Menu:
        case Define.UI_submenu.heroes_delet_menu:
			is_open = true;
			break;
		case Define.UI_submenu.Gods_Menu:
			if (Game_Data.CurrentUnlockLevel[0] >= 20) {
				is_open = true;
			} else {
				is_open = false;
			}
			break;
		case Define.UI_submenu.Totem_equip_menu:
		case Define.UI_submenu.Totem_Hecheng_menu:
			if (Game_Data.CurrentUnlockLevel[0] >= 16) {
				is_open = true;
			} else {
				is_open = false;
			}
			break;
        case Define.UI_submenu.pvp_main_menu:
        if (Game_Data.CurrentUnlockLevel[0] >= 25)
        {
            is_open = true;
        }
        else
        {
            is_open = false;
        }
			break;
		case Define.UI_submenu.Hero_Upgrade_Menu:
			is_open = true;
			break;
		case Define.UI_submenu.Bag_menu:
			is_open = true;
			break;
		case Define.UI_submenu.Notice_menu:
			is_open = false;
			break;

		}
		return is_open;
	}
	public static int get_pvp_rank_by_winpoint(int winpoint)
    {
        // The bands are ≤800 → 0, 801–1400 → 1, 1401–2400 → 2, 2401–3600 → 3, and above 3600 → 4.
        // For example, 2000 gives rank 2.
        int pvp_rank=0;
        if(winpoint<=800)
        {
            pvp_rank=0;
        }
        if(winpoint>800&&winpoint<=1400)
        {
            pvp_rank=1;
        }
        if(winpoint>1400&&winpoint<=2400)
        {
            pvp_rank=2;
        }
         if(winpoint>2400&&winpoint<=3600)
        {
            pvp_rank=3;
        }
         if(winpoint>3600&&winpoint<=5800)
        {
            pvp_rank=4;
        }
        if(winpoint>5800)
        {
            pvp_rank=4;
        }
        return pvp_rank;
    }

	public static void log(string s)
	{
    }

	public static void tip(string s)
	{

		// Each call makes a new TextTip instance and initializes it with the given text and 2.0f.
		GameObject tip_menu = Singleton<ResourcesManager>.GetInstance ().CreatePrefab ("Prefabs/UI/Tips/TextTip");
		Text_tip tip=tip_menu.GetComponent<Text_tip>();
		var transltateStr = s;
		tip.init (transltateStr, 2.0f);
	}
	#region "支付校验"
    //向服务器发送支付校验
    public static void apply_server_check(string _orderInfo, System.Action<ActionResult> check_callback)
    {
        ActionParam param = new ActionParam();
        param["RetailUid"] = GameSetting.Instance.MI_UID;
        param["cpOrderId"] = _orderInfo;
        // The URL has to be set before Send, because the request for command 1106 goes to
        // GameSetting.GameHttpUrl. check_callback receives the server's ActionResult.
        NetWriter.SetUrl( GameSetting.GameHttpUrl, ResponseContentType.Stream, true);
        Net.Instance.Send(1106,check_callback, param,true);
        log("支付校验：UID:" + GameSetting.Instance.MI_UID + "订单号：" + _orderInfo);

    }

	#endregion

	public static bool isCPAccountSystem () {
		// Returns false for only the two listed channel types and true for every other channel.
		if(GameSetting.CHANNEL_TYPE == Define.Channel_Type.kMIStory ||
			GameSetting.CHANNEL_TYPE == Define.Channel_Type.kVIVOStory)
        {
            return false;
        }
        return true;
    }
}
