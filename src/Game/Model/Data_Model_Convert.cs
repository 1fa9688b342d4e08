/*
 * Copies the server's role and adventure data from GameSetting.Instance into Game_Data: tribe
 * stats, gods and their slots, heroes with bonuses, skills, totems and both line-ups, map progress
 * per difficulty, and warehouse counts. Most methods first clear or rebuild their part of
 * Game_Data, while the tribe's fields are overwritten in place. The line-ups are built only after
 * every hero exists, because formation drops ids that are not in Game_Data.heroes. The stock lists
 * have a fixed size and are indexed by type, and a type outside that range is skipped.
 */
using System;
using System.Collections.Generic;
using Model.DataModel;

namespace Game.Model
{
    /// <summary>
    /// Copies the role data that the login replies stored in GameSetting.Instance.roleData into
    /// Game_Data, the form the menus use; each call replaces what Game_Data held before.
    /// </summary>
    public class Data_Model_Convert
    {
        public static void Convert_RoleData_To_tribe_data()
        {
            RoleData role = GameSetting.Instance.roleData;
            // Fields are written onto the existing Game_Data.tribe object, so any other holder of
            // that object sees the new values.
            Tribe tribe = Game_Data.tribe;
            tribe.name = role.RoleName;
            // The int is cast directly to Define.Tribe_age, so the server's numbering has to match
            // that enum's values.
            tribe.age = (Define.Tribe_age)role.TribeAge;
            tribe.level = role.Level;
            tribe.exp = role.Exp;
            tribe.gold = role.Gold;
            tribe.diamond = role.Diamond;
            tribe.faith = role.Faith;
            tribe.boom = role.Prosperity;
            tribe.skillpoint = role.SkillPoints;
            tribe.WinPoints = role.WinPoints;
            int head_icon;
            // When HeadImg is not a whole number, for example "" or "a7", HeadIconId keeps its
            // previous value instead of being reset.
            if (int.TryParse(role.HeadImg, out head_icon))
            {
                Game_Data.HeadIconId = head_icon;
            }
        }

        /// <summary>
        /// Gods are keyed by their type, which is also the id the god slots hold; a slot holding 0
        /// is empty and slot indexes from the server start at 1.
        /// </summary>
        public static void Convert_RoleData_To_gods()
        {
            RoleData role = GameSetting.Instance.roleData;
            Game_Data.gods.Clear();
            foreach (GodData data in role.godDatas)
            {
                // The type and level given here are overwritten on the next lines, and
                // currentFaith is then set from the server as well.
                God god = new God(0, 0);
                god.type = data.GodType;
                god.level = data.Level;
                god.currentFaith = data.CurrentFaith;
                // The indexer is used rather than Add, so a repeated GodType keeps its last entry
                // instead of throwing.
                Game_Data.gods[data.GodType] = god;
            }

            // The slots are zeroed rather than the list being rebuilt, so current_gods keeps its
            // length, and that length bounds the slot indexes accepted below.
            for (int i = 0; i < Game_Data.current_gods.Count; i++)
            {
                Game_Data.current_gods[i] = 0;
            }
            foreach (GameServer.Script.Model.DataModel.GodEquipment equipment in role.godEquipmentDatas)
            {
                // Example with 3 slots: Index 3 goes to current_gods[2], while Index 0, Index 4,
                // or a GodId that is not among the gods is dropped. A later entry for the same
                // Index overwrites an earlier one.
                if (equipment.Index >= 1 && equipment.Index <= Game_Data.current_gods.Count && Game_Data.gods.ContainsKey(equipment.GodId))
                {
                    Game_Data.current_gods[equipment.Index - 1] = equipment.GodId;
                }
            }
            // Runs only after both the gods and the slots have been rebuilt.
            Game_Data.reset_god_buffs();
        }

