/*
 * Plays the game's background music and sound effects through one persistent scene object. Ins
 * lazily finds that object, keeps it across scene loads and starts loading three age themes.
 * Battle themes load later through load_battle_music, which reports progress to a Root_Page, and
 * effect clips load from a catalog text asset through set_clip_dictionary. Village and battle
 * music each have their own AudioSource, and switching pauses one and unpauses the other, so each
 * keeps its playback position. Clips are looked up by key with the indexer, so playing one before
 * its load has finished throws.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class Audio_manager : MonoBehaviour {

	private static Audio_manager am;

	public AudioSource village_as;

	public AudioSource battle_as;

	private AudioListener audio_listener;

	private Dictionary<string, AudioClip> bgm_list = new Dictionary<string, AudioClip>();

	private Dictionary<string, AudioClip> se = new Dictionary<string, AudioClip>();


	private Root_Page rp;
	private float loading_count;
	/// <summary>
	/// The first call finds the GameObject named Audio_manager, marks it to survive scene changes
	/// and runs init once; later calls return the cached component.
	/// </summary>
	public static Audio_manager Ins() {
		if (am == null) {
			GameObject obj = GameObject.Find ("Audio_manager");
			DontDestroyOnLoad (obj);
			am = obj.GetComponent<Audio_manager> ();
			am.init ();
		}
		return am;
	}

	private void init() {
		audio_listener = this.GetComponent<AudioListener> ();
		StartCoroutine (load_music ());
	}

	public void set_clip_dictionary() {
		StartCoroutine (load_clips_in_list ());
	}


	IEnumerator load_clips_in_list() {
		// rg_x keeps the leading run of non-whitespace on each line, which drops a trailing
		// carriage return; rg_f takes the word characters after the last slash as the key, so
		// a/b/ui_btn gives ui_btn.
		Regex rg_x = new Regex ("\\S*");
		Regex rg_f = new Regex ("(?<=/)\\w+?$");
		string data = Resources.Load ("Audio/Catalog").ToString ();
		yield return null;
		string[] path_list = data.Split('\n');
		int count = 0;
		foreach (string i in path_list) {
			string p = rg_x.Match (i).ToString();
			string key = rg_f.Match (p).ToString ();

			// Duplicate keys are skipped, and the coroutine yields a frame after every third clip
			// added, spreading the synchronous loads over frames.
			if (!se.ContainsKey (key)) {
				se.Add (key, Resources.Load (p) as AudioClip);
				count++;

				if (count % 3 == 0) {
					yield return null;
				}
			}
		}
	}


	IEnumerator load_music() {

		// *************************BGM***************************

		ResourceRequest rr = Resources.LoadAsync<AudioClip> ("Sound/stone_age");
		// Each request is awaited before the next one starts, so the three themes load one after
		// another.
		while (!rr.isDone) {
			yield return null;
		}
		bgm_list.Add("stone_age", rr.asset as AudioClip);

		rr = Resources.LoadAsync<AudioClip> ("Sound/ancient_age");
		while (!rr.isDone) {
			yield return null;
		}
		bgm_list.Add("ancient_age", rr.asset as AudioClip);

		rr = Resources.LoadAsync<AudioClip> ("Sound/medieval_age");
		while (!rr.isDone) {
			yield return null;
		}
		bgm_list.Add("medieval_age", rr.asset as AudioClip);

	}

	public void load_battle_music(Root_Page input_rp, float count) {
		rp = input_rp;
		loading_count = count;

		StartCoroutine (load_music2 ());
	}

	IEnumerator load_music2() {


		ResourceRequest rr = Resources.LoadAsync<AudioClip> ("Sound/battle");
		while (!rr.isDone) {
			// Progress grows by 50 for every frame a request is still pending, so a start of 1000
			// with three pending frames shows 1150; once all four clips are done the bar is set to
			// 1600.
			loading_count += 50f;
			rp.update_loading_bar (loading_count);
			yield return null;
		}
		// Dictionary.Add throws on an existing key, so these battle keys can be added only once
		// per manager.
		bgm_list.Add("battle", rr.asset as AudioClip);

		rr = Resources.LoadAsync<AudioClip> ("Sound/battle_2");
		while (!rr.isDone) {
			loading_count += 50f;
			rp.update_loading_bar (loading_count);
			yield return null;
		}
		bgm_list.Add("battle_2", rr.asset as AudioClip);

		rr = Resources.LoadAsync<AudioClip> ("Sound/boss_normal");
		while (!rr.isDone) {
			loading_count += 50f;
			rp.update_loading_bar (loading_count);
			yield return null;
		}
		bgm_list.Add("boss_normal", rr.asset as AudioClip);

		rr = Resources.LoadAsync<AudioClip> ("Sound/boss_fever");
		while (!rr.isDone) {
			loading_count += 50f;
			rp.update_loading_bar (loading_count);
			yield return null;
		}
		bgm_list.Add("boss_fever", rr.asset as AudioClip);

		rp.update_loading_bar (1600f);
	}

	/// <summary>
	/// 設定村莊BGM
	/// </summary>
	/// <param name="bgm_name">名稱</param>
	/// <param name="volume">聲音</param>
	public void set_village_audio_clip(string bgm_name, float volume = 1) {
		village_as.Stop ();
		village_as.clip = bgm_list[bgm_name];
		// Volume is the per-call factor scaled by the BGM setting read as a percentage: volume 1
		// with BGM_volume 80 gives 0.8.
		village_as.volume = volume * Define.BGM_volume / 100f;
		village_as.Play ();

		// Pauses the battle source so that only the village track is heard.
		switch_to_village ();
	}

	/// <summary>
	/// 設定戰鬥的BGM
	/// </summary>
	/// <param name="bgm_name">名稱</param>
	/// <param name="volume">聲音</param>
	public void set_battle_audio_clip(string bgm_name, float volume = 1) {
		battle_as.Stop ();
		battle_as.clip = bgm_list[bgm_name];
		battle_as.volume = volume * Define.BGM_volume / 100f;
		battle_as.Play ();

		switch_to_battle ();
	}

	/// <summary>
	/// 依設定更新BGM音量
	/// </summary>
	public void set_audio_volume() {
		// Sets both sources to the plain setting, discarding any per-call volume factor given
		// earlier.
		village_as.volume = Define.BGM_volume / 100f;
		battle_as.volume = Define.BGM_volume / 100f;
	}

	public void pause_all_bgm() {
		village_as.Pause ();
		battle_as.Pause ();
	}

	public void switch_to_village() {
		village_as.UnPause ();
		battle_as.Pause ();
	}

	public void switch_to_battle() {
		village_as.Pause ();
		battle_as.UnPause ();
	}

	public void play_se(string se_name, float volume = 1) {
		// PlayClipAtPoint plays a one-shot clip at the world origin; the key must already be in
		// se, which set_clip_dictionary fills.
		AudioSource.PlayClipAtPoint (se[se_name], Vector3.zero, volume * Define.SE_volume / 100);
	}

	//  === 特殊效果 ==================================================	

	// 一般按鈕 ui_btn
	public void play_ui_button_sound() {
		string se_name = "ui_btn";
		play_se (se_name);
	}
	public void play_building_sound() {
		string se_name = "ui_btn_jianzhu";

		play_se (se_name);
	}
	// 播種 ui_bozhong
	public void play_seed_sound() {
		string se_name = "ui_bozhong";


		play_se (se_name);
	}
	// 收成 ui_baluobo
	public void play_harvest_sound() {
		string se_name = "ui_baluobo";


		play_se (se_name);
	}
	// 戰鬥勝利
	public void play_battle_win_sound() {
		string se_name = "ui_battle_win";


		play_se (se_name);
	}

	public void play_battle_lose_sound() {
		string se_name = "ui_gamelose";


		play_se (se_name);
	}
	// 開始戰鬥
	public void play_start_battle_sound() {
		string se_name = "ui_btn_maoxian";


		play_se (se_name);
	}
	// 英雄升級
	public void play_hero_lvup_sound() {
		string se_name = "ui_shengji";


		play_se (se_name);
	}
}
