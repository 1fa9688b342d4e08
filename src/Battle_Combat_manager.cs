/*
 * Runs one side-scrolling battle scene, frame by frame. A state machine moves through Resting,
 * Skilling, Preparing and Fighting, with Interval between waves and Stopping at the end. Along the
 * way, coroutines spawn the player's heroes, monster waves, boss groups or arena opponents through
 * the FightManager singleton. The owner calls init_battle_map first, then update_module and
 * lateupdate_module every frame: the late call advances the state and ticks FightManager and
 * BuffManager, and the early call scrolls this transform by the stored background speed. Every
 * network request is gated on the shared Define.has_call_back flag, which the sender clears and
 * the callback sets again. Units leaving play are moved far away and queued in need_clean_queue,
 * then destroyed in batches once more than ten seconds old.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

/// <summary>
/// Unity's own Update here only dispatches pending drop requests. The frame logic runs through
/// update_module and lateupdate_module, which the owning manager calls.
/// </summary>
public class Battle_Combat_manager : MonoBehaviour {
    /// <summary>
    /// Parent for the god background object that release_god_skill instantiates.
    /// </summary>
    public Transform god_bg_trans;
    public Transform god_skill_trans;
    /// <summary>
    /// Shown only in arena battles, where pvp_timer_txt displays the remaining time as minutes and
    /// seconds.
    /// </summary>
    public GameObject pvp_timer_obj;
    public UnityEngine.UI.Text pvp_timer_txt;

    /// <summary>
    /// The last value from count_and_return_bg_speed. move_combat_root translates this transform by
    /// its negation each frame, so a positive speed shifts the battlefield left and a negative one
    /// shifts it right.
    /// </summary>
    private float bg_speed;
	/// <summary>
	/// Set by ready_to_fight_boss. When the current normal wave is cleared, it turns the battle
	/// into the Boss type; it is cleared after the boss is beaten, after certain defeats, or by
	/// clean_all.
	/// </summary>
	private bool  active_boss = false;
    private Define.Battle_type battle_type;
    /// <summary>
    /// Counts the groups and packs spawned on the current map. build_monster_team resets it to
    /// zero, and check_fighting_state_and_try_to_switch_to_resting compares it with the map's
    /// wave_count.
    /// </summary>
    private int packs_count;

    private Define.Battle_overall_state battle_state;
    /// <summary>
    /// While true, check_state_and_update does nothing. The spawning coroutines set it for as long
    /// as they are creating units, and end-of-battle paths set it to freeze the state until
    /// clean_all clears it.
    /// </summary>
    private bool  state_lock = false;
    private Dictionary<Hero, FightUnit> hero_to_fight_unit = new Dictionary<Hero, FightUnit>();
    /// <summary>
    /// Maps each ally unit to its formation slot; update_unit_position turns the slot into a target
    /// x. enemy_unit_line_index does the same for arena opponents.
    /// </summary>
    private Dictionary<FightUnit, int>  fight_unit_line_index = new Dictionary<FightUnit, int>();
    private Dictionary<FightUnit, int>  enemy_unit_line_index = new Dictionary<FightUnit, int>();
    /// <summary>
    /// Set as a side effect of get_rightest_ally_position and returned by get_rightest_trans. It
    /// keeps its old value when no ally is alive.
    /// </summary>
    private Transform rightest_trans;
    /// <summary>
    /// Seconds left in an arena fight. It only counts down while Fighting, and reaching zero
    /// decides the match by surviving heroes.
    /// </summary>
    private float pvp_timer;
    /// <summary>
    /// A countdown shared by Resting and Skilling. Setting it to positive infinity holds Resting
    /// until get_drops_callback, reset_resting_time or clean_all restores a finite time.
    /// </summary>
    private float timer_by_second = Define.battle_rest_time;
    /// <summary>
    /// Allies walking off to the left are listed here until destory_all_retreat_unit batches them.
    /// retreat_monster holds enemies walking off to the right.
    /// </summary>
    private List<FightUnit> retreat_unit = new List<FightUnit>();
    private List<FightUnit> retreat_monster = new List<FightUnit>();
    /// <summary>
    /// Reward message from the server response, shown by delay_time_win two seconds after it
    /// arrives.
    /// </summary>
    private string        win_result = string.Empty;
    /// <summary>
    /// Keeps try_to_pop_ad to a single roll per boss fight. build_boss_team and reborn_all_unit
    /// clear it.
    /// </summary>
    private bool          is_pop_ad_exist = false;
    private FightManager  fight_mngr;
    /// <summary>
    /// Batches of units already moved out of view, in the order they were queued, each stamped with
    /// the time it was created. Batches older than ten seconds are destroyed when Resting ends or
    /// when clean_all runs.
    /// </summary>
    private Queue<Destroy_Obj> need_clean_queue = new Queue<Destroy_Obj>();
    /// <summary>
    /// Zero means nothing is pending, 1 means ask_for_drops and 2 means get_drops. Update performs
    /// the pending request once has_call_back is true.
    /// </summary>
    private int  drops_apply_state = 0;
    /// <summary>
    /// build_boss_team fills these from the boss table for the current map, and create_boss_group
    /// uses them.
    /// </summary>
    private List<int> monster_gp_list;
    private int       monster_gp_level;
    /// <summary>
    /// Coin objects spawned by drop_some_coins. The chest animation later slides them together and
    /// destroys them.
    /// </summary>
    private List<GameObject> gold_list = new List<GameObject>();
    private List<GameObject> clouds_list = new List<GameObject>();
    /// <summary>
    /// Only one god background exists at a time; release_god_skill destroys the previous one before
    /// creating the next.
    /// </summary>
    private GameObject god_bg;

    /// <summary>
    /// Coroutine handles are kept so that clean_all can stop spawning that is still in progress.
    /// </summary>
    private IEnumerator _CreateMineUnit;
    private IEnumerator _create_monster_pack;
    private IEnumerator _create_monster_group;
    private IEnumerator _create_boss_group;
    private IEnumerator _add_enemy_team;
    private IEnumerator _add_friend_pvp_team;
    private IEnumerator _reset_ally;

    // ------------------------------------------------------------
    //                        自身初始化
    // ------------------------------------------------------------
    /// <summary>
    /// 初始化
    /// </summary>
    public void init_battle_map(bool is_pvp){
        // Arena battles use their own rest time and a visible 180-second clock. Normal battles
        // hide the clock.
        if(is_pvp){
            this.battle_type = Define.Battle_type.Arena;
            this.timer_by_second = Define.arena_rest_time;
            pvp_timer_obj.SetActive(true);
            pvp_timer = 180f;
            this.refresh_pvp_timer();

        }else{
            this.battle_type = Define.Battle_type.Normal;
            pvp_timer_obj.SetActive(false);
        }

        // Init starts the hero-spawning coroutine. That coroutine waits one frame before creating
        // its first unit.
        this.Init();
        // Starting in Resting means the rest timer runs down before the first enemy team is built.
        this.battle_state = Define.Battle_overall_state.Resting;
    }



    /// <summary>
    /// 更新系统
    /// </summary>
    public void update_module() {
        // While a map loads, nothing scrolls and the arena clock is paused.
        if (Define.UI_Root_mngr.is_loading_map()) {
            return;
        }

        if(battle_state == Define.Battle_overall_state.Stopping){
            return;
        }

        
		
		// Uses the stored bg_speed, which only changes when count_and_return_bg_speed runs.
		this.move_combat_root();

        if(this.battle_state == Define.Battle_overall_state.Fighting){
            if(this.battle_type == Define.Battle_type.Arena){
                // The clock runs only while Fighting. The timeout itself is detected in
                // check_fighting_state_and_try_to_switch_to_resting.
                this.pvp_timer -= Time.deltaTime;
                this.refresh_pvp_timer();
            }
        }
        
    }


    /// <summary>
    /// 后更新模块(在update_module之后)
    /// </summary>
    public void lateupdate_module(){

        if (Define.UI_Root_mngr.is_loading_map()) {
            return;
        }
        
        // The state check comes first, so a switch to Stopping on this frame also skips the unit
        // updates below.
        check_state_and_update();
        if(battle_state == Define.Battle_overall_state.Stopping){
            return;
        }
        
        
        // In Resting, Skilling and Preparing, this class walks the allies into formation itself
        // and only buffs are ticked. In Fighting and Interval, FightManager drives the units
        // instead.
        if(battle_state != Define.Battle_overall_state.Fighting && battle_state != Define.Battle_overall_state.Interval){
            update_unit_position();
			Singleton<BuffManager>.GetInstance ().OnUpdate (); 
			// 如果是 buff 的话,可执行完成后才会回收,所以不会有问题
			Singleton<BuffManager>.GetInstance().OnDoCheckout(); 
        }else{
            //如果是 武将&怪物的话,执行完成后，才会检查
            Singleton<FightManager>.GetInstance().OnUpdate();
            Singleton<BuffManager>.GetInstance().OnUpdate();

            //因为是武将,在执行完成后，立即回收,对于执行是存在问题的
            Singleton<FightManager>.GetInstance().OnDoCheckout();//这儿顺序也不能更换
            Singleton<BuffManager>.GetInstance().OnDoCheckout();//每一帧均回收
        }
        // Retreating monsters keep walking away in every state except Stopping.
        update_monster_retreat();
    }


    /// <summary>
    /// 自我的初始化
    /// </summary>
    private void Init() {
		// With the hero map empty, add_new_hero creates a fresh unit for every listed hero.
		hero_to_fight_unit.Clear ();
        InitFightManager();
    }

    /// <summary>
    /// 初始化战斗管理器
    /// </summary>
    private void InitFightManager() {
        fight_mngr = Singleton<FightManager>.GetInstance();
        
        //fightUnit mine
        _CreateMineUnit = CreateMineUnit();
        StartCoroutine(_CreateMineUnit);
    }

    private IEnumerator CreateMineUnit() {
        // Spawning starts on the frame after init_battle_map.
        yield return null;
        
        //绘制出战斗单元
        List<int> list_copy;
        if(battle_type == Define.Battle_type.Arena){
            // The index list is copied under a lock so that the loop runs on a snapshot. One hero
            // is created per frame.
            lock(typeof(Game_Data))
            {
                list_copy = new List<int> (Game_Data.the_arena_hero_index);
            }
            for (int i = 0; i < list_copy.Count; i++) {
                Hero hero = Game_Data.heroes[list_copy[i]];
                this.add_new_hero(hero, i);
                yield return null;
            }
            
        }else {
            lock(typeof(Game_Data))
            {
                list_copy = new List<int> (Game_Data.the_army_hero_index);
            }
            for (int i = 0; i < list_copy.Count; i++) {
                Hero hero = Game_Data.heroes[list_copy[i]];
                this.add_new_hero(hero, i);
                yield return null;
            }
        }
        
        // core_creature starts as the number of listed heroes. A value of zero or less counts as
        // defeat, and try_to_pop_ad compares it with half the army size.
        fight_mngr.mineGroup.core_creature = list_copy.Count;

    }

    private void add_new_hero(Hero hero, int i) {
        // A hero that already has a unit keeps it, so repeated calls do not duplicate units.
        if (!hero_to_fight_unit.ContainsKey(hero)) {
            //需要计算下战斗组特定位置
            Vector3 pos = fight_mngr.mineGroup.pos[i];
            pos.x -= this.transform.position.x;
            fight_mngr.AddHero(hero, false, pos, i); 
            // The last entry of mineGroup.fightUnits is taken as the new hero's unit and
            // registered with slot i.
            hero_to_fight_unit.Add(hero, fight_mngr.mineGroup.fightUnits[fight_mngr.mineGroup.fightUnits.Count-1]);
            fight_unit_line_index.Add(hero_to_fight_unit[hero], i);
        }
    }



    // ------------------------------------------------------------
    //                        关卡状态控制
    // ------------------------------------------------------------
    /// <summary>
    /// 计算并返回背景速度
    /// </summary>
    public float count_and_return_bg_speed(){
        // Stopping halts all scrolling.
        if(this.battle_state == Define.Battle_overall_state.Stopping){
            this.bg_speed = 0f;
        }else  if(battle_state == Define.Battle_overall_state.Preparing){
            float old_speed = bg_speed;
            // While the nearest living enemy is beyond the trigger distance, the scene rushes
            // forward. With no living enemies, the position is positive infinity, so it keeps
            // rushing.
            float now_pos = get_leftest_enemy_position();
            this.bg_speed = 0f;
            if(now_pos > Define.BG_Rush_trigger_distance){
                this.bg_speed = Define.BG_Rush_Speed;
            }else {
                // In a boss battle whose first boss has attribute id 902, the scene scrolls
                // backwards once the enemy is more than 20 units inside the trigger distance.
                // Define.current_boss must hold at least one unit for this check.
                if (battle_type == Define.Battle_type.Boss && now_pos < Define.BG_Rush_trigger_distance - 20f && Define.current_boss[0].fightUnitAttribute.id == 902) {
                    bg_speed = -600f;
                }
            }
        }else{
            // Other states track the rightmost living ally. When Fighting with enemies present,
            // the tracked point moves a quarter of the way toward the leftmost enemy: an ally at
            // 100 and an enemy at 300 give 150.
            float now_pos = this.get_rightest_ally_position();
            if (battle_state == Define.Battle_overall_state.Fighting && fight_mngr.enemyGroup.fightUnits.Count > 0) {
                now_pos += (this.get_leftest_enemy_position() - now_pos)/4f;
            }

            // Each state has its own thresholds. Above the right threshold the scene scrolls
            // forward, below the left one it scrolls back, and between them it stops. A position
            // of negative infinity (no living ally) never triggers the backward scroll.
            if(now_pos >= Define.bg_move_right_trigger_distance[battle_state]){

                this.bg_speed = Define.BG_Move_Speed;
            }else if(now_pos <= Define.bg_move_left_trigger_distance[battle_state]
                    && now_pos > float.NegativeInfinity){

                this.bg_speed = 0f-Define.BG_Move_Speed;
            }else{

                this.bg_speed = 0f;
            }
        }
        return this.bg_speed;
    }

    /// <summary>
    /// 获取背景速度
    /// </summary>
    public float get_bg_speed(){
        return this.bg_speed;
    }


    /// <summary>
    /// 获取我方最右方的位置
    /// </summary>
    private float get_rightest_ally_position(){
        // Returns negative infinity when every ally is dead. Otherwise it returns the largest x
        // and records that unit's transform.
        float ret = float.NegativeInfinity;
        foreach(Hero o in hero_to_fight_unit.Keys){
            if(hero_to_fight_unit[o].IsDead()){continue;}
            if(hero_to_fight_unit[o].transform.position.x > ret){
                rightest_trans = hero_to_fight_unit[o].transform;
                ret = Mathf.Max(rightest_trans.position.x, ret);
            }
        }
        return ret;
    }

    /// <summary>
    /// 获取敌方最左方的位置
    /// </summary>
    private float get_leftest_enemy_position(){
        // Returns positive infinity when no enemy is alive.
        float ret = float.PositiveInfinity;
        foreach(FightUnit o in fight_mngr.enemyGroup.fightUnits){
            if(o.IsDead()){continue;}
            ret = Mathf.Min(o.transform.position.x, ret);
        }
        return ret;
    }

    /// <summary>
    /// 检查状态和更新
    /// </summary>
    private void check_state_and_update(){
        // A lock or the Stopping state freezes the state machine. Interval has no check of its
        // own; create_monster_pack leaves it by setting Fighting.
        if(this.state_lock){return;}
        if(battle_state == Define.Battle_overall_state.Stopping){
            return;
        }
        switch(this.battle_state){
            case Define.Battle_overall_state.Resting:
                this.check_resting_state_and_try_to_switch_to_skilling();
                break;

            case Define.Battle_overall_state.Skilling:
                this.check_skilling_state_and_try_to_switch_to_preparing();
                break;

            case Define.Battle_overall_state.Preparing:
                this.check_preparing_state_and_try_to_switch_to_fighting();
                break;

            case Define.Battle_overall_state.Fighting:
                this.check_fighting_state_and_try_to_switch_to_resting();
                break;

            case Define.Battle_overall_state.Interval:
                break; 
        }
    }

    private void check_resting_state_and_try_to_switch_to_skilling(){
        // 如果获取奖励正在执行，这儿需要跳过
		if(!Define.has_call_back){
			return;
		}
        
        this.timer_by_second -= Time.deltaTime;
        if(this.timer_by_second <= 0f){

            //清除掉多余的
            while(need_clean_queue.Count > 0){
                // Batches are queued in time order, so flushing stops at the first batch that is
                // ten seconds old or younger.
                if ((DateTime.Now - need_clean_queue.Peek().add_time).TotalSeconds > 10d) {
                    destroy_one_group_obj();
                } else {break;}
            }
            
            // A new batch receives every enemy unit, and the whole batch is destroyed on a later
            // flush.
            Destroy_Obj obj_group = new Destroy_Obj();
            obj_group.add_time = DateTime.Now;
            obj_group.obj_list = new List<FightUnit>();
            need_clean_queue.Enqueue(obj_group);

            this.fight_mngr.enemyGroup.destroy_all_unit (obj_group.obj_list);
            
            // Retreated allies go into a separate batch of their own.
            this.destory_all_retreat_unit();
            
            this.battle_state = Define.Battle_overall_state.Skilling;
            // Skilling lasts one second.
            this.timer_by_second = 1f;
            
            // Allied passive skills are initialised before every ally is healed to full.
            fight_mngr.InitMinePassiveSkill();//各种突变初始化
            foreach (FightUnit o in fight_mngr.mineGroup.fightUnits) {
                o.currentHp = o.MaxHP;
            }
        }
    }
    
    private void check_skilling_state_and_try_to_switch_to_preparing(){
        
        this.timer_by_second -= Time.deltaTime;
        if(this.timer_by_second <= 0f){
            // The builders set state_lock or a new state as soon as they start, so this does not
            // fire again on the next frame.
            this.check_and_rebuild_enemy_team();
        }
    }

    private void check_preparing_state_and_try_to_switch_to_fighting(){
        // Combat begins once the gap between the leftmost enemy and the rightmost ally drops below
        // fighting_trigger_distance. Allies and enemies then search for targets, except enemies
        // with attribute id 902.
        if(this.get_leftest_enemy_position() - this.get_rightest_ally_position() < Define.fighting_trigger_distance){
            foreach (FightUnit u in this.fight_mngr.mineGroup.fightUnits) {
                u.changeMachineState(StateType.SearchTargetState);
                
            }
            foreach (FightUnit u in this.fight_mngr.enemyGroup.fightUnits) {
                if (u.fightUnitAttribute.id == 902) {
                    continue;
                }
                u.changeMachineState(StateType.SearchTargetState);
            }
            this.battle_state = Define.Battle_overall_state.Fighting;
        }
    }

    private void check_fighting_state_and_try_to_switch_to_resting(){

        // On arena timeout, living heroes are counted on each side, and the player wins only with
        // strictly more; three against three is a loss. The result runs two seconds later through
        // Invoke by method name.
        if(this.battle_type == Define.Battle_type.Arena && this.pvp_timer <= 0f){
            
            this.state_lock = true;
            this.battle_state = Define.Battle_overall_state.Stopping;
            int my_value = 0;
            int enemy_value = 0;
            foreach (FightUnit u in this.fight_mngr.mineGroup.fightUnits) {
                if (u.fightUnitAttribute.armyType == ArmyType.Hero && u.currentHp > 0) {
                    my_value += 1;
                }
            }
            foreach (FightUnit u in this.fight_mngr.enemyGroup.fightUnits) {
                if (u.fightUnitAttribute.armyType == ArmyType.Hero && u.currentHp > 0) {
                    enemy_value += 1;
                }
            }
            Define.UI_Root_mngr.battle_mngr.speed_up.reset_speed();
            if (my_value > enemy_value) {
                Define.UI_Root_mngr.set_temply_forbidon_lay_down(true);//禁止挂起，要不回退到总站后会有问题
                
                if (Define.is_friend_pvp) {//直接胜利
                    Invoke ("friend_win", 2f);
                } else {
                    Invoke ("delay_time_pvp_win", 2f);
                }
                
            } else {
                Define.UI_Root_mngr.set_temply_forbidon_lay_down(true);//禁止挂起，要不回退到总站后会有问题
                
                if (Define.is_friend_pvp) { //直接失败
                    Invoke ("friend_lose", 2f);
                } else {
                    Invoke ("delay_time_pvp_lose", 2f);
                }
            }
            
            return;
        }
        
        //检查当前状态是否需要调整
		if(!this.is_ally_alive() || fight_mngr.mineGroup.core_creature <= 0){//我方大军覆没
            switch(this.battle_type){
                case Define.Battle_type.Normal:
				// If a boss was pending in a normal battle, the pending boss is dropped and the
				// map switches without stopping. Otherwise the battle stops and returns to the
				// large map.
				if (this.active_boss == true) {
					this.active_boss = false;
					this.battle_type = Define.Battle_type.Normal;
					Define.UI_Root_mngr.battle_mngr.switch_map(false);

				} else {
                    //停止战斗
                    this.state_lock = true;
                    this.battle_state = Define.Battle_overall_state.Stopping;

                    //退出到大地图
                    Define.UI_Root_mngr.battle_mngr.switch_map (false);

				}

                    break;

                case Define.Battle_type.Boss:
                    //停止战斗
                    this.state_lock = true;
                    // In a boss defeat the state stays Fighting but is locked. Clearing
                    // has_call_back blocks every other request until delay_time_lose sets it again
                    // two seconds later.
                    Define.has_call_back = false;
					Define.UI_Root_mngr.manual_mngr.clear_all_notes();
					Define.UI_Root_mngr.set_temply_forbidon_lay_down(true);
					Define.UI_Root_mngr.manual_mngr.close_pop_ad();
					Invoke("delay_time_lose", 2f);
                    break;

                case Define.Battle_type.Arena:
                    //停止战斗
                    Define.UI_Root_mngr.battle_mngr.speed_up.reset_speed();
                    this.state_lock = true;
                    this.battle_state = Define.Battle_overall_state.Stopping;
                    Define.UI_Root_mngr.set_temply_forbidon_lay_down(true);//禁止挂起，要不回退到总站后会有问题
                    if (Define.is_friend_pvp) {
                        Invoke ("friend_lose", 2f);
                    } else {
                        Invoke ("delay_time_pvp_lose", 2f);
                    }
                    break;
            }
        }else if(!this.is_enemy_alive()) {//敌人大军覆没
            switch(this.battle_type){
                case Define.Battle_type.Normal:
                    // A pending boss turns the battle into Boss type. After one second of rest and
                    // an ally rebuild, the Resting-to-Skilling path builds the boss team.
                    if(this.active_boss){
						Define.UI_Root_mngr.switch_to_manual_battle_mode();
                        this.timer_by_second = 1f;
                        this.battle_state = Define.Battle_overall_state.Resting;
                        this.battle_type = Define.Battle_type.Boss;
                        this.check_and_rebuild_ally_team();
                    }else{
                        
                        Map_Area current_map = Game_Data.current_map_area;
                        // When every wave of the map is done, the wave counter rises and allies
                        // rest. If the tutorial state reads false, a drop claim is queued and the
                        // rest timer is held at infinity until get_drops_callback resets it.
                        if(this.packs_count >= Base_Data.map_monster[current_map.main_index][current_map.stage_index][current_map.difficulty].wave_count){

							Define.battle_wave_count ++;
                            this.battle_state = Define.Battle_overall_state.Resting;
                            if (!TutoralManager.getInstance().getTutoralState()) {
                                this.drops_apply_state = 2;
                                this.timer_by_second = float.PositiveInfinity;
                            } else {
                                this.timer_by_second = Define.battle_rest_time;
                            }
                            this.check_and_rebuild_ally_team();
                        }else{
                            // With waves remaining, the state goes to Interval, and the new pack
                            // joins the fight. For example, with wave_count 3, the first group
                            // makes packs_count 1 and two further packs reach 3, ending the map.
                            this.battle_state = Define.Battle_overall_state.Interval;
                            this.add_new_pack_monster();
                            
                            
                        }

                    }
                    break;

                case Define.Battle_type.Boss:
                    //大胜
                    if(retreat_monster.Count > 0){
                        foreach(FightUnit m in retreat_monster){
							Util.SafeDestroy(m.gameObject);
                        }
                        retreat_monster.Clear();
                    }

                    this.active_boss = false;
			Define.battle_wave_count = 0;
                    this.battle_type = Define.Battle_type.Normal; 
                    this.battle_state = Define.Battle_overall_state.Resting;//这样直接地到下一个战场打，战斗方应该是在清理的过程中，
                    this.timer_by_second = float.PositiveInfinity;

				    this.check_and_rebuild_ally_team();

				    Define.UI_Root_mngr.manual_mngr.clear_all_notes();

				    // The reward request is only sent once the start-battle tutorial state is set.
				    if(TutoralManager.getInstance().get_tutoral_state(Define.Tutoral_Type.StartBattleTutoral)){
						apply_battle_win();
				    }
                    break;

				// In the arena, clearing the enemy team is a win, shown after two seconds.
				case Define.Battle_type.Arena:
                    //停止战斗
                    Define.UI_Root_mngr.battle_mngr.speed_up.reset_speed();
                    this.state_lock = true;
                    this.battle_state = Define.Battle_overall_state.Stopping;

                    //进入下一轮pvp
                    if (Define.is_friend_pvp) {
                        Invoke ("friend_win", 2f);
                    } else {
                        Invoke ("delay_time_pvp_win", 2f);
                    }
                    break;
            }
        }
		
        //试探弹出一个看广告出现的layer
        try_to_pop_ad();

    }

    /// <summary>
    /// Waits until no request is pending. It switches to Risk_Menu only when the home camera is
    /// active and the current UI is not Fish_menu, then opens the defeat layer.
    /// </summary>
    private IEnumerator pop_failure_window(){
        while(!Define.has_call_back){
            yield return null;
        }

		if(Define.UI_Root_mngr.home_mngr.camera.activeSelf && UI_Root_manager.get_current_ui() != Define.UI_submenu.Fish_menu)
		{
			Define.UI_Root_mngr.switch_to_submenu(Define.UI_submenu.Risk_Menu, true, false);
		}

		Define.UI_Root_mngr.open_tuan_mie_layer ();
    }

    /// <summary>
    /// 试探添加一个可以复活的图腾
    /// </summary>
    private void try_to_pop_ad(){
        // Fires once per boss fight, when core_creature falls to half the army or below (five
        // heroes gives two). It rolls 0 to 99 against reborn_rate, and the flag is set even when
        // the roll fails.
        if(is_pop_ad_exist){return;}

        if(battle_type == Define.Battle_type.Boss && this.battle_state == Define.Battle_overall_state.Fighting){
            if(fight_mngr.mineGroup.core_creature <= Game_Data.the_army_hero_index.Count/2){
                if(UnityEngine.Random.Range(0,100) < Define.reborn_rate){
                    Define.UI_Root_mngr.manual_mngr.add_pop_ad();
                }
                is_pop_ad_exist = true;
            }
        }
    }

	/// <summary>
	/// 当复活时，将所有死亡状态的单位复活
	/// </summary>
	public void reborn_all_unit(){
		// Clearing the flag allows another roll later in the same fight.
		this.is_pop_ad_exist = false;

		// The loop walks backwards because RemoveAt shifts the later entries. Dead units that are
		// not heroes stay in the dead list.
		for(int i= fight_mngr.mineGroup.deadFightUnits.Count-1; i>=0; i--){
			FightUnit u = fight_mngr.mineGroup.deadFightUnits[i];

			if (u.fightUnitAttribute.armyType == ArmyType.Hero)
			{
			    // The revive effect is attached to the unit's head. When its animation ends, the
			    // sprite fades over 0.2 seconds and its parent object is destroyed.
			    GameObject obj = Singleton<ResourcesManager>.GetInstance().CreatePrefab(Define.SkillEffects_Path + "ReviveSkill_Effect");
			    obj.transform.SetParent(u.headEffectGameObject.transform);
			    obj.transform.eulerAngles = u.spineTransform.localEulerAngles;
			    obj.transform.localPosition = new Vector3(0, 0, -1);
                tk2dSpriteAnimator animator = obj.GetComponentInChildren<tk2dSpriteAnimator>();
			    if (animator != null)
			    {
			        tk2dSprite tksprite = animator.GetComponent<tk2dSprite>();
			        animator.AnimationCompleted = (sprite, clip) =>
			        {
			            tksprite.DOFade(0f, 0.2f).OnComplete(() =>
			            {
			                Util.SafeDestroy(tksprite.transform.parent.gameObject);
			            });
			        };
			    }
			    u.Revive();
				fight_mngr.mineGroup.fightUnits.Add (u);
				fight_mngr.mineGroup.deadFightUnits.RemoveAt (i);
			}

		}
	}

	/// <summary>
	/// 延时显示回调
	/// </summary>
	private void delay_time_win(){
		// Restores the request flag cleared by the Boss-defeat and reward paths, then shows the
		// win layer with the stored server message.
		Define.has_call_back = true;
		Define.UI_Root_mngr.manual_mngr.open_win_layer(this.win_result);
	}

	private void delay_time_lose(){
		Define.has_call_back = true;
		Define.UI_Root_mngr.manual_mngr.open_lose_layer();
	}

	/// <summary>
	/// These wrappers exist so Invoke can call the arena result senders by name.
	/// </summary>
	private void delay_time_pvp_lose(){
		this.apply_pvp_lose();
	}
	private void delay_time_pvp_win(){
		this.apply_pvp_win();
	}

	private void friend_win () {
		// Friend matches show a local popup under the UI root and send no request.
		GameObject prefab = Resources.Load ("Prefabs/UI/Popmenu/friend_win_layer") as GameObject;
		GameObject ui_g = (GameObject)Instantiate(prefab);
		ui_g.transform.SetParent (Define.UI_Root_mngr.transform);

	}

	private void friend_lose () {
		GameObject prefab = Resources.Load ("Prefabs/UI/Popmenu/friend_lose_layer") as GameObject;
		GameObject ui_g = (GameObject)Instantiate(prefab);
		ui_g.transform.SetParent (Define.UI_Root_mngr.transform);

	}
	/// <summary>
	/// 第一次胜利
	/// </summary>
	private void apply_battle_win(){
		//再去获取掉落物品然后改动	
        if(!Define.has_call_back){
            Invoke("delay_apply_battle_win", 0.1f);
        }
		this.delay_apply_battle_win();
		
	}

    private void delay_apply_battle_win(){
        // Polls every 0.1 seconds until no request is pending. CancelInvoke before rescheduling
        // keeps a single pending poll.
        if(!Define.has_call_back){
            CancelInvoke("delay_apply_battle_win");
            Invoke("delay_apply_battle_win", 0.1f);
            return;
        }
        // Sends request 1069 for the battle reward and marks a request as outstanding.
        NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream, true);
        Net.Instance.Send(1069, RequestFightRewardClick,null,true);
        Define.has_call_back =false;
        TimeOutManager.getInstance().start_timer();
    }

	/// <summary>
	/// 请求战斗奖励结果回调
	/// </summary>
	/// <param name="actionResult">Action result.</param>
	private void RequestFightRewardClick (ActionResult actionResult)
    {
		// The MSG text is kept for the win layer, which opens two seconds later.
		this.win_result = actionResult["MSG"].ToString ();

		Define.has_call_back = true;
        TimeOutManager.getInstance().stop_timer();
        Invoke("delay_time_win", 2f);

		//记录到 画廊 中
		int gallery_temp = Define.current_boss [0].fightUnitAttribute.id;

		if(gallery_temp > Define.boss_start){
			gallery_temp -= 901;
			if((Define.boss_gallery & (1L << gallery_temp)) == 0){
				Define.boss_gallery = Define.boss_gallery | (1L << gallery_temp);
				apply_gallery();
			}
		}
	}

	private void apply_gallery(){
		ActionParam action = new ActionParam();
		// All three gallery masks are sent as unsigned 64-bit values.
		action["p1"] = (ulong)Define.hero_gallery;
		action["p2"] = (ulong)Define.god_gallery;
		action["p3"] = (ulong)Define.boss_gallery;
		NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream, true);
		Net.Instance.Send(1108, gallery_callback,action,true);
		Define.has_call_back =false;
        TimeOutManager.getInstance().start_timer();
	}
	private void gallery_callback(ActionResult actionResult){
		Define.has_call_back = true;
        TimeOutManager.getInstance().stop_timer();
	}

	/// <summary>
	/// 试图获取ｐｖｐ胜利
	/// </summary>
	private void apply_pvp_win(){
		// Returns at once if another request is in flight. Otherwise it sends win=1 for the
		// current target.
		if(!Define.has_call_back){return;}

		ActionParam action = new ActionParam();
		int win = 1;
		action["win"] = win;
		action["ID"] = Game_Data.pvp_target_id;
		NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream, true);
		Net.Instance.Send(1058, pvp_win_callback,action,true);
		Define.has_call_back =false;
        TimeOutManager.getInstance().start_timer();
	}

	/// <summary>
	/// ｐｖｐ胜利回调
	/// </summary>
	/// <param name="r">the actionResult.</param>
	private void pvp_win_callback(ActionResult r){
		// MSG is parsed as the honor amount; int.Parse throws if it is not an integer. Every
		// stored target with a matching ID is marked as won.
		int honor = int.Parse(r["MSG"].ToString());

		//设置数据
		foreach(Pvp_target_Data o in Game_Data.pvp_target_Data.Values){
			if(o.ID == Game_Data.pvp_target_id){
				o.WinDetailInfo = 1;
			}
		}
		
		Define.UI_Root_mngr.open_pvp_win_layer(honor);
        PVP_menu_manager pvp_mngr = Define.UI_Root_mngr.get_current_menu_manager<PVP_menu_manager>();
        // The PVP menu is refreshed only when it is the current menu.
        if(pvp_mngr){
            pvp_mngr.reset_ui();
        }
		
		Define.has_call_back = true;
        TimeOutManager.getInstance().stop_timer();
	}


	/// <summary>
	/// 试图获取ｐｖｐ失败
	/// </summary>
	private void apply_pvp_lose(){
		// Same flow as apply_pvp_win, but sends win=0.
		if(!Define.has_call_back){return;}

		ActionParam action = new ActionParam();
		int win = 0;
		action["win"] = win;
		action["ID"] = Game_Data.pvp_target_id;
		NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream, true);
		Net.Instance.Send(1058, pvp_lose_callback,action,true);
		Define.has_call_back =false;
        TimeOutManager.getInstance().start_timer();
	}

	/// <summary>
	/// ｐｖｐ失败回调
	/// </summary>
	/// <param name="r">the actionResult.</param>
	private void pvp_lose_callback(ActionResult r){
		// Parses honor the same way as the win callback and marks matching targets as lost.
		int honor = int.Parse(r["MSG"].ToString());

		//设置数据
		foreach(Pvp_target_Data o in Game_Data.pvp_target_Data.Values){
			if(o.ID == Game_Data.pvp_target_id){
				o.WinDetailInfo = 0;
			}
		}

		Define.UI_Root_mngr.open_pvp_lose_layer (honor);
        PVP_menu_manager pvp_mngr = Define.UI_Root_mngr.get_current_menu_manager<PVP_menu_manager>();
        if(pvp_mngr){
            pvp_mngr.reset_ui();
        }
		
		Define.has_call_back = true;
        TimeOutManager.getInstance().stop_timer();
	}


    /// <summary>
    /// 重置强制睡眠时间
    /// </summary>
    public void reset_resting_time(){
        // Also ends the infinite hold set after a finished map or boss.
        this.timer_by_second = Define.battle_rest_time;
    }






    private void Update(){
        // Only one drop step runs per dispatch, and only when no request is pending. The state is
        // cleared afterwards, so each step runs once.
        if(Define.has_call_back && drops_apply_state > 0){
            switch (drops_apply_state)
            {
                case 1:
                    ask_for_drops ();
                    break;
                case 2:
                    get_drops ();
                    break;
            }
            drops_apply_state = 0;
        }
    }

    /// <summary>
    /// 发送请求掉落的网络请求
    /// </summary>
    private void ask_for_drops () {
        ActionParam action = new ActionParam();
        // The current map's three indexes identify which drops to ask for.
        action["BigLevel"] = Game_Data.current_map_area.main_index;
        action["SmallLevel"] = Game_Data.current_map_area.stage_index;
        action["Difficulty"] = Game_Data.current_map_area.difficulty;
        NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream, true);
        Net.Instance.Send(1054, ask_for_drops_callback, action, true);
        Define.has_call_back = false;
        TimeOutManager.getInstance().start_timer();
    }

    private void ask_for_drops_callback(ActionResult r){
        Define.has_call_back = true;
        TimeOutManager.getInstance().stop_timer();
    }

    private void get_drops () {//获取并弹出动画
		// The chest and coin animation starts before the request, so it plays whether or not the
		// response arrives.
		create_get_drops_animation();

        NetWriter.SetUrl(GameSetting.GameHttpUrl, ResponseContentType.Stream, true);
        Net.Instance.Send(1055, get_drops_callback, null, true);
        Define.has_call_back = false;
        TimeOutManager.getInstance().start_timer();
    }

    private void get_drops_callback(ActionResult r){
        // The drop message is queued for other code to read. Restoring the rest timer releases the
        // infinite hold on Resting.
        Define.monster_drops.Enqueue(r["MSG"].ToString());
        this.timer_by_second = Define.battle_rest_time;
        Define.has_call_back = true;
        TimeOutManager.getInstance().stop_timer();
    }



    // ------------------------------------------------------------
    //                        行动action
    // ------------------------------------------------------------
    /// <summary>
    /// 我方是否还有存活的单位
    /// </summary>
	/// <returns></returns>
    private bool is_ally_alive(){
        // Both liveness checks depend on each group's CheckIsAllDead.
        return ! fight_mngr.mineGroup.CheckIsAllDead ();
    }

	/// <summary>
	/// 敌方是否还有存活的单位
	/// </summary>
	/// <returns></returns>
	private bool is_enemy_alive(){
		return ! fight_mngr.enemyGroup.CheckIsAllDead ();
	}

    /// <summary>
    /// 根据当前状态和各种位置，更新所有单位位置
    /// </summary>
    private void update_unit_position(){
        // In the arena, ally slot i aims at offset minus i times spacing, and enemy slot i mirrors
        // it 1000 units lower. With offset 300 and spacing 100, ally slot 2 aims at 100 and enemy
        // slot 2 at -500.
        if(battle_type == Define.Battle_type.Arena){
            float offset = Define.ally_line_up_offset[this.battle_state];
            float spacing = Define.ally_line_up_spacing[this.battle_state];

            foreach(FightUnit u in fight_mngr.mineGroup.fightUnits){
                if(fight_unit_line_index.ContainsKey(u)){
                    move_unit(u, (0-fight_unit_line_index[u]) * spacing + offset);
                }
            }

            if(battle_type == Define.Battle_type.Arena){
                foreach(FightUnit e in fight_mngr.enemyGroup.fightUnits){
                    if(enemy_unit_line_index.ContainsKey(e)){
                        move_enemy_unit(e, enemy_unit_line_index[e]* spacing + offset - 1000);
                    }
                }
            }
        }else{
            //有组对阵形
            float offset = Define.ally_line_up_offset[this.battle_state];
            float spacing = Define.ally_line_up_spacing[this.battle_state];

            // Outside the arena, slotted heroes go to their slot and units with a fartherFightUnit
            // follow that unit's x. All others head to x 75 unless they are retreating.
            foreach(FightUnit u in fight_mngr.mineGroup.fightUnits){
                if(fight_unit_line_index.ContainsKey(u)){
                    move_unit(u, (0-fight_unit_line_index[u]) * spacing + offset);
                }else if(u.fartherFightUnit != null){
                    move_unit(u, u.fartherFightUnit.myTransform.position.x);
                }else {
                    if(u.actionState != FightUnit.ActionState.ACTION_STATE_RETREAT){
                        move_unit(u, 75f);
                    }
                }
            }

            // Retreating allies aim at negative infinity, so they keep walking left.
            foreach(FightUnit u in retreat_unit){
                move_unit(u, float.NegativeInfinity);
            }
        }


    }

    /// <summary>
    /// 更新怪物的撤退
    /// </summary>
    private void update_monster_retreat(){
        // Retreating monsters aim at positive infinity and keep walking right.
        if(battle_type != Define.Battle_type.Arena){
            foreach(FightUnit u in retreat_monster){
                move_enemy_unit(u, float.PositiveInfinity);
            }
        }
    }



    /// <summary>
    /// 移动我方单位,x轴方向
    /// </summary>
    private void move_unit(FightUnit the_unit, float pos_x){
        // When the target is at or left of the unit, only retreating units move, walking left at
        // full speed with the skeleton flipped; all others idle. Moving right, the step is capped
        // by the remaining distance: speed 200 at 0.02 seconds gives 4, but a gap of 3 moves only
        // 3.
        float move_distance = pos_x - the_unit.myTransform.position.x;
        if(move_distance <= 0){
			//如果是撤退状态，需往反方向走，直到在视野外
			if(the_unit.actionState == FightUnit.ActionState.ACTION_STATE_RETREAT){
                set_spine_animation(the_unit.skeletonAnimation, Define.WALK);
				the_unit.skeletonAnimation.skeleton.FlipX = true;
                the_unit.myTransform.Translate(Common.set_v3(- the_unit.MoveSpeed * Time.deltaTime, 0f, 0f));
			}else{
                set_spine_animation(the_unit.skeletonAnimation, Define.IDLE);
            }
        }else{
            set_spine_animation(the_unit.skeletonAnimation, Define.WALK);
            float actual_move_distance = the_unit.MoveSpeed * Time.deltaTime;
            actual_move_distance = Math.Sign(the_unit.MoveSpeed) * Math.Min(Math.Abs(the_unit.MoveSpeed * Time.deltaTime), Mathf.Abs(move_distance));
            the_unit.myTransform.Translate(Common.set_v3(actual_move_distance, 0f, 0f));
        }
    }

    /// <summary>
    /// 移动敌军单位,x轴方向
    /// </summary>
    private void move_enemy_unit(FightUnit the_unit, float pos_x){
        // This mirrors move_unit: enemies advance leftward. Retreating enemies walk right, with
        // the step capped by the distance, and an infinite target always allows the full step.
        float move_distance = pos_x - the_unit.myTransform.position.x;
        if(move_distance >= 0){
            //如果是撤退状态，需往反方向走，直到在视野外
            if(the_unit.actionState == FightUnit.ActionState.ACTION_STATE_RETREAT){
                set_spine_animation(the_unit.skeletonAnimation, Define.WALK);
                the_unit.skeletonAnimation.skeleton.FlipX = true;
                float actual_move_distance = the_unit.MoveSpeed * Time.deltaTime;
                actual_move_distance = Math.Sign(the_unit.MoveSpeed) * Math.Min(Math.Abs(the_unit.MoveSpeed * Time.deltaTime), Mathf.Abs(move_distance));
                the_unit.myTransform.Translate(Common.set_v3(actual_move_distance, 0f, 0f));
            }else{
                set_spine_animation(the_unit.skeletonAnimation, Define.IDLE);
            }
        }else{
            set_spine_animation(the_unit.skeletonAnimation, Define.WALK);
            float actual_move_distance = the_unit.MoveSpeed * Time.deltaTime;
            actual_move_distance = 0-Math.Sign(the_unit.MoveSpeed) * Math.Min(Math.Abs(the_unit.MoveSpeed * Time.deltaTime), Mathf.Abs(move_distance));
            the_unit.myTransform.Translate(Common.set_v3(actual_move_distance, 0f, 0f));
        }
    }


    /// <summary>
    /// 设置spine的动画
    /// </summary>
    private void set_spine_animation(SkeletonAnimation skt, string new_name){
        // Sets the animation only when the name changes, so a looping clip is not restarted every
        // frame. Track 0 must already have a current entry.
        if(skt.state.GetCurrent(0).animation.name != new_name){
            skt.state.SetAnimation(0, new_name, true);
        }
    }

    /// <summary>
    /// 移动战场
    /// </summary>
    private void move_combat_root() {
        // Moves the root opposite to the background speed, scaled by frame time.
        this.transform.Translate((0-bg_speed)* Time.deltaTime, 0f, 0f);
    }

    /// <summary>
    /// 检查并重构敌方队伍
    /// </summary>
    private void check_and_rebuild_enemy_team(){
        // Called when Skilling ends. It picks the builder for the current battle type.
        switch (this.battle_type)
        {
            case Define.Battle_type.Normal:
                this.build_monster_team();
                break;
            case Define.Battle_type.Boss:
                this.build_boss_team();
                break;
            case Define.Battle_type.Arena:
                this.build_opponent_team_in_arena();
                break;
        }
    }

    /// <summary>
    /// 添加一个新的怪物包到我的视野
    /// </summary>
    private void add_new_pack_monster() {
        this._create_monster_pack = this.create_monster_pack();
        StartCoroutine(this._create_monster_pack);
    }

    /// <summary>
    /// 添加怪物包
    /// </summary>
    private IEnumerator create_monster_pack() {
        // The state stays locked while monsters spawn, one per frame. The count comes from
        // Random.Range with max_num+1 so that max_num itself can occur, and each monster is drawn
        // uniformly from the map's pool.
        this.state_lock = true;
        //戎换常规spine怪物pool
        // 根据 Game_Data.current_map_area获取当前要初始化的信息
        Map_Area current_map = Game_Data.current_map_area;
        Map_Monster_Data map_monster = Base_Data.map_monster[current_map.main_index][current_map.stage_index][current_map.difficulty];
        int  min_num = map_monster.min_num;
        int  max_num = map_monster.max_num;
        int  monster_level = map_monster.monster_level;
        int  num = UnityEngine.Random.Range(min_num, max_num+1);
        int  pool_index = map_monster.pool_index;
        int  pool_limit = Base_Data.monster_pool[pool_index].monster_list.Count;
        for (int i=0;i<num;i++) {
            // Pack positions must cover index num-1, so pack_pos needs at least max_num entries.
            Vector3 new_pos = fight_mngr.enemyGroup.pack_pos[i];
            new_pos.x -= this.transform.position.x;
            int monster_index = Base_Data.monster_pool[pool_index].monster_list[UnityEngine.Random.Range(0, pool_limit)];
            fight_mngr.AddMonsterAndBoss(
                monster_index, 
                monster_level, 
                isFriendly:true, 
                createPosition:new_pos, 
                hpFactor:1f, 
                damageFactor:1f,
                team:1);
            yield return null;
        }
        // Unlike the first group, a pack enters Fighting directly and skips the Preparing
        // approach.
        this.battle_state = Define.Battle_overall_state.Fighting;
        this.state_lock = false;

        //最简单粗暴的方式，得到波数
        this.packs_count ++;
        
        // Enemy passive skills are set up only after the whole pack exists.
        fight_mngr.InitEnemyPassiveSkill();//统一在battle允许开始时，初始化
    }

    /// <summary>
    /// 建立怪物队伍（对应当前层数) 
    /// </summary>
    private void build_monster_team() {
        Map_Area current_map = Game_Data.current_map_area;
		// A new map starts its wave count at zero. The first group is spawned, and a drop request
		// is queued for Update to send.
		this.packs_count = 0;
        this._create_monster_group = this.create_monster_group();
        StartCoroutine(this._create_monster_group);

        this.drops_apply_state = 1;
        
    }
    private void build_boss_team() {
        // Allows the reward-totem roll again for this boss fight.
        this.is_pop_ad_exist = false;
        Map_Area current_map = Game_Data.current_map_area;

        this.monster_gp_list = Base_Data.map_boss[current_map.main_index][current_map.stage_index][current_map.difficulty].monster_list;
        this.monster_gp_level = Base_Data.map_boss[current_map.main_index][current_map.stage_index][current_map.difficulty].monster_level;

        this.create_boss_group();
    }

    /// <summary>
    /// 创建怪物组
    /// </summary>
    private IEnumerator create_monster_group() {
        this.state_lock = true;

        //戎换常规spine怪物pool
        // 根据 Game_Data.current_map_area获取当前要初始化的信息
        Map_Area current_map = Game_Data.current_map_area;
        Map_Monster_Data map_monster = Base_Data.map_monster[current_map.main_index][current_map.stage_index][current_map.difficulty];
        int  min_num = map_monster.min_num;
        int  max_num = map_monster.max_num;
        int  monster_level = map_monster.monster_level;
        int  num = UnityEngine.Random.Range(min_num, max_num+1);
        int  pool_index = map_monster.pool_index;
        int  pool_limit = Base_Data.monster_pool[pool_index].monster_list.Count;
        for (int i=0;i<num;i++) {
            // The first group uses wave positions, while later packs use pack positions.
            Vector3 new_pos = fight_mngr.enemyGroup.wave_pos[i];
            new_pos.x -= this.transform.position.x;
            int monster_index = Base_Data.monster_pool[pool_index].monster_list[UnityEngine.Random.Range(0, pool_limit)];
            fight_mngr.AddMonsterAndBoss(
                monster_index, 
                monster_level, 
                isFriendly:true, 
                createPosition:new_pos, 
                hpFactor:1f, 
                damageFactor:1f,
                team:1);
            // Monster indexes at or above boss_start are also recorded in Define.current_boss.
            if (monster_index >= Define.boss_start) {
                Define.current_boss.Add(fight_mngr.enemyGroup.fightUnits[fight_mngr.enemyGroup.fightUnits.Count-1]);
            }
            yield return null;
        }

        // Preparing makes the background rush until the group is within the trigger distance.
        this.battle_state = Define.Battle_overall_state.Preparing;
        this.state_lock = false;

        
        this.packs_count ++;
        fight_mngr.InitEnemyPassiveSkill();//各种突变初始化
        yield return null;
    }
    private void create_boss_group() {


        Map_Area   current_map = Game_Data.current_map_area;
        // The boss table's hp and attack factors apply to every member of the boss group.
        float      hp_factor = Base_Data.map_boss [current_map.main_index] [current_map.stage_index] [current_map.difficulty].hp_factor;
        float      attack_factor = Base_Data.map_boss [current_map.main_index] [current_map.stage_index] [current_map.difficulty].attack_factor;

        this.state_lock = true;
        for (int i=0;i<monster_gp_list.Count;i++) {
            Vector3 new_pos = fight_mngr.enemyGroup.wave_pos[i];
            new_pos.x -= this.transform.position.x;

            // A unit with id 902 spawns 500 units further right than its slot.
            if (monster_gp_list [i] == 902) {
                new_pos.x += 500f;  
            }

            fight_mngr.AddMonsterAndBoss(
                monster_gp_list[i], 
                monster_gp_level, 
                isFriendly:true, 
                createPosition:new_pos, 
                hpFactor:hp_factor,
                damageFactor:attack_factor,
                team:1);
            int boss_index = monster_gp_list[i];
            // Every member of the boss group is added to current_boss, so current_boss[0] is the
            // first listed one.
            Define.current_boss.Add(fight_mngr.enemyGroup.fightUnits[fight_mngr.enemyGroup.fightUnits.Count-1]);
        }
        fight_mngr.InitEnemyPassiveSkill();//各种突变初始化
        // Units are healed to full after passives are set up, so the maximum hp includes any
        // passive changes.
        foreach (FightUnit o in fight_mngr.enemyGroup.fightUnits) {
            o.currentHp = o.MaxHP;
        }
        this.battle_state = Define.Battle_overall_state.Preparing;
        this.state_lock = false;
        
        
        this.packs_count ++;
    }

    /// <summary>
    /// 地下联盟中，建立对手（场地边界固定）
    /// </summary>
    private void build_opponent_team_in_arena(){
        // Friend matches use the friend army data, and other matches use the PvP opponent data.
        if(Define.is_friend_pvp){
            this._add_friend_pvp_team = this.add_friend_pvp_team();
            StartCoroutine(this._add_friend_pvp_team);
        }else{
            this._add_enemy_team = this.add_enemy_team();
            StartCoroutine(this._add_enemy_team);
        }

    }

    /// <summary>
    /// 添加敌方队伍
    /// </summary>
    private IEnumerator add_enemy_team(){
        this.state_lock = true;
        // The enemy slot map is rebuilt from scratch, and one opponent hero is added per frame at
        // its wave position.
        enemy_unit_line_index.Clear();
		for(int i= 0; i< Game_Data.pvp_army_data.herodata.Count; i++){
            Vector3 new_pos = fight_mngr.enemyGroup.wave_pos[i];
            new_pos.x -= this.transform.position.x;

            Model.DataModel.HeroData hero_key = Game_Data.pvp_army_data.herodata[i];
            fight_mngr.AddPvPEnemy (hero_key, new_pos, i);
            enemy_unit_line_index.Add(fight_mngr.enemyGroup.fightUnits[fight_mngr.enemyGroup.fightUnits.Count-1], i);
            yield return null;
        }

        // Passives are set up first and hp is filled afterwards. One more frame passes before
        // Preparing unlocks the state machine.
        fight_mngr.InitEnemyPassiveSkill();//各种突变初始化
        foreach (FightUnit o in fight_mngr.enemyGroup.fightUnits) {
            o.currentHp = o.MaxHP;
        }
        yield return null;
        //赠送战场中数据
        this.battle_state = Define.Battle_overall_state.Preparing;
        this.state_lock = false;
    }


    /// <summary>
    /// 添加友方pvp队伍
    /// </summary>
    private IEnumerator add_friend_pvp_team(){
        this.state_lock = true;
        enemy_unit_line_index.Clear();
		// Same as add_enemy_team, but reads friend_pve_army_data.
		for(int i= 0; i< Game_Data.friend_pve_army_data.herodata.Count; i++){
            Vector3 new_pos = fight_mngr.enemyGroup.wave_pos[i];
            new_pos.x -= this.transform.position.x;

			Model.DataModel.HeroData hero_key = Game_Data.friend_pve_army_data.herodata[i];
			fight_mngr.AddPvPEnemy (hero_key, new_pos, i);
			enemy_unit_line_index.Add (fight_mngr.enemyGroup.fightUnits [fight_mngr.enemyGroup.fightUnits.Count - 1], i);

			yield return null;
		}

		fight_mngr.InitEnemyPassiveSkill();//各种突变初始化
		foreach (FightUnit o in fight_mngr.enemyGroup.fightUnits) {
			o.currentHp = o.MaxHP;
		}
        yield return null;

        //赠送战场中数据
        this.battle_state = Define.Battle_overall_state.Preparing;
        this.state_lock = false;
        // Friend matches also re-initialise allied passives and refill allied hp.
        fight_mngr.InitMinePassiveSkill();//各种突变初始化
        foreach (FightUnit o in fight_mngr.mineGroup.fightUnits) {
            o.currentHp = o.MaxHP;
        }
    }

    /// <summary>
    /// 检查并重构我方队伍
    /// </summary>
    private void check_and_rebuild_ally_team(){
        this._reset_ally = this.reset_ally();
        StartCoroutine(this._reset_ally);
    }
    /// <summary>
    /// Spreads a full ally rebuild over several frames. It revives dead heroes, refreshes
    /// attributes, sends heroes no longer in the army into retreat, spawns new heroes, and
    /// reassigns slots and hp bar indexes. Discarded units collect in a new batch for delayed
    /// destruction.
    /// </summary>
    private IEnumerator reset_ally() {
        List<int> list_copy;
        // A snapshot of the army list, taken under a lock, drives every later step.
        lock(typeof(Game_Data))
        {
            list_copy = new List<int> (Game_Data.the_army_hero_index);
        }
        Destroy_Obj obj_group = new Destroy_Obj();
        obj_group.add_time = DateTime.Now;
        obj_group.obj_list = new List<FightUnit>();
        need_clean_queue.Enqueue(obj_group);
        foreach(FightUnit u in fight_mngr.mineGroup.deadFightUnits)
        {
        	if (u.fightUnitAttribute.armyType == ArmyType.Hero)
        	{
        	    GameObject obj = Singleton<ResourcesManager>.GetInstance().CreatePrefab(Define.SkillEffects_Path + "ReviveSkill_Effect");
        	    obj.transform.SetParent(u.headEffectGameObject.transform);
        	    obj.transform.eulerAngles = u.spineTransform.localEulerAngles;
        	    obj.transform.localPosition = new Vector3(0, 0, -1);
        	    tk2dSpriteAnimator animator = obj.GetComponentInChildren<tk2dSpriteAnimator>();
        	    if (animator != null)
        	    {
        	        tk2dSprite tksprite = animator.GetComponent<tk2dSprite>();
        	        animator.AnimationCompleted = (sprite, clip) =>
        	        {
        	            tksprite.DOFade(0f, 0.2f).OnComplete(() =>
        	            {
        	                Util.SafeDestroy(tksprite.transform.parent.gameObject);
        	            });
        	        };
        	    }
        	    u.Revive();
        	    fight_mngr.mineGroup.fightUnits.Add(u);
        	}
            else {
                // Dead units that are not heroes are moved far out of view and batched instead of
                // being destroyed at once.
                u.transform.Translate(-10000f, 10000f, 10000f);
                obj_group.obj_list.Add(u);
            }
        }
        // The dead list can be cleared, because revived heroes are back in fightUnits and the
        // other units are batched.
        fight_mngr.mineGroup.deadFightUnits.Clear();

        yield return null;
        //将剩余的英雄不然出战，改装备不改数据

        foreach (FightUnit u in fight_mngr.mineGroup.fightUnits) {
            u.ClearAllBuffs();
            u.currentHp = u.MaxHP;
        }

        yield return null;
        //重置英雄进化数据

        for(int i= 0; i< list_copy.Count; i++){
			Hero hero = Game_Data.heroes[list_copy[i]];

            // Heroes without a unit are skipped here; the spawn step below creates their units.
            if (!hero_to_fight_unit.ContainsKey(hero)) {
               continue;
            }

            FightUnit fightUnit = hero_to_fight_unit[hero];
			int old_id = fightUnit.fightUnitAttribute.id;
			FightUnitAttribute att = fightUnit.fightUnitAttribute;
			// If FillWithHero changes the attribute id, the old unit is batched. A new unit is
			// then created at the same local position and slot, with the evolution effect
			// attached.
			att.FillWithHero (hero, battle_type == Define.Battle_type.Arena, i);
            fightUnit.reset_attribute(att);
            if (old_id != fightUnit.fightUnitAttribute.id) {
                
                int real_index = fight_unit_line_index[fightUnit];
                fight_unit_line_index.Remove (fightUnit);
				
				Vector3 the_move_pos = fightUnit.transform.localPosition;
                fight_mngr.mineGroup.fightUnits.Remove (fightUnit);

				fightUnit.transform.Translate(-10000f, 10000f, 10000f);
				obj_group.obj_list.Add(fightUnit);

                fight_mngr.AddHero (hero, false, the_move_pos, i, false); 
                fightUnit = fight_mngr.mineGroup.fightUnits[fight_mngr.mineGroup.fightUnits.Count-1];
                hero_to_fight_unit[hero] = fightUnit;
                fight_unit_line_index.Add(fightUnit, real_index);//替换前的布局编号

				GameObject obj = Singleton<ResourcesManager>.GetInstance().CreatePrefab(Define.SkillEffects_Path + "EvolutSkill_Effect");
				obj.transform.SetParent(fightUnit.headEffectGameObject.transform);
				obj.transform.eulerAngles = fightUnit.spineTransform.localEulerAngles;
				obj.transform.localPosition = new Vector3(0, 0, -1);
				tk2dSpriteAnimator animator = obj.GetComponentInChildren<tk2dSpriteAnimator>();
				if (animator != null) {
					tk2dSprite tksprite = animator.GetComponent<tk2dSprite> ();
					animator.AnimationCompleted = (sprite, clip) => {
						tksprite.DOFade(0f, 0.2f).OnComplete(() => {
							Util.SafeDestroy(tksprite.transform.parent.gameObject);
						});
					};
				}
            }else{
                // Unchanged units get a skeleton alpha of 1.
                fightUnit.skeletonAnimation.skeleton.A = 1f;
            }
        }

        yield return null;
        //将当前数据都设置进去，友方要删除没关联的，新增未存在的
        List<Hero> remove_list = new List<Hero>();

        // Heroes no longer marked for battle retreat together with their child units. Their keys
        // are removed after the loop, since a Dictionary cannot change while it is being
        // enumerated.
        foreach(Hero h in hero_to_fight_unit.Keys){
            if(!h.is_for_battle){
                hero_to_fight_unit[h].Retreat();
                remove_list.Add(h);
                retreat_unit.Add(hero_to_fight_unit[h]);
                if(hero_to_fight_unit[h].chidlFightUnits != null){
                    foreach(FightUnit u in hero_to_fight_unit[h].chidlFightUnits){
                        u.Retreat();
                        retreat_unit.Add(u);
                    }
                }
            }
        }
        foreach(Hero h in remove_list){
            hero_to_fight_unit.Remove(h);
        }

        yield return null;

        // Slots are renumbered to match the army order. New heroes spawn 500 units left of the
        // root at z 400+2i and walk into place.
        fight_unit_line_index.Clear();
        for(int i= 0; i< list_copy.Count; i++){
			Hero hero = Game_Data.heroes[list_copy[i]];
            if (!hero_to_fight_unit.ContainsKey(hero)) {
                fight_mngr.AddHero (hero, false, Common.set_v3(-500f-this.transform.position.x, 0f, 400+i*2), i, false);
                hero_to_fight_unit.Add(hero, fight_mngr.mineGroup.fightUnits[fight_mngr.mineGroup.fightUnits.Count-1]);
            }
            fight_unit_line_index.Add(hero_to_fight_unit[hero], i);//替换前的布局编号
        }

        yield return null;

        foreach (FightUnit u in fight_mngr.mineGroup.fightUnits) {
            u.currentHp = u.MaxHP;
        }
        // Hp bar indexes are 1-based and follow the army order.
        for (int i = 0; i < list_copy.Count; i++) {
            FightUnit fightUnit = hero_to_fight_unit[Game_Data.heroes[list_copy[i]]];
            fightUnit.reset_hpbar_index(i+1);
        }
        // Resets the defeat counter to the current army size.
        fight_mngr.mineGroup.core_creature = list_copy.Count;
    }

    // -----------------------------------
    //    战斗场景初始化，为其它层加载
    // -----------------------------------
    /// <summary>
    /// 清除没有用的战斗单元
    /// </summary>
    private void destory_all_retreat_unit () {
        // Retreated allies are removed from fightUnits, moved far away and batched. The retreat
        // list then starts empty.
        Destroy_Obj obj_group = new Destroy_Obj();
        obj_group.add_time = DateTime.Now;
        obj_group.obj_list = new List<FightUnit>();
        need_clean_queue.Enqueue(obj_group);

        foreach(FightUnit u in retreat_unit)
        {
            this.fight_mngr.mineGroup.fightUnits.Remove(u);
            u.transform.Translate (-10000f, 10000f, 10000f);
            obj_group.obj_list.Add(u);
        }
        retreat_unit.Clear ();
    }

    /// <summary>
    /// 释放神技
    /// </summary>
    public void release_god_skill (God god) {
        // Background music is paused and Define.is_god_releasing_skill is set until
        // god_bg_disappear clears it.
        Audio_manager.Ins ().pause_all_bgm ();
        Audio_manager.Ins ().play_se ("god_show", 1f);

        Define.is_god_releasing_skill = true;

        // Any previous background is killed and destroyed first, so only one exists.
        if(god_bg != null){
            tk2dSprite sprite = god_bg.GetComponent<tk2dSprite>();
            sprite.DOKill(false);
            Destroy(god_bg);
        }
        god_bg = (GameObject)Instantiate(Util.LoadPrefabFromResources("Prefabs/Game/God/god_bg"));
        
        // The clip played is named by the god's name_key.
        god_bg.GetComponent<tk2dSpriteAnimator>().Play(Base_Data.god[god.type].name_key);
        god_bg.transform.SetParent(god_bg_trans);
        god_bg.transform.localPosition = Common.set_v3(0f, 390f, 900f);

        // The attack data is looked up by the god's active action and level. Its typeName is
        // instantiated by reflection and started with no owner.
        AttackActionData atk = Singleton<ResourcesManager>.GetInstance().attackActionDatas[Base_Data.god [god.type].active_action][god.level];
        IAttack attack = Activator.CreateInstance(Type.GetType(atk.typeName)) as IAttack; 
        attack.init(null, atk, "blank", String.Empty);
        Audio_manager.Ins ().play_se (Base_Data.god[god.type].show_SE, 1f);
        attack.StartAttack(); 
    }

    public void god_bg_disappear () {
        Audio_manager.Ins ().switch_to_battle ();

        Define.is_god_releasing_skill = false;
        if(god_bg != null){
            tk2dSprite sprite = god_bg.GetComponent<tk2dSprite>();
            // The background fades over two seconds before it is destroyed.
            sprite.DOFade(0f, 2f).OnComplete (() => {
                Destroy(god_bg);

            }).SetEase(Ease.Linear);
        }

        // When the start-battle tutorial is not yet done, the map is set to 1-1, the Risk menu is
        // shown, the map reloads and the tutorial advances.
        if (!TutoralManager.getInstance().get_tutoral_state (Define.Tutoral_Type.StartBattleTutoral)) {
            Game_Data.current_map_area.main_index = 1;
            Game_Data.current_map_area.stage_index = 1;
            Define.UI_Root_mngr.switch_to_submenu (Define.UI_submenu.Risk_Menu, true, false);
            RiskMenu risk_menu = Define.UI_Root_mngr.get_current_menu_manager<RiskMenu>();
            risk_menu.setmap_name();
            Define.UI_Root_mngr.exit_maunul_mode_and_reload_map ();
            
            TutoralManager.getInstance().Next(Define.Tutoral_Type.StartBattleTutoral);
        }
    }

    /// <summary>
    /// 神技背景帧动画停止
    /// </summary>
    public void god_bg_ani_stop () {
		// Freezes the background's frame animation without removing it.
		if(god_bg != null){
			god_bg.GetComponent<tk2dSpriteAnimator>().Stop ();
		}
    }

	/// <summary>
	/// 获取最右方坐标
	/// </summary>
	/// <returns>The rightest position.</returns>
	public Transform get_rightest_trans(){
		// Returns null until an ally has been found alive.
		return rightest_trans;
	}


    /// <summary>
    /// 通过hero获取对应的战斗场景单位
    /// </summary>
    public FightUnit get_fightUnit_by_hero(Hero hero) {
        // The indexer throws KeyNotFoundException for a hero without a unit.
        return hero_to_fight_unit[hero];
    }

    public void clean_all () {

        // Stops any spawning or rebuilding coroutine so that none keeps adding units after the
        // reset.
        if(this._create_monster_pack != null)
        {
            StopCoroutine(this._create_monster_pack);
        }
        if(this._create_monster_group != null)
        {
            StopCoroutine(this._create_monster_group);
        }
        if(this._add_enemy_team != null)
        {
            StopCoroutine(this._add_enemy_team);
        }
        if(this._add_friend_pvp_team != null)
        {
            StopCoroutine(this._add_friend_pvp_team);
        }
        if(this._reset_ally != null)
        {
            StopCoroutine(this._reset_ally);
        }
        
        // Old batches are flushed first. Then every unit of both groups goes into a new batch for
        // delayed destruction.
        while(need_clean_queue.Count > 0){
            if ((DateTime.Now - need_clean_queue.Peek().add_time).TotalSeconds > 10d) {
                destroy_one_group_obj();
            } else {break;}
        }

        Destroy_Obj obj_group = new Destroy_Obj();
        obj_group.add_time = DateTime.Now;
        obj_group.obj_list = new List<FightUnit>();
        need_clean_queue.Enqueue(obj_group);

        fight_mngr.mineGroup.destroy_all_unit (obj_group.obj_list);
        fight_mngr.enemyGroup.destroy_all_unit (obj_group.obj_list);

        // The root jumps 10000 to the right and wraps back by 200000 past 100000, so a local x of
        // 95000 becomes 105000 and then -95000.
        this.transform.Translate (10000f, 0f, 0f);
        if (this.transform.localPosition.x > 100000) {
            this.transform.Translate (-200000f, 0f,0f);
        }

		//重置数据
        this.drops_apply_state = 0;
        // Resets the battle fields, the shared boss list, the wave count and the map search time
        // to their starting values.
        this.hero_to_fight_unit.Clear();
        this.fight_unit_line_index.Clear();
        this.battle_type = Define.Battle_type.Normal;
        Define.current_boss.Clear();
		Define.battle_wave_count = 0;
        Game_Data.current_map_area.searching_time = 0f;
        this.packs_count = 0;
        this.active_boss = false;
        this.state_lock = false;
        this.timer_by_second = Define.battle_rest_time;
        this.retreat_unit.Clear();
		Define.UI_Root_mngr.battle_mngr.stop_shake_screen ();

        //清理掉怪物
        if(retreat_monster.Count > 0){
            foreach(FightUnit m in retreat_monster){
				Util.SafeDestroy(m.gameObject);
            }
            retreat_monster.Clear();
        }
        
        this.clean_all_clouds();
    }


    public void ready_to_fight_boss() {
      // A fresh batch collects the dead enemies discarded below.
      Destroy_Obj obj_group = new Destroy_Obj();
        obj_group.add_time = DateTime.Now;
        obj_group.obj_list = new List<FightUnit>();
        need_clean_queue.Enqueue(obj_group);
		this.active_boss = true;
        
        // Outside Resting, current enemies drop their buffs and retreat off to the right. Dead
        // enemies are batched, both enemy lists are emptied and allies are rebuilt.
        if(this.battle_state != Define.Battle_overall_state.Resting)//不是休息阶段
        {//要立刻切换场景,并重塑我方的战斗场景
            this.battle_state = Define.Battle_overall_state.Resting;
            this.retreat_monster.Clear();
            foreach(FightUnit u in fight_mngr.enemyGroup.fightUnits){
                u.ClearAllBuffs();
                u.actionState = FightUnit.ActionState.ACTION_STATE_RETREAT;
                retreat_monster.Add(u);

            }

            foreach (FightUnit u in fight_mngr.enemyGroup.deadFightUnits) {
                u.transform.Translate(-10000f, 10000f, 10000f);
                obj_group.obj_list.Add(u);
            }

            fight_mngr.enemyGroup.fightUnits.Clear();
            fight_mngr.enemyGroup.deadFightUnits.Clear();
            this.check_and_rebuild_ally_team();
        }

		// Either way, the battle becomes the Boss type and rests for boss_rest_time before the
		// boss team is built.
		Define.UI_Root_mngr.switch_to_manual_battle_mode();
        this.timer_by_second = Define.boss_rest_time;
        this.battle_type = Define.Battle_type.Boss;
    }


    public void add_god_slave_hero(Hero hero){
        // The summoned hero spawns 500 units left of the combat root at slot 0 with its passives
        // active. It is tagged as Call and dismissed after 30 seconds.
        Singleton<FightManager>.GetInstance().AddHero(hero, false, Common.set_v3(-500f-Define.UI_Root_mngr.battle_mngr.combat_mngr.transform.position.x, 0f, 400f), 0, true);
        FightUnit unit = Singleton<FightManager>.GetInstance().mineGroup.fightUnits[Singleton<FightManager>.GetInstance().mineGroup.fightUnits.Count-1];
        unit.InitPassiveSkill();
        unit.fightUnitAttribute.armyType = ArmyType.Call;

        StartCoroutine(this.remove_god_slave_hero(unit));
    }

    /// <summary>
    /// 删除奴隶
    /// </summary>
    private IEnumerator remove_god_slave_hero(FightUnit fightUnit){
        // After 30 seconds, a living summon moves to the dead list and walks 2000 units left over
        // 10 seconds, and so do its living children.
        yield return new WaitForSeconds (30f);
        if(fightUnit != null && fightUnit.currentHp > 0){

            Singleton<FightManager>.GetInstance().mineGroup.deadFightUnits.Add(fightUnit);
            Singleton<FightManager>.GetInstance().mineGroup.fightUnits.Remove(fightUnit);

            fightUnit.DOKill(false);
            fightUnit.actionState = FightUnit.ActionState.ACTION_STATE_RETREAT;
            fightUnit.skeletonAnimation.state.SetAnimation(0, Define.WALK, true);
            fightUnit.skeletonAnimation.skeleton.FlipX = true;
            fightUnit.myTransform.DOLocalMoveX(fightUnit.myTransform.localPosition.x - 2000, 10f).SetEase(Ease.Linear);
            fightUnit.ClearAllBuffs();

            if (fightUnit.chidlFightUnits != null) {
                foreach (FightUnit u in fightUnit.chidlFightUnits) {
                    if (u.currentHp > 0) {
                        Singleton<FightManager>.GetInstance().mineGroup.deadFightUnits.Add(u);
                        Singleton<FightManager>.GetInstance().mineGroup.fightUnits.Remove(u);
                        u.DOKill(false);
                        u.ClearAllBuffs();

                        u.actionState = FightUnit.ActionState.ACTION_STATE_RETREAT;
                        u.skeletonAnimation.state.SetAnimation(0, Define.WALK, true);
                        u.skeletonAnimation.skeleton.FlipX = true;
                        u.myTransform.DOLocalMoveX(u.myTransform.localPosition.x - 2000, 10f).SetEase(Ease.Linear);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 播放获得掉落物品
    /// </summary>
    private void create_get_drops_animation(){
        // The chest animation runs before the coins are created. Its carriers gather whatever
        // gold_list holds when they arrive.
        drop_a_chest();
        drop_some_coins();
    }

    /// <summary>
    /// 金币掉落
    /// </summary>
    private void drop_some_coins () {
        gold_list.Clear();
        // Spawns 10 to 14 coins, since the integer Range excludes 15. Each falls from y 600 to 20
        // in 0.5 to 0.8 seconds at a local x 180 to 319 units past the root's offset, then
        // bounces.
        int value = UnityEngine.Random.Range(10, 15);
        for(int i=0;i<value;i++){
            GameObject gold = Singleton<ResourcesManager>.GetInstance().CreatePrefab("Prefabs/Game/Drops/gold");
            this.gold_list.Add(gold);
            gold.transform.SetParent(this.transform);
            float x = 0f - this.transform.localPosition.x + UnityEngine.Random.Range(180, 320);
            gold.transform.localPosition = Common.set_v3(x, 600f, 200f);
            gold.transform.DOLocalMoveY(20f, UnityEngine.Random.Range(0.5f, 0.8f)).SetEase(Ease.Linear)
                .OnComplete(() => {
                    up_coin(gold.transform, UnityEngine.Random.Range(80f, 160f));
                    // Drop sounds play only while the home camera is inactive.
                    if (!Define.UI_Root_mngr.home_mngr.camera.activeSelf) {
                    Audio_manager.Ins().play_se("gold_drop_" + UnityEngine.Random.Range(1, 4), 0.2f);
                        }

                });
        }
    }
    private void up_coin (Transform trans, float dis) {
        // Each bounce rises dis units in dis/250 seconds, and the next one uses 60 percent of that
        // height. Starting at 100, the bounces reach 100, 60 and 36, and the coin stops after
        // landing from 36.
        trans.DOLocalMoveY(dis, dis/250f).SetEase(Ease.OutCubic).OnComplete ( () => {
                            dis *= 0.6f;
                            down_coin(trans, dis);

        });
    }
    private void down_coin (Transform trans, float dis) {
        trans.DOLocalMoveY(20f, dis/250f).SetEase(Ease.InCubic).OnComplete ( () => {
                            
                            if (!Define.UI_Root_mngr.home_mngr.camera.activeSelf) {
                                // Landing volume scales with the next bounce height, at dis/500.
                                Audio_manager.Ins().play_se("gold_drop_" + UnityEngine.Random.Range(1, 4), dis/500f);
                            }
                            if (dis > 25f) {
                                up_coin(trans, dis);
                            }

        });
    }

    /// <summary>
    /// 宝箱掉落
    /// </summary>
    private void drop_a_chest () {
        // The chest falls to y 24 in 0.3 seconds and shakes the screen. A carrier runs in from 500
        // units left of view, picks up the chest and walks 600 units left before it is destroyed.
        GameObject chest = Singleton<ResourcesManager>.GetInstance().CreatePrefab("Prefabs/Game/Drops/chest");
        chest.transform.SetParent(this.transform);
        float x = 0f - this.transform.localPosition.x + 250f;
        chest.transform.localPosition = Common.set_v3(x, 600f, 210f);
        chest.transform.DOLocalMoveY(24f, 0.3f).SetEase(Ease.Linear).OnComplete ( () => {
            if (!Define.UI_Root_mngr.home_mngr.camera.activeSelf) {
                Audio_manager.Ins().play_se("drop", 0.2f);
            }

			Define.UI_Root_mngr.battle_mngr.shake_screen(1f, 10);
            //一坨怪在后面跑
            GameObject worker = Singleton<ResourcesManager>.GetInstance().CreatePrefab("Prefabs/Creature/Worker/chest_carrier_" + ((int)Game_Data.tribe.age+1).ToString());
            worker.transform.SetParent(this.transform);
            worker.transform.localPosition = Common.set_v3(0f - this.transform.localPosition.x - 500f, 0f, 210f);
            worker.transform.DOLocalMoveX(x, 2f).SetEase(Ease.Linear).OnComplete (() => {
                chest.transform.SetParent(worker.transform);
                chest.transform.localPosition = Common.set_v3(0, 0.25f, 0f);
                worker.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "walk02", true);
                worker.transform.DOLocalMoveX(x - 600, 3.5f).SetEase(Ease.Linear).OnComplete (() => {
                    Destroy(worker);
                });

            });

            //一坨小怪
            GameObject gold_carrier = Singleton<ResourcesManager>.GetInstance().CreatePrefab("Prefabs/Creature/Worker/gold_carrier_" + ((int)Game_Data.tribe.age+1).ToString());
            gold_carrier.transform.SetParent(this.transform);
            gold_carrier.transform.localPosition = Common.set_v3(0f - this.transform.localPosition.x - 500f, 0f, 210f);
            // The gold carrier's arrival time is two seconds shifted by 0.6 times
            // Common.get_random_sign().
            gold_carrier.transform.DOLocalMoveX(x, 2f + Common.get_random_sign() * 0.6f).SetEase(Ease.Linear).OnComplete (() => {
                gold_carrier.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "walk_jinbi02", true);
                gold_carrier.transform.DOLocalMoveX(x - 600, 3.5f).SetEase(Ease.Linear).OnComplete (() => {
                    Destroy(gold_carrier);
                });

                //金币动画
                if (!Define.UI_Root_mngr.home_mngr.camera.activeSelf) {
                    Audio_manager.Ins().play_se("gold_collect", 0.2f);
                }
                for (int i = 0; i < gold_list.Count; i++) {
                    gold_list[i].transform.DOKill(false);
                    // On arrival, coins stop bouncing and slide to just left of the chest spot.
                    // Each slide's completion destroys the objects in gold_list.
                    gold_list[i].transform.DOLocalMoveX(x - 40f, 0.3f).SetEase(Ease.Linear).OnComplete (() => {
                        foreach (GameObject go in gold_list) {
                            Util.SafeDestroy(go);
                        }
                    });
                }
            });

        });
    }


    private void destroy_one_group_obj(){
        // Removes the oldest batch and destroys every unit in it.
        Destroy_Obj obj_group = need_clean_queue.Dequeue();
        foreach(FightUnit u in obj_group.obj_list){
            u.destroy_unit();
        }
    }

	/// <summary>
	/// 是否是 boss 模式
	/// </summary>
	/// <returns></returns>
	public bool is_boss_mode(){
		// Stays true from ready_to_fight_boss until the boss is beaten, a defeat drops it, or
		// clean_all resets it.
		return this.active_boss;
	}

    public Define.Battle_type get_battle_type(){
        return this.battle_type;
    }

    private void refresh_pvp_timer(){
        // Rounds to whole seconds and shows minutes after a leading zero, with seconds as two
        // digits: 180 gives "03:00" and 75.4 gives "01:15".
        int time = Mathf.RoundToInt(pvp_timer);
        pvp_timer_txt.text = "0" + (time/60).ToString() + ":" + String.Format("{0:D2}", time % 60);
    }


    public void add_new_cloud(GameObject new_cloud){
        // Clouds registered here are destroyed by clean_all_clouds, which clean_all calls.
        clouds_list.Add(new_cloud);
    }

    public int get_clouds_count(){
        return clouds_list.Count;
    }

    public void clean_all_clouds(){
        foreach(GameObject c in clouds_list){
            Destroy(c);
        }
        clouds_list.Clear();
    }
}   
