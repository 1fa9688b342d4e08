/*
 * Runs the password reset panel opened after the phone-bind check. The player enters a phone
 * number, asks the center server for a verification code and waits through a 60-second button lock
 * driven by Update. Then the code and a repeated new password are checked, and ChangePWD is sent
 * with the password encoded by the same fixed key as the login. It shares Define.has_call_back and
 * TimeOutManager with the login flow, and on success it stores the new encoded password so a later
 * silent login uses it.
 */
using UnityEngine;
using UnityEngine.UI;
using Game.Model;
using System.Text.RegularExpressions;

public class Resetpwd: MonoBehaviour
{
	public InputField phonenum_input;             //输入电话号码
	public InputField checkcode_input;            //输入验证码
	public InputField pwd_input;                  //输入password
	public InputField pwd2_input;                 //输入password2
	public Text userText;
	private string pwd_str;
	private string pwd2_str;

	private string userphone = string.Empty;      //玩家电话号码
	private string checkcode = string.Empty;      //玩家输入验证码

	//倒计时 60s
	public GameObject mask;
	public Text btnText;

	private bool start_timer;
	private float timer;

	void Awake()
	{
		mask.SetActive (false);
		userText.text = GameSetting.Instance.Pid;
	}
	//输入目标电话号码
	public void phone_input_change()
	{
		userphone = phonenum_input.text;
	}
	//输入验证码
	public void checkcode_input_change()
	{
		checkcode = checkcode_input.text;
	}
	public void pwd_input_change()
	{
		pwd_str = pwd_input.text;
	}
	public void pwd2_input_change()
	{
		pwd2_str = pwd2_input.text;
	}

	//获取验证码
	public void get_checkcode()
	{
		// Accepts exactly 11 digits: a 1, then a digit from 3 to 8, then nine more digits. A
		// number whose second digit is 2, or one with 10 digits, fails.
		Regex reg = new Regex(@"^[1][3-8]\d{9}$");
		if(!reg.IsMatch(userphone))
		{
			tip("手机号码格式不正确");
			return;
		}
		//请求验证码
		apply_checkcode();
	}

	//请求验证码
	void apply_checkcode(){
		if(!Define.has_call_back){
			return;
		}

		NetWriter.SetUrl(GameSetting.CenterHttpUrl, ResponseContentType.Json);

		ActionParam param = new ActionParam();
		param["Handler"] = "ChangePWDVerificationCode";
		param["PassportId"] = GameSetting.Instance.Pid;
		param["Mobile"] = userphone;

		// As in the phone-bind check, the session ID is cleared just around this Send and restored
		// right after.
		string tempSessionID = NetWriter.SessionID;
		NetWriter.setSessionID(string.Empty);
		Net.Instance.Send(ProtocalDefine.ChangePass_Bindcall, BindVerificationCodeCallback, param);
		NetWriter.setSessionID(tempSessionID);
		//开启倒计时
		start_timer =true ;
		mask.SetActive (true);
		Define.has_call_back = false;
		TimeOutManager.getInstance().start_timer();
	}

	void BindVerificationCodeCallback(ActionResult actionResult){
		Define.has_call_back = true;
		TimeOutManager.getInstance().stop_timer();
		tip("验证码已发送到手机");
	}

	//确定提交
	public void sure_click()
	{
		//数据验证
		if (checkcode.Length < 6)
		{
			tip("验证码格式不正确");
			return;
		}

		if (pwd_str.Length < 6|| pwd2_str.Length < 6)
		{
			tip("密码至少需要6位数");
			return;
		}

		if (!pwd_str.Equals(pwd2_str))
		{
			tip("两次输入的密码不一致");
			return;
		}
		apply_changepwd ();
	}
	//请求修改密码
	void apply_changepwd(){
		if(!Define.has_call_back){
			return;
		}

		//加密新密码
		string newPwd = new DESAlgorithmNew().EncodePwd(pwd_str, "j6=9=1ac");

		ActionParam param = new ActionParam();
		param["Handler"] = "ChangePWD";
		param["newPwd"] = newPwd;
		param["Code"] = int.Parse(checkcode);
		param["PassportId"] = GameSetting.Instance.Pid;


		NetWriter.SetUrl(GameSetting.CenterHttpUrl, ResponseContentType.Json);
		Net.Instance.Send(ProtocalDefine.ChangePass_call, ChangePwdByCodeCallClick, param);
		Define.has_call_back = false;
		TimeOutManager.getInstance().start_timer();
	}

	void ChangePwdByCodeCallClick(ActionResult actionResult){
		// The encoded new password goes to GameSetting and the "pwd" key, replacing the stored
		// password used by getPassport.
		GameSetting.Instance.Password=new DESAlgorithmNew().EncodePwd(pwd_str, "j6=9=1ac");
		PlayerPrefs.SetString("pwd", GameSetting.Instance.Password);
		Define.has_call_back = true;
		TimeOutManager.getInstance().stop_timer();
		tip ("修改密码成功");
		close ();
	}
	//倒计时
	void Update() 
	{
		if (start_timer) 
		{
			timer += Time.deltaTime;
			// Shows whole seconds left: with timer at 12.7 it shows 48. Once timer passes 60, the
			// mask is removed and the button text is reset.
			btnText.text = 60 - (int)timer +"秒后可重新获取";
			if (timer > 60) 
			{
				mask.SetActive (false);
				btnText.text = "获取验证码";
				start_timer = false;
				return;
			}
		}
	}

	void tip(string info)
	{
		GameObject game_object = Singleton<ResourcesManager>.GetInstance().CreatePrefab("Prefabs/UI/Tips/TextTip") as GameObject;
		Text_tip tip = game_object.GetComponent<Text_tip>();
		string tip_info = info;
		tip.init(tip_info,2f);
	}

	public void close()
	{
		gameObject.SetActive (false);
	}
}
