/*
 * Fires an arrow barrage. The skill frame builds count spawn points from effectValues, then runs
 * two coroutines on FightManager. One spawns 40 missile prefabs, five rounds of eight with one
 * every 0.1 seconds, at random points. The other damages the selected units five times, every 0.5
 * seconds. Both coroutines check whether a map is loading and stop or skip when it is.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

public class JianYu1 : ActionSkill
{
    public int count = 0;
    /// <summary>
    /// PosList is only ever appended to, so each further skill frame on this instance adds count
    /// more points, and earlier points stay in the random pick.
    /// </summary>
    public List<Vector3> PosList = new List<Vector3>();

    IEnumerator createArrow()
    {
        for (int k = 0; k < 5; k++) {
            for (int i = 0; i < 8; i++)
            {
                // This break leaves only the inner loop; the outer loop starts its next round and
                // checks again.
                if (Define.UI_Root_mngr.is_loading_map())
                    break;
                GameObject go = Singleton<ResourcesManager>.GetInstance().CreatePrefab(Define.SkillEffects_Path + attackActionData.startEffect);
                go.transform.parent = attacker.myTransform.parent;
                go.transform.localPosition = PosList[UnityEngine.Random.Range(0, PosList.Count)];
                // Each missile is given the attacker itself as its target.
                CreateMissile(go, attacker);
                yield return new WaitForSeconds(0.1f);
            }
        }
    }

    public virtual void CreateMissile(GameObject go,  FightUnit target) {
        JianYuMissile1 missile = go.AddComponent<JianYuMissile1>();
        missile.target = target;
        missile.attacker = attacker;
        missile.attackActionData = attackActionData;
    }

    public override void DoSkillFrame()
    {
        count = int.Parse(attackActionData.effectValues[3]);
        // effectValues[1] is a width split into count steps. For example, a width of 600 with
        // count 6 gives a step of 100, so the x values run from -parentX-300 to -parentX+200.
        var xStart = float.Parse(attackActionData.effectValues[1], CultureInfo.InvariantCulture) / count;
        float y = float.Parse(attackActionData.effectValues[2], CultureInfo.InvariantCulture);

        for (int i = 0; i < count; i++)
        {
            // y comes from effectValues[2], and z is one less than the attacker's.
            var pos = new Vector3(-attacker.myTransform.parent.localPosition.x - 300 + xStart * i, y, attacker.myTransform.localPosition.z - 1);
            PosList.Add(pos);
        }

        if (attacker.myTransform != null)
            Singleton<FightManager>.GetInstance().StartCoroutine(createArrow());
        Singleton<FightManager>.GetInstance().StartCoroutine(damageEnumerator());
        base.DoSkillFrame();
    }

    IEnumerator damageEnumerator()
    {
        for (int i = 0; i < 5; i++)
        {
            yield return new WaitForSeconds(0.5f);
            // Here break ends the whole damage coroutine, so no later ticks deal damage.
            if (Define.UI_Root_mngr.is_loading_map())
                break;
            List<FightUnit> fightUnits = TargetsSelectorUtil.GetTargets(
                        attackActionData.targetSelectType,
                        attacker,
                        attackActionData.range,
                        attackActionData.targetCount);
            foreach (FightUnit targetUnit in fightUnits){
                if (FightRuleUtil.CheckFightUnitAlive(targetUnit))
                {
                    // The damage rate from effectValues[0] is added around each single damage call
                    // and removed right after, so damageRateBuff returns to its prior value
                    // between ticks.
                    attacker.damageRateBuff += float.Parse(attackActionData.effectValues[0], CultureInfo.InvariantCulture);
                    FightRuleUtil.SkillAttackDamage(attacker, targetUnit);
                    attacker.damageRateBuff -= float.Parse(attackActionData.effectValues[0], CultureInfo.InvariantCulture);
                }
            }
        }

        yield return null;
    }
}
