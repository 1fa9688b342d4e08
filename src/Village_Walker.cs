/*
 * Drives one villager walking back and forth along local x, with a random target from 400 to 6800
 * and a new speed on each leg. When the target lies behind it, the walker wraps around. It clones
 * itself as fake_unit, which keeps walking past the edge, while the walker jumps 7200 units and
 * enters from the other side. The clone forwards clicks to truth_unit and is destroyed when its
 * tween ends. Clicks make the walker pause or hurry, and with mood 0 they drop faith reported to
 * the server. After ten reset_moving calls it asks to be recycled.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using Spine;
using Spine.Unity;

public class Village_Walker : MonoBehaviour {

	public List<Sprite> weapons;
	public GameObject	bubble_obj;
	public SpriteRenderer	mood_sp;

	int 	speed 		= 100;
	float	target_pos;
	bool	is_face_left = true;

	bool	is_event_trigger = false;		//避免穿透按鈕事件
	bool	is_stopping = false;
	bool	is_pop_bubble = false;
	int		walk_time = 10;

	bool	need_recycle = false;

	int		click_time = 0;
	int		weapon_index = -1;
	int		mood_index = -1;

	/// <summary>
	/// Parallel queues: each faith drop enqueues one flag and one amount, and each drop's animation
	/// end dequeues the oldest pair.
	/// </summary>
	Queue<bool> show_faith = new Queue<bool> ();
	Queue<int>	faith_value = new Queue<int> ();

	/// <summary>
	/// truth_unit is set on a clone and points to the walker it copies; fake_unit is set on that
	/// walker while its clone exists.
	/// </summary>
	Village_Walker 			truth_unit;
	Village_Walker 			fake_unit;
	SkeletonAnimation 		spine_ani;

	bool is_army;

	#region awake & init

	void Awake(){
		MyButton.Get(gameObject).onDown  = this.press;	//下壓
		MyButton.Get(gameObject).onUp    = this.unpress;//點住移開
		MyButton.Get(gameObject).onExit  = this.unpress;//鬆開
		MyButton.Get(gameObject).onClick = this.clicked;//點擊
	}
	void press(GameObject go){
		if (Home_Character_manager.is_formation_open) {
			return ;
		}
		transform.localScale = Common.set_v3(1.1f, 1.1f, 1f);
	}
	void unpress(GameObject go){
		transform.localScale = Common.set_v3(1f, 1f, 1f);
	}
	void clicked(GameObject go){
		if (Home_Character_manager.is_formation_open) {
			return ;
		}
		character_click();
	}

	/// <summary>
	/// Starts the first leg. Half the time a non-army villager gets a random weapon sprite on the
	/// Spine "weapon" slot, and weapon_index keeps it for clones.
	/// </summary>
	public void init(bool unit_is_army){
		bubble_obj.SetActive(false);
		is_army = unit_is_army;
		spine_ani = GetComponentInChildren<SkeletonAnimation>();
		set_animation("walk");
		is_face_left = (Common.get_random_sign () == 1); 
		reset_moving ();
		if (!is_army){
			if (UnityEngine.Random.Range(0, 2) == 0){
				weapon_index = UnityEngine.Random.Range(0, weapons.Count);
				SkeletonRenderer renderer = this.GetComponentInChildren<SkeletonRenderer>();
				Sprite tmp_sp = weapons[weapon_index];
				SpriteAttachmentLoader loader = new SpriteAttachmentLoader(tmp_sp, Shader.Find("Spine/Skeleton"));
				RegionAttachment attachment = loader.NewRegionAttachment(null, tmp_sp.name, string.Empty);  
				renderer.skeleton.FindSlot("weapon").Attachment = attachment;  
			}
		}
		
	}

	/// <summary>
	/// Begins every leg: counts down walk_time, optionally rerolls the bubble and speed, flips
	/// facing, picks a target and starts the tween.
	/// </summary>
	void reset_moving(bool need_reset_speed = true){
		walk_time--;
		if (walk_time <= 0) {
			need_recycle = true;
		}
		if (need_reset_speed) {
			int random = UnityEngine.Random.Range(0, 5);
			// A bubble appears only when the roll is 0 (one in five) and no mood is showing; a
			// bubble that is already showing is always cleared.
			if (random > 0 || mood_index >= 0) {
				hide_bubble();
			} else {
				show_bubble();
			}
			// Speed is 75 to 199 units per second, and the Spine time scale follows it, so speed
			// 150 plays at 1.2.
			speed = UnityEngine.Random.Range(75, 200);
			spine_ani.timeScale = speed / 125f;
		}
		transform.DOKill (false);
		click_time = 0;
		is_face_left = !is_face_left;
		spine_ani.skeleton.flipX = is_face_left;
		set_new_target_pos ();
		moving ();
	}

	/// <summary>
	/// If the walker faces left with the target to its right, or faces right with the target to its
	/// left, it must wrap around instead of turning.
	/// </summary>
	void moving(){
		float current_pos = transform.localPosition.x;
		if (is_face_left) {
			if (target_pos > current_pos) {
				cross_wrap_space_from_left();
			} else {
				direct_move_to_target();
			}
		} else {
			if (target_pos < current_pos) {
				cross_wrap_space_from_right();
			} else {
				direct_move_to_target();
			}
		}
	}

	/// <summary>
	/// Walks to the wrap point at x 500. Time is distance over speed, so 300 units at speed 100
	/// takes 3 seconds.
	/// </summary>
	void cross_wrap_space_from_left(){
		float first_h = Mathf.Abs(500f - transform.localPosition.x);
		transform.DOLocalMoveX(500f, first_h/speed).SetEase(Ease.Linear).OnComplete(()=>{
			left_wrap();
		});
	}

	/// <summary>
	/// On the first wrap, the walker clones itself at the same spot and shifts itself 7200 along x,
	/// then walks left to target_pos. The clone moves left by the same distance in the same time
	/// and is then destroyed. After a pause, the existing clone is reused.
	/// </summary>
	void left_wrap(){
		transform.DOKill (false);
		Transform unit;
		if (fake_unit == null) {
			unit = Instantiate(this.gameObject).transform;
			unit.SetParent(this.transform.parent);
			fake_unit = unit.GetComponent<Village_Walker>();
			fake_unit.set_truth_unit(this);
			copy_value_to_fake();
			transform.Translate(7200f, 0f, 0f);
		} else {
			unit = fake_unit.transform;
		}
		float h = Mathf.Abs (target_pos - transform.localPosition.x);
		float timer = h / speed;
		transform.DOLocalMoveX (target_pos, timer).SetEase (Ease.Linear).OnComplete(()=>{
			reset_moving(true);
		});
		
		unit.DOLocalMoveX (unit.transform.localPosition.x - h, timer).SetEase (Ease.Linear).OnComplete (()=>{
			fake_unit.recycle_unit();
			remove_fake_unit();
		});
	}

	/// <summary>
	/// Mirror of the left case: walks to x 6700, then right_wrap shifts the walker by -7200 and the
	/// clone continues to the right.
	/// </summary>
	void cross_wrap_space_from_right(){
		float first_h = Mathf.Abs(6700f - transform.localPosition.x);
		transform.DOLocalMoveX(6700f, first_h/speed).SetEase(Ease.Linear).OnComplete(()=>{
			right_wrap();
		});
	}

	void right_wrap(){
		transform.DOKill (false);
		Transform unit;
		if (fake_unit == null) {
			unit = Instantiate(this.gameObject).transform;
			unit.SetParent(this.transform.parent);
			fake_unit = unit.GetComponent<Village_Walker>();
			fake_unit.set_truth_unit(this);
			copy_value_to_fake();
			transform.Translate(-7200f, 0f, 0f);
		} else {
			unit = fake_unit.transform;
		}
		float h = Mathf.Abs (target_pos - transform.localPosition.x);
		float timer = h / speed;
		transform.DOLocalMoveX (target_pos, timer).SetEase (Ease.Linear).OnComplete(()=>{
			reset_moving(true);
		});
		
		unit.DOLocalMoveX (unit.transform.localPosition.x + h, timer).SetEase (Ease.Linear).OnComplete (()=>{
			fake_unit.recycle_unit();
			remove_fake_unit();
		});
	}

	void direct_move_to_target(){
		float h = Mathf.Abs(target_pos - transform.localPosition.x);
		transform.DOLocalMoveX(target_pos, h/speed).SetEase(Ease.Linear).OnComplete(()=>{
			reset_moving(true);
		});
	}

	void copy_value_to_fake(){
		fake_unit.transform.position = transform.position;
		fake_unit.copy_truth_value(speed, is_face_left, weapon_index, mood_index);
	}
	#endregion

	//每次移動結束後 更新新的位置
	void set_new_target_pos(){
		target_pos = UnityEngine.Random.Range (400, 6800);
	}

	/// <summary>
	/// Clicks on a clone are forwarded to the real walker, and nothing happens while a server reply
	/// is pending.
	/// </summary>
	public void character_click(){
		if (!Define.has_call_back) {
			return ;
		}
		if (truth_unit != null) {
			truth_unit.character_click();
			return;
		}
		if (is_event_trigger) {
			return;
		}

		click_time++;
		try_to_stop();
	}

	/// <summary>
	/// Each click plays papa_1 to papa_6. A fourth click in one leg forces a speed-up. Otherwise a
	/// mood-0 walker stops only if faith remains, and any other walker stops four times in five.
	/// </summary>
	void try_to_stop(){
		Audio_manager.Ins().play_se("papa_" + UnityEngine.Random.Range (1, 7), 0.4f);
		if (click_time > 3) {
			speed_up();
			return;
		}
		if (is_stopping) {
			return ;
		}
		if (mood_index == 0) {
			if (Game_Data.tribe.remain_faith > 0) {
				stop_walking();
				return;
			} else {
				speed_up();
				return;
			}	
		}
		int random = UnityEngine.Random.Range(0, 5);
		if (random > 0) {
			stop_walking();
		} else {
			speed_up();
		}
	}

	/// <summary>
	/// The walker reports the faith, while its clone plays a drop with the flag off, so the UI adds
	/// faith only once. A walker with no bubble shows mood 2, 3 or 4 instead.
	/// </summary>
	void stop_walking(){
		if (mood_index == 0) {
			add_faith();
			if (fake_unit != null) {
				fake_unit.add_fake_faith(false, 0);
			}
		} else if (mood_index < 0) {
			show_bubble(UnityEngine.Random.Range(2, 5));
		}

		is_stopping = true;
		transform.DOKill (false);
		set_animation("idle");

		if (fake_unit != null) {
			fake_unit.transform.DOKill(false);
			fake_unit.set_animation("idle");
		}
		// Resumes after a whole number of seconds from 3 to 6.
		Invoke ("continue_walking", (float)UnityEngine.Random.Range (3, 7));
	}

	#region mood is 0

	/// <summary>
	/// With 300 faith left the roll is 2 to 5. With 1 left, Range(0, 0) gives 0 and the min(2,
	/// remain) floor raises it to 1.
	/// </summary>
	void add_faith(){
		int value = UnityEngine.Random.Range(Game_Data.tribe.remain_faith / 150, Game_Data.tribe.remain_faith / 50);
		value = Mathf.Max (value, Mathf.Min (2, Game_Data.tribe.remain_faith));
		apply_village_remain_faith (value);
		add_fake_faith (true, value);
	}

	public void add_fake_faith(bool is_show_faith, int value){
		show_faith.Enqueue (is_show_faith);
		faith_value.Enqueue (value);

		hide_bubble ();
		// The drop flies from 100 above the walker toward world point (280, 500, 200) over 1.5
		// seconds. When its tk2d animation ends, it adds the oldest queued amount to the UI if
		// that entry is flagged, then destroys itself.
		GameObject faith = Singleton<ResourcesManager> .GetInstance().CreatePrefab ("Prefabs/Game/Drops/faith");
		faith.transform.SetParent (transform);
		faith.transform.localPosition = Common.set_v3 (0, 100, 0);			
		faith.transform.DOMove (Common.set_v3 (280, 500, 200), 1.5f);
		faith.GetComponent<tk2dSpriteAnimator> ().AnimationCompleted = delegate(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip) {
			bool need_to_show_faith = show_faith.Dequeue();
			int value_to_show = faith_value.Dequeue();

			if (need_to_show_faith) {
				Define.UI_Root_mngr.add_faith(value_to_show);
			}

			Destroy (faith);
		};
	}

	void apply_village_remain_faith(int get_faith){
		// Blocks other clicks and village buttons until remain_faith_callback stores the server's
		// REMAIN value.
		Define.has_call_back = false;
		ActionParam p = new ActionParam ();
		p["Count"] = get_faith;
		NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream, true);
		
		Net.Instance.Send(GameAction.A1087_GetRemainFaith_JJC, remain_faith_callback, p);
		TimeOutManager.getInstance().start_timer();
	}

	void remain_faith_callback(ActionResult actionResult){
		Game_Data.tribe.remain_faith = int.Parse (actionResult ["REMAIN"].ToString ());
		Define.has_call_back = true;
		TimeOutManager.getInstance ().stop_timer ();
	}

	/// <summary>
	/// With a clone present, the wrap method runs again, reusing the clone and recomputing the
	/// remaining distance; otherwise moving() heads on toward the same target.
	/// </summary>
	void continue_walking(){
		is_stopping = false;
		set_animation("walk");
		if (fake_unit == null) {
			moving();
		} else {
			fake_unit.set_animation("walk");
			if (is_face_left){
				left_wrap();
			} else {
				right_wrap();
			}
		}
	}

	/// <summary>
	/// Keeps the same target, and the clone receives the new speed.
	/// </summary>
	void speed_up(){
		Audio_manager.Ins().play_se("papa_3", 0.4f);

		show_bubble(1);
		transform.DOKill (false);
		set_animation("walk");
		speed = 500;
		spine_ani.timeScale = 2f;

		if (fake_unit != null) {
			fake_unit.transform.DOKill(false);
			fake_unit.copy_truth_value(speed, is_face_left, weapon_index, mood_index);
		}

		if (fake_unit == null) {
			moving();
		} else {
			fake_unit.set_animation("walk");
			if (is_face_left){
				left_wrap();
			} else {
				right_wrap();
			}
		}
	}

	void show_bubble(int mood = -1){
		bubble_obj.SetActive (true);
		if (mood < 0) {
			// With 10 or more faith, mood 0 comes from the one-in-three branch or from the 0 to 8
			// roll, 11 in 27 overall. Below 10, only moods 1 to 8 appear.
			if (Game_Data.tribe.remain_faith >= 10) {
				if (UnityEngine.Random.Range(0, 3) == 0){
					mood_index = 0;
				} else {
					mood_index = UnityEngine.Random.Range(0, 9);
				}
			} else {
				mood_index = UnityEngine.Random.Range(1, 9);
			}
		} else {
			mood_index = mood;
		}
		
		mood_sp.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_MOOD, mood_index);
		// The clone was created while fake_unit was null, so it has no clone of its own and this
		// call goes only one level.
		if (fake_unit != null) {
			fake_unit.show_bubble(mood_index);
		}
	}

	void hide_bubble(){
		mood_index = -1;
		bubble_obj.SetActive (false);
		if (fake_unit != null) {
			fake_unit.hide_bubble();
		}
	}
	#endregion

	/// <summary>
	/// A walker with a live clone is never reported ready, so recycling waits until the wrap ends.
	/// </summary>
	public bool ready_for_recycle(){
		if (fake_unit != null) {
			return false;
		}
		return need_recycle;
	}

	public void recycle_unit(){
		if (fake_unit != null) {
			fake_unit.recycle_unit ();
		}
		transform.DOKill (false);
		Destroy(this.gameObject);
	}

	public void set_truth_unit(Village_Walker truth_ctl){
		truth_unit = truth_ctl;
	}

	/// <summary>
	/// Sets up a clone from the walker's state. The time scale here is speed over 150, so speed 150
	/// plays at 1.0 on the clone.
	/// </summary>
	public void copy_truth_value(int truth_speed, bool face_left, int weapon, int mood){
		spine_ani = GetComponentInChildren<SkeletonAnimation>();
		set_animation("walk");
		speed = truth_speed;
		spine_ani.timeScale = speed / 150f;
		is_face_left = face_left;
		spine_ani.skeleton.flipX = is_face_left;
		if (weapon >= 0) {
			weapon_index = weapon;
			SkeletonRenderer renderer = this.GetComponentInChildren<SkeletonRenderer>();
			Sprite tmp_sp = weapons[weapon_index];
			SpriteAttachmentLoader loader = new SpriteAttachmentLoader(tmp_sp, Shader.Find("Spine/Skeleton"));
			RegionAttachment attachment = loader.NewRegionAttachment(null, tmp_sp.name, string.Empty);  
			renderer.skeleton.FindSlot("weapon").Attachment = attachment;  
		}
		if (mood >= 0) {
			mood_index = mood;
			bubble_obj.SetActive (true);
			mood_sp.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_MOOD, mood_index);
		}
	}

	void remove_fake_unit(){
		fake_unit = null;
	}

	public void set_animation(string ani_name){
		spine_ani.state.SetAnimation(0, ani_name, true);
	}
}