        /// <summary>
        /// Heroes are keyed by HeroId. Skill and totem slots from the server start at 1; the
        /// formations list the heroes in slot order, a HeroId of 0 being an empty slot.
        /// </summary>
        public static void Convert_RoleData_To_heroes()
        {
            RoleData role = GameSetting.Instance.roleData;
            Game_Data.heroes.Clear();
            foreach (HeroData data in role.heroDatadDictionary.Values)
            {
                Game_Data.add_new_hero(data.HeroId, data.HeroType, data.Level);
                // The hero is read back by HeroId, so add_new_hero has to store it under that key.
                Hero hero = Game_Data.heroes[data.HeroId];
                hero.name = data.HeroName;
                hero.eate_fish_count = data.TodayEatFishCount;
                // A new list is built, so later edits to the hero's talents do not change
                // data.Talent.
                hero.talents = new List<int>(data.Talent);
                hero.attribute_bouns[Define.Attribute_type.Hit_Point] = data.Extra_Hit_Point;
                hero.attribute_bouns[Define.Attribute_type.Armor_Rating] = data.Extra_Armor_Rating;
                hero.attribute_bouns[Define.Attribute_type.Spell_Resistance] = data.Extra_Spell_Resistance;
                hero.attribute_bouns[Define.Attribute_type.Evade_Chance] = data.Extra_Evade_Chance;
                hero.attribute_bouns[Define.Attribute_type.Physical_Damage] = data.Extra_Physical_Damage;
                hero.attribute_bouns[Define.Attribute_type.Magic_Damage] = data.Extra_Magic_Damage;
                hero.attribute_bouns[Define.Attribute_type.Attack_Speed] = data.Extra_Attack_Speed;
                hero.attribute_bouns[Define.Attribute_type.Critical_Chance] = data.Extra_Critical_Chance;
                foreach (HeroSkillData skill in data.HeroSkillDatas)
                {
                    // The skill_level list from add_new_hero sets the accepted range; an index
                    // outside 1..Count is ignored.
                    if (skill.SkillIndex >= 1 && skill.SkillIndex <= hero.skill_level.Count)
                    {
                        hero.skill_level[skill.SkillIndex - 1] = skill.Level;
                    }
                }
                foreach (HeroTotemData totem in data.HeroTotemDatas)
                {
                    // TotemType 0 marks an empty slot and is skipped; the slot's bonuses are
                    // copied from Base_Data.totem for that type.
                    if (totem.TotemType > 0 && totem.ToteIndex >= 1 && totem.ToteIndex <= hero.totem_list.Count)
                    {
                        Totem_Embedded slot = hero.totem_list[totem.ToteIndex - 1];
                        slot.type = totem.TotemType;
                        foreach (Totem_Bouns bouns in Base_Data.totem[totem.TotemType].bouns)
                        {
                            // One Bouns is appended to the slot's bouns_list for each Totem_Bouns
                            // in the totem's base data.
                            slot.bouns_list.Add(new Bouns(bouns.bouns_type, bouns.value));
                        }
                    }
                }
                // Runs once per hero, after all of that hero's totem slots are filled.
                hero.reset_totem_buff();
            }

            Game_Data.the_army_hero_index = formation(role.PVEArmyHeroDatas);
            Game_Data.the_arena_hero_index = formation(role.PVPArmyHeroDatas);
            // PVE heroes get both battle flags and arena heroes get only is_for_pvp; these loops
            // set the flags but never clear them.
            foreach (int hero_index in Game_Data.the_army_hero_index)
            {
                Game_Data.heroes[hero_index].is_for_battle = true;
                Game_Data.heroes[hero_index].is_for_battle_in_plan = true;
            }
            foreach (int hero_index in Game_Data.the_arena_hero_index)
            {
                Game_Data.heroes[hero_index].is_for_pvp = true;
            }
            // Sorting happens after the flags are set.
            Game_Data.sort_hero_list();
        }

        /// <summary>
        /// Turns slot-keyed line-up data into a compact list of hero ids in slot order. Example:
        /// {3: hero 12, 1: hero 7, 2: hero 7} sorts to slots 1, 2, 3 and gives [7, 12]. An id that
        /// is not in Game_Data.heroes is dropped, and so is a repeated id, which leaves no gap in
        /// the list.
        /// </summary>
        private static List<int> formation(Dictionary<int, ArmyHeroData> army)
        {
            List<int> slots = new List<int>(army.Keys);
            // Dictionary key order is not slot order, so the keys are sorted first.
            slots.Sort();
            List<int> hero_index = new List<int>();
            foreach (int slot in slots)
            {
                int hero_id = army[slot].HeroId;
                if (Game_Data.heroes.ContainsKey(hero_id) && !hero_index.Contains(hero_id))
                {
                    hero_index.Add(hero_id);
                }
            }
            return hero_index;
        }

