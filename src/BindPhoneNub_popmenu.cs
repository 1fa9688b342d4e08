/*
 * Popup that binds a phone number to the player's passport in two network steps. get_checkcode
 * checks the typed number and asks the server for a verification code. sure_click then requires
 * that code to have arrived and sends the phone, code and passport id to bind. The input fields
 * feed userphone and checkcode through their change handlers. Both requests use the shared
 * Define.has_call_back flag and the TimeOutManager timer, so a second request is dropped until the
 * pending callback sets the flag back. After a code request, Update runs a 60-second countdown on
 * the button while mask blocks the buttons.
 */
using UnityEngine;
using System.Text.RegularExpressions;


public class BindPhoneNub_popmenu : MonoBehaviour
{
	public UnityEngine.UI.InputField userphone_input;
	public UnityEngine.UI.InputField checkcode_input;
	public GameObject mask;

	public UnityEngine.UI.Text btnText;

	private string userphone = string.Empty;
	private string checkcode = string.Empty;

	//是否请求到验证码
	private bool state = false;

	//开始倒计时
	private bool start_timer = false;
	private float timer = 0f;

	void Awake ()
	{
		mask.SetActive (false);
	}

	public void init ()
	{
		state = false;
	}

	public void user_input_change ()
	{
		userphone = userphone_input.text;
	}

	public void checkcode_input_change ()
	{
		checkcode = checkcode_input.text;
	}

	//点击获取验证码
	public void get_checkcode ()
	{
		//检查手机号输入的合法性
		Regex re = new Regex ("^[1][3-8]\\d{9}$");
		if (!re.IsMatch (userphone)) {
			tip (Language_manager.get_value (Define.string_type.Tip, "phonenumber_illegal"));
			return;
		}
	
		//发送请求，获取验证码
		apply_checkcode ();

	}

	//申请获取验证码
	private void apply_checkcode ()
	{
		// 如果回调没收到，防止再次发送请求
		if (!Define.has_call_back) {
			return;
		}

		NetWriter.SetUrl ("http://203.0.113.10:103/default.ashx", ResponseContentType.Json, true);
		ActionParam param = new ActionParam ();
		param ["Handler"] = "BindVerificationCode";
		param ["PassportId"] = GameSetting.Instance.Pid;
		param ["Mobile"] = userphone;

		//为满足GM工具和服务器返回值的要求进行的特殊操作
		string storeString = NetWriter.SessionID;
		NetWriter.setSessionID (string.Empty);
		Net.Instance.Send (10011, BindVerificationCodeCallback, param, true);
		NetWriter.setSessionID (storeString);

		// The countdown starts as soon as the request is sent, not when the callback arrives.
		timer = 0f;
		start_timer = true;

		// 屏蔽所有按钮
		mask.SetActive (true);

		Define.has_call_back = false;
		TimeOutManager.getInstance ().start_timer ();
	}

	//收到验证码请求的回调
	private void BindVerificationCodeCallback (ActionResult actionResult)
	{
		state = true;
		Define.has_call_back = true;
		TimeOutManager.getInstance ().stop_timer ();
		tip (Language_manager.get_value (Define.string_type.Tip, "checkcode"));
	}

	//点击确认绑定
	public void sure_click ()
	{
		if (!state) {
			tip (Language_manager.get_value (Define.string_type.Tip, "get_checkcode"));
			return;
		}

		// Only the length is checked here; the text is later turned into a number with int.Parse.
		if (checkcode.Length < 6) {
			tip (Language_manager.get_value (Define.string_type.Tip, "checkcode_illegal"));
			return;
		}

		apply_bindphonenum ();
	}

	//申请绑定手机号
	private void apply_bindphonenum ()
	{
		// 如果回调没收到，防止再次发送请求
		if (!Define.has_call_back) {
			return;
		}

		NetWriter.SetUrl ("http://203.0.113.10:103/default.ashx", ResponseContentType.Json, true);
		ActionParam param = new ActionParam ();
		param ["Handler"] = "BindPhone";
		param ["Mobile"] = userphone;
		param ["Code"] = int.Parse (checkcode);
		param ["PassportId"] = GameSetting.Instance.Pid;

		string storeString = NetWriter.SessionID;
		NetWriter.setSessionID (string.Empty);
		Net.Instance.Send (10013, BindPhoneCallClick, param, true);
		NetWriter.setSessionID (storeString);

		Define.has_call_back = false;
		TimeOutManager.getInstance ().start_timer ();
	}

	//绑定成功的回调
	private void BindPhoneCallClick (ActionResult actionResult)
	{
		tip (Language_manager.get_value (Define.string_type.Tip, "bindphonenum_succ"));
		Define.has_call_back = true;
		TimeOutManager.getInstance ().stop_timer ();
		close ();
	}

	public void close ()
	{
		Define.UI_Root_mngr.close_popmenu ();
	}

	private void tip (string info)
	{
		GameObject go = Singleton<ResourcesManager>.GetInstance ().CreatePrefab ("Prefabs/UI/Tips/TextTip");
		Text_tip t = go.GetComponent<Text_tip> ();
		string temInfo = info;
		t.init (temInfo, 2);
	}

	void Update ()
	{
		if (start_timer) {
			timer += Time.deltaTime;
			// Shows whole seconds left: after 12.7 s, (int)timer is 12, so the text begins with
			// 48; past 60 s the mask is hidden and the button text restored.
			btnText.text = (60 - (int)timer) + Language_manager.get_value (Define.string_type.Tip, "checkcode_reget");
			if (timer > 60f) {
				mask.SetActive (false);
				btnText.text = Language_manager.get_value (Define.string_type.Tip, "get_checkcode2");
				start_timer = false;
			}
		}
	}
}
