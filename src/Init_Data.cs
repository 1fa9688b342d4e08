/*
 * Boots the game once by keeping a single persistent root object, reading saved settings and
 * adding the manager components to that root. It then runs a timed startup that fades in the fcm
 * text and loads the "new_game" scene. Start sets _rootObj, which AddSingleton and GetSingleton
 * depend on, and the singletons stay on that root after this component removes itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model.DataModel;
using Beebyte.Obfuscator;

[Skip]
public class Init_Data:MonoBehaviour
{
	public GameObject fcm;
	private static GameObject _rootObj;
	
	void Start () {
		if (GameObject.Find ("XXX") != this.gameObject) {//重覆場景 則刪除 ，避免重複初始化
			Destroy (this.gameObject);
			return ;
		}

		float startTime=Time.realtimeSinceStartup;

		Language_manager.language = Define.language.CN;     //初始化 語言設定 default CN
		DontDestroyOnLoad (this.gameObject);                //不要被釋放
		add_purchase_plugins ();							//購買系統 初始化
		StartCoroutine (init());                            //協同？ 播放初始
		// Must be assigned before the AddSingleton calls below, because they add their components
		// to this object.
		_rootObj = gameObject;
		//角色系統	
		AddSingleton<BuffManager>();
		AddSingleton<ResourcesManager> ();
		AddSingleton<FightManager> ();
	}
	void add_purchase_plugins(){
	}

	IEnumerator init(){
		init_define_map();							//初始化 關卡 碎片 各index對應ID
		init_setting_data();
		Audio_manager.Ins();						//初始化 儲存影音音效
		Base_Data.base_data.init();

		// The two-second pause comes before the fcm text appears. The text then fades its alpha to
		// 1 over three seconds on a linear curve, and the next four-second wait covers that fade.
		yield return new WaitForSeconds(2);

		fcm.SetActive(true);
		Audio_manager.Ins().set_clip_dictionary();
		DG.Tweening.TweenSettingsExtensions.SetEase<DG.Tweening.Tweener>(DG.Tweening.ShortcutExtensions46.DOFade(fcm.GetComponent<UnityEngine.UI.Text>(), 1f, 3f), DG.Tweening.Ease.Linear);

		yield return new WaitForSeconds (4);
		Language_manager.language_data.init();
		yield return null;
		Game_Data.game_data.init ();
		yield return null;
		Application.LoadLevel ("new_game");
		// Only this component is destroyed; the GameObject, kept by DontDestroyOnLoad, keeps the
		// singleton components.
		Destroy (this);
		
	}

	static void init_define_map(){
		Define.tag_type_map = get_enum_map<Define.Tag_type> ();
	}
	static Dictionary<string, T> get_enum_map<T>()
	{
		Dictionary<string, T> m = new Dictionary<string, T>();
		foreach (T e in System.Enum.GetValues(typeof(T))) {
			m.Add(e.ToString(), e);
		}
		return m;
	}
	//註冊設定 (init)
	static void init_setting_data(){
		// Missing keys give 100 for both volumes, age 0, right-handed use and zoom disabled. The
		// two flags are true only for the exact strings "right_hand" and "Enable".
		Define.BGM_volume 	= PlayerPrefs.GetInt ("BGM_volume", 100);
		Define.SE_volume 	= PlayerPrefs.GetInt ("SE_volume", 100);

		Define.panel_age 	= (Define.Tribe_age)PlayerPrefs.GetInt ("Panel_Age", 0);
		Define.right_hand_habit	= PlayerPrefs.GetString ("Using_Habit", "right_hand") == "right_hand";
		Define.active_lay_down_zoom = PlayerPrefs.GetString ("Active_Lay_Down_Zoom", "Disable") == "Enable";
	}

	private static List<System.Action> _singletonReleaseList = new List<System.Action>();
	/// <summary>
	/// Does nothing if the root already has a T. Otherwise it adds T, calls SetInstance before
	/// Init, and queues its Release call.
	/// </summary>
	private static void AddSingleton<T>() where T : Singleton<T>
	{		
		if (_rootObj.GetComponent<T>() == null) {
			T tmp = _rootObj.AddComponent<T>();
			tmp.SetInstance(tmp);
			tmp.Init();
			_singletonReleaseList.Add (() => {
				tmp.Release();
			});
		}
	}
	
	/// <summary>
	/// Adds the component on first request, so callers share one per type; _rootObj is null until
	/// Start has run.
	/// </summary>
	public static T GetSingleton<T>() where T : Singleton<T>
	{
		T comp = _rootObj.GetComponent<T>();
		if (comp == null) {
			AddSingleton<T>();
			comp = _rootObj.GetComponent<T>();
		}
		return comp;
	}
}