        /// <summary>
        /// Map progress per difficulty (index 0 is difficulty 1); Max_Difficulty counts from 0.
        /// </summary>
        public static void Convert_RoleData_To_risk()
        {
            AdventureData adventure = GameSetting.Instance.adventureData;
            // Each value is clamped to at least 1, so a 0 from the server (no progress yet)
            // becomes map area 1, 1, 1.
            Game_Data.current_map_area = new Map_Area(Math.Max(1, adventure.CurrentBigLevel), Math.Max(1, adventure.CurrentSmallLevel), Math.Max(1, adventure.CurrentDifficulty));
            // Converts the server's 1-based value: MaxDifficulty 3 becomes 2, and 0 clamps to 0.
            Game_Data.tribe.Max_Difficulty = Math.Max(0, adventure.MaxDifficulty - 1);
            Game_Data.MaxMapLevel = new int[] { adventure.MaxBigLevelDifficulty1, adventure.MaxBigLevelDifficulty2, adventure.MaxBigLevelDifficulty3 };
            Game_Data.MaxMinLevel = new int[] { adventure.MaxSmallLevelDifficulty1, adventure.MaxSmallLevelDifficulty2, adventure.MaxSmallLevelDifficulty3 };
            Game_Data.CurrentUnlockLevel = new int[] { adventure.CurrentUnlockLevelDifficulty1, adventure.CurrentUnlockLevelDifficulty2, adventure.CurrentUnlockLevelDifficulty3 };
        }

        public static void Convert_RoleData_To_totems()
        {
            Stock stock = Game_Data.warehouse_stock;
            // Builds fresh zero-filled lists of totem_count entries and resets every new flag to
            // false. The totem ID is the index, so entry 0 stays unused.
            stock.totems = new List<int>(new int[Define.totem_count]);
            stock.totem_is_new = new List<bool>(new bool[Define.totem_count]);
            foreach (TotemData totem in GameSetting.Instance.roleData.TotemDatas.Values)
            {
                // An ID of 0 or less, or at or beyond totem_count, is skipped rather than growing
                // the list.
                if (totem.ID > 0 && totem.ID < stock.totems.Count)
                {
                    stock.totems[totem.ID] = totem.Count;
                }
            }
        }

        public static void Convert_RoleData_To_materials()
        {
            Game_Data.warehouse_stock.materials = counts(GameSetting.Instance.roleData.resourcesDatas, Define.material_count);
        }

        public static void Convert_RoleData_To_items()
        {
            Stock stock = Game_Data.warehouse_stock;
            // Unlike the other stocks, items are keyed freely with no size bound, and their new
            // flags start empty.
            stock.items = new Dictionary<int, int>();
            stock.item_is_new = new Dictionary<int, bool>();
            foreach (ResourcesData item in GameSetting.Instance.roleData.itemBagDatas.Values)
            {
                // A repeated item Type keeps the last count.
                stock.items[item.Type] = item.Count;
            }
        }

        public static void Convert_RoleData_To_creel()
        {
            Game_Data.warehouse_stock.fishes = counts(GameSetting.Instance.roleData.creelBagDatas, Define.fishes_count);
        }

        /// <summary>
        /// Makes a zero-filled list of size entries indexed by type. Example: size 5 with Types 2
        /// (count 9), 5 and 0 gives [0, 0, 9, 0, 0]; Types 5 and 0 fall outside 1..4 and are
        /// dropped.
        /// </summary>
        private static List<int> counts(Dictionary<int, ResourcesData> datas, int size)
        {
            List<int> list = new List<int>(new int[size]);
            foreach (ResourcesData data in datas.Values)
            {
                if (data.Type > 0 && data.Type < size)
                {
                    list[data.Type] = data.Count;
                }
            }
            return list;
        }
    }
}
