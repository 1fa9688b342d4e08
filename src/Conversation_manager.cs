using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A village event's conversation: shows the event's speech lines (Define.string_type.Event keys)
/// one per tap, then offers the event's options; the chosen one is sent (1075) and its award
/// credited, and its after-option line shows. It closes itself after the last line and hands the
/// event back to the village.
/// </summary>
public class Conversation_manager : MonoBehaviour {
	public Text speech_text;
	// One per option of option_key_list, in its order: the first gives yes_award, the second no_award.
	public List<Text> option_text_list = new List<Text>();

	private List<string> speech_keys = new List<string>();
	private int speech_index;
	private Event_Data event_data;
	private int select;

	public void normal_conversation_start(int event_index) {
		event_data = Base_Data.game_event[event_index];
		start_speech(event_data.speech_key_list);
	}

	public void finish_conversation_start(int event_index) {
		start_speech(Base_Data.game_event[event_index].finish_speech_key);
	}

	private void start_speech(List<string> keys) {
		speech_keys = keys;
		speech_index = 0;
		set_options_active(false);
		MyButton.Get(gameObject).onClick = next_click;
		show_speech();
	}

	private void next_click(GameObject go) {
		speech_index++;
		show_speech();
	}

	private void show_speech() {
		if (speech_index >= speech_keys.Count) {
			// The event's speech ends in its options; the finish speech and the after-option line
			// close the conversation.
			if (event_data != null && event_data.option_key_list.Count > 0) {
				show_options();
				return;
			}
			Destroy(gameObject);
			Define.UI_Root_mngr.home_mngr.char_mngr.event_conversation_complete();
			return;
		}
		speech_text.text = Language_manager.get_value(Define.string_type.Event, speech_keys[speech_index]);
	}

	private void show_options() {
		MyButton.Get(gameObject).onClick = null;
		set_options_active(true);
		for (int i = 0; i < event_data.option_key_list.Count; i++) {
			option_text_list[i].text = Language_manager.get_value(Define.string_type.Event, event_data.option_key_list[i]);
			MyButton.Get(option_text_list[i].gameObject).onClick = option_click;
		}
	}

	private void set_options_active(bool active) {
		for (int i = 0; i < option_text_list.Count; i++) {
			option_text_list[i].gameObject.SetActive(active && event_data != null && i < event_data.option_key_list.Count);
		}
	}

	private void option_click(GameObject go) {
		if (!Define.has_call_back) {
			return;
		}
		select = option_text_list.IndexOf(go.GetComponent<Text>());
		ActionParam param = new ActionParam();
		param["select"] = select;
		NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream, true);
		Net.Instance.Send(ActionIDDefine.RewardEventSysInfo, select_callback, param, true);
		Define.has_call_back = false;
		TimeOutManager.getInstance().start_timer();
	}

	private void select_callback(ActionResult r) {
		Define.has_call_back = true;
		TimeOutManager.getInstance().stop_timer();
		Game_Data.add_event_award(select == 0 ? event_data.yes_award : event_data.no_award);
		List<string> after_keys = new List<string> { event_data.after_option_key_list[select] };
		event_data = null;
		start_speech(after_keys);
	}
}
