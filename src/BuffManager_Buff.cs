/*
 * Collects the per-effect subclasses of Buff used in combat. Each overrides BuffStart to apply its
 * effect to targetUnit and BuffEnd to undo it, and some also override BuffProcess for periodic
 * ticks. Most pair their changes: a rate or counter added at start is subtracted at end, and a
 * handler subscribed at start is unsubscribed at end. Others start coroutines, drive Spine
 * animation callbacks, spawn tk2d effect prefabs that destroy themselves, or end the buff early
 * with ClearBuff. effectValues supplies every tunable number, and each class reads its own
 * indexes.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Spine;
using UnityEngine;

/// <summary>
/// Runs an ambush skill in three phases: play SKILL01 and fade out, then reappear on a random enemy
/// and hit nearby foes, then play skill01_2, return and walk. While it runs, this buff takes over
/// the unit's Spine Complete callback.
/// </summary>
public class QianFuBuff: Buff
{
	private Vector3 lastPos;
	
	/// <summary>
	/// Replaces targetUnit.Complete as the Spine completion callback and routes on the name of the
	/// finished animation. A missing track or animation yields an empty name, which matches no
	/// branch.
	/// </summary>
	public void Complete(Spine.AnimationState state, int trackIndex, int loopCount)
	{
		TrackEntry trackEntry = state.GetCurrent(trackIndex);
		string animationName = (trackEntry != null && trackEntry.animation != null) ? trackEntry.animation.name : string.Empty;
		
		if(animationName.Equals(Define.SKILL01))
		{
			// Alpha 0 hides the unit while the tuxi coroutine waits. The coroutine runs on
			// FightManager rather than on this buff.
			targetUnit.skeletonAnimation.skeleton.a = 0;
			Singleton<FightManager>.GetInstance().StartCoroutine(tuxi());
		}else if(animationName.Equals("skill01_2")){
			// Goes back to the position that tuxi saved just before the jump.
			targetUnit.myTransform.localPosition = lastPos;
			targetUnit.move();
		}else if(animationName.Equals(Define.WALK)){
			// The walk that follows the return is the last phase, so its completion ends the buff.
			ClearBuff();
		}
	}

	protected override void BuffStart ()
	{
		// Each change here is reversed in BuffEnd. Swapping the Complete handlers routes animation
		// completions here instead of to the unit's own handler.
		targetUnit.CannotBeAttackedStateCount++;
		targetUnit.skeletonAnimation.state.Complete -= targetUnit.Complete;
		targetUnit.skeletonAnimation.state.Complete += Complete;
		targetUnit.changeMachineState(StateType.NoActions);
		targetUnit.attack(Define.SKILL01);

	}

	protected override void BuffEnd()
	{
		targetUnit.CannotBeAttackedStateCount--;
		targetUnit.skeletonAnimation.state.Complete += targetUnit.Complete;
		targetUnit.skeletonAnimation.state.Complete -= Complete;
		targetUnit.changeMachineState(StateType.Attacking);
	}

	/// <summary>
	/// Invisible delay of effectValues[0] seconds, then the strike. The unit teleports onto a
	/// random enemy's x/y but keeps its own z, so draw depth is unchanged. After 0.4 s it spawns
	/// the hit effect and damages every living enemy within effectValues[1].
	/// </summary>
	private IEnumerator tuxi()
	{
		yield return new WaitForSeconds(effectValues[0]);

		targetUnit.skeletonAnimation.skeleton.a = 1;
		targetUnit.idle();
		targetUnit.attack("skill01_2");

		FightUnit target = targetUnit.fightGroup.targetGroup.GetRandomFightUnit;

		lastPos = targetUnit.myTransform.localPosition;
		
		Vector3 pos = target.myTransform.localPosition;

		pos.z = targetUnit.myTransform.localPosition.z;
		targetUnit.myTransform.localPosition = pos;

		yield return new WaitForSeconds(0.4f);

		// The effect is parented to the unit and takes the spine's facing. It destroys itself when
		// its tk2d clip completes.
		GameObject go = Singleton<ResourcesManager>.GetInstance().CreatePrefab(Define.SkillEffects_Path + "Skill_Effect_QianFu");
		go.transform.parent = targetUnit.myTransform;
		go.transform.eulerAngles = targetUnit.spineTransform.localEulerAngles;
		go.transform.localPosition = Vector3.zero;

		go.GetComponent<tk2dSpriteAnimator>().AnimationCompleted = (sprite, clip) =>
		{
			Util.SafeDestroy(sprite.gameObject,0);
		};
		
		// The damage bonus lasts only for the SkillAttackDamage calls in this loop and is removed
		// right after it.
		targetUnit.damageRateBuff += effectValues[2];
		foreach(FightUnit fight in targetUnit.fightGroup.targetGroup.fightUnits)
		{
			if(FightRuleUtil.CheckFightUnitAlive(fight) && Util.Distance(targetUnit.myTransform.localPosition,fight.myTransform.localPosition) <= effectValues[1])
			{
				FightRuleUtil.SkillAttackDamage(targetUnit,fight);

				//跳飞效果
				float minX = 150.0f, maxX = 200.0f;
				if(targetUnit.fightGroup.group == FightGroup.GroupType.Enemy)
				{
					maxX = -150.0f;
					minX = -200.0f;
				}
				fight.myTransform.DOLocalJump(new Vector3(fight.myTransform.localPosition.x + Random.Range(minX,maxX),fight.myTransform.localPosition.y,fight.myTransform.localPosition.z),Random.Range(150,200),1,0.6f).SetEase(Ease.InOutCubic);
			}
		}
		targetUnit.damageRateBuff -= effectValues[2];
	}
}
/// <summary>
/// Adds effectValues[0] to hurtRateBuff for the buff's lifetime.
/// </summary>
public class ReduceHurtBuff: Buff
{
	protected override void BuffStart ()
	{
		targetUnit.hurtRateBuff += effectValues[0];
	}
	
	protected override void BuffEnd()
	{
		targetUnit.hurtRateBuff -= effectValues[0];
	}
}
/// <summary>
/// Each start increments count. When count reaches effectValues[1], it heals living friends near
/// the target within effectValues[2] and clears itself.
/// </summary>
public class RongYanDanBuff: Buff
{
	public int count = 0;
	
	protected override void BuffStart ()
	{
		count++;
		if(count >= effectValues[1])
		{
			List<FightUnit> list = TargetsSelectorUtil.GetTargets(TargetSelectType.GetSelfNearByFriends, targetUnit, effectValues[2], 0);
			foreach(FightUnit fightUnit in list)
			{
				if(FightRuleUtil.CheckFightUnitAlive(fightUnit))
				{
					// Heals at least 1 HP. For example, effectValues[0]=0.1 with MaxHP 1000 gives
					// 100. The heal is queued in FrameIncrementHp rather than applied directly.
					int num = Mathf.Max(1, Mathf.RoundToInt(effectValues[0] * fightUnit.MaxHP));
					DisplayUtil.showHp(num, fightUnit, false, true,false);
					fightUnit.FrameIncrementHp += num;
				}
			}
			
			ClearBuff();
		}
	}
	
	protected override void BuffEnd()
	{
		
	}
}
/// <summary>
/// Alternates immunity every effectValues[0] seconds. It starts immune to physical
/// (AttackType_Attack) hits, then switches to immunity to magic hits, and back again. Each switch
/// changes the Spine skin and flashes a colored effect.
/// </summary>
public class ShuXingZhuanHuanBuff: Buff
{
	private float changeTime;

	private bool isWuMian = true;

	/// <summary>
	/// The coroutine handle is kept so BuffEnd can stop this exact loop.
	/// </summary>
	private IEnumerator changeRoutine;

	protected override void BuffStart ()
	{
		changeTime = effectValues[0];

		targetUnit.OnBeHurtList.Add(MianYi);

		changeRoutine = change();
		StartCoroutine(changeRoutine);
	}

	private IEnumerator change()
	{
		// The loop never exits on its own; only StopCoroutine in BuffEnd ends it.
		while(true)
		{
			yield return new WaitForSeconds(changeTime);
			isWuMian = !isWuMian;

			string preName = "Skill_Effect_ShuXingHong";
			if(!isWuMian)
			{
				// skin02 with the blue effect means magic immunity; skin01 with the red effect
				// means physical immunity. The hong-2 and lan-2 slots are reset to setup pose
				// after the skin change.
				targetUnit.skeletonAnimation.skeleton.SetSkin("skin02");
				preName = "Skill_Effect_ShuXingLan";
			}else{
				targetUnit.skeletonAnimation.skeleton.SetSkin("skin01");
			}
			targetUnit.skeletonAnimation.skeleton.FindSlot("hong-2").SetToSetupPose();
			targetUnit.skeletonAnimation.skeleton.FindSlot("lan-2").SetToSetupPose();

			GameObject go = Singleton<ResourcesManager>.GetInstance().CreatePrefab(Define.SkillEffects_Path + preName);
			go.transform.parent = targetUnit.myTransform.parent;
			
			go.transform.localPosition = targetUnit.myTransform.localPosition;
			
			tk2dSprite sprite = go.transform.GetComponent<tk2dSprite>();

			// The flash starts fully transparent and fades to 1 over 0.6 s. With a yoyo loop count
			// of 2 it fades back out, so it is destroyed after 1.2 s.
			sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 0);

			go.transform.GetComponent<tk2dSprite>().DOFade(1,0.6f).SetLoops(2,LoopType.Yoyo).OnComplete(() => {
				Util.SafeDestroy(go,0);
			});

		}
	}

	protected override void BuffEnd()
	{
		targetUnit.OnBeHurtList.Remove(MianYi);
		if(changeRoutine != null)
		{
			StopCoroutine(changeRoutine);
		}
	}

	/// <summary>
	/// A hurt filter registered in OnBeHurtList. objs[0] is the incoming damage as int and objs[1]
	/// is the attacking FightUnit. It returns 0 to cancel a hit of the currently immune attack
	/// type; otherwise it passes the damage through unchanged.
	/// </summary>
	private int MianYi(params object[] objs)
	{
		FightUnit sourceUnit = (FightUnit)objs[1];
		if(isWuMian)
		{
			if((int)sourceUnit.fightUnitAttribute.attackType == (int)AttackType.AttackType_Attack)
			{
				return 0;
			}
			return (int)objs[0];
		}else{
			if(sourceUnit.fightUnitAttribute.attackType == AttackType.AttackType_MagiclAttack)
			{
				return 0;
			}
			return (int)objs[0];
		}
	}
}
/// <summary>
/// Splash on normal attacks. Enemies within effectValues[1] of the unit's current target, excluding
/// that target, take a fraction of the hit.
/// </summary>
public class SpotterBuff: Buff
{
	protected override void BuffStart ()
	{
		targetUnit.OnNoramlAttackHit += OnSpotterHurt;
	}
	
	protected override void BuffEnd()
	{
		targetUnit.OnNoramlAttackHit -= OnSpotterHurt;
	}

	private void OnSpotterHurt(params object[] objs)
	{
		// The product is cast to int, which truncates. For example, 200 damage × 0.3 gives 60, and
		// 0.25 × 3 gives 0.
		int num = (int)((int)objs[0] * effectValues[0]);

		List<FightUnit> list = new List<FightUnit>();
		for(int i=0;i < targetUnit.fightGroup.targetGroup.fightUnits.Count;i++)
		{
			// Distance is measured from targetUnit.targetUnit, the attacked enemy, not from the
			// attacker.
			if(Util.Distance(targetUnit.targetUnit.myTransform.localPosition,targetUnit.fightGroup.targetGroup.fightUnits[i].myTransform.localPosition) <= effectValues[1])
			{
				list.Add(targetUnit.fightGroup.targetGroup.fightUnits[i]);
			}
		}
		foreach(FightUnit unit in list)
		{
			if(unit != targetUnit.targetUnit)
			{
				FightRuleUtil.CheckHurtHudun(num,targetUnit,unit);
			}
		}
	}
}
/// <summary>
/// On start it reads every effectValues entry as a buff id. On end it clears buffs with those ids
/// from all friends except the holder.
/// </summary>
public class SwitchBuff: Buff
{
	private int[] buffIds;

	protected override void BuffStart ()
	{
		buffIds = new int[effectValues.Length];

		for(int i=0;i<effectValues.Length;++i)
		{
			buffIds[i] = (int)effectValues[i];
		}
	}

	protected override void BuffEnd()
	{
		List<FightUnit> allFriends = TargetsSelectorUtil.GetTargets(TargetSelectType.GetAllFriends, targetUnit, 0f, 0);
		// Matches are collected first and cleared after the loops, so no ClearBuff runs while a
		// buffList is being enumerated. A buff whose id appears twice in buffIds is added, and
		// cleared, twice.
		List<Buff> buffsToRemove = new List<Buff>();
		foreach(FightUnit fightUnit in allFriends)
		{
			if(fightUnit != targetUnit)
			{
				foreach(Buff buff in fightUnit.buffList)
				{
					for(int i=0;i< buffIds.Length;i++)
					{
						if(buff.buffData.id == buffIds[i])
						{
							buffsToRemove.Add(buff);
						}
					}
				}
			}
		}

		foreach(Buff buffToRemove in buffsToRemove)
		{
			buffToRemove.ClearBuff();
		}
	}
}
/// <summary>
/// Reflects effectValues[0] of the received damage back to attackers whose attackRangeType is
/// AttackRange_Short.
/// </summary>
public class ThornsBuff: Buff
{
	protected override void BuffStart ()
	{
		targetUnit.OnBeThorns += OnThorns;
	}
	
	protected override void BuffEnd()
	{
		targetUnit.OnBeThorns -= OnThorns;
	}

	private void OnThorns(params object[] objs)
	{
		int num = (int)((int)objs[0] * effectValues[0]);

		FightUnit source = (FightUnit)objs[1];

		if((int)source.fightUnitAttribute.attackRangeType == (int)AttackRangeType.AttackRange_Short)
		{
			FightRuleUtil.CheckHurtHudun(num,targetUnit,source);
		}
	}
}
/// <summary>
/// Reuses LieYanPiFuBuff and replaces its start, damage and end. On start it shows a battle banner,
/// applies DamageAround once and plays a sound.
/// </summary>
public class TianZhaoBuff: LieYanPiFuBuff
{
	protected override void BuffStart ()
	{
		string info = sourceUnit.fightUnitAttribute.role_name;
		Define.UI_Root_mngr.show_battle_info(info,"show_text_skill_86",sourceUnit.fightGroup == Singleton<FightManager>.GetInstance().mineGroup);
		DamageAround();
		Audio_manager.Ins().play_se("Phoenix_sk03",0.2f);
	}

	protected override void DamageAround()
	{
		float v = sourceUnit.MagicDamageRate;
		int num;
		if(sourceUnit.FightUnitAttackType == 0)
		{
			// Min(-1, x) followed by negation gives at least 1. A product of -0.5 × 300 rounds to
			// -150, and the result is 150. Any product at or above -1 gives 1. The result is
			// queued in FrameIncrementHp.
			num = -Mathf.Min(-1,Mathf.RoundToInt(effectValues[0] * sourceUnit.PhysicalAttackPower));
		}else{
			num = -Mathf.Min(-1,Mathf.RoundToInt(effectValues[0] * sourceUnit.MagicAttackPower));
		}

		DisplayUtil.showHp(num, targetUnit, false, true, false);
		targetUnit.FrameIncrementHp += num;
	}

	protected override void BuffEnd()
	{
		// If the holder died, the same buffData moves to the first living enemy of the source that
		// lacks it at this id and level. The return limits this to one recipient.
		if(targetUnit.IsDead())
		{
			List<FightUnit> list = sourceUnit.fightGroup.targetGroup.fightUnits;
			foreach(FightUnit fightUnit in list)
			{
				if(FightRuleUtil.CheckFightUnitAlive(fightUnit) && !fightUnit.CheckBuffExist(buffData.id,buffData.level))
				{
					Singleton<BuffManager>.GetInstance().AddNewBuff(fightUnit,sourceUnit,buffData);
					return;
				}
			}
		}
	}
}
/// <summary>
/// On expiry the holder is passed to DoDead unconditionally.
/// </summary>
public class TimeDeadAndNoShareBuff: Buff
{
	protected override void BuffEnd ()
	{
		targetUnit.fightGroup.DoDead(targetUnit);
	}
}
/// <summary>
/// Same as TimeDeadAndNoShareBuff, but skips DoDead when the unit is already dead.
/// </summary>
public class TimeDeadBuff: Buff
{
	protected override void BuffEnd ()
	{
		if(!targetUnit.IsDead())
		{
			targetUnit.fightGroup.DoDead(targetUnit);
		}
	}
}
/// <summary>
/// Raises damageRateBuff by effectValues[0] before each normal attack's calculation and lowers it
/// on hit. It then applies the buff whose id is effectValues[1], at this buff's level, to the
/// unit's current target.
/// </summary>
public class TuDuBuff: Buff
{
	protected override void BuffStart ()
	{
		targetUnit.OnBeforeNoramlAttackCaculate += OnBeforeNoramlAttackCaculate;
		targetUnit.OnNoramlAttackHit += OnNoramlAttackHit;
	}

	protected override void BuffEnd()
	{
		targetUnit.OnBeforeNoramlAttackCaculate -= OnBeforeNoramlAttackCaculate;
		targetUnit.OnNoramlAttackHit -= OnNoramlAttackHit;
	}

	private void OnBeforeNoramlAttackCaculate(params object[] objs)
	{
		targetUnit.damageRateBuff += effectValues[0];
	}

	private void OnNoramlAttackHit(params object[] objs)
	{
		targetUnit.damageRateBuff -= effectValues[0];

		// buffDatas is indexed first by buff id, then by level.
		Singleton<BuffManager>.GetInstance().AddNewBuff(targetUnit.targetUnit,targetUnit,Singleton<ResourcesManager>.GetInstance().buffDatas[(int)effectValues[1]][buffData.level]);
	}
}
public class VampireBuff: Buff
{
	protected override void BuffStart ()
	{
		targetUnit.OnAttackDamageHurt += OnVampireDamage;
	}
	
	protected override void BuffEnd()
	{
		targetUnit.OnAttackDamageHurt -= OnVampireDamage;
	}

	private void OnVampireDamage(params object[] objs)
	{
		// Heals a ceiling fraction of the dealt damage. For example, 75 × 0.1 = 7.5 becomes 8, so
		// any positive product heals at least 1.
		int num = Mathf.CeilToInt((int)objs[0] * effectValues[0]);

		FightRuleUtil.CureCaculate(num,targetUnit);
	}
}
/// <summary>
/// On the attack animation's EVENT_ATTACK it launches a bubble toward the enemy side. In boss mode
/// the bubble turns into a CloudPet cloud that carries the three damage and timing values read at
/// start.
/// </summary>
public class WuYunZhaoHuanBuff : Buff
{
	public float bingbaoDamageRate = 0.0f;
	public float shandianDamageRate = 0.0f;
	public float attackTime = 0.0f;
	
	public float high = 300f;

	public WuYunZhaoHuanBuff()
	{
	}
	
	/// <summary>
	/// Static, so one flag is shared by every instance. createCloud sets it false, and only BuffEnd
	/// of an enemy unit in a Boss battle sets it true again.
	/// </summary>
	static bool can_summor = true;
	
	protected override void BuffStart ()
	{

		bingbaoDamageRate = effectValues[0];
		shandianDamageRate = effectValues[1];
		attackTime = effectValues[2];
		
		targetUnit.attack(Define.ATTACK);

		targetUnit.skeletonAnimation.state.Event += MyEvent;

	}

	protected override void BuffEnd()
	{
		targetUnit.skeletonAnimation.state.Event -= MyEvent;
		// Only an enemy-group unit in a Boss battle re-arms summoning and switches to the
		// ChaoNaiZou state.
		if(
			Define.UI_Root_mngr.battle_mngr.combat_mngr.get_battle_type() == Define.Battle_type.Boss &&
			Singleton<FightManager>.GetInstance().enemyGroup.fightUnits.Contains(targetUnit)
		)
		{
			can_summor = true;
			targetUnit.changeMachineState(StateType.ChaoNaiZou);
		}
	}
	
	public void MyEvent(Spine.AnimationState state, int trackIndex, Spine.Event e) {
		if (e.Data.name.Equals(Define.EVENT_ATTACK) && can_summor) {
			createCloud ();
		}
	}
	private void createCloud(){
		// Nothing is summoned when the enemy group is not alive or when the battle already has
		// effectValues[3] clouds.
		if (!targetUnit.fightGroup.targetGroup.IsLive ())
			return;
		if (Define.UI_Root_mngr.battle_mngr.combat_mngr.get_clouds_count () >= (int)effectValues[3])
			return;
		can_summor = false;
		string info = sourceUnit.fightUnitAttribute.role_name;
		Define.UI_Root_mngr.show_battle_info (info, "show_text_skill_106", sourceUnit.fightGroup == Singleton<FightManager>.GetInstance ().mineGroup);

		GameObject go = Singleton<ResourcesManager>.GetInstance().CreatePrefab(Define.SkillEffects_Path + "Skill_Effect_ssbw_qipao1");
		// Placing the bubble at zero under the attack effect object and then reparenting it keeps
		// that world position, because the parent setter preserves world position.
		go.transform.parent = targetUnit.attackEffectGameObject.transform;
		go.transform.eulerAngles = targetUnit.spineTransform.localEulerAngles;
		go.transform.localPosition = Vector3.zero;
		
		go.transform.parent = targetUnit.myTransform.parent;

		FightUnit target = targetUnit.fightGroup.targetGroup.GetRandomFightUnit;
        
		// _max is 400 below _min, and Random.Range accepts the reversed bounds. With the source at
		// x=0 and an offset of 0, x falls in -500..-100. The int Random.Range gives offsets of
		// -20..19 on x and -50..49 on y.
		var _min = sourceUnit.myTransform.localPosition.x - 100 + Random.Range(-20,20);
		float _max = _min - 400f;
		var _x = Random.Range(_min, _max);
		Vector3 v3 = new Vector3(_x, target.myTransform.localPosition.y + high + Random.Range(-50, 50),0);
		// A jump power of -200 bends the path downward. The duration is 1.5 s ± 0.2.
		go.transform.DOLocalJump(v3,-200,1,1.5f + Random.Range(-0.2f,0.2f)).SetEase(Ease.Linear).OnComplete(() => {
			//飞行到终点，停下来
			go.GetComponentInChildren<tk2dSpriteAnimator>().Play("Skill_Effect_ssbw_qipao2");
			go.GetComponentInChildren<tk2dSpriteAnimator>().AnimationCompleted = (sprite, clip) => {
				Util.SafeDestroy(go,0);
			};

			if(Define.UI_Root_mngr.battle_mngr.combat_mngr.is_boss_mode()){
				GameObject go_v = Singleton<ResourcesManager>.GetInstance().CreatePrefab(Define.SkillEffects_Path + "Skill_Effect_ssbw_wuyun");
				go_v.transform.parent = go.transform.parent;
				go_v.transform.localPosition = go.transform.localPosition;

				CloudPet p = go_v.AddComponent<CloudPet>();
				// The cloud's configuration is set before find_new_target and before it is
				// registered with add_new_cloud.
				p.fartherFightUnit = targetUnit;
				p.high = high;
				p.bingbaoDamageRate = bingbaoDamageRate;
				p.shandianDamageRate = shandianDamageRate;
				p.attackTime = attackTime;

				p.find_new_target();
				Define.UI_Root_mngr.battle_mngr.combat_mngr.add_new_cloud(go_v);

				go_v.GetComponentInChildren<tk2dSpriteAnimator>().AnimationCompleted = (sprite1, clip1) => {
					//飞行到终点，停下来
					sprite1.Play("Skill_Effect_ssbw_wuyun2");
				};
			}
		});
	}
}
public class XieDunHuDunBuff: HpHuDunBuff
{
	private GameObject go;
	
	/// <summary>
	/// On end it plays the shield effect's animator, removes the hurt hook and the SKILL02 idle
	/// lock, and returns to searching. Any remaining hudunHp is converted into healing, followed by
	/// an immediate attack.
	/// </summary>
	protected override void BuffEnd ()
	{
		tk2dSpriteAnimator sprite = get_effect_obj().GetComponentInChildren<tk2dSpriteAnimator>();

		if (sprite)
			sprite.Play ();

		targetUnit.OnHudunList.Remove(OnHudun);
		targetUnit.canNotChangeIdleListAnimationNames.Remove(Define.SKILL02);
		targetUnit.changeMachineState(StateType.SearchTargetState);
		targetUnit.idle();

		if(hudunHp > 0)
		{
			FightRuleUtil.CureCaculate(hudunHp,targetUnit, true);

			targetUnit.changeMachineState(StateType.Attacking);
			targetUnit.DoAttackAction(0);
		}
	}

	public override void doHurt ()
	{

		// Unity's bool check turns false once the previous flash destroys itself, so each later
		// hit after that can spawn a new one.
		if(!go)
		{
			go = Singleton<ResourcesManager>.GetInstance().CreatePrefab(Define.SkillEffects_Path + "Skill_Effect_DunShan");
			go.transform.parent = get_effect_obj().transform;
			go.transform.localEulerAngles = targetUnit.myTransform.localEulerAngles;
			go.transform.localPosition = Vector3.zero;
			go.GetComponentInChildren<tk2dSpriteAnimator>().AnimationCompleted = (sprite, clip) =>
			{
				Util.SafeDestroy(sprite.gameObject,0);
			};
		}

	}
	private GameObject effect_go;

	private GameObject get_effect_obj()
	{
		// Unity reports destroyed objects as == null, so a destroyed cached object triggers a new
		// search by name.
		if (effect_go == null) {
			effect_go = GameObject.Find ("XieDunEffect(Clone)_New Game Object");
		}
		return effect_go;
	}
}
public class XinLingKongZhiSkill: ChuangXinChangMaoSkill{}

/// <summary>
/// Adds the same effectValues[0] to both attack speed and attack power rates.
/// </summary>
public class YeXingQuShiBuff: Buff
{
	protected override void BuffStart ()
	{
		targetUnit.attackSpeedRateBuff += effectValues[0];
		targetUnit.attackPowerRateBuff += effectValues[0];
	}

	protected override void BuffEnd()
	{
		targetUnit.attackSpeedRateBuff -= effectValues[0];
		targetUnit.attackPowerRateBuff -= effectValues[0];
	}
}
/// <summary>
/// Stun. If the target cannot be controlled, the buff clears itself before changing anything.
/// </summary>
public class YunXuanBuff: Buff
{
	protected override void BuffStart ()
	{
		if(!IsCanControled())
		{
			ClearBuff();
			return;
		}

		targetUnit.UnAbleFightCount ++;
		targetUnit.UnAbleMoveCount ++;
		targetUnit.UnAbleUseSkillCount ++;
		
		targetUnit.changeMachineState(StateType.Yunxuan);
	}
	
	protected override void BuffEnd()
	{
		// The same check as in BuffStart keeps the three counters balanced, provided
		// IsCanControled gives the same answer at start and end.
		if(!IsCanControled())
		{
			return;
		}

		targetUnit.UnAbleFightCount --;
		targetUnit.UnAbleMoveCount --;
		targetUnit.UnAbleUseSkillCount --;

		targetUnit.changeMachineState(StateType.SearchTargetState);
	}
}
/// <summary>
/// Damage over time that also blocks healing through CanNotBeCureStateCount. The damage is computed
/// once at start and reused on every tick.
/// </summary>
public class ZhiSiBuff: Buff
{
	public int hurt = 0;
	
	protected override void BuffStart ()
	{
		if(sourceUnit.FightUnitAttackType == 0)
		{
			// The result is at most -1. A product of -0.2 × 500 gives -100, and any product of -1
			// or more gives -1.
			hurt = Mathf.Min(-1,Mathf.RoundToInt(effectValues[0] * sourceUnit.PhysicalAttackPower));
		}else{
			hurt = Mathf.Min(-1,Mathf.RoundToInt(effectValues[0] * sourceUnit.MagicAttackPower));
		}

		FightRuleUtil.BuffAttackDamage(this, hurt);
		targetUnit.CanNotBeCureStateCount++;
	}

	protected override void BuffProcess()
	{
		ShowEffect(processEffect);
		
		FightRuleUtil.BuffAttackDamage(this, hurt);
	}
	
	protected override void BuffEnd()
	{
		targetUnit.CanNotBeCureStateCount--;
	}
}
/// <summary>
/// Shows a countdown of remainTime above the unit. At expiry the unit plays SKILL01, and that
/// animation's EVENT_SKILL_ATTACK sends every enemy-group unit, and then the holder, to DoDead.
/// </summary>
public class ZhongZuMieJueBuff: Buff
{
	private void showNum()
	{
		DisplayUtil.showNum(Mathf.RoundToInt(remainTime)+string.Empty,targetUnit.headEffectGameObject.transform);
	}
	
	protected override void BuffStart ()
	{
		showNum();

		targetUnit.changeMachineState(StateType.NoActions);
		
		targetUnit.skeletonAnimation.state.Event += MyEvent;
	}

	public void MyEvent(Spine.AnimationState state, int trackIndex, Spine.Event e) {
		if (e.Data.name.Equals(Define.EVENT_SKILL_ATTACK)) {
			skillFrameHandler ();
			effectFrameHandler();
		}
	}
	public void skillFrameHandler()
	{
		foreach(FightUnit fightUnit in targetUnit.fightGroup.targetGroup.fightUnits)
		{
			if(fightUnit != null)
			{
				fightUnit.fightGroup.DoDead(fightUnit);
			}
		}
		
		targetUnit.fightGroup.DoDead(targetUnit); 
	}
	
	public void effectFrameHandler()
	{
		
		GameObject go = Singleton<ResourcesManager>.GetInstance().CreatePrefab(Define.SkillEffects_Path + "Skill_Effect_ZZMJ1");
		go.transform.parent = targetUnit.myTransform;
		
		// z is set to 1 or -1 from the effect's world y rotation after parenting. The reparent at
		// the end keeps its world position.
		go.transform.localPosition =new Vector3(0f, 0f, go.transform.eulerAngles.y>0?1:-1);
		
		go.GetComponent<tk2dSpriteAnimator>().AnimationCompleted = (sprite, clip) => {
			// Chains ZZMJ1 → ZZMJ2 → ZZMJ3. After any other clip it fades out over 1 s and is
			// destroyed if it is still active.
			if(clip.name.Equals("Skill_Effect_ZZMJ1"))
			{
				sprite.Play("Skill_Effect_ZZMJ2");
			}
			else if(clip.name.Equals("Skill_Effect_ZZMJ2"))
			{
				sprite.Play("Skill_Effect_ZZMJ3");
			}else{
				sprite.GetComponent<tk2dSprite>().DOFade(0,1).OnComplete(() => {
					if(sprite.gameObject && sprite.gameObject.activeSelf)
					{
						Util.SafeDestroy(sprite.gameObject,0);
					}
				}).SetEase(Ease.Linear);
			}
		};
		
		
		go.transform.parent = targetUnit.myTransform.parent;
	}
	
	protected override void BuffProcess()
	{
		// Each tick redraws the countdown from remainTime rounded to an integer.
		showNum();
	}

	protected override void BuffEnd()
	{
		zibao();
	}

	private void zibao()
	{
		targetUnit.attack(Define.SKILL01);
	}
}
