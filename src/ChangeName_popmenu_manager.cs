/*
 * Popup that renames a hero. init clears the field and remembers the hero, and input_change copies
 * the field into m_str. sure_click runs its checks before sending request 1013 with the hero's
 * dictionary_index and the new name. The success callback writes the name onto the hero, fires
 * SureCallback if one is set, and closes the popup.
 */
using UnityEngine;

public class ChangeName_popmenu_manager : MonoBehaviour
{
	public SureCallbackDelegate SureCallback;
	public UnityEngine.UI.InputField input;
	public string m_str;
	//修改名称的英雄
	private Hero m_hero;

	public void close_pop_menu ()
	{
		Define.UI_Root_mngr.close_popmenu ();
	}

	public void init (Hero _hero)
	{
		input.text = string.Empty;
		m_hero = _hero;
	}

	public void sure_click ()
	{
		// Checks run in order: empty, fewer than 2 characters, more than 12, rejected by
		// SB_Fliter, same as the current name. The first failure shows its tip and stops.
		if (m_str.Equals (string.Empty)) {
			Common.tip (Language_manager.get_value (Define.string_type.Tip, "changename_null"));
			return;
		}

		if (m_str.Length < 2) {
			Common.tip (Language_manager.get_value (Define.string_type.Tip, "changename_less2"));
			return;
		}

		if (m_str.Length > 12) {
			Common.tip (Language_manager.get_value (Define.string_type.Tip, "changename_more"));
			return;
		}
        
        Common.log (m_str);

		if (!SB_Fliter.CheckStrMatch (m_str)) {
			Common.tip (Language_manager.get_value (Define.string_type.Tip, "changename_illegal"));
			return;
		}

		if (m_str.Equals (m_hero.name)) {
			Common.tip (Language_manager.get_value (Define.string_type.Tip, "changename_same"));
			return;
		}
	
		apply_chageName ();
	}

	//每次修改InputField的string改变调用
	public void input_change ()
	{
		m_str = input.text;
	}



	//申请改名
	private void apply_chageName ()
	{
		// 如果回调没收到，防止再次发送请求
		if (!Define.has_call_back) {
			return;
		}

		// 准备获取数据
		string cur_name = m_str;
		// This is the hero's dictionary_index, sent to the server as HeroId.
		int randomIndex = m_hero.dictionary_index;
		
		ActionParam hero_name_param = new ActionParam ();
		
		Common.log ("英雄改名HEROID=" + randomIndex);
		
		hero_name_param ["HeroId"] = randomIndex;
		hero_name_param ["name"] = cur_name;
		
		NetWriter.SetUrl (GameSetting.GameHttpUrl, ResponseContentType.Stream, true);
		Net.Instance.Send (1013, chage_callback, hero_name_param, true);

		Define.has_call_back = false;
		TimeOutManager.getInstance ().start_timer ();
	}

	//改名成功的回调
	private void chage_callback (ActionResult result)
	{
		// The local hero name changes only here, after the server answers.
		m_hero.name = m_str;
		if (SureCallback != null) {
			SureCallback ();
		}

		Define.has_call_back = true;
		TimeOutManager.getInstance ().stop_timer ();

		close_pop_menu ();
	}

	public delegate void SureCallbackDelegate ();
   		
}
