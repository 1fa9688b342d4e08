/*
 * Popup confirming that an equipped god is swapped for another. init stores the slot index and the
 * new god id. change either sends request 1016 or, in console mode, calls the callback directly,
 * while unchange cancels. Both paths end in close_pop_menu: after a swap it switches to the Gods
 * menu and refreshes it with true, otherwise it refreshes the current Gods menu with false. It
 * then closes the popup unless a request is still pending.
 */
using UnityEngine;
using DG.Tweening;


public class Change_god_popmenu : MonoBehaviour 
{
	public RectTransform bgRect;

	// 被换下的
	private int select_index;
	private int change_id;
	
	// 判定是否成功更换了新的神器
	private bool ischanged;


	// 退出弹框 返回到Gods_Menu
	public void close_pop_menu()
	{
		if (ischanged) 
		{
			Gods_menu_manager gods_mngr = Define.UI_Root_mngr.switch_to_submenu_and_get_menu_manager<Gods_menu_manager>(Define.UI_submenu.Gods_Menu, false, false);
			gods_mngr.refresh(true);
		}else
		{
			Gods_menu_manager gods_mngr = Define.UI_Root_mngr.get_current_menu_manager<Gods_menu_manager>();
			gods_mngr.refresh(false);
		}
		
		if(!Define.has_call_back){
			return;
		}

		Define.UI_Root_mngr.close_popmenu();
	}
	

	public void init(int _select_id, int _change_id)
	{
		select_index = _select_id;
		change_id = _change_id;
	}


	// 接口
	public void change()
	{
		if(Define.is_console_mode) {
			apply_change_god_callback();
		} else {
			apply_change_god();
		}

	}

	//申请更换神器
	private void apply_change_god()
	{
		// 如果回调没收到，防止再次发送请求
		if(!Define.has_call_back){
			return;
		}
		
		ActionParam gods_change_param = new ActionParam();
		
		//参数
		int id = change_id;
		// IsClear is always sent as the fixed value 2.
		int destroy = 2;
		int pos = select_index;
		
		gods_change_param["Index"] = pos;
		gods_change_param["GodId"] = id;
		gods_change_param["IsClear"] = destroy;
		
		NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream, true);
		Net.Instance.Send(1016, apply_change_god_callback, gods_change_param, true);
		
		Define.has_call_back = false;
		TimeOutManager.getInstance().start_timer();
	}
	
	// 进行神器更换
	private void apply_change_god_callback(ActionResult actionResult = null)
	{
		
		ischanged = true;
		
		Define.has_call_back = true;
		TimeOutManager.getInstance().stop_timer();
		
		close_pop_menu();
	} 

	
	// 取消神器更换
    public void unchange()
    {
		ischanged = false;
		close_pop_menu();
    }


}
