/*
 * A boss summon. StartAttack falls back to the plain attack once the number of living children
 * reaches the action's target count. Call spawns a random creature from the effect values 200
 * units left of the boss, at the boss's level. It marks the creature as summoned, gives it the
 * boss's max and current HP, plays a fade-in-and-out effect sized to its width, and applies the
 * action's non-zero buffs to it.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class ZhaoHuanBoss : ActionSkill
{
    public int indexPos;
    public int totalCount;
    public List<FightUnit> fightUnits;
    /// <summary>
    /// A single offset. Call never advances indexPos, so every summon appears 200 units left of the
    /// attacker.
    /// </summary>
    public float[] dxs = new float[] { -200 };

    public override void StartAttack()
    {
        fightUnits = attacker.chidlFightUnits;
        if (fightUnits == null)
        {
            fightUnits = new List<FightUnit>();
            // The new list is stored on the attacker, so units added in Call are counted on the
            // next StartAttack.
            attacker.chidlFightUnits = fightUnits;
        }
        totalCount = attackActionData.targetCount;
        int liveCount = 0;
        foreach (FightUnit one in fightUnits)
        {
            if (one != null && !one.IsDead())
            {
                liveCount++;
            }
        }
        if (liveCount >= totalCount)
        {//满了
            attacker.StartAttackAction();
        }
        else
        {
            base.StartAttack();
        }
    }

    public override void DoSkillFrame()
    {
        Call();
        base.DoSkillFrame();
    }

    protected void Call()
    {
        float y = attacker.myTransform.localPosition.y;
        Vector3 temp = new Vector3(attacker.myTransform.localPosition.x +dxs[indexPos], y, attacker.myTransform.localPosition.z);

        int effectValue = int.Parse(attackActionData.effectValues[UnityEngine.Random.Range(0, attackActionData.effectValues.Length)]);
        int level = attacker.fightUnitAttribute.level;

        Singleton<FightManager>.GetInstance().AddMonsterAndBoss(effectValue, level,
            attacker.fightGroup.group == FightGroup.GroupType.Enemy, temp, 1f, 1f, false,1);
        FightUnit fightUnit = attacker.fightGroup.fightUnits[attacker.fightGroup.fightUnits.Count-1];
        fightUnit.InitPassiveSkill();
        fightUnit.fightUnitAttribute.armyType = ArmyType.Call;
        fightUnit.fightUnitAttribute.hpMax = attacker.MaxHP;
        fightUnit.currentHp = attacker.currentHp;

        fightUnits .Add(fightUnit);
        //召唤特效
        GameObject go = Singleton<ResourcesManager>.GetInstance().CreatePrefab(Define.SkillEffects_Path + "Skill_Effect_zhunaoZhaoHuan");
        go.transform.parent = fightUnit.myTransform.parent;
        go.transform.localPosition = fightUnit.myTransform.localPosition;
        // Scale grows with the summoned unit's width. For example, a width of 200 gives an x scale
        // of 2.3.
        go.transform.localScale = new Vector3(fightUnit.fightUnitAttribute.width / 100f + 0.3f, 1, 1);
        tk2dSprite sp = go.transform.GetComponent<tk2dSprite>();
        // Starting from alpha 0, a 0.3-second fade to 1 with two yoyo loops fades in and back out,
        // about 0.6 seconds in total, before the effect is destroyed.
        sp.color = new Color(sp.color.r , sp.color.g ,sp.color.b, 0);
        go.transform.GetComponent<tk2dSprite>().DOFade(1f, 0.3f).SetLoops(2, LoopType.Yoyo).OnComplete(delegate()
        {
            Util.SafeDestroy(go);
        });

        Singleton<BuffManager>.GetInstance().AddOtherNoClearBuffs(fightUnit);
        //由于生前buff为空，所以不同于死前buff，要重新绑定
        for (int i = 0; i < attackActionData.buffIds.Length; i++)
        {
            int buffId = attackActionData.buffIds[i];
            if (buffId != 0)
            {
                // Buff data is looked up first by buff id and then by the action's level.
                BuffData buffData = Singleton<ResourcesManager>.GetInstance().buffDatas[attackActionData.buffIds[i]][attackActionData.level];
                Singleton<BuffManager>.GetInstance().AddNewBuff(fightUnit, attacker, buffData);
            }
        }
    }
}
