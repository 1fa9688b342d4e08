/*
 * Friend search popup. Each time it is enabled, it fills a pool of friend_item rows with the
 * recommended friends from Game_Data. Searching a typed nickname sends request 1021 and shows the
 * single result in row 0 in their place. Add buttons send request 1022 with their row's role name.
 * Rows are built from the friend_element prefab on demand, kept in friend_list and hidden rather
 * than destroyed. All requests share Define.has_call_back and TimeOutManager, so a new request is
 * ignored until the previous callback arrives, and exit_menu waits for it too.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Model.DataModel;
using System;


public class Friend_Search_popmenu_manager : MonoBehaviour
{
	public RectTransform bgRect;
	
	// 输入框
	public InputField input;
	
	// friend_info 界面
	public RectTransform Scroll;
	public RectTransform Contaner;
	
	// 说明下面向下的箭头
	public GameObject bottom_arrow;
	
	// 其它
	private GameObject friend_element;
	
	// item
	private List<friend_item> friend_list = new List<friend_item>();
	/// <summary>
	/// The row whose add button was clicked last; AddFriendCallback hides that row's button.
	/// </summary>
	private friend_item current_item;

	// 输入框的string 检查是否输入了合法的昵称
	private string input_string = string.Empty;
	/// <summary>
	/// Placeholder text put back into the field after an edit ends empty; seach_menu treats it the
	/// same as an empty input.
	/// </summary>
	private string backUpString = "输入好友昵称";
	/// <summary>
	/// Set by OnEndEdit so OnChangeValue restores the placeholder only when the value is emptied
	/// after editing ended.
	/// </summary>
	private bool isFinishingEditing;
	
	private void Awake()
	{
		bottom_arrow.SetActive(false);
	}
	
	void Start()
	{
		
	}
	
	void OnEnable()
	{
		// Runs on every enable, so the recommended list is rebuilt each time the popup is shown.
		StartCoroutine(init_recommend());
	}
	
	// 初始化 推荐好友
	private IEnumerator init_recommend()
	{
		// 获取推荐好友 的数量
		int new_element_count = Game_Data.recommend_friends_list.Count;
		
		// 拉取数据 改变容器大小
		change_grid_size(new_element_count);
		
		// 清空 并隐藏栏
		for(int i = 0; i < friend_list.Count; i++)
		{
			friend_list[i].gameObject.SetActive(false);
		}
		
		// item
		if(new_element_count <= friend_list.Count)
		{
			int index = 0;
			
			// 普通的 好友请求数据
			foreach(FriendsData data in Game_Data.recommend_friends_list.Values)
			{
				friend_item info = friend_list[index];
				
				// 激活 用于存放 info 的对象
				info.gameObject.SetActive(true);
				
				// 初始化对象中的信息
				info.init(data.RoleName, data.HeadImg, string.Empty, Define.Friend_Menu_Type.FriendAddMenu);
				
				// 添加头像的回调函数 添加取消申请按钮的回调函数
				MyButton.Get(info.icon_img.gameObject).onClick -= head_icon_click;
				MyButton.Get(info.icon_img.gameObject).onClick += head_icon_click;
				
				MyButton.Get(info.btn_add).onClick -= add_click;
				MyButton.Get(info.btn_add).onClick += add_click;
				
				Common.setButtonEventListener(info.icon_img.gameObject);
				Common.setButtonEventListener(info.btn_add);
				
				index++;
			}
			
		}
		else
		{
			// 用于计数 当前遍历次数
			int index = 0;
			
			// 普通的 好友请求数据
			foreach(FriendsData data in Game_Data.recommend_friends_list.Values)
			{
				friend_item info = null;
				
				// list 中 存在可以分配的空间，不用再instance新的预制件 直接赋值
				if(index < friend_list.Count)
				{
					info = friend_list[index];
					// 激活 用于存放 info 的对象
					info.gameObject.SetActive(true);
				}
				
				// 如果当前在讨论的 索引 大于已经分配的空间，重新分配一个空间 赋值给info
				else
				{
					if (friend_element == null)
					{
						// The prefab is loaded once and cached for every later row.
						friend_element = Resources.Load("Prefabs/UI/friend_element") as GameObject;
					}
					
					//由预制件实例化 为元素赋值
					GameObject item = GameObject.Instantiate(friend_element);
					item.transform.SetParent(Contaner);
					
					// 将其添加到列表中
					info = item.GetComponent<friend_item>();
					friend_list.Add(info);
					
					// 添加头像的回调函数 添加取消申请按钮的回调函数
					MyButton.Get(info.icon_img.gameObject).onClick -= head_icon_click;
					MyButton.Get(info.icon_img.gameObject).onClick += head_icon_click;
					
					MyButton.Get(info.btn_add).onClick -= add_click;
					MyButton.Get(info.btn_add).onClick += add_click;
					
					Common.setButtonEventListener(info.icon_img.gameObject);
					Common.setButtonEventListener(info.btn_vist);
				}
				
				// 初始化对象中的信息
				string online_time_info = string.Empty;
				// 初始化对象中的信息
				info.init(data.RoleName, data.HeadImg, online_time_info, Define.Friend_Menu_Type.FriendAddMenu);
				
				// 计数
				index++;
				
			}
			
		}
		
		
		yield return null;
		
	}
	
	
	// 头像回调函数
	private void head_icon_click(GameObject go)
	{
	}
	
	
	// 点击搜索好友
	public void seach_menu()
	{
		// 判定 玩家是否输入了内容
		if(input_string.Equals(string.Empty) || input_string.Equals(backUpString))
		{
			GameObject go = Singleton<ResourcesManager>.GetInstance().CreatePrefab("Prefabs/UI/Tips/TextTip") as GameObject;
			Text_tip t = go.GetComponent<Text_tip>();
			
			string temInfo = "请输入好友昵称";
			t.init(temInfo, 2);
			return;
		}
		
		// 判定搜索 到的是否是自己
		if(input_string.Equals(Game_Data.tribe.name)){
			GameObject go = Singleton<ResourcesManager>.GetInstance().CreatePrefab("Prefabs/UI/Tips/TextTip") as GameObject;
			Text_tip t = go.GetComponent<Text_tip>();
			
			string temInfo = "不能搜索自己";
			t.init(temInfo, 2);
			return;
		}

		// 搜索到的人存在于已经加好友的链表里面
		foreach(string name in Game_Data.friends_list.Keys)
		{
			if(input_string.Equals(name))
			{
				GameObject go = Singleton<ResourcesManager>.GetInstance().CreatePrefab("Prefabs/UI/Tips/TextTip") as GameObject;
				Text_tip t = go.GetComponent<Text_tip>();
				
				string temInfo = "已是好友";
				t.init(temInfo, 2);
				return;
			}
		}

		// 申请按照名字搜索好友
		apply_friend_byname();
	}
	
	// 申请按照名字搜索好友
	private void apply_friend_byname()
	{
		//没收到回调，阻止发送请求
		if (!Define.has_call_back) {
			return;
		}
		
		// 准备获取数据
		string search_name = input_string;
		
		ActionParam param = new ActionParam();
		
		Debug.Log("搜索名字=" + search_name);
		
		param["Name"] = search_name;
		
		NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream, true);
		Net.Instance.Send(1021, SearchFriendCallback, param, true);
		
		Define.has_call_back = false;
		TimeOutManager.getInstance().start_timer();
		
	}
	
	// 回调函数 客户端所要做的事情
	private void SearchFriendCallback(ActionResult actionResult)
	{
		
		// 通过查找玩家名字，发送请求到服务器，拿到数据，展示数据
		string search_name = actionResult["RoleName"].ToString();
		string search_head_icon = actionResult["HeadImg"].ToString();
		
		// The server signals no match by returning an empty RoleName.
		bool no_such_user = (search_name.Equals(string.Empty));
		if(no_such_user){
			Common.tip("好友不存在，请检查好友昵称");
		}else{
			// The result always goes into row 0.
			init_item(0, search_name, search_head_icon);
		}
		
		// 清空等待数据
		Define.has_call_back = true;
		TimeOutManager.getInstance().stop_timer();
		
	}
	
	
	// 退出搜索界面
	public void exit_menu()
	{
		if(!Define.has_call_back){
			return;
		}
				
		Define.UI_Root_mngr.close_popmenu();
	}
	
	// 字符串改变的时候，赋值给input_string
	public void OnChangeValue(string value)
	{
		input_string = input.text;
		if (string.IsNullOrEmpty(value) && isFinishingEditing)
		{
			input.text = backUpString;
			isFinishingEditing = false;
		}
	}
	
	public void OnEndEdit(string value)
	{
		isFinishingEditing = true;
	}
	
	// 添加索引
	private void init_item(int item_index, string name, string head_icon)
	{
		// 单个用户显示，清除列表，初始化这个对象 并显示
		for (int i = 0; i < friend_list.Count; i++) {
			friend_list[i].gameObject.SetActive(false);
		}
		// With no recommended friends there is no row yet to show the result in.
		if (friend_list.Count <= item_index) {
			if (friend_element == null) {
				friend_element = Resources.Load("Prefabs/UI/friend_element") as GameObject;
			}
			GameObject item = GameObject.Instantiate(friend_element);
			item.transform.SetParent(Contaner);
			friend_list.Add(item.GetComponent<friend_item>());
			MyButton.Get(friend_list[item_index].btn_add).onClick += add_click;
			Common.setButtonEventListener(friend_list[item_index].btn_add);
		}
		friend_item new_friend = friend_list[item_index];
		new_friend.gameObject.SetActive(true);
		new_friend.init(name, head_icon, string.Empty, Define.Friend_Menu_Type.FriendAddMenu);
	}

	// 添加好友
	private void add_click(GameObject go)
	{
		// 必然存在父节点 为friend_item
		friend_item info = go.transform.parent.GetComponent<friend_item>();
		current_item = info;
		
		// The limit is checked against the local friend count before any request is sent.
		if (Game_Data.friends_list.Count < Define.Max_Friends_Count) {
			apply_add_friend(info.role_name);
		} else {
			Common.tip ("已达好友数量上限，不能再添加");
		}
	}
	
	// 按照名字添加用户
	private void apply_add_friend(string name)
	{
		//没收到回调，阻止发送请求
		if (!Define.has_call_back) {
			return;
		}
		
		// 准备获取数据
		string search_name = name;
		
		ActionParam param = new ActionParam();
		
		Debug.Log("添加名字=" + search_name);
		
		param["Name"] = search_name;
		
		NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream, true);
		Net.Instance.Send(1022, AddFriendCallback, param, true);
		
		Define.has_call_back = false;
		TimeOutManager.getInstance().start_timer();
		
	}
	
	// 回调函数 关闭网络回调
	private void AddFriendCallback(ActionResult actionResult)
	{
		Common.tip ("请求已发送");
		
		current_item.btn_add.gameObject.SetActive(false);
		
		// 清空等待数据
		Define.has_call_back = true;
		TimeOutManager.getInstance().stop_timer();
	}
	
	// 改变容器大小
	private void change_grid_size(int count) {
		// Sizes the container for at least 5 rows of 88 plus gaps of 4; for example, 3
		// recommendations give 5*88+4*4 = 456, and 10 give 880+36 = 916.
		int num;
		if (count < 5) {
			num = 5;
		} else {
			num = count;
		}
		Contaner.sizeDelta = new Vector2 (416f, num * 88 + (num - 1) * 4);
		// y is half the height difference; for example, a 456-high container in a 400-high Scroll
		// gets y = -28.
		Contaner.localPosition = new Vector3(0, (Scroll.rect.height - Contaner.rect.height) / 2);
	}
	
}
