/*
 * Holds a shared decoder for a full role snapshot that subclasses can call from their own reply
 * handling. getRoleInfos reads, in strict wire order, the role's basic stats, adventure progress,
 * PVE and PVP hero queues, equipped gods, god data, heroes with their totems, skills and talents,
 * and tutorial steps. It publishes each part to GameSetting.Instance or Game_Data as it goes.
 */
using System;
using System.Collections.Generic;
using Model.DataModel;

/// <summary>
/// Only passes the action ID through to GameAction; subclasses gain getRoleInfos as a protected
/// helper.
/// </summary>
public abstract class BaseAction : GameAction
{
    protected BaseAction(int actionId) : base(actionId)
    {
    }

    /// <summary>
    /// Call this where the role block starts in the reply. It consumes fields sequentially and
    /// leaves the reader just past the tutorial records. A new roleData goes to GameSetting early,
    /// and the later queues, gods and tutorials attach to that new object.
    /// </summary>
    protected void getRoleInfos(NetReader reader)
    {
        RoleData roleData = new RoleData();

        roleData.RoleId = reader.getInt();                  // 请求角色信息
        roleData.RoleName = reader.readString();
        roleData.TribeAge = (Model.Enum.Tribe_Age_Type)reader.getInt();
        roleData.Diamond = reader.getInt();
        roleData.Exp = reader.getInt();
        roleData.Gold = reader.getInt();
        roleData.Prosperity = reader.getInt();
        roleData.Faith = reader.getInt();
        roleData.HeadImg = reader.readString();
        roleData.WinPoints = reader.getInt();               // 玩家战功
        roleData.rankPostion = (Model.Enum.RankTypeEnum)reader.getInt();    // 玩家排名
        roleData.SkillPoints = reader.getInt();
        roleData.Level = reader.getInt();
        // Kept as a raw double in Game_Data, not converted to a DateTime like the other time
        // fields read here.
        Game_Data.DoubleRewardExpiredTime = reader.getDouble();

        Common.log("role: " + "RoleId:" + roleData.RoleId + "RoleName: " + roleData.RoleName + "TribeAge :" + roleData.TribeAge + " Gold:" + roleData.Gold +
                " Faith:" + roleData.Faith + " Diamond:" + roleData.Diamond + " HeadImg:" + roleData.HeadImg +" Exp:" + roleData.Exp + " WinPoints:" + roleData.WinPoints + " rankPostion:" + roleData.rankPostion + " Prosperity:" + roleData.Prosperity +
                " SkillPoints:" + roleData.SkillPoints + " Level:" + roleData.Level +"DoubleRewardExpiredTime" +Game_Data.DoubleRewardExpiredTime);

        // Published before the rest is read so later lists attach through
        // GameSetting.Instance.roleData. The hero dictionary is attached only at the very end.
        GameSetting.Instance.roleData = roleData;

        // 冒险信息
        AdventureData adveData = new AdventureData();
        // Thirteen integers follow in fixed order. First come the current big level, small level
        // and difficulty, then the overall max difficulty. Then, for each of difficulties 1 to 3,
        // come the max big level, max small level and current unlocked level.
        adveData.CurrentBigLevel = reader.getInt();
        adveData.CurrentSmallLevel = reader.getInt();
        adveData.CurrentDifficulty = reader.getInt();
        adveData.MaxDifficulty = reader.getInt();
        adveData.MaxBigLevelDifficulty1 = reader.getInt();
        adveData.MaxSmallLevelDifficulty1 = reader.getInt();
        adveData.CurrentUnlockLevelDifficulty1 = reader.getInt();
        adveData.MaxBigLevelDifficulty2 = reader.getInt();
        adveData.MaxSmallLevelDifficulty2 = reader.getInt();
        adveData.CurrentUnlockLevelDifficulty2 = reader.getInt();
        adveData.MaxBigLevelDifficulty3 = reader.getInt();
        adveData.MaxSmallLevelDifficulty3 = reader.getInt();
        adveData.CurrentUnlockLevelDifficulty3 = reader.getInt();

        GameSetting.Instance.adventureData = adveData;

        // 角色PVE出战英雄队列
        Dictionary<int, ArmyHeroData> pveList = new Dictionary<int, ArmyHeroData>();
        // Each entry is a record holding an army slot ID and a hero ID. Assigning by indexer means
        // a repeated ArmyHeroId keeps the last record instead of throwing.
        int pveCount = reader.getInt();
        for (int i = 0; i < pveCount; ++i)
        {
            ArmyHeroData PVEAr = new ArmyHeroData();
            reader.recordBegin();
            PVEAr.ArmyHeroId = reader.getInt();
            PVEAr.HeroId = reader.getInt();
            reader.recordEnd();
            pveList[PVEAr.ArmyHeroId] = PVEAr;
        }
        GameSetting.Instance.roleData.PVEArmyHeroDatas = pveList;

        // 角色pvp出战英雄队列
        Dictionary<int, ArmyHeroData> pvpList = new Dictionary<int, ArmyHeroData>();
        // The PVE count variable is reused to hold the PVP queue count, and the PVP records have
        // the same layout.
        pveCount = reader.getInt();
        for (int i = 0; i < pveCount; ++i)
        {
            ArmyHeroData PVPAr = new ArmyHeroData();
            reader.recordBegin();
            PVPAr.ArmyHeroId = reader.getInt();
            PVPAr.HeroId = reader.getInt();
            reader.recordEnd();
            pvpList[PVPAr.ArmyHeroId] = PVPAr;
        }
        GameSetting.Instance.roleData.PVPArmyHeroDatas = pvpList;

        // 装备神
        List<GameServer.Script.Model.DataModel.GodEquipment> gods = new List<GameServer.Script.Model.DataModel.GodEquipment>();
        // Equipped gods are kept as a list in wire order, each pairing an Index with a GodId.
        int godCount = reader.getInt();
        for (int i = 0; i < godCount; ++i)
        {
            GameServer.Script.Model.DataModel.GodEquipment god = new GameServer.Script.Model.DataModel.GodEquipment();
            reader.recordBegin();
            god.Index = reader.getInt();
            god.GodId = reader.getInt();
            reader.recordEnd();
            gods.Add(god);
        }
        GameSetting.Instance.roleData.godEquipmentDatas = gods;

        // 神
        List<GodData> godDatas = new List<GodData>();
        // Each god record has four integers: ID, type, level and current faith.
        int godDataCount = reader.getInt();
        for (int i = 0; i < godDataCount; ++i)
        {
            GodData godData = new GodData();
            reader.recordBegin();
            godData.GodId = reader.getInt();
            godData.GodType = reader.getInt();
            godData.Level = reader.getInt();
            godData.CurrentFaith = reader.getInt();
            reader.recordEnd();
            godDatas.Add(godData);
        }
        GameSetting.Instance.roleData.godDatas = godDatas;

        // Each hero is a fixed record, followed by three nested counted lists for totems, skills
        // and talents. The hero record is closed before the first nested count is read.
        int heroCount = reader.getInt();

        Dictionary<int, HeroData> dataDic = new Dictionary<int, HeroData>();
        for (int i = 0; i < heroCount; ++i)
        {
            // 角色
            HeroData data = new HeroData();
            reader.recordBegin();
            data.RoleId = reader.getInt();
            data.HeroId = reader.getInt();
            data.HeroName = reader.readString();
            data.HeroType = reader.getInt();
            data.Level = reader.getInt();
            data.Extra_Armor_Rating = reader.getInt();
            data.Extra_Attack_Speed = reader.getInt();
            data.Extra_Critical_Chance = reader.getInt();
            data.Extra_Evade_Chance = reader.getInt();
            data.Extra_Hit_Point = reader.getInt();
            data.Extra_Magic_Damage = reader.getInt();
            data.Extra_Physical_Damage = reader.getInt();
            data.Extra_Spell_Resistance = reader.getInt();
            data.TodayEatFishCount = reader.getInt(); //今天喂鱼的次数
            double remainseconds = reader.getDouble();
            if (remainseconds > 2147483648.0)
                remainseconds = 2147483648.0;
            // The age is capped at 2^31 seconds so AddSeconds of its negative stays in range; an
            // age of 7200 gives a time two hours before now.
            data.LastFreashEatFishCountTime = System.DateTime.Now.AddSeconds(-remainseconds); //上次刷新喂鱼的时间
            reader.recordEnd();

            // 图腾
            int totemCount = reader.getInt();
            // Each hero gets a new list, so a hero with zero totems has an empty list rather than
            // null; skills and talents work the same way.
            data.HeroTotemDatas = new List<HeroTotemData>();
            for (int j = 0; j < totemCount; ++j)
            {
                HeroTotemData itemData = new HeroTotemData();
                reader.recordBegin();
                itemData.ToteIndex = reader.getInt();
                itemData.TotemType = reader.getInt();
                itemData.AdditionalProperties = reader.readString();
                reader.recordEnd();
                data.HeroTotemDatas.Add(itemData);
            }

            // 技能
            int skillCount = reader.getInt();
            data.HeroSkillDatas = new List<HeroSkillData>();
            for (int j = 0; j < skillCount; ++j)
            {
                HeroSkillData skillData = new HeroSkillData();
                reader.recordBegin();
                skillData.SkillIndex = reader.getInt();
                skillData.Level = reader.getInt();
                reader.recordEnd();
                data.HeroSkillDatas.Add(skillData);
            }
            
            // Each talent is a one-integer record, and the IDs keep their wire order.
            int talentCount = reader.getInt();
            data.Talent = new List<int>();
            for (int j = 0; j < talentCount; ++j)
            {
                reader.recordBegin();
                int talentId = reader.getInt();
                data.Talent.Add(talentId);
                reader.recordEnd();
            }

            // The indexer keeps the last hero if a HeroId repeats.
            dataDic[data.HeroId] = data;
        }

        // 新手指引
        int tutoralCount = reader.getInt();
        // The tutorial collection of the roleData built above is cleared in place before the new
        // steps are added to it.
        GameSetting.Instance.roleData.tutoralDatas.Clear();
        for (int i = 0; i < tutoralCount; ++i)
        {
            TutoralSData tutoralData = new TutoralSData();
            reader.recordBegin();
            tutoralData.index = reader.getInt();
            tutoralData.step = reader.getInt();

            reader.recordEnd();
           
            // The step index is cast to Define.Tutoral_Type and used as the key.
            GameSetting.Instance.roleData.tutoralDatas.Add((Define.Tutoral_Type)tutoralData.index, tutoralData);
        }
        // Points Game_Data.tutor_data at the role's tutorial collection.
        Game_Data.tutor_data = GameSetting.Instance.roleData.tutoralDatas;

        // The hero dictionary is attached only here, after every field of the role block has been
        // read.
        GameSetting.Instance.roleData.heroDatadDictionary = dataDic;
    }
}
