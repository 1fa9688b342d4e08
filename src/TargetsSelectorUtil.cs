/*
 * Turns a TargetSelectType into a list of fight units relative to an attacker: its own fightGroup
 * for friends, fightGroup.targetGroup for enemies, or units within a range of a position.
 * GetTargets hands each type to one helper. Single-unit helpers are wrapped in a new list, and
 * multi-unit helpers cap the requested count at the group size. Sorting helpers sort a copy of the
 * list, except the HP helper, which relies on the group's ResortByHP and fightUnitsSortByHP.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 获取目标选择类型的相关目标
/// </summary>
public class TargetsSelectorUtil {
    /// <summary>
    /// 得到攻击目标
    /// </summary>
    /// <param name="count">获取目标的数量</param>
    public static List<FightUnit> GetTargets(TargetSelectType targetSelectType, FightUnit attacker, float range,
        int count = 1) {
        // range is used only by the nearby and foreground cases, count only by the multi-unit
        // cases; single-unit cases add their result as is, except GetRandomTarget, which goes
        // through addTarget.
        List<FightUnit> fightUnits = new List<FightUnit>();
        switch (targetSelectType) {
            case TargetSelectType.GetNowTarget:
                fightUnits.Add(GetNowTarget(attacker));
                break;
            case TargetSelectType.GetFarthestTarget:
                fightUnits.Add(GetFarthestTarget(attacker));
                break;
            case TargetSelectType.GetMinHpTarget:
                fightUnits.Add(GetMinHpTarget(attacker));
                break;
            case TargetSelectType.GetMaxHpTarget:
                fightUnits.Add(GetMaxHpTarget(attacker));
                break;
            case TargetSelectType.GetRandomTarget:
                addTarget(GetRandomTarget(attacker), fightUnits);
                break;
            case TargetSelectType.GetTargetNearby:
                // Measured around the attacker's current target, within that target's own group.
                fightUnits = GetTargetNearby(attacker.targetUnit, range);
                break;
            case TargetSelectType.GetFarthestTargetNearby:
                // Same search centered on the target group's LastUnit; attacker.targetUnit only
                // serves to reach that group.
                fightUnits = GetFarthestTargetNearby(attacker.targetUnit, range);
                break;
            case TargetSelectType.GetFrontFriend:
                fightUnits.Add(GetFrontFriend(attacker));
                break;
            //最小HP的我方多个
            case TargetSelectType.GetMinHpFriends:
                fightUnits = GetMinHpFriends(attacker, count);
                break;
            //最小HP的敌方多个
            case TargetSelectType.GetMinHpTargets:
                fightUnits = GetMinHpTargets(attacker, count);
                break;
            //最小最大HP的敌方多个
            case TargetSelectType.GetMinMaxHpTargets:
                fightUnits = GetMinMaxHpTargets(attacker, count);
                break;
            //最大最大HP的敌方多个
            case TargetSelectType.GetMaxMaxHpTargets:
                fightUnits = GetMaxMaxHpTargets(attacker, count);
                break;
            case TargetSelectType.GetSelf:
                fightUnits.Add(GetSelf(attacker));
                break;
            case TargetSelectType.GetSelfNearByTargets:
                fightUnits = GetSelfNearByTargets(attacker, range);
                break;
            case TargetSelectType.GetSelfNearByFriends:
                fightUnits = GetSelfNearByFriends(attacker, range);
                break;
            case TargetSelectType.GetAllTargets:
                fightUnits = GetAllTargets(attacker);
                break;
            case TargetSelectType.GetAllFriends:
                fightUnits = GetAllFriends(attacker);
                break;
            case TargetSelectType.GetPosForegroundTargets:
                fightUnits = GetPosForegroundTargets(attacker, range, attacker.fightGroup.targetGroup);
                break;
            case TargetSelectType.GetRandomTargets:
                fightUnits = GetRandomTargets(attacker.fightGroup.targetGroup, count);
                break;
            case TargetSelectType.GetMinHpRateFriends:
                fightUnits = GetMinHpRateFriends(attacker, count);
                break;
            case TargetSelectType.GetMinHpRateTargets:
                fightUnits = GetMinHpRateTargets(attacker.fightGroup.targetGroup, count);
                break;
            case TargetSelectType.GetFarAttackFriends:
                fightUnits = attacker.fightGroup.GetFarAttackFightUnits();
                break;
            case TargetSelectType.GetFarAttackTargets:
                fightUnits = attacker.fightGroup.targetGroup.GetFarAttackFightUnits();
                break;
        }
        // A type with no case returns the empty list created above.
        return fightUnits;
    }

    /// <summary>
    /// 添加目标
    /// </summary>
    private static void addTarget(FightUnit fightUnit, List<FightUnit> fightUnits) {
        // The unit is skipped when its implicit bool conversion is false, as for null.
        if (fightUnit) {
            fightUnits.Add(fightUnit);
        }
    }

    /// <summary>
    /// 获取正在攻击的目标
    /// </summary>
    private static FightUnit GetNowTarget(FightUnit attacker) {
        return attacker.targetUnit;
    }

    /// <summary>
    /// 获取最后的目标
    /// </summary>
    private static FightUnit GetFarthestTarget(FightUnit attacker) {
        return attacker.fightGroup.targetGroup.LastUnit;
    }

    /// <summary>
    /// 获取HP最低的目标
    /// </summary>
    private static FightUnit GetMinHpTarget(FightUnit attacker) {
        return attacker.fightGroup.targetGroup.GetHpMinUnit;
    }

    private static FightUnit GetMaxHpTarget(FightUnit attacker) {
        return attacker.fightGroup.targetGroup.GetHpMaxUnit;
    }

    /// <summary>
    /// 获取随机目标
    /// </summary>
    private static FightUnit GetRandomTarget(FightUnit attack) {
        return attack.fightGroup.targetGroup.GetRandomFightUnit;
    }

    /// <summary>
    /// 获取目标附近的目标
    /// </summary>
    private static List<FightUnit> GetTargetNearby(FightUnit target, float range) {
        List<FightUnit> fightUnits = new List<FightUnit>();
        // The target itself passes when it is in its group's list, since its distance is 0.
        for (int i = 0; i < target.fightGroup.fightUnits.Count; i++) {
            if (Util
                    .Distance(target.myTransform.localPosition,
                        target.fightGroup.fightUnits[i].transform.localPosition) <= range) {
                fightUnits.Add(target.fightGroup.fightUnits[i]);
            }
        }
        return fightUnits;
    }

    private static List<FightUnit> GetFarthestTargetNearby(FightUnit target, float range) {
        return GetTargetNearby(target.fightGroup.LastUnit, range);
    }

    /// <summary>
    /// 获取我方最前方的人
    /// </summary>
    private static FightUnit GetFrontFriend(FightUnit target) {
        return target.fightGroup.FirstUnit;
    }

    /// <summary>
    /// Caps count at the group size, then takes the first entries of fightUnitsSortByHP after
    /// ResortByHP: count 5 on a 3-unit group returns 3, and count 0 or below returns none.
    /// </summary>
    private static List<FightUnit> GetMinHpUnits(FightGroup fightGroup, int count = 1) {
        List<FightUnit> list = new List<FightUnit>();
        count = Mathf.Min(count, fightGroup.fightUnits.Count);
        fightGroup.ResortByHP();
        for (int i = 0; i < count; i++) {
            list.Add(fightGroup.fightUnitsSortByHP[i]);
        }
        return list;
    }

    private static List<FightUnit> GetMinHpTargets(FightUnit attack, int count = 1) {
        return GetMinHpUnits(attack.fightGroup.targetGroup, count);
    }

    /// <summary>
    /// Sorts a copy ascending by MaxHP, so the group's own order is unchanged; List.Sort is
    /// unstable, so ties come back in no fixed order.
    /// </summary>
    private static List<FightUnit> GetMinMaxHpTargets(FightUnit attack, int count = 1) {
        List<FightUnit> list = new List<FightUnit>();
        count = Mathf.Min(count, attack.fightGroup.targetGroup.fightUnits.Count);
        List<FightUnit> fightUnitList = new List<FightUnit>(attack.fightGroup.targetGroup.fightUnits);
        fightUnitList.Sort((u1, u2) => u1.MaxHP.CompareTo(u2.MaxHP));
        for (int i = 0; i < count; i++) {
            list.Add(fightUnitList[i]);
        }
        return list;
    }

    /// <summary>
    /// Comparing u2 to u1 sorts descending, so the largest MaxHP comes first.
    /// </summary>
    private static List<FightUnit> GetMaxMaxHpTargets(FightUnit attack, int count = 1) {
        List<FightUnit> list = new List<FightUnit>();
        count = Mathf.Min(count, attack.fightGroup.targetGroup.fightUnits.Count);
        List<FightUnit> fightUnitList = new List<FightUnit>(attack.fightGroup.targetGroup.fightUnits);
        fightUnitList.Sort((u1, u2) => u2.MaxHP.CompareTo(u1.MaxHP));
        for (int i = 0; i < count; i++) {
            list.Add(fightUnitList[i]);
        }
        return list;
    }

    private static List<FightUnit> GetMinHpFriends(FightUnit fightUnit, int count = 1) {
        return GetMinHpUnits(fightUnit.fightGroup, count);
    }

    private static List<FightUnit> GetMinHpRateFriends(FightUnit fightUnit, int count = 1) {
        return GetMinHpRateTargets(fightUnit.fightGroup, count);
    }

    /// <summary>
    /// Ranks by current HP fraction: 300/1000 (0.3) comes before 200/400 (0.5). The 1.0f forces
    /// float division, so the fractions aren't truncated when HP values are integers.
    /// </summary>
    private static List<FightUnit> GetMinHpRateTargets(FightGroup fightGroup, int count = 1) {
        List<FightUnit> list = new List<FightUnit>();
        List<FightUnit> fightUnitList = new List<FightUnit>(fightGroup.fightUnits);
        count = Mathf.Min(count, fightGroup.fightUnits.Count);
        fightUnitList.Sort((u1, u2) => (u1.currentHp * 1.0f / u1.MaxHP).CompareTo(u2.currentHp * 1.0f / u2.MaxHP));
        for (int i = 0; i < count; i++) {
            list.Add(fightUnitList[i]);
        }
        return list;
    }

    private static FightUnit GetSelf(FightUnit fightUnit) {
        return fightUnit;
    }

    /// <summary>
    /// 获取自身附近的目标
    /// </summary>
    public static List<FightUnit> GetSelfNearByTargets(FightUnit attacker, float range) {
        return GetPosNearByTargets(attacker.myTransform.localPosition, range, attacker.fightGroup.targetGroup);
    }

    /// <summary>
    /// 获取自身附近的我方目标
    /// </summary>
    private static List<FightUnit> GetSelfNearByFriends(FightUnit attacker, float range) {
        return GetPosNearByTargets(attacker.myTransform.localPosition, range, attacker.fightGroup);
    }

    public static List<FightUnit> GetAllTargets(FightUnit attacker) {
        return attacker.fightGroup.targetGroup.fightUnits;
    }

    private static List<FightUnit> GetAllFriends(FightUnit attacker) {
        return attacker.fightGroup.fightUnits;
    }

    /// <summary>
    /// 获取人物前方的敌人
    /// </summary>
    private static List<FightUnit> GetPosForegroundTargets(FightUnit fightUnit, float range, FightGroup targetGroup) {
        // Facing comes from the spine's Y rotation: 0 means right, and any other angle is taken as
        // left, which mirrors the x distance.
        Vector3 pos = fightUnit.myTransform.localPosition;
        bool isRight = fightUnit.spineTransform.localEulerAngles.y == 0;
        List<FightUnit> fightUnits = new List<FightUnit>();
        float xDistance = 0;
        for (int i = 0; i < targetGroup.fightUnits.Count; i++) {
            xDistance = targetGroup.fightUnits[i].myTransform.localPosition.x - pos.x;
            if (!isRight) {
                xDistance = -xDistance;
            }
            // Only x counts and y is ignored: facing left at x 100 with range 50, a target at x 70
            // gives 30 and is kept, while one at x 130 gives -30 and is dropped.
            if (xDistance >= 0 && xDistance <= range) {
                fightUnits.Add(targetGroup.fightUnits[i]);
            }
        }
        return fightUnits;
    }

    /// <summary>
    /// 获取随机目标
    /// </summary>
    private static List<FightUnit> GetRandomTargets(FightGroup targetGroup, int count) {
        // Only units that FightRuleUtil.CheckFightUnitAlive accepts can be picked.
        List<FightUnit> fightUnits = new List<FightUnit>();
        foreach (var fightUnit in targetGroup.fightUnits) {
            if (FightRuleUtil.CheckFightUnitAlive(fightUnit)) {
                fightUnits.Add(fightUnit);
            }
        }
        // RandomOneNoRepeat is built over the living count, and each RandomOne result indexes
        // fightUnits; count is capped at that living count.
        RandomOneNoRepeat randomOneNoRepeat = new RandomOneNoRepeat(fightUnits.Count);
        List<FightUnit> randomFightUnitList = new List<FightUnit>();
        count = Mathf.Min(count, fightUnits.Count);
        int current = 0;
        for (int i = 0; i < count; i++) {
            current = randomOneNoRepeat.RandomOne();
            randomFightUnitList.Add(fightUnits[current]);
        }
        return randomFightUnitList;
    }

    /// <summary>
    /// 获取坐标附近的目标
    /// </summary>
    private static List<FightUnit> GetPosNearByTargets(Vector3 pos, float range, FightGroup targetGroup) {
        // A null group searches both FightManager groups, mine first and then enemy; otherwise
        // only the given group is searched. The distance from pos to each unit's
        // myTransform.localPosition counts when it is at most range.
        List<FightUnit> fightUnits = new List<FightUnit>();
        if (targetGroup == null) {
            for (int i = 0; i < Singleton<FightManager>.GetInstance().mineGroup.fightUnits.Count; i++) {
                if (Util
                        .Distance(pos, Singleton<FightManager>.GetInstance().mineGroup.fightUnits[i].myTransform.localPosition) <=
                    range) {
                    fightUnits.Add(Singleton<FightManager>.GetInstance().mineGroup.fightUnits[i]);
                }
            }
            for (int i = 0; i < Singleton<FightManager>.GetInstance().enemyGroup.fightUnits.Count; i++) {
                if (Util
                        .Distance(pos,
                            Singleton<FightManager>.GetInstance().enemyGroup.fightUnits[i].myTransform.localPosition) <=
                    range) {
                    fightUnits.Add(Singleton<FightManager>.GetInstance().enemyGroup.fightUnits[i]);
                }
            }
        } else {
            for (int i = 0; i < targetGroup.fightUnits.Count; i++) {
                if (Util.Distance(pos, targetGroup.fightUnits[i].myTransform.localPosition) <= range) {
                    fightUnits.Add(targetGroup.fightUnits[i]);
                }
            }
        }
        return fightUnits;
    }
}
