/*
 * Gathers the game's shared definitions in one class: enums for battle, menus, tasks, items and
 * tutorials, tuning numbers for battle layout and missiles, resource paths, animation and event
 * names, and global runtime flags and counters. Apart from the consts and type declarations, the
 * members are public static fields without readonly, so any code can read or reassign them and a
 * change is seen everywhere while the type stays loaded. The static initializers run in textual
 * order when Define is first initialized, which sets the start timestamps and builds the prefab
 * paths from Prefabs_Path. Each of the four per-state tables holds one entry for every
 * Battle_overall_state member.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public  class Define
{
    #region string

        /// <summary>
        /// Six battle phases, used as the keys of the four per-state layout tables further down; a
        /// new member needs an entry in each table, or indexing that table with it throws
        /// KeyNotFoundException.
        /// </summary>
        public enum Battle_overall_state
        {
            Resting,
            Skilling,
            Preparing,
            Fighting,
            Interval,
            Stopping,
        }

        /// <summary>
        /// NULL is 0, so a field of this type that is never assigned reads as NULL.
        /// </summary>
        public enum Friend_Menu_Type
        {
            NULL,
            FriendListMenu,
            FriendApplicationMenu,
            FriendAddMenu,
            FriendDeleteMenu,
        }

        public enum language
        {
            CN
        }
        public enum string_type
        {
            Ui,
            Creature,
            God,
            Item,
            Map,
            Skill,
            Name,
            Tutoral,
            Event,
            Task,
            Tip,
        }
        /// <summary>
        /// Null is set to -1, so the members after it count from 0: StartBattleTutoral is 0,
        /// FieldTutoral 1, and so on up to Start at 7 and FirstTutoral at 8.
        /// </summary>
        public enum Tutoral_Type
        {
            Null = -1,
            StartBattleTutoral,
            FieldTutoral,
            Totem_Tutoral,
            God_Tutoral,
            Pvp_Tutoral,
            FishingTutoral,
            Evole_2_UpTutoral,
            Start,
            FirstTutoral,
            /// <summary>
            /// None takes Null's value, -1, so the two names are equal in any comparison and either
            /// one matches a stored -1.
            /// </summary>
            None = Null
        }
        // Cost types of Shop_popomenu_manager (1 gold, 2 diamond); RMB is paid in the store, so no balance check.
        public static class Currency_Type
        {
            public const int kRMB = 3;
        }
        public enum Stand_Alone_Tutorial
        { 
            Test, 
        }
        /// <summary>
        /// Numbering starts at 1, from kHeroLvUp = 1 to kHeroSkillUp = 11, so 0 is not a named
        /// daily task.
        /// </summary>
        public enum DaliyTaskType
        {
            kHeroLvUp = 1,
            /// <summary>
            /// Same name as a ForEverTaskType member but a different number, 2 here against 9
            /// there, so the two enums can't be swapped by value.
            /// </summary>
            kBossBattleWin,
            kRiad,
            kPayTax,
            kTotemHc,
            kHarvest,
            kFishing,
            kRiverGod,
            kHeroEateFish,
            kPvpBattle,
            kHeroSkillUp,
        }

        /// <summary>
        /// Counts from kTribeLv = 1 to kPVpWin = 14; each later member takes the next number, so
        /// inserting one in the middle renumbers every task after it.
        /// </summary>
        public enum ForEverTaskType
        {

            kTribeLv = 1,
            kHero_1_Rank,
            kHero_2_Rank,
            kHero_3_Rank,
            kHero_4_Rank,
            kGodLvUp, 
            kTotemHC,
            kTotemEq, 
            kBossBattleWin,
            kRiad,
            kEateFish,
            kRiverGod,
            kHarvest,
            kPVpWin,
        }


        public enum Seed_state
        {
            kChildhood,
            kYouth,
            kMidd,
            kOld
        }
        public enum UnityAds_Type
        {
            kType1,
            kType2,
        }
        /// <summary>
        /// kLocked is 0, the default value of an unassigned Field_state.
        /// </summary>
        public enum Field_state
        {
            kLocked,
            kOpenSpace,
            kSeed,
            kWeed,
            kWatering,
            kShifei,
            kSpeedUp,
            kHarvest
        }
        /// <summary>
        /// Starts at GOLD = 1 and ends at SOLDIER = 5, so default(Harvest_Type), which is 0, has no
        /// name.
        /// </summary>
        public enum Harvest_Type
        {
            GOLD = 1,
            EXP,
            RESOURCES,
            TOTEM,
            SOLDIER,
        }
        /// <summary>
        /// Shared battle totals that start at 0; as plain ints in C#'s default unchecked context, a
        /// sum past int.MaxValue wraps to a negative number.
        /// </summary>
        public static int ally_hurt = 0;
        public static int enemy_hurt = 0;
        public static int ally_cure = 0;
        public static int enemy_cure = 0;
        /// <summary>
        /// DateTime.Now is read once, in local time, when Define's static fields are initialized;
        /// the field keeps that moment until some code assigns it.
        /// </summary>
        public static DateTime start_time = DateTime.Now;
        public static int total_seconds = 0;
        #endregion
        /// <summary>
        /// The global flags start false except has_call_back, which starts true.
        /// </summary>
        public static bool is_register=false;
        public static bool is_console_mode = false;
        public static bool has_call_back = true;
        public static bool is_purchasing = false;
        public static bool is_pvp_fighting = false;
        public static bool is_friend_pvp = false;
        public static bool is_manual_mode = false;
        public static bool is_exiting = false;
        /// <summary>
        /// Like start_time, set to the local time at which Define is initialized.
        /// </summary>
        public static DateTime active_time = DateTime.Now;
        public static int reborn_rate = 30;
        public static int double_rate = 10;
        /// <summary>
        /// Starts as one empty list shared by every caller, so adding to it changes what all
        /// readers see.
        /// </summary>
        public static List<int> enable_gods = new List<int>();
        public static long hero_gallery = 0;
        public static long god_gallery = 0;
        public static long boss_gallery = 0;
        /// <summary>
        /// These three are const, so their values are compiled into each use; Csv_Path ends with a
        /// slash.
        /// </summary>
        public const string Csv_Path = "Data/Battle_Data/";
        public const string BuffDataCsv = "BuffData";
        public const string AttackActionDataCsv = "AttackActionData";
        public static string chat_world_channel_key;
        /// <summary>
        /// GameObject references start null; a destroyed GameObject held here compares equal to
        /// null through UnityEngine.Object's overloaded equality.
        /// </summary>
        public static GameObject hero_element_list;
        public static GameObject item_element_list;
        public static Scroll_list_element_container hero_element_container;
        public static Scroll_list_element_container item_element_container;
        public static UI_Root_manager UI_Root_mngr;
        /// <summary>
        /// Text slots that stay null until assigned.
        /// </summary>
        public static string BuffDataCsvStr;
        public static string FightUnitAttributeCsvStr;
        public static string AttackActionDataCsvCsvStr;
        #region battle_arena
        public static float Map_BG_width = 960.0f;

        public static float BG_Move_Speed = 120.0f;

        public static float BG_Rush_trigger_distance = 200.0f;

        public static float BG_Rush_Speed = 1600.0f;

        /// <summary>
        /// Right-move thresholds per state: 100 while Resting, Skilling or Stopping, -50 while
        /// Preparing, and 0 while Fighting or Interval.
        /// </summary>
        public static Dictionary<Battle_overall_state, float> bg_move_right_trigger_distance = new Dictionary<Battle_overall_state, float>()
        {
            {Battle_overall_state.Resting, 100.0f},
            {Battle_overall_state.Skilling, 100.0f},
            {Battle_overall_state.Preparing, -50.0f},
            {Battle_overall_state.Fighting, 00.0f},
            {Battle_overall_state.Interval, 00.0f},
            {Battle_overall_state.Stopping, 100.0f},
        };

        /// <summary>
        /// Left-move thresholds are all negative: -10 in Preparing and Fighting, -50 in the other
        /// four states.
        /// </summary>
        public static Dictionary<Battle_overall_state, float> bg_move_left_trigger_distance = new Dictionary<Battle_overall_state, float>()
        {
            {Battle_overall_state.Resting, -50.0f},
            {Battle_overall_state.Skilling, -50.0f},
            {Battle_overall_state.Preparing, -10.0f},
            {Battle_overall_state.Fighting, -10.0f},
            {Battle_overall_state.Interval, -50.0f},
            {Battle_overall_state.Stopping, -50.0f},
        };

        public static float fighting_trigger_distance = 400.0f;

        /// <summary>
        /// This table and the spacing table below pair up by state: Resting, Skilling and Stopping
        /// use offset 105 with spacing 75, while Preparing, Fighting and Interval use -55 with 40.
        /// </summary>
        public static Dictionary<Battle_overall_state, float> ally_line_up_offset = new Dictionary<Battle_overall_state, float>()
        {
            {Battle_overall_state.Resting, 105.0f},
            {Battle_overall_state.Skilling, 105.0f},
            {Battle_overall_state.Preparing, -55.0f},
            {Battle_overall_state.Fighting, -55.0f},
            {Battle_overall_state.Interval, -55.0f},
            {Battle_overall_state.Stopping, 105.0f},
        };

        public static Dictionary<Battle_overall_state, float> ally_line_up_spacing = new Dictionary<Battle_overall_state, float>()
        {
            {Battle_overall_state.Resting, 75.0f},
            {Battle_overall_state.Skilling, 75.0f},
            {Battle_overall_state.Preparing, 40.0f},
            {Battle_overall_state.Fighting, 40.0f},
            {Battle_overall_state.Interval, 40.0f},
            {Battle_overall_state.Stopping, 75.0f},
        };

        /// <summary>
        /// Packs sit at 400 and waves at 1200; the 400 matches fighting_trigger_distance.
        /// </summary>
        public static float monster_pack_position = 400.0f;

        public static float monster_wave_position = 1200.0f;

        public static float creature_offset_step = 12.0f;

        public static int creature_offset_min = -2;

        public static int creature_offset_max = 3;
        #endregion

        /// <summary>
        /// Rest durations are floats, so fractional values such as 4.6 are kept.
        /// </summary>
        public static float battle_rest_time = 6.0f;
        public static float boss_rest_time = 2.0f;
        public static float arena_rest_time = 4.6f;
        public static float battle_num_txt_last_time = 1.5f;
        public static float battle_num_txt_float_speed = 150.0f;

        /// <summary>
        /// Starting ids for bosses and monsters, 901 and 201; boss_start further down is 900, one
        /// below first_boss_index.
        /// </summary>
        public static int first_boss_index = 901;
        public static int first_monster_index = 201;

        #region home
        public static float Home_BG_width = 720.0f;
        public static int Home_BG_UI_count = 10;
        public static float Home_BG_switch_time_factor = 10.0f;
        public static float Home_BG_switch_max_speed = 5000.0f;
        public static float Home_BG_switch_min_speed = 10.0f;
        #endregion

        #region game ui
        /// <summary>
        /// Ends with a slash so an icon name can follow directly.
        /// </summary>
        public static string UI_icon_path = "Prefabs/UI/Icon/";
        public static int Max_skill_level = 10;
        public static int Max_totem_level = 4;
        public static int Max_Friends_Count = 40;
        /// <summary>
        /// Colour strings keep the leading '#'; red has eight hex digits, the last pair FF giving
        /// full alpha in the #RRGGBBAA form.
        /// </summary>
        public static string UI_color_str_green = "#bcfe28";
        public static string UI_color_str_red = "#A10000FF";
        public static string UI_color_str_yellow = "#bcfe28";
        #endregion

        public static float TIMEOUT = 30;
        public static bool FinshingState = false;
        public static int MAP_MAX_COUNT = 15;
        public static bool is_god_releasing_skill = false;
        /// <summary>
        /// A first-in, first-out queue of drop strings shared by all readers; Dequeue on an empty
        /// Queue throws InvalidOperationException.
        /// </summary>
        public static Queue<string> monster_drops = new Queue<string>();
        public static int battle_wave_count = 0;

        /// <summary>
        /// Shared list of boss units, empty at start.
        /// </summary>
        public static List<FightUnit> current_boss = new List<FightUnit>();
        /// <summary>
        /// EateFishMaxCount and EATE_FISH_MAXCOUNT further down are separate fields that both start
        /// at 5; changing one leaves the other as it was.
        /// </summary>
        public static int EateFishMaxCount = 5;
        public static int GodMaxLevel = 50;
        #region scroll_list

        /// <summary>
        /// Starts empty; indexing with a key that has not been added throws KeyNotFoundException,
        /// while TryGetValue returns false.
        /// </summary>
        public static Dictionary<string, Tag_type> tag_type_map = new Dictionary<string, Tag_type>();

        /// <summary>
        /// Explicit values 0 to 7; Fish_Data builds one dictionary entry for each of these eight
        /// members.
        /// </summary>
        public enum Attribute_type
        {
            Hit_Point = 0,
            Armor_Rating = 1,
            Spell_Resistance = 2,
            Evade_Chance = 3,
            Physical_Damage = 4,
            Magic_Damage = 5,
            Attack_Speed = 6,
            Critical_Chance = 7
        }

        /// <summary>
        /// kNull is 0, the default; the three classes follow at 1 to 3.
        /// </summary>
        public enum Hero_Type
        {
            kNull,
            kZhanshi,
            kGongjian,
            kFashi,
        }

        /// <summary>
        /// Level_1 is 0, so the numeric value is one less than the level: Level_3 casts to 2.
        /// </summary>
        public enum HerosLevel_Type
        {
            Level_1,
            Level_2,
            Level_3,
            Level_4,
        }

        /// <summary>
        /// Normal is 0, the default battle type.
        /// </summary>
        public enum Battle_type
        {
            Normal,
            Arena,
            Boss,
        }

        // Sides of the battlefield, numbered as FightGroup.GroupType: the player's group is on the left.
        public enum GroupType
        {
            Left,
            Right,
        }

        public static class UnitAttackType
        {
            public const AttackType Physics = AttackType.AttackType_PhysicalAttack;
        }

        // Keys of the god, totem and talent bonuses (bouns_type, effect_index), the numbers Hero's stat sums use.
        public enum PvE_Buff_type
        {
            hero_hp = 1,
            hero_hp_fix = 2,
            hero_defense = 3,
            hero_defense_fix = 4,
            hero_magic_defense = 5,
            hero_magic_defense_fix = 6,
            hero_physical_damage = 7,
            hero_physical_damage_fix = 8,
            hit_chance_fix = 9,
            critical_chance_fix = 10,
            /// <summary>
            /// Numbering jumps from 10 to 23 here, and later to 30 and 34, so the values can't be
            /// walked as a range; casting an absent number such as 11 gives an unnamed value.
            /// </summary>
            hero_magic_damage = 23,
            hero_magic_damage_fix = 24,
            critical_chance = 25,
            hit_chance = 26,
            attack_speed = 27,
            all_damage = 30,
            hero_remote_damage = 34,
            hero_remote_damage_fix = 35,
        }

        public enum Creature_class
        {
            Hero,
            Monster,
            Boss,
        }

        /// <summary>
        /// ICON_HERO is 0, so an unassigned IconType reads as ICON_HERO.
        /// </summary>
        public enum IconType
        {
            ICON_HERO,
            ICON_MATERIAL,
            ICON_ITEM,
            ICON_FISH,
            ICON_TOTEM,
            ICON_SKILL,
            ICON_SAMLL_HERO,
            ICON_SAMLL_HERO_GAY,
            ICON_BOSS,
            ICON_SEED,
            ICON_MOOD,
            GALLERY_HERO,
            GALLERY_GOD,
            GALLERY_BOSS
        }

        public enum Item_class
        {
            Use_Items,
            Materials,
            Totems,
            Fishes,
        }
        /// <summary>
        /// Three ages from Stone_Age = 0; panel_age further down starts at Stone_Age.
        /// </summary>
        public enum Tribe_age
        {
            Stone_Age,
            Ancient_Age,
            Medieval_Age
        }
        /// <summary>
        /// The values that tag_type_map maps strings onto; Close_Combat is 0.
        /// </summary>
        public enum Tag_type
        {
            Close_Combat,
            Long_Range,
            All_Screen,
            Physical_Damage,
            Magic_Damage,
            kZhanshi,
            kGongjian,
            kFashi,
            Beast,
            Undead,
            Element
        }

        /// <summary>
        /// KNULL is 0, the default, so an unassigned submenu value reads as KNULL.
        /// </summary>
        public enum UI_submenu
        {
            KNULL,
            Op_Menu,
            Risk_Menu,
            Army_Menu,
            Manor_Menu,
            pvp_main_menu,
            Heroes_format_menu,
            Field_Menu,
            Fish_menu,
            Hero_Information_Menu,
            Gods_Menu,
            Heroes_Menu,
            Resources_Menu,
            Hero_Upgrade_Menu,
            Hero_Evolve_Menu,
            Totem_Menu,
            Shop_menu,
            Creel_menu,
            Bag_menu,
            FarmerEvolve_menu,
            EatFish_menu,
            Skill_Upgread_menu,
            Totem_equip_menu,
            Totem_Hecheng_menu,
            PayTax_menu,
            Notice_menu,
            ShopZuanshi_menu,
            ShopJinbi_menu,
            Xinxiang_menu,
            Xinjian_menu,
            Task_menu,
            HeadIcon_menu,
            Achievement_menu,
            Activity_menu,
            Rivergod_menu,
            Yueka_menu,
            Xinyang_menu,
            Qiandao_menu,
            map_select_menu,
            friends_menu,
            friends_add_menu,
            Pvp_Menu,
            pvp_rank_menu,
            heroes_delet_menu,
            friend_field_menu,
        }

        /// <summary>
        /// Unlike UI_submenu this enum has no null member: 0 is Warehouse_Item_Popmenu, so an
        /// unassigned value names a real popup.
        /// </summary>
        public enum UI_popmenu
        {
            Warehouse_Item_Popmenu,
            Gods_popmenu,
            Change_God_Popmenu,
            Fish_Item_Popmenu,
            Select_hero_Popmenu,
            Hero_UseFish_popmenu,
            Tip_popmenu,
            Search_Friend_popmenu,
            saodang_popmenu,
            seed_bag_popmenu,
            lixian_popmenu,
            totem_hecheng_popmenu,
            paytax_item_popmenu,
            Setting_Popmenu,
            friend_search_popmenu,
            Pvp_info_popmenu,
            bangdingshouji_popmenu,
            shangcheng_popmenu,
            change_name,
            One_Button_popmenu,
            Talent_Popmenu,
            Pvp_guize_popmenu,
            Tujian_popmenu,
            Gallery_Creature_popmenu,
            Gallery_God_popmenu
        }

        /// <summary>
        /// kEditor is 0, the default channel.
        /// </summary>
        public enum Channel_Type
        {
            kEditor,
            kAppStory,
            kGPStory,
            kMIStory,
            kVIVOStory,
            kTencentStory,
            kTencentQQStory,
            kTencentWXStory,
            kAiBei
        }
        #endregion

        #region common_time_define

        /// <summary>
        /// Animation names are static strings, not const, so they can be reassigned; ATTACK is
        /// "attack01" and XUANYUN is "stun".
        /// </summary>
        public static string WALK = "walk";
        public static string IDLE = "idle";
        public static string ATTACK = "attack01";
        public static string HURT = "hurt";
        public static string DEAD = "dead";
        public static string XUANYUN = "stun";
        /// <summary>
        /// Event name strings, each ending in "_EVT".
        /// </summary>
        public static string EVENT_ATTACK = "ATK_EVT";
        public static string EVENT_SKILL_ATTACK = "SK_EVT";
        public static string EVENT_EFFECT_SHOW = "EFF_EVT";
        public static string EVENT_SOUND_EFFECT = "SE_EVT";
        public static string SKILL01 = "skill01";
        public static string SKILL02 = "skill02";
        public static string SKILL03 = "skill03";
        public static string SKILL04 = "skill04";
        public static string SKILL05 = "skill05";
        #endregion

        #region ui
        public static int item_count = 1;
        public static int material_count = 290;
        public static int totem_count = 61;
        public static int totem_class_count = 12;
        public static int fishes_count = 57;
        public static int hero_count =46;
        public static int god_count =13;
        public static int boss_count = 31;
        public static int boss_start = 900;
        public static int EATE_FISH_MAXCOUNT = 5;
        public static float server_jam_num = 200;
        public static int FARMAER_ID = 1;
        public static int BGM_volume = 100;
        public static int SE_volume = 100;
        /// <summary>
        /// Locked is 0; the seed grades follow as Bronze_Seed 3, Silver_Seed 4 and Gold_Seed 5.
        /// </summary>
        public enum Plant_type
        {
            Locked,Weeds,Open_Field,Bronze_Seed,Silver_Seed,Gold_Seed
        }

        public enum Qiandao_type
        {
            kYiqian,
            kBuqian,
            kKeqian,
            kNo
        }
        #endregion
        public static Tribe_age panel_age=Tribe_age.Stone_Age;
        #region common_string_key
        /// <summary>
        /// Static initializers run top to bottom, so Prefabs_Path must stay above the paths built
        /// from it; moved below them, it would still be null there and FightUnits_Path would come
        /// out as "FightUnits/".
        /// </summary>
        public static string Prefabs_Path = "Prefabs/";
        /// <summary>
        /// Worked example: "Prefabs/" + "FightUnits/" gives "Prefabs/FightUnits/". These are
        /// computed once, so reassigning Prefabs_Path later does not change them.
        /// </summary>
        public static string FightUnits_Path = Prefabs_Path + "FightUnits/";
        public static string GameUIs_Path = Prefabs_Path+"GameUIs/";
        public static string AttackEffects_Path = Prefabs_Path + "AttackEffects/";
        public static string SkillEffects_Path = Prefabs_Path + "SkillEffects/";
        public static string Effect_Path = Prefabs_Path + "BuffEffect/";
        /// <summary>
        /// The bone paths share the prefix Spine/SkeletonUtility-Root/root, and SpineGameObject
        /// names that first segment.
        /// </summary>
        public static string AttackEffectBone = "Spine/SkeletonUtility-Root/root/effect";
        public static string HurtEffectBone = "Spine/SkeletonUtility-Root/root/bone/hurt_point";
        public static string MissileBone = "Spine/SkeletonUtility-Root/root/weapon";
        public static string HeadEffectGameObject = "EffectGameObject";
        public static string SpineGameObject = "Spine";
        /// <summary>
        /// Text prefab paths build on GameUIs_Path, declared earlier: CriticalText becomes
        /// "Prefabs/GameUIs/CriticalText".
        /// </summary>
        public static string CriticalText = GameUIs_Path + "CriticalText";
        public static string CureText = GameUIs_Path + "CureText";
        public static string PhysicalText = GameUIs_Path + "PhysicalText";
        public static string MagicText = GameUIs_Path + "MagicText";
        public static string AllyGreenText = GameUIs_Path + "AllyGreen";
        public static string AllyYellowText = GameUIs_Path + "AllyYellow";
        public static string AllyMiss = GameUIs_Path + "AllyMiss";
        public static string EnemyMiss = GameUIs_Path + "EnemyMiss";
        public static string Hurt_Effect_Sprite = "Hurt_Effect_Sprite";
        #endregion
        public static bool active_lay_down_zoom = true;
        public static bool right_hand_habit = true;
        #region Missile
        public static float MoveSpeed = 100;
        public static float MissileHigh = 120;
        public static float MissileMoveSpeed = 400;
        public static float MissileLowestHigh = 60;
        public static float MinDistance = 300;
        public static float LineMissleShowMinDistance = 40;

        #endregion

        #region Tianti
        /// <summary>
        /// Six rank names for indexes 0 to 5; an index outside that range throws
        /// IndexOutOfRangeException.
        /// </summary>
        public static string[] rank_type = { "青铜", "白银", "黄金", "钻石", "大师", "王者" };
        #endregion
    }
