/*
 * Keeps a running PVP battle log in one Text. OnEnable writes a header naming the player's tribe
 * and the opponent, taken from the friend list or the PVP target table, and show_text appends
 * chunks while trimming the oldest. Leaving a non-friend match by pausing or quitting reports a
 * loss (win 0) to the server.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class PVP_info_manager : MonoBehaviour
{
	public Text show_info;
	/// <summary>
	/// Holds the character length of each chunk in show_info, oldest first, so the oldest chunk can
	/// be cut off the front with Substring.
	/// </summary>
	Queue<int> text_length = new Queue<int>();
	void OnEnable()
	{
		text_length.Clear();
		if (Define.is_friend_pvp)
		{
			show_info.text = "<color=#260303>" + Game_Data.tribe.name + "</color>" + Language_manager.get_value(Define.string_type.Ui, "pvp_info_1") + "<color=#570000>" + Game_Data.friends_list[Game_Data.pvp_friend_target_id].RoleName + "</color>" + Language_manager.get_value(Define.string_type.Ui, "pvp_info_2");
			text_length.Enqueue(show_info.text.Length);
		}
		else
		{
			show_info.text = "<color=#260303>" + Game_Data.tribe.name + "</color>" + Language_manager.get_value(Define.string_type.Ui, "pvp_info_1") + "<color=#570000>" + Game_Data.pvp_target_Data[Game_Data.pvp_target_id].RoleName + "</color>" + Language_manager.get_value(Define.string_type.Ui, "pvp_info_2");
			text_length.Enqueue(show_info.text.Length);
		}
	}

	public void show_text(string info_str)
	{
		// Once 21 chunks are held, each append first drops the oldest, so the count stays at 21.
		// The header, rich-text tags included, is the first chunk removed.
		if (text_length.Count > 20)
		{
			int length = text_length.Dequeue();
			show_info.text = show_info.text.Substring(length);
		}

		show_info.text += info_str;
		text_length.Enqueue(info_str.Length);
	}

	/// <summary>
	/// pvp挑战时，切到后台直接结束pvp
	/// </summary>
	void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus && !Define.is_friend_pvp)
		{
			Time.timeScale = 1;
			send_failure();
		}
	}
	void OnApplicationQuit()
	{
		if (!Define.is_friend_pvp)
		{
			Time.timeScale = 1;
			send_failure();
		}
	}
	void send_failure()
	{
		ActionParam param = new ActionParam();
		int win = 0;
		param["win"] = win;
        param["ID"] = Game_Data.pvp_target_id;
		NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream);
		// The reply is ignored; blank only frees the request flag and stops the timer.
		Net.Instance.Send(1058, blank, param);
		Define.has_call_back = false;
		TimeOutManager.getInstance().start_timer();
	}
	void blank(ActionResult r)
	{
		Define.has_call_back = true;
		TimeOutManager.getInstance().stop_timer();

	}
}
