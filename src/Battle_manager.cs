/*
 * Drives the battle scene each frame: it feeds the combat manager's computed background speed to
 * the background manager, updates both modules and ticks the double-reward countdown. Map changes
 * close the curtain, request drops from the server, then clear and rebuild the combat map in a
 * coroutine before reopening the curtain. Arena entry follows the same pattern with the arena
 * background. Manual mode slides the combat and god panels and spawns one pet per occupied god
 * slot, kept in slot order so god_pet_attack can pair pets with Game_Data.current_gods. Auto mode
 * flies the pets off and destroys them.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class Battle_manager : MonoBehaviour {
    public delegate void NetCallBackDelegate();
    public NetCallBackDelegate NetCallBack;
    //battle status------------------------
    public GameObject battle_camera;
    public Battle_BG_manager bg_mngr;
    public Battle_Combat_manager combat_mngr;
    private Transform bg_mngr_trans;
    private Transform combat_mngr_trans;
    public Speed_Up speed_up;
    public Transform god_bg_trans;
    public Transform god_skill_trans;
    public GameObject twice_award_obj;
    public Text twice_award_txt;
    /// <summary>
    /// The constructor arguments are replaced in Awake by the values from
    /// Game_Data.current_map_area.
    /// </summary>
    private Map_Area current_map = new Map_Area(1, 1, 1);
    /// <summary>
    /// Pet transforms and Spine components are appended together, so one index refers to one pet in
    /// both lists.
    /// </summary>
    private List<Transform> pet_trans = new List<Transform>();
    private List<SkeletonAnimation> pet_spine = new List<SkeletonAnimation>();
    /// <summary>
    /// Builds both map layers in non-arena mode and copies the current map area before opening the
    /// curtain; arena mode is built later by enter_into_arena with true.
    /// </summary>
    void Awake() {
        bg_mngr_trans = bg_mngr.transform;
        combat_mngr_trans = combat_mngr.transform;
        //init_battle_map----------------------
        bg_mngr.init_battle_map_bg();
        combat_mngr.init_battle_map(false);
        current_map.main_index = Game_Data.current_map_area.main_index;
        current_map.stage_index = Game_Data.current_map_area.stage_index;
        current_map.difficulty = Game_Data.current_map_area.difficulty;
        Define.UI_Root_mngr.open_curtain();
    }
    /// <summary>
    /// The background speed is set before bg_mngr.update_module, so the background moves at this
    /// frame's combat speed.
    /// </summary>
    void Update() {
        update_bg_speed();
        update_twice_award();
        bg_mngr.update_module();
        combat_mngr.update_module();
    }
    void LateUpdate() {
        combat_mngr.lateupdate_module();
    }
    void update_bg_speed() {
        bg_mngr.bg_speed = combat_mngr.count_and_return_bg_speed();
    }
    public GameObject camera {
        get {
            return battle_camera;
        }
        set {
            battle_camera = value;
        }
    }
    /// <summary>
    /// Sends request 1054 with the current level and rebuilds the map right away without waiting
    /// for the reply.
    /// </summary>
    public void switch_map(bool change_major_map = false) {
        Define.UI_Root_mngr.close_curtain();
        ActionParam param = new ActionParam();
        param["BigLevel"] = Game_Data.current_map_area.main_index;
        param["SmallLevel"] = Game_Data.current_map_area.stage_index;
        param["Difficulty"] = Game_Data.current_map_area.difficulty;
        NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream, true);
        Net.Instance.Send(1054, ask_for_drops_callback, param, true);
        // has_call_back stays false until ask_for_drops_callback sets it and stops the timer
        // started on the next line.
        Define.has_call_back = false;
        TimeOutManager.getInstance().start_timer();
        StartCoroutine(reset_map_data(change_major_map));
    }

    /// <summary>
    /// Runs NetCallBack only if it was assigned, then marks the reply as received.
    /// </summary>
    private void ask_for_drops_callback(ActionResult r) {
        if (NetCallBack != null) {
            NetCallBack();
        }
        Define.has_call_back = true;
        TimeOutManager.getInstance().stop_timer();
    }
    /// <summary>
    /// Clears combat, rebuilds the background only on a major map change, waits one frame before
    /// rebuilding the combat map, and reopens the curtain 1.5 seconds later.
    /// </summary>
    System.Collections.IEnumerator reset_map_data(bool change_major_map) {
        combat_mngr.clean_all();
        if (change_major_map) {
            bg_mngr.init_battle_map_bg();
        }
        yield return null;
        combat_mngr.init_battle_map(false);
        yield return new WaitForSeconds(1.5f);
        Define.UI_Root_mngr.open_curtain();
    }
    /// <summary>
    /// Passes true so the background is rebuilt through init_battle_map_bg.
    /// </summary>
    public void switch_to_pve() {
        speed_up.gameObject.SetActive(false);
        switch_map(true);
    }
    public void switch_to_pvp() {
        speed_up.gameObject.SetActive(true);
        Define.UI_Root_mngr.close_curtain();
        StartCoroutine(enter_into_arena());
    }
    /// <summary>
    /// Waits a frame after clean_all, then builds the arena background and the combat map in arena
    /// mode; after one second it reopens the curtain and slides the UI to PvP.
    /// </summary>
    System.Collections.IEnumerator enter_into_arena() {
        combat_mngr.clean_all();
        yield return null;
        bg_mngr.init_arena_bg();
        combat_mngr.init_battle_map(true);
        yield return new WaitForSeconds(1f);
        Define.UI_Root_mngr.open_curtain();
        Define.UI_Root_mngr.slider_to_pvp();
    }
    /// <summary>
    /// Any running shake is stopped first so tweens don't stack; last_time is the duration in
    /// seconds and power the strength, with vibrato 40.
    /// </summary>
    public void shake_screen(float last_time = 1, int power = 30) {
        stop_shake_screen();
        battle_camera.transform.DOShakePosition(last_time, power, 40);
    }
    /// <summary>
    /// DOKill cancels every tween on the camera transform, then the camera snaps to its resting
    /// spot: y 154 in PvP or 368 otherwise when is_lay_down_device is true, and y 0 in all other
    /// cases.
    /// </summary>
    public void stop_shake_screen() {
        battle_camera.transform.DOKill();
        if (Define.UI_Root_mngr.is_lay_down_device()) {
            if (Define.is_pvp_fighting) {
                battle_camera.transform.localPosition = Common.set_v3(0, 154, -10);
            }
            else {
                battle_camera.transform.localPosition = Common.set_v3(0, 368, -10);
            }
        }
        else {
            battle_camera.transform.localPosition = Common.set_v3(0, 0, -10);
        }
    }
    /// <summary>
    /// Moves the combat layer to y 24 and both god panels to -220 over 0.4s;
    /// switch_to_auto_battle_mode moves them back to 244 and 0.
    /// </summary>
    public void switch_to_manual_battle_mode(bool need_god_pet = true) {
        bg_mngr.switch_to_manual_battle_mode();
        combat_mngr_trans.DOLocalMoveY(24, 0.4f);
        god_bg_trans.DOLocalMoveY(-220, 0.4f);
        god_skill_trans.DOLocalMoveY(-220, 0.4f);

        if (need_god_pet) {
            add_god_pet();
        }
    }
    public void switch_to_auto_battle_mode() {
        bg_mngr.switch_to_auto_battle_mode();
        combat_mngr_trans.DOLocalMoveY(244, 0.4f);
        god_bg_trans.DOLocalMoveY(0, 0.4f);
        god_skill_trans.DOLocalMoveY(0, 0.4f);
        remove_god_pet();
    }
    /// <summary>
    /// Spawns a pet for each slot with a positive god id, starting at x -500 and moving in over one
    /// second to x -100 - 70*i, so slot 2 lands at -240 even when earlier slots are empty.
    /// </summary>
    void add_god_pet() {
        pet_trans.Clear();
        pet_spine.Clear();
        for (int i = 0; i < 3; i++) {
            if (Game_Data.current_gods[i] > 0) {
                God god = Game_Data.gods[Game_Data.current_gods[i]];
                string pet_key = Base_Data.god[god.type].pet_key;
                GameObject pet = Instantiate(Util.LoadPrefabFromResources("Prefabs/Game/Pet/" + pet_key)) as GameObject;
                pet_trans.Add(pet.transform);
                pet_spine.Add(pet.GetComponent<SkeletonAnimation>());
                pet.transform.SetParent(this.transform);
                pet.transform.localPosition = Common.set_v3(-500, 250, 500);
                pet.transform.DOLocalMove(Common.set_v3(-100 - i * 70, 150, 500), 1);
            }
        }
    }
    /// <summary>
    /// Each pet is flipped, raised to y 350 and sent to x -500; go is captured per iteration, so
    /// each OnComplete destroys its own pet when the horizontal tween ends.
    /// </summary>
    void remove_god_pet() {
        for (int i = 0; i < pet_trans.Count; i++) {
            GameObject go = pet_trans[i].gameObject;
            pet_spine[i].skeleton.flipX = true;
            pet_trans[i].DOLocalMoveY(350, 0.4f);
            pet_trans[i].DOLocalMoveX(-500, 1f).OnComplete(() => {
                Destroy(go);
            });
        }
        pet_trans.Clear();
    }
    /// <summary>
    /// Does nothing during the tutorial or when no enemies remain; otherwise fires a pet_ammo
    /// missile from 60 units above a random equipped god's pet at the first enemy.
    /// </summary>
    public void god_pet_attack(int combo) {
        if (TutoralManager.getInstance().getTutoralState()) return;
        if (Singleton<FightManager>.GetInstance().enemyGroup.fightUnits.Count <= 0) return;
        List<Transform> pet_trans_list = new List<Transform>();
        List<God> god_list = new List<God>();
        int pet_index = 0;
        // pet_index advances only on occupied slots, matching add_god_pet's order: with slots [0,
        // 5, 7], pet_trans[0] belongs to slot 1.
        for (int i = 0; i < 3; i++) {
            if (Game_Data.current_gods[i] > 0) {
                pet_trans_list.Add(pet_trans[pet_index]);
                pet_index++;
                god_list.Add(Game_Data.gods[Game_Data.current_gods[i]]);
            }
        }
        if (pet_trans_list.Count <= 0) return;
        int index = UnityEngine.Random.Range(0, pet_trans_list.Count);
        Transform attacker_tp = pet_trans_list[index];
        God god = god_list[index];
        string pet_key = Base_Data.god[god.type].pet_key;
        GameObject skill = Instantiate(Util.LoadPrefabFromResources("Prefabs/Game/Pet/pet_ammo")) as GameObject;
        skill.transform.SetParent(combat_mngr_trans);
        skill.transform.position = attacker_tp.position + Common.set_v3(0, 60, 0);

        FightUnit targetUnit = Singleton<FightManager>.GetInstance().enemyGroup.fightUnits[0];
        // combo is taken as milliseconds, so 1500 gives a 1.5 second flight.
        float flightTime = (float)combo / 1000;
        skill.GetComponent<God_Pet_Missile>().init(targetUnit, flightTime);
    }
    /// <summary>
    /// Counts down in unscaled time so speed-up doesn't shorten it; the badge shows only while
    /// speed_up is hidden, and 3725.8 seconds left displays as 01:02:05.
    /// </summary>
    void update_twice_award() {
        if (Game_Data.DoubleRewardExpiredTime > 0) {
            Game_Data.DoubleRewardExpiredTime -= Time.unscaledDeltaTime;
            twice_award_obj.SetActive(!speed_up.gameObject.activeSelf);
            TimeSpan t = new TimeSpan(0, 0, (int)Game_Data.DoubleRewardExpiredTime);
            twice_award_txt.text = t.ToString();
        }
        else {
            twice_award_obj.SetActive(false);
        }
    }
}
