/*
 * Runs the home scene's characters. During formation editing it brings in a figure for each
 * planned hero, lines them up at x = 2850 minus 80 per slot, lets the player drag one to reorder
 * Game_Data.planning_formation_hero_index, and walks them out to the exit door on close. It also
 * runs a timed visitor NPC as a state machine driven by two countdowns and a server request. It
 * keeps a crowd of village walkers that grows to a random maximum and then shrinks to a random
 * minimum. hero_list is shared by spawning, reordering and retreat.
 */
using DG.Tweening;

using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class Home_Character_manager : MonoBehaviour {

    public Transform teleport_door_trans;
    public SpriteRenderer teleport_door_sp;

    // formation 相关

    public Transform exit_door_trans;
    public SpriteRenderer exit_door_sp;
    public ScrollRect scroll_rect;
    public tk2dSprite mask_sp;
    /// <summary>
    /// Slot index of the hero being dragged, or -1 when none; pos_change and unpress_hero do
    /// nothing while it is negative, and refresh_new_formation skips this slot so the dragged
    /// figure is not tweened away.
    /// </summary>
    private int current_press_hero_index = -1;
    private GameObject current_press_hero_go;
    /// <summary>
    /// Maps each hero to its drag container, which holds the hero model as a child; entries are
    /// removed only when a retreat tween finishes.
    /// </summary>
    private Dictionary<Hero, GameObject> hero_list = new Dictionary<Hero, GameObject>();
    /// <summary>
    /// Set by clean_formation so a running create_heroes loop stops bringing in the remaining
    /// heroes; set_formation clears it.
    /// </summary>
    private bool is_retreating = false;

    public List<SpriteRenderer> carrot_list;

    /// <summary>
    /// Static; while true, pressing and clicking the event button do nothing.
    /// </summary>
    public static bool is_formation_open = false;

    /// <summary>
    /// Blocks repeated event_trigger calls until the conversation completes or a new NPC is
    /// spawned.
    /// </summary>
    private bool can_trigger = true;

    // NPC 随机出现部分

    public GameObject event_trigger_obj;
    public GameObject event_button;
    public GameObject tip_top;
    public GameObject tip_left;
    public GameObject tip_right;
    public GameObject event_spine_obj;
    public SkeletonAnimation skt_ani;
    public enum Event_State {
        NO_EVENT,
        SHOW,
        HIDDEN,
        TRIGGING,
        COMPLETE
    }
    private int current_event_index = 0;
    /// <summary>
    /// Seconds until try_to_get_new_event runs, while event_timer counts down to the next state
    /// step; event_update lowers both.
    /// </summary>
    private float event_last_time = 0;
    private float event_timer = 0;
    /// <summary>
    /// Local x that the NPC paces around, set by reset_event_pos.
    /// </summary>
    private float center_x_pos = 0;
    private Event_State e_state = Event_State.NO_EVENT;

    // NPC/Units 随机走动部分

    private Dictionary<GameObject, Village_Walker> walk_around_units = new Dictionary<GameObject, Village_Walker>();
    /// <summary>
    /// Staggers each new walker's depth, stepping 0.5 per walker and wrapping to 0 after passing
    /// 19.
    /// </summary>
    private float z_offset = 0;
    /// <summary>
    /// When true, one walker is added per frame until the count exceeds max_num; when false,
    /// removal is tried each frame until the count drops below min_num.
    /// </summary>
    private bool is_adding = true;
    private int min_num = 10;
    private int max_num = 30;
    
    // common part below

    private void Awake() {
        event_awake();
        walk_around_awake();
    }

    private void Update() {
        event_update();
        walk_around_update();
    }

    public void set_formation() {
        is_formation_open = true;
        scroll_rect.content = null;
        scroll_rect.vertical = true;
        scroll_rect.decelerationRate = 0;
        is_retreating = false;
        // DOKill stops a pending fade-out from clean_formation, whose OnComplete would otherwise
        // disable the mask again after it is re-enabled here.
        mask_sp.DOKill(); mask_sp.enabled = true; mask_sp.DOFade(0.7f, 2).SetEase(Ease.Linear);
        StartCoroutine(create_heroes());
    }

    /// <summary>
    /// Fetches or creates the figure for each planned slot, one every 0.3 s, and walks it at 300
    /// units per second: a figure at x 2250 sent to slot 2 (2690) takes 440/300 ≈ 1.47 s. Once
    /// retreating, the continue skips every wait, so the loop ends at once.
    /// </summary>
    IEnumerator create_heroes() {
        for (int i = 0; i < Game_Data.planning_formation_hero_index.Count; i++) {
            if (is_retreating) {
                continue;
            }
            Hero hero = Game_Data.heroes[Game_Data.planning_formation_hero_index[i]];
            GameObject go = get_go_by_hero(hero);
            // Slot 0 sits at 2850 and each further slot is 80 to the left.
            float target_x = 2850 - i * 80;
            move_to_pos(go, target_x, Mathf.Abs((go.transform.localPosition.x - target_x) / 300));
            yield return new WaitForSeconds(0.3f);
        }
        yield return null;
    }

    /// <summary>
    /// Plays walk, faces the figure the way it moves (flipX when going left), replaces any running
    /// tween, and on arrival switches to idle facing right.
    /// </summary>
    private void move_to_pos(GameObject go, float x_target, float move_time) {
        SkeletonAnimation sa = go.GetComponentInChildren<SkeletonAnimation>();
        sa.state.SetAnimation(0, "walk", true);
        if (go.transform.localPosition.x <= x_target) {
            sa.skeleton.flipX = false;
        } else {
            sa.skeleton.flipX = true;
        }
        go.transform.DOKill();
        go.transform.DOLocalMoveX(x_target, move_time).SetEase(Ease.Linear).OnComplete(() => {
            sa.state.SetAnimation(0, "idle", true);
            sa.skeleton.flipX = false;
        });
    }

    // character part

    public void refresh_new_formation() {
        // Retires the figures of heroes no longer planned for battle, then re-targets every
        // planned slot except the dragged one.
        foreach (Hero hero in hero_list.Keys) {
            if (!hero.is_for_battle_in_plan) {
                retreat_hero(hero);
            }
        }
        for (int i = 0; i < Game_Data.planning_formation_hero_index.Count; i++) {
            if (i == current_press_hero_index) continue;
            Hero hero = Game_Data.heroes[Game_Data.planning_formation_hero_index[i]];
            GameObject go = get_go_by_hero(hero);
            float target_x = 2850 - i * 80;
            move_to_pos(go, target_x, Mathf.Abs((go.transform.localPosition.x - target_x) / 300));
        }
    }

    /// <summary>
    /// Returns the existing container, or builds one: a drag container whose button's onDown calls
    /// press_hero, with the hero model inside, placed 62 below the teleport door, which flashes.
    /// </summary>
    private GameObject get_go_by_hero(Hero hero) {
        GameObject go = null;
        if (hero_list.ContainsKey(hero)) {
            go = hero_list[hero];
        } else {
            active_teleport_door();
            go = Instantiate(Util.LoadPrefabFromResources("Prefabs/Game/Home/drag_go"));
            MyButton.Get(go).onDown = press_hero;

            GameObject hero_go = Instantiate(Util.LoadPrefabFromResources("Prefabs/Creature/Hero/" + Base_Data.creature[hero.type].name_key.ToLower()));
            hero_list.Add(hero, go);

            hero_go.layer = 8; 

            go.transform.SetParent(this.transform);
            hero_go.transform.SetParent(go.transform);

            go.transform.localPosition = teleport_door_trans.localPosition + Common.set_v3(0, -62, 0);
            hero_go.transform.localPosition = Common.set_v3(0, 0, 50);
        }
        return go;
    }

    /// <summary>
    /// Restores the home scroll settings that set_formation changed, flags retreat, and sends every
    /// figure to the exit; with is_all_clean false the mask is left as it is.
    /// </summary>
    public void clean_formation(bool is_all_clean = true) {
        is_formation_open = false;
        scroll_rect.content = Define.UI_Root_mngr.home_mngr.scorll_rect;
        scroll_rect.vertical = false;
        scroll_rect.decelerationRate = 0.25f;
        is_retreating = true;
        foreach (Hero hero in hero_list.Keys) {
            retreat_hero(hero);
        }
        if (is_all_clean) {
            mask_sp.DOKill();
            mask_sp.DOFade(0, 3).SetEase(Ease.Linear).OnComplete(() => {
                mask_sp.enabled = false;
            });
        }
    }

    /// <summary>
    /// Snaps the figure to the ground line y = -124 within 0.1 s and walks it at 300 units per
    /// second to the exit door. On arrival it flashes the door, destroys the figure and drops it
    /// from hero_list.
    /// </summary>
    private void retreat_hero(Hero hero) {
        GameObject go = hero_list[hero];
        SkeletonAnimation sa = go.GetComponentInChildren<SkeletonAnimation>();
        sa.state.SetAnimation(0, "walk", true);
        sa.skeleton.flipX = false;
        // Killing first lets this exit walk take over from any slot move; the y tween is started
        // after the kill, so it survives.
        go.transform.DOKill();
        if (go.transform.localPosition.y != -124) {
            go.transform.DOLocalMoveY(-124, 0.1f);
        }
        float x_target = exit_door_trans.localPosition.x;
        go.transform.DOLocalMoveX(x_target, (x_target - go.transform.localPosition.x) / 300).SetEase(Ease.Linear).OnComplete(() => {
            active_exit_door();
            Destroy(go);
            hero_list.Remove(hero);
        });
    }

    /// <summary>
    /// Shows the door at full opacity and fades it out over 0.3 s; DOKill restarts a flash that is
    /// already running.
    /// </summary>
    private void active_teleport_door() {
        teleport_door_sp.DOKill();
        teleport_door_sp.color = Common.set_color(1, 1, 1, 1);
        teleport_door_sp.DOFade(0, 0.3f);
    }

    private void active_exit_door() {
        exit_door_sp.DOKill();
        exit_door_sp.color = Common.set_color(1, 1, 1, 1);
        exit_door_sp.DOFade(0, 0.3f);
    }

    /// <summary>
    /// Works only in the formation menu. It finds the slot whose container is go, stops its tween
    /// and makes it the content of the home scroll controller, so dragging that view moves the
    /// figure. It then records the slot and the object for pos_change and unpress_hero.
    /// </summary>
    public void press_hero(GameObject go) {
        if (UI_Root_manager.get_current_ui() != Define.UI_submenu.Heroes_format_menu) {
            return;
        }
        for (int i = 0; i < Game_Data.planning_formation_hero_index.Count; i++) {
            Hero hero = Game_Data.heroes[Game_Data.planning_formation_hero_index[i]];
            if (hero_list.ContainsKey(hero) && hero_list[hero] == go) {
                go.transform.DOKill();
                Define.UI_Root_mngr.home_mngr.scroll_controller.content = go.GetComponent<RectTransform>();
                current_press_hero_index = i;
                current_press_hero_go = go;
            }
        }
    }

    /// <summary>
    /// Turns the dragged figure's x into a slot, moves that hero within the planned order and
    /// re-targets the rest. In the Start tutorial it also schedules the next tutorial step.
    /// </summary>
    public void pos_change() {
        if (UI_Root_manager.get_current_ui() != Define.UI_submenu.Heroes_format_menu) {
            return;
        }
        if (current_press_hero_index < 0) {
            return;
        }
        float x = current_press_hero_go.transform.localPosition.x - 2890;
        // Slot = -(x - 2890) / 80, so edges fall 40 either side of each slot's x. Example: x 2700
        // gives -190, then 190 / 80 = 2, which is slot 2 at 2690.
        int new_index = -(int)x / 80;
        new_index = Mathf.Min(Game_Data.planning_formation_hero_index.Count - 1, Mathf.Max(0, new_index));
        if (current_press_hero_index != new_index) {
            int t_index = Game_Data.planning_formation_hero_index[current_press_hero_index];
            // Remove and insert shift the heroes in between by one: [a, b, c, d] with slot 0
            // dragged to 2 becomes [b, c, a, d].
            Game_Data.planning_formation_hero_index.RemoveAt(current_press_hero_index);
            Game_Data.planning_formation_hero_index.Insert(new_index, t_index);
            current_press_hero_index = new_index;
            refresh_new_formation();
            if (TutoralManager.getInstance().current_type == Define.Tutoral_Type.Start) {
                // Restarting the invoke means the tutorial advances only 0.5 s after the last slot
                // change.
                CancelInvoke("delay");
                Invoke("delay", 0.5f);
            }
        }
    }
    private void delay() {
        TutoralManager.getInstance().Next(Define.Tutoral_Type.StartBattleTutoral);
    }


    /// <summary>
    /// Tweens the dragged figure to its slot on y = -124 over 0.3 s, sets idle facing right, and
    /// clears the drag state.
    /// </summary>
    public void unpress_hero() {
        if (UI_Root_manager.get_current_ui() != Define.UI_submenu.Heroes_format_menu) {
            return;
        }
        if (current_press_hero_index < 0) {
            return;
        }
        float target_x = 2850 - current_press_hero_index * 80;
        current_press_hero_go.transform.DOLocalMove(Common.set_v3(target_x, -124, 0), 0.3f);

        SkeletonAnimation sa = current_press_hero_go.GetComponentInChildren<SkeletonAnimation>();
        sa.state.SetAnimation(0, "idle", true);
        sa.skeleton.flipX = false;
        
        current_press_hero_index = -1;
        scroll_rect.content = null;
    }

    /// <summary>
    /// Refreshes six pits, so carrot_list and Game_Data.fields each need at least six entries.
    /// </summary>
    public void refresh_all_carrots() {
        for (int i = 0; i < 6; i++) {
            refresh_carrot(i);
        }
    }

    public void refresh_carrot(int pit_index) {
        carrot_list[pit_index].sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_SEED, Field_manager.get_field_icon_index(Game_Data.fields[pit_index]));
    }

    
    // event part
    
    private void event_awake() {
        // Hides the tips and the NPC. The first new-event check comes after 3 to 17 s and the
        // state timer starts at 30 to 179 s, since integer Random.Range excludes its maximum. Then
        // it wires the event button.
        tip_top.SetActive(false);
        tip_left.SetActive(false);
        tip_right.SetActive(false);
        event_trigger_obj.SetActive(false);
        event_timer = UnityEngine.Random.Range(30, 180);
        event_last_time = UnityEngine.Random.Range(3, 18);
        MyButton.Get(event_button).onDown = press;
        MyButton.Get(event_button).onUp = unpress;
        MyButton.Get(event_button).onExit = unpress;
        MyButton.Get(event_button).onClick = clicked;
    }

    /// <summary>
    /// Tips update only in SHOW, and the NPC moves in SHOW and COMPLETE. Dividing by timeScale
    /// counts real seconds. While event_last_time is expired the state timer is ignored, and the
    /// expired branch runs every frame until something resets it.
    /// </summary>
    private void event_update() {
        if (e_state == Event_State.SHOW) {
            update_tip();
        }
        if (e_state == Event_State.SHOW || e_state == Event_State.COMPLETE) {
            move_npc();
        }
        float delta = Time.deltaTime / Time.timeScale;
        event_last_time -= delta;
        event_timer -= delta;
        if (event_last_time <= 0) {
            try_to_get_new_event();
        } else if (event_timer <= 0) {
            switch (e_state) {
                case Event_State.NO_EVENT:
                    break;
                case Event_State.SHOW:
                    // A positive hidden time means the NPC hides once off-screen; otherwise the
                    // timer is re-rolled to 0.5 to 1.5 times npc_show_time and the NPC stays.
                    if (Base_Data.game_event[current_event_index].npc_hidden_time > 0) {
                        try_to_hide_event();
                    } else {
                        event_timer = UnityEngine.Random.Range(0.5f, 1.5f) * Base_Data.game_event[current_event_index].npc_show_time;
                    }
                    break;
                case Event_State.HIDDEN:
                    try_to_show_event();
                    break;
                case Event_State.TRIGGING:
                    break;
                case Event_State.COMPLETE:
                    try_to_kill_event();
                    break;
            }
        }
    }

    /// <summary>
    /// A world x within ±290 shows the top tip, otherwise a side arrow. Beyond ±3600 the x wraps by
    /// 7200 to pick the nearer side: 5000 becomes -2200, so the left arrow shows.
    /// </summary>
    private void update_tip() {
        float x_pos = event_trigger_obj.transform.position.x;
        if (x_pos <= 290 && x_pos >= -290) {
            tip_top.SetActive(true);
            tip_left.SetActive(false);
            tip_right.SetActive(false);
        } else {
            if (Mathf.Abs(x_pos) > 3600) x_pos -= Mathf.Sign(x_pos) * 7200;
            if (x_pos > 0) {
                tip_top.SetActive(false);
                tip_left.SetActive(false);
                tip_right.SetActive(true);
            } else {
                tip_top.SetActive(false);
                tip_left.SetActive(true);
                tip_right.SetActive(false);
            }
        }
    }

    private void press(GameObject go) {
        if (is_formation_open) {
            return;
        }
        event_trigger_obj.transform.localScale = Common.set_v3(1.1f, 1.1f, 1);
    }

    private void unpress(GameObject go) {
        event_trigger_obj.transform.localScale = Common.set_v3(1, 1, 1);
    }

    private void clicked(GameObject go) {
        if (is_formation_open) {
            return;
        }
        event_trigger();
    }

    /// <summary>
    /// Skipped while a request is pending, while a god skill is being released, or in console mode.
    /// With no visible event it asks the server for one; otherwise it tries to end the current one.
    /// </summary>
    private void try_to_get_new_event() {
        if (!Define.has_call_back) {
            return;
        }
        if (Define.is_god_releasing_skill) {
            return;
        }
        // Console mode has no server to ask, so no visitor comes.
        if (Define.is_console_mode) {
            return;
        }
        if (e_state == Event_State.NO_EVENT || e_state == Event_State.HIDDEN) {
            get_new_event();
        } else {
            try_to_kill_event();
        }
    }

    private void get_new_event() {
        ask_for_new_event();
    }

    /// <summary>
    /// Sends request 1074, marks it pending and starts the timeout timer; the callback clears both,
    /// which stops event_update from sending a request every frame.
    /// </summary>
    private void ask_for_new_event() {
        ActionParam param = new ActionParam();
        NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream, true);
        Net.Instance.Send(1074, ask_for_new_event_callback, param, true);
        Define.has_call_back = false;
        TimeOutManager.getInstance().start_timer();
    }

    /// <summary>
    /// event_last_time is the configured duration, minus the seconds since LastTime, plus 30 to 179
    /// s. Example: 600 configured, LastTime 100 s ago and a roll of 60 give 560 s. A finished event
    /// just waits that long; otherwise the NPC spawns in SHOW at a random off-screen spot.
    /// </summary>
    private void ask_for_new_event_callback(ActionResult r) {
        Define.has_call_back = true;
        TimeOutManager.getInstance().stop_timer();
        current_event_index = int.Parse(r["ID"].ToString());
        string time_stamp = r["LastTime"].ToString();
        DateTime close_time = DateTime.Parse(time_stamp);
        bool is_finished = r["IsFinished"].ToString() == "1";
        event_last_time = Base_Data.game_event[current_event_index].event_last_time - (int)(DateTime.Now - close_time).TotalSeconds + UnityEngine.Random.Range(30, 180);
        if (is_finished) {
            event_timer = event_last_time;
            e_state = Event_State.NO_EVENT;
        } else {
            event_timer = Base_Data.game_event[current_event_index].npc_show_time * UnityEngine.Random.Range(0.5f, 1.5f);
            e_state = Event_State.SHOW;
            add_new_event_npc();
            reset_event_pos();
        }
    }

    /// <summary>
    /// Hides only when the NPC's world x is beyond ±500, so it never vanishes in view; the timer
    /// stays at or below 0, so the check repeats each frame.
    /// </summary>
    private void try_to_hide_event() {
        float x_pos = event_trigger_obj.transform.position.x;
        if (x_pos > 500 || x_pos < -500) {
            hide_event();
        }
    }

    /// <summary>
    /// Clears the tips and hides the NPC for 0.5 to 1.5 times npc_hidden_time.
    /// </summary>
    private void hide_event() {
        tip_top.SetActive(false);
        tip_left.SetActive(false);
        tip_right.SetActive(false);
        e_state = Event_State.HIDDEN;
        event_trigger_obj.SetActive(false);
        event_timer = Base_Data.game_event[current_event_index].npc_hidden_time * UnityEngine.Random.Range(0.5f, 1.5f);
    }

    /// <summary>
    /// Brings the NPC back at a fresh off-screen position for 0.5 to 1.5 times npc_show_time.
    /// </summary>
    private void try_to_show_event() {
        reset_event_pos();
        e_state = Event_State.SHOW;
        event_trigger_obj.SetActive(true);
        event_timer = Base_Data.game_event[current_event_index].npc_show_time * UnityEngine.Random.Range(0.5f, 1.5f);
    }

    /// <summary>
    /// Same off-screen rule as try_to_hide_event, retried each frame until it holds.
    /// </summary>
    private void try_to_kill_event() {
        float x_pos = event_trigger_obj.transform.position.x;
        if (x_pos > 500 || x_pos < -500) {
            kill_event();
        }
    }

    /// <summary>
    /// Ends the event; when event_last_time is already expired, the next frame asks for a new one.
    /// </summary>
    private void kill_event() {
        event_trigger_obj.SetActive(false);
        event_timer = event_last_time;
        e_state = Event_State.NO_EVENT;
    }

    /// <summary>
    /// With a move range, the NPC turns back toward the center once it is half the range away and
    /// walks at npc_move_speed, leftward when flipped. Range 400 and center 1000: at 1200 it turns
    /// left, at 800 it turns right. With no range it stands still and, unless direct_fixed, turns
    /// in about 1 frame in 200.
    /// </summary>
    private void move_npc() {
        int half = Base_Data.game_event[current_event_index].npc_move_range / 2;
        if (half > 0) {
            float delta_x = event_trigger_obj.transform.localPosition.x - center_x_pos;
            if (Mathf.Abs(delta_x) >= half) {
                skt_ani.skeleton.FlipX = Mathf.Sign(delta_x) == 1;
            }
            event_trigger_obj.transform.Translate(Base_Data.game_event[current_event_index].npc_move_speed * Time.deltaTime * (skt_ani.skeleton.FlipX ? -1 : 1), 0, 0);
        } else if (!Base_Data.game_event[current_event_index].direct_fixed && UnityEngine.Random.Range(0, 200) == 0) {
            skt_ani.skeleton.FlipX = !skt_ani.skeleton.FlipX;
        }
    }

    /// <summary>
    /// Replaces any previous spine model with this event's model under the trigger object. It
    /// starts the default animation, picks a random facing and allows triggering again.
    /// </summary>
    private void add_new_event_npc() {
        event_trigger_obj.SetActive(true);
        if (event_spine_obj != null) {
            Destroy(event_spine_obj);
        }
        event_spine_obj = Instantiate(Resources.Load("Prefabs/Event/Spine/" + Base_Data.game_event[current_event_index].role_index) as GameObject);
        event_spine_obj.transform.SetParent(event_trigger_obj.transform);
        event_spine_obj.transform.localPosition = Common.set_v3(0, 0, 0);
        skt_ani = event_spine_obj.GetComponent<SkeletonAnimation>();
        skt_ani.state.SetAnimation(0, Base_Data.game_event[current_event_index].default_ani, true);
        skt_ani.skeleton.FlipX = UnityEngine.Random.Range(0, 2) == 0;
        can_trigger = true;
    }

    /// <summary>
    /// Draws centers between 400 + half and 6800 - half so pacing stays within 400 to 6800. It
    /// retries until the screen-relative x, the center plus this object's local x, is beyond ±500.
    /// </summary>
    private void reset_event_pos() {
        bool is_right_pos = false;
        while (!is_right_pos) {
            int half = Base_Data.game_event[current_event_index].npc_move_range / 2;
            center_x_pos = UnityEngine.Random.Range(400 + half, 6800 - half);
            float new_pos = center_x_pos + this.transform.localPosition.x;
            if (new_pos > 500 || new_pos < -500) {
                is_right_pos = true;
                Vector3 v3 = event_trigger_obj.transform.localPosition;
                v3.x = center_x_pos;
                event_trigger_obj.transform.localPosition = v3;
            }
        }
    }

    /// <summary>
    /// Ignored while a request is pending or after a trigger. In COMPLETE it reopens the
    /// conversation at once; otherwise it enters TRIGGING, which freezes the state timer, plays the
    /// active animation if one is set, and opens the conversation after 1 s.
    /// </summary>
    public void event_trigger() {
        if (!Define.has_call_back) {
            return;
        }

        if (!can_trigger) {
            return;
        }

        can_trigger = false;
        tip_top.SetActive(false);
        tip_left.SetActive(false);
        tip_right.SetActive(false);
        if (e_state == Event_State.COMPLETE) {
            pop_conversation();
        } else {
            e_state = Event_State.TRIGGING;
            if (Base_Data.game_event[current_event_index].active_ani.Length > 0) {
                skt_ani.state.SetAnimation(0, Base_Data.game_event[current_event_index].active_ani, true);
            }
            Invoke("pop_conversation", 1);
        }
    }

    /// <summary>
    /// Tells the conversation UI whether this event is already COMPLETE.
    /// </summary>
    private void pop_conversation() {
        Define.UI_Root_mngr.add_new_event_conversation(current_event_index, e_state == Event_State.COMPLETE);
    }

    /// <summary>
    /// Marks the event COMPLETE and restores the default animation. When the re-rolled timer
    /// expires, event_update removes the NPC once it is off-screen.
    /// </summary>
    public void event_conversation_complete() {
        can_trigger = true;
        e_state = Event_State.COMPLETE;
        skt_ani.state.SetAnimation(0, Base_Data.game_event[current_event_index].default_ani, true);
        event_timer = UnityEngine.Random.Range(0.5f, 1.5f) * Base_Data.game_event[current_event_index].npc_show_time;
    }

    
    // walk around part
    
    private void walk_around_awake() {
        // The minimum is 5 to 14 and the maximum 15 to 29, so the minimum is always below the
        // maximum.
        min_num = UnityEngine.Random.Range(5, 15);
        max_num = UnityEngine.Random.Range(15, 30);
    }

    private void walk_around_update() {
        if (is_adding) {
            try_to_add_walker();
        } else {
            try_to_remove_walker();
        }
    }

    /// <summary>
    /// Recycles every walker, empties the map and resumes adding.
    /// </summary>
    public void clean_all_walkers() {
        foreach (Village_Walker walker in walk_around_units.Values) {
            walker.recycle_unit();
        }
        walk_around_units.Clear();
        is_adding = true;
    }

    private void try_to_add_walker() {
        add_new_walkers();
        if (walk_around_units.Count > max_num) {
            is_adding = false;
        }
    }

    /// <summary>
    /// Below the minimum it switches back to adding with new bounds. It removes at most one walker
    /// per frame that is ready and off-screen; the break also ends the foreach, since a Dictionary
    /// can't be changed while it is being enumerated.
    /// </summary>
    private void try_to_remove_walker() {
        if (walk_around_units.Count < min_num) {
            is_adding = true;
            min_num = UnityEngine.Random.Range(5, 15);
            max_num = UnityEngine.Random.Range(15, 30);
        }
        foreach (GameObject go in walk_around_units.Keys) {
            if (walk_around_units[go].ready_for_recycle()) {
                float x_pos = go.transform.position.x;
                if (x_pos > 500 || x_pos < -500) {
                    walk_around_units[go].recycle_unit();
                    walk_around_units.Remove(go);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// One time in five the walker is a random owned hero's model; otherwise it is an age prefab
    /// walker_1 to walker_(3 + age), since integer Random.Range excludes its maximum. The container
    /// is placed on y = -124 at an off-screen x, then initialized.
    /// </summary>
    private void add_new_walkers() {
        string age = Define.panel_age.ToString().ToLower();
        GameObject walker_cont = Instantiate(Util.LoadPrefabFromResources("Prefabs/Game/Home/village_walker"));
        GameObject walker;
        bool is_hero = false;
        if (UnityEngine.Random.Range(0, 5) == 0) {
            is_hero = true;
            Hero hero = Game_Data.heroes[Game_Data.sorted_hero_index[UnityEngine.Random.Range(0, Game_Data.sorted_hero_index.Count)]];
            walker = Instantiate(Resources.Load("Prefabs/Creature/Hero/" + Base_Data.creature[hero.type].name_key.ToLower()) as GameObject);
            walker.layer = 8; 
            // Sets a world position before parenting; SetParent keeps the world position by
            // default.
            walker.transform.position = Common.set_v3(0, 0, 430);
        } else {
            walker = Instantiate(Util.LoadPrefabFromResources("Prefabs/Game/Home/" + age + "/walker_" + UnityEngine.Random.Range(1, 4 + (int)Define.panel_age)));
        }
        walker.transform.SetParent(walker_cont.transform);
        walker.transform.Translate(0, 0, z_offset);
        Village_Walker vw = walker_cont.GetComponent<Village_Walker>();
        walk_around_units.Add(walker_cont, vw);
        walker_cont.transform.SetParent(this.transform);
        walker_cont.transform.localPosition = Common.set_v3(get_new_pos(), -124, 0);
        z_offset += 0.5f;
        if (z_offset > 19) {
            z_offset = 0;
        }
        vw.init(is_hero);
    }

    /// <summary>
    /// Draws integer local x from 400 to 6799 until the screen-relative x is beyond ±500, so new
    /// walkers appear out of view.
    /// </summary>
    private float get_new_pos() {
        while (true) {
            float pos = UnityEngine.Random.Range(400, 6800);
            float real_pos = pos + this.transform.localPosition.x;
            if (real_pos > 500 || real_pos < -500) {
                return pos;
            }
        }
    }

    /// <summary>
    /// Turns the formation mask off at once, without the fade clean_formation uses.
    /// </summary>
    private void ta() {
        mask_sp.enabled = false;
    }
}
