using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A village event's conversation: shows the event's speech lines (Define.string_type.Event keys)
/// one per tap, closes itself after the last and hands the event back to the village.
/// </summary>
public class Conversation_manager : MonoBehaviour {
	public Text speech_text;

	private List<string> speech_keys = new List<string>();
	private int speech_index;

	public void normal_conversation_start(int event_index) {
		start_speech(Base_Data.game_event[event_index].speech_key_list);
	}

	public void finish_conversation_start(int event_index) {
		start_speech(Base_Data.game_event[event_index].finish_speech_key);
	}

	private void start_speech(List<string> keys) {
		speech_keys = keys;
		speech_index = 0;
		MyButton.Get(gameObject).onClick = next_click;
		show_speech();
	}

	private void next_click(GameObject go) {
		speech_index++;
		show_speech();
	}

	private void show_speech() {
		if (speech_index >= speech_keys.Count) {
			Destroy(gameObject);
			Define.UI_Root_mngr.home_mngr.char_mngr.event_conversation_complete();
			return;
		}
		speech_text.text = Language_manager.get_value(Define.string_type.Event, speech_keys[speech_index]);
	}
}
