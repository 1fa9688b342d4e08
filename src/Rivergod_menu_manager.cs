/*
 * Drives the river-god task panel. Each time the panel is enabled it reads three task records from
 * Game_Data.river_data (keys 1 to 3) and fills each rivergod_item row with its required materials
 * and its reward fish. It also sets the state of the final daily-reward button. Clicking a row
 * sends request 1043, and its callback deducts the materials locally, adds the reward fish and
 * marks the task rewarded. The final button sends request 1044, and its callback grants the fish
 * from the daily reward table and plays both reward animations. Both requests share the
 * Define.has_call_back flag, so neither can be sent while the other is pending.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Rivergod_menu_manager : MonoBehaviour 
{
	/// <summary>
	/// Must hold at least three rows, because init indexes rows 0 to 2 and each row's image and
	/// text lists up to slot 2, which ends up showing the reward fish.
	/// </summary>
	public List<rivergod_item> item_list = new List<rivergod_item>();//item信息列表

	public GameObject btn_mask;//按钮的遮罩，表示未完成

	public UGUISpriteAnimation anim1;
	public UGUISpriteAnimation anim2;

	public List<Image> reward_img_list = new List<Image>();//最终任务的两种鱼图片
	public List<Text> reward_text_list = new List<Text>();//最终任务的两种鱼文本

	public Text TimeText;

	public List<Sprite> fish_qul_list = new List<Sprite>();//检查任务的鱼的icon

	public GameObject BtnObj;
	public GameObject okObj;

	/// <summary>
	/// Overwritten on every pass of init's loop, so it keeps the third task's complete_reward_id;
	/// both init and the 1044 callback use it to look up rivergod_reward_data.
	/// </summary>
	private int day_reward_id;//每日任务的id
	private int select_task_id;//选中的小任务的id
	/// <summary>
	/// Today at midnight plus 30 hours, i.e. 06:00 tomorrow; fixed when the component
	/// is created, not recomputed in init.
	/// </summary>
	private System.DateTime freashDateTime = System.DateTime.Today.AddHours(30f);//刷新时间
	/// <summary>
	/// Also overwritten per task, so it reflects the third task's IsRewardToday.
	/// </summary>
	private bool is_day_rewarded = true;//每日已经领取
	/// <summary>
	/// Gates the countdown in Update.
	/// </summary>
	private bool timer_state = false;
	
	/// <summary>
	/// Reset by init and incremented by the 1043 callback; reaching 3 unmasks the final button.
	/// </summary>
	private int all_task_rewarded_count = 0;//已完成的河神小任务的总数

	public void Awake()
	{
		anim1.gameObject.SetActive (false);
		anim2.gameObject.SetActive (false);
		// Only anim1's end is handled, and it hides both animations.
		anim1.OnEnd += reward_anim_end;
		okObj.SetActive (false);
	}

	private void play_reward_anim()
	{
		anim1.gameObject.SetActive (true);
		anim2.gameObject.SetActive (true);
		anim2.Play ();
		anim1.Play ();
	}

	/// <summary>
	/// Runs after the 1044 reward animation and hides the final button and its mask, leaving the
	/// claimed state with only the countdown visible.
	/// </summary>
	private void reward_anim_end()
	{
		anim1.gameObject.SetActive (false);
		anim2.gameObject.SetActive (false);

		btn_mask.SetActive (false);

		BtnObj.SetActive (false);
		okObj.SetActive (false);
	}

	private void OnEnable()
	{
		// Re-run on every enable so the rows match the current stock and task flags.
		init ();
	}

	private void init()
	{
		bool is_task_finshed_all = true;//默认都完成了所有的任务
		bool is_task_rewarded_all = true;
		all_task_rewarded_count = 0;//每次初始化重新计算
		//每日任务的初始化
		for (int i=0;i<3;i++) {
			rivergod_item item_obj = item_list[i];
			// Row i maps to river_data key i+1.
			RiverGodInfo item_info = Game_Data.river_data [i + 1];
			day_reward_id = item_info.complete_reward_id;
			is_day_rewarded = item_info.IsRewardToday;
			is_task_rewarded_all &= item_info.isRewwarded;
			if (item_info.isRewwarded)
			{
				all_task_rewarded_count ++;
			}
			Common.log("河神任务表"+item_info.task_table_id+"/"+item_info.table_task_id);
			RiverGodTask_Data rivergod_data = Base_Data.get_riverdata_by_id (item_info.task_table_id, item_info.table_task_id);
			// TaskItem holds "materialId_count" pairs separated by '|'; for example, "5_10|7_3"
			// means 10 of material 5 and 3 of material 7.
			string[] tasks = rivergod_data.TaskItem.Split ('|');
			bool finish_flag = true;//表示是不是完成了当前的材料
			for (int j=0;j<tasks.Length;j++)//取三种三种素材
			{
				string[] task = tasks [j].Split ('_');
				int icon_index = int.Parse(task[0]);//素材id
				int need_count = int.Parse (task [1]);
				item_obj.item_img_list[j].sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_MATERIAL,Base_Data.material[icon_index].icon_index);
				item_obj.count_text_list[j].text = "x" + need_count;//要检查的素材的数量
				// A row counts as finished only if every requirement is met; with a stock of 8
				// against a need of 10, it shows a red "8/10" and clears finish_flag.
				if (need_count <= Game_Data.warehouse_stock.materials [icon_index]) {
					finish_flag &= is_task_finshed_all;
					item_obj.count_text_list [j].text = need_count + "/" + need_count;//可提交
				} else {

					finish_flag = false;//未完成
					item_obj.count_text_list [j].text = "<color=" + Define.UI_color_str_red+">" + Game_Data.warehouse_stock.materials [icon_index] + "</color>/"   + need_count;//未完成
				}
			}

			// TaskReward is "quality_count", and quality is 1-based, so "2_1" shows
			// fish_qul_list[1] with "x1" in slot 2, overwriting any third material shown there.
			string[] reward = rivergod_data.TaskReward.Split ('_');
			int fish_index = int.Parse (reward [0]);
			int reward_count = int.Parse (reward [1]);
			Common.log ("鱼的品质" + fish_index);
			item_obj.item_img_list [2].sprite = fish_qul_list [fish_index - 1];
			item_obj.count_text_list [2].text =  "x"  + reward_count;//奖励鱼的数量

			// A rewarded row shows its ok marker; otherwise the button shows, masked while
			// materials are short, and a click on the mask reaches item_mask_click.
			if (item_info.isRewwarded) {
				item_obj.okObj.SetActive (true);
				item_obj.Btn.SetActive (false);
				item_obj.mask.SetActive (false);
			}
			else
			{
				item_obj.okObj.SetActive (false);
				item_obj.Btn.SetActive (true);//可以提交
				if (!finish_flag) {
					
					item_obj.mask.SetActive(true);
				}
				else
				{
					item_obj.mask.SetActive(false);
				}

			}

		}

		RiverGodFinishedReward_Data finish_reward_data = Base_Data.rivergod_reward_data [day_reward_id];
		// The Reward string holds "fishId_count" pairs separated by '|', filled into
		// reward_img_list and reward_text_list in order, so both lists need one entry per pair.
		string[] final_reward = finish_reward_data.Reward.Split ('|');//需要奖励的鱼的数量
		for (int i=0;i<final_reward.Length;i++) {
			string[] fish_arry = final_reward [i].Split ('_');
			int fish_index = int.Parse (fish_arry[0]);//奖励鱼的id
			int fish_count = int.Parse (fish_arry [1]);//奖励鱼的数量
			reward_img_list [i].sprite = Preload.getInstance ().getIconSpriteByIndext (Define.IconType.ICON_FISH,Base_Data.fish[fish_index].icon_index);
			reward_text_list [i].text =  "x"  + fish_count ;
		}

		// Unclaimed with every row rewarded gives a clickable button; unclaimed with rows pending
		// gives a masked button; claimed hides the button and shows the countdown.
		if (!is_day_rewarded) {
			//没有领取当天的任务
			if (is_task_rewarded_all) {
				//做完了所有任务
				btn_mask.SetActive (false);
				BtnObj.SetActive (true);
				okObj.SetActive (false);
			} else {
				//没有做完所有任务
				btn_mask.SetActive (true);
				BtnObj.SetActive (true);
				okObj.SetActive (false);
			}
			TimeText.gameObject.SetActive (false);
			timer_state = false;
		} else {
			//领取当天的任务了
			btn_mask.SetActive (false);
			BtnObj.SetActive (false);
			okObj.SetActive (false);
			TimeText.gameObject.SetActive (true);
			timer_state = true;
		}
	}

	public void item_btn_click(int index)//小任务的按钮
	{
		// The 0-based row index becomes the task No sent to the server, which matches the
		// river_data key.
		select_task_id = index + 1;
		apply_task_finsheded ();
	}

	//提交河神的任务【1043】的业务
	private void apply_task_finsheded()
	{
		// False while a request is pending, so the click is ignored; it is reset to true in the
		// callbacks.
		if (!Define.has_call_back) {
			return;
		}
		ActionParam _Params = new ActionParam ();
		_Params ["No"] = select_task_id;

		NetWriter.SetUrl (GameSetting.GameHttpUrl, ResponseContentType.Stream, true);

		Net.Instance.Send (1043, GetRiverGodTaskRewardCallback, _Params, true);
		Define.has_call_back = false;
		TimeOutManager.getInstance ().start_timer ();
	}

	//提交河神的任务的回调
	private void GetRiverGodTaskRewardCallback(ActionResult actionResult)
	{
		// MSG carries the awarded fish as "fishId_count".
		string str = actionResult["MSG"].ToString();
		Define.has_call_back = true;
		TimeOutManager.getInstance ().stop_timer ();
		rivergod_item item_obj = item_list[select_task_id - 1];
		item_obj.mask.SetActive(true);//加遮罩，表示完成任务

		RiverGodInfo item_info = Game_Data.river_data [select_task_id];
		RiverGodTask_Data rivergod_data = Base_Data.get_riverdata_by_id (item_info.task_table_id, item_info.table_task_id);
		string[] tasks = rivergod_data.TaskItem.Split ('|');//河神小任务数组
		for (int j=0;j<tasks.Length;j++)//取三种三种素材
		{
			string[] task = tasks [j].Split ('_');
			int icon_index = int.Parse(task[0]);//素材的id
			int need_count = int.Parse (task [1]);
			// Deducts exactly the requirements that init displayed; stock is changed locally, not
			// reloaded.
			Game_Data.warehouse_stock.materials [icon_index] -= need_count;
		}
		//刷新奖励鱼
		string[] fish_strs = str.Split ('_');
		int fish_index = int.Parse (fish_strs[0]);
		int reward_count = int.Parse (fish_strs [1]);
		Game_Data.warehouse_stock.fishes [fish_index] += reward_count;
		//刷新item_icon
		item_obj.item_img_list [2].sprite = Preload.getInstance ().getIconSpriteByIndext (Define.IconType.ICON_FISH,Base_Data.fish[fish_index].icon_index);



		string get_str = Language_manager.get_value (Define.string_type.Tip, "get") + 
			Language_manager.get_value(Define.string_type.Ui,"name_"+Base_Data.fish[fish_index].name_key) + "x 1";//领取的文本
		Common.tip (get_str);

		item_info.isRewwarded = true;
		all_task_rewarded_count++;
		// Unmasks the final button while the panel is open, without re-running init.
		if (all_task_rewarded_count >= 3) {
			btn_mask.SetActive (false);//没有当前河神的日常奖励，可以提交当前河神的日常奖励
		} 
		// Daily and permanent task progress each advance by one.
		Game_Data.save_daliytask (Define.DaliyTaskType.kRiverGod, 1);

		//完成一次河神任务
		Game_Data.save_foevertask (Define.ForEverTaskType.kRiverGod, 1);

		item_obj.play_anim ();//动画播放

	}


	//最终日常任务的按钮
	public void reward_onClick()
	{
		apply_reward ();
	}

	//提交【1044】的业务
	private void apply_reward()
	{
		if (!Define.has_call_back) {
			return;
		}
		NetWriter.SetUrl (GameSetting.GameHttpUrl, ResponseContentType.Stream, true);

		// No parameters are sent; the granted fish come from the local table in the callback, not
		// from the response.
		Net.Instance.Send (1044, GetRiverGodTaskExtRewardCallback, null, true);
		Define.has_call_back = false;
		TimeOutManager.getInstance ().start_timer ();
	
	}

	//提交1044的回调
	private void GetRiverGodTaskExtRewardCallback(ActionResult actionResult)
	{
		Define.has_call_back = true;
		TimeOutManager.getInstance ().stop_timer ();
		// Uses the day_reward_id left by the last init.
		RiverGodFinishedReward_Data finish_reward_data = Base_Data.rivergod_reward_data [day_reward_id];
		string[] rc = finish_reward_data.Reward.Split ('|');
		string show_str = Language_manager.get_value (Define.string_type.Tip, "get");//获得
		for (int i=0;i<rc.Length;i++) {
			string[] fish_arry = rc[i].Split ('_');
			int fish_index = int.Parse (fish_arry[0]);
			int fish_count = int.Parse (fish_arry [1]);
			//获得鱼，存储到本地背包
			Game_Data.warehouse_stock.fishes [fish_index] += fish_count;
			show_str += Language_manager.get_value(Define.string_type.Ui,"name_"+Base_Data.fish[fish_index].name_key) + "x 1";
		}
		Common.tip (show_str);
		// Shown again until anim1 ends, when reward_anim_end hides it along with BtnObj.
		btn_mask.SetActive (true);

		// btn_mask_click then shows the task_rewarded tip, and Update starts the countdown.
		is_day_rewarded = true;
		TimeText.gameObject.SetActive (true);
		timer_state = true;

		//弹出动画
		play_reward_anim();
	}

	private void Update()
	{
		if (timer_state) {
			// Counts down to freashDateTime; once it passes, the text hides but timer_state stays
			// true.
			System.TimeSpan tm1 = freashDateTime - System.DateTime.Now;
			if (tm1 <= System.TimeSpan.Zero) {
				TimeText.gameObject.SetActive (false);
			} else {
				string tm1_str = tm1.ToString();
				// For spans under a day, ToString starts with hh:mm:ss, so "05:12:30.1234567"
				// becomes "05:12:30".
				TimeText.text = tm1_str.Substring (0, 8);
			}
		}
	}

	public void btn_mask_click()//最终任务的遮罩
	{
		string str = Language_manager.get_value (Define.string_type.Tip, "task_all_ok");
		// The task_all_ok text read above is always replaced by one of these two.
		if (is_day_rewarded) {
			str = Language_manager.get_value(Define.string_type.Tip,"task_rewarded");
		} else {
			str = Language_manager.get_value(Define.string_type.Tip,"task_no");
		}
		Common.tip (str);

	}

	public void item_mask_click()//小任务的遮罩
	{
		string str = Language_manager.get_value (Define.string_type.Tip, "task_sucai");
		Common.tip (str);
	}

	public void back()//返回
	{
		Define.UI_Root_mngr.switch_to_submenu(Define.UI_submenu.Manor_Menu, false, false);
	}

}
