/*
 * Sends a role "ID" as action 1061 and decodes the reply into a new Pvp_Army_Data with four
 * sections read in fixed order: army heroes, god equipment, god data, then heroes with their
 * totems, skills and talents. The finished object replaces Game_Data.pvp_army_data only after
 * every section is read, so an exception while reading leaves the previous army in place. The
 * layout matches action 1073, which stores its result in a different shared field.
 */
using System.Collections.Generic;
using GameServer.Script.Global;
using GameServer.Script.Info;
using GameServer.Script.Model.DataModel;
using Model.DataModel;
using System;

public class Action1061 : GameAction
{
    private ActionResult actionResult;

    public Action1061()
        : base(1061)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        writer.writeInt32("ID", actionParam.Get<int>("ID"));
    }

    protected override void DecodePackage(NetReader reader)
    {
        // Each section begins with its own count read outside any record, followed by that many
        // records.
        int temp = reader.getInt();

        Pvp_Army_Data TermData = new Pvp_Army_Data();

        // Each list on the fresh object is cleared before filling, so its contents come only from
        // this reply.
        TermData.armherodata.Clear();
        for (int i = 0; i < temp; i++)
        {
            ArmyHeroData data = new ArmyHeroData();
            reader.recordBegin();
            data.ArmyHeroId = reader.getInt();
            data.HeroId = reader.getInt();
            reader.recordEnd();
            TermData.armherodata.Add(data);
        }

        TermData.godEquipment.Clear();
        temp = reader.getInt();
        for (int i = 0; i < temp; i++)
        {
            GodEquipment data = new GodEquipment();
            reader.recordBegin();
            data.Index = reader.getInt();
            data.GodId = reader.getInt();
            TermData.godEquipment.Add(data);
            reader.recordEnd();
        }

        TermData.godData.Clear();
        temp = reader.getInt();
        for (int i = 0; i < temp; i++)
        {
            GodData data = new GodData();
            reader.recordBegin();
            data.GodId = reader.getInt();
            data.GodType =  reader.getInt();
            data.Level = reader.getInt();
            data.CurrentFaith = reader.getInt();
            reader.recordEnd();
            TermData.godData.Add(data);
        }

        TermData.herodata.Clear();
        temp = reader.getInt();
        for (int i = 0; i < temp; i++)
        {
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
            data.TodayEatFishCount = reader.getInt();
            // Seconds since the last eat-fish reset, capped at 2^31 so AddSeconds stays inside the
            // DateTime range; subtracting gives a past time, so 3600 yields one hour ago.
            double LeftTime = reader.getDouble();
            if (LeftTime > 2147483648d)
                LeftTime = 2147483648d;
            data.LastFreashEatFishCountTime = DateTime.Now.AddSeconds(-LeftTime);
            reader.recordEnd();

            // Logs every decoded hero field once the hero record is closed.
            Common.log("hero: RoleId:" + data.RoleId + " HeroId:" + data.HeroId + " HeroName:" +data.HeroName + " HeroType:" + data.HeroType + " Level:" + data.Level+ " Extra_Armor_Rating:" + data.Extra_Armor_Rating
                + " Extra_Attack_Speed:" + data.Extra_Attack_Speed + " Extra_Critical_Chance:" + data.Extra_Critical_Chance + " Extra_Evade_Chance:" + data.Extra_Evade_Chance + " Extra_Hit_Point:" + data.Extra_Hit_Point
                + " Extra_Magic_Damage:"+data.Extra_Magic_Damage + " Extra_Physical_Damage:"+data.Extra_Physical_Damage + " Extra_Spell_Resistance:" +data.Extra_Spell_Resistance + " TodayEatFishCount:" + data.TodayEatFishCount
                + " LastFreashEatFishCountTime:"+data.LastFreashEatFishCountTime);

            // The totem and skill counts follow the hero record rather than sitting inside it, so
            // they are read after recordEnd.
            int count = reader.getInt();
            data.HeroTotemDatas.Clear();
            for (int j = 0; j < count; j++)
            {
                HeroTotemData totemdata = new HeroTotemData();
                reader.recordBegin();
                totemdata.ToteIndex = reader.getInt();
                totemdata.TotemType = reader.getInt();
                totemdata.AdditionalProperties = reader.readString();
                reader.recordEnd();
                data.HeroTotemDatas.Add(totemdata);
            }

            count = reader.getInt();
            data.HeroSkillDatas.Clear();
            // A count of zero reads no skill records and instead adds three default skills with
            // indices 1, 2, 3 at level 0, so a hero with no skills from the server still gets
            // three entries.
            if (count == 0)
            {
                for (int j = 0; j < 3; j++)
                {
                    HeroSkillData skilldata = new HeroSkillData();
                    skilldata.SkillIndex = j + 1;
                    skilldata.Level = 0;
                    data.HeroSkillDatas.Add(skilldata);
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    HeroSkillData skilldata = new HeroSkillData();
                    reader.recordBegin();
                    skilldata.SkillIndex = reader.getInt();
                    skilldata.Level = reader.getInt();
                    reader.recordEnd();
                    data.HeroSkillDatas.Add(skilldata);
                }
            }

            //天赋
            int talentCount = reader.getInt();
            // The talent list is a fresh list rather than a cleared one; each talent is a single
            // integer in its own record.
            data.Talent = new List<int>();
            for (int j = 0; j < talentCount; j++)
            {
                reader.recordBegin();
                int value = reader.getInt();
                data.Talent.Add(value);
                reader.recordEnd();
            }

            TermData.herodata.Add(data);
        }

        Game_Data.pvp_army_data = TermData;
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
