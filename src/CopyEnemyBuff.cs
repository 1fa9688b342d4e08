/*
 * Makes the target unit vanish and summons mirrored copies of the opposing group's heroes, then
 * brings the target back once every copy has died. BuffStart freezes the target by raising its
 * inability counters and unhooking its animation handlers, fades its skeleton out, and starts the
 * call coroutine on the FightManager. call counts enemy heroes into enemyCount and spawns one copy
 * per hero, each wired to CoypEnemyBeKilled, which counts down and clears the buff at zero.
 * BuffEnd lowers every counter, reattaches the handlers, fades the target back in and kills the
 * copies.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Thinksquirrel.CoreGame;
using Spine;

//寄魂阴灵，召唤
public class CopyEnemyBuff : Buff
{
	/// <summary>
	/// Units spawned by call; BuffEnd clears their buffs and zeroes their hp.
	/// </summary>
	private List<FightUnit> copyEnemies = new List<FightUnit> ();
	/// <summary>
	/// Copies still alive; set in call before any copy spawns, so an early death cannot reach zero
	/// too soon.
	/// </summary>
	private int enemyCount;

	public CopyEnemyBuff ()
	{
	}

	protected override void BuffStart ()
	{
		// Aims at the first unit of the opposing group so FaceToTarget turns toward it.
		targetUnit.targetUnit = this.targetUnit.fightGroup.targetGroup.FirstUnit;
		this.targetUnit.FaceToTarget ();
		this.targetUnit.changeMachineState (StateType.NoActions);
		// Detaching the unit's own Spine handlers keeps its animation events from driving normal
		// behaviour while frozen; BuffEnd adds them back, so these pairs must stay balanced.
		this.targetUnit.skeletonAnimation.state.Event -= this.targetUnit.Event;
		this.targetUnit.skeletonAnimation.state.Complete -= this.targetUnit.Complete;
		// Counters rather than flags, so other buffs holding the same state are not released;
		// BuffEnd decrements each one.
		this.targetUnit.UnAbleFightCount++;
		this.targetUnit.UnAbleMoveCount++;
		this.targetUnit.UnAbleUseSkillCount++;
		targetUnit.CannotBeAttackedStateCount++;
		targetUnit.CanNotBeCureStateCount++;

		this.targetUnit.skeletonAnimation = transform.GetComponentInChildren<SkeletonAnimation> ();
		// Fades alpha to 0 over 2 seconds; the tween's id is this buff's GameObject.
		DOTween.To (() => targetUnit.skeletonAnimation.skeleton.a, (x) => targetUnit.skeletonAnimation.skeleton.a = x, 0, 2f).OnComplete (() => {
		}).SetId (gameObject);

		// The coroutine runs on the FightManager instance, not on this buff.
		FightManager.GetInstance ().StartCoroutine (call ());
	}

	private void doSomeThing ()
	{
		ClearBuff ();
	}

	/// <summary>
	/// Subscribed to each copy's OnBeKilled. With 3 hero copies, the third death takes enemyCount
	/// from 1 to 0 and clears the buff.
	/// </summary>
	public void CoypEnemyBeKilled (params object[] objs)
	{
		enemyCount--;
		if (enemyCount <= 0) {
			this.doSomeThing ();
		}
	}

	/// <summary>
	/// Spawns one mirrored copy per enemy hero, 0.1 s apart. enemyCount is set to the number of
	/// enemy heroes, so units with no hero are skipped and not counted.
	/// </summary>
	private IEnumerator call ()
	{

		yield return new WaitForSeconds (.1f);
		// Snapshot, since AddHero appends to the group's own list while this loop runs.
		List<FightUnit> enemysFightUnits = new List<FightUnit> (targetUnit.fightGroup.targetGroup.fightUnits);
		int count = enemysFightUnits.Count;
		enemyCount = 0;
		for (int i=0; i<count; i++) {
			if (enemysFightUnits [i].fightUnitAttribute.hero != null)
				enemyCount++;
		}
		for (int i=0; i<count; i++) {
			yield return new WaitForSeconds (.1f);
			Hero hero = enemysFightUnits [i].fightUnitAttribute.hero;
			if (hero == null)
				continue;
			float posy = targetUnit.myTransform.localPosition.y;

			// Mirrors x across the screen width: a unit at x=200 on an 800-wide screen gives a
			// copy at x=600; y and z come from the target.
			Vector3 pos = new Vector3 (Screen.width - enemysFightUnits [i].myTransform.localPosition.x, posy,
				             targetUnit.myTransform.localPosition.z);
			FightManager.GetInstance ().AddHero (hero, true,
				pos,
				0, false);
			// The new copy is read as the last entry of the opposing group's list right after
			// AddHero.
			FightUnit fightUnit = targetUnit.fightGroup.targetGroup.fightUnits [targetUnit.fightGroup.targetGroup.fightUnits.Count - 1];
			fightUnit.InitPassiveSkill ();
			fightUnit.fightUnitAttribute.armyType = ArmyType.Call;
			fightUnit.OnBeKilled += CoypEnemyBeKilled;
			GameObject go = ResourcesManager.GetInstance ().CreatePrefab (Define.SkillEffects_Path + "Skill_Effect_zhunaoZhaoHuan");
			go.transform.parent = fightUnit.myTransform.parent;
			go.transform.localPosition = fightUnit.myTransform.localPosition;
			// Effect width follows unit width: width 150 gives an x scale of 1.6.
			go.transform.localScale = new Vector3 (fightUnit.fightUnitAttribute.width / 100f + 0.1f, 1f, 1f);
			tk2dSprite sprite = go.transform.GetComponent<tk2dSprite> ();
			// Starts transparent, fades in over 0.3 s and back out (two yoyo loops), then is
			// destroyed.
			sprite.color = new Color (sprite.color.r, sprite.color.g, sprite.color.b, 0);
			go.transform.GetComponent<tk2dSprite> ().DOFade (1, .3f).SetLoops (2, LoopType.Yoyo).OnComplete (() => {
				go.SafeDestroy ();
			});

			BuffManager.GetInstance ().AddOtherNoClearBuffs (fightUnit);

			copyEnemies.Add (fightUnit);

		}

	}

	protected override void BuffEnd ()
	{

		// Each decrement matches one increment in BuffStart.
		this.targetUnit.UnAbleFightCount--;
		this.targetUnit.UnAbleMoveCount--;
		this.targetUnit.UnAbleUseSkillCount--;
		targetUnit.CannotBeAttackedStateCount--;
		targetUnit.CanNotBeCureStateCount--;

		this.targetUnit.skeletonAnimation.state.Event += this.targetUnit.Event;
		this.targetUnit.skeletonAnimation.state.Complete += this.targetUnit.Complete;
		this.targetUnit.changeMachineState (StateType.SearchTargetState);
		// Fades back to full alpha over 1 second.
		DOTween.To (() => targetUnit.skeletonAnimation.skeleton.a, (x) => targetUnit.skeletonAnimation.skeleton.a = x, 1, 1).OnComplete (() => {
		});
		foreach (FightUnit fight in copyEnemies) {
			fight.ClearAllBuffs ();
		}
		// Copies lose their buffs now and their hp 0.1 s later in desEnemys.
		FightManager.GetInstance ().StartCoroutine (desEnemys ());

	}

	private IEnumerator desEnemys ()
	{
		yield return new WaitForSeconds (.1f);
		foreach (FightUnit fight in copyEnemies) {
			// Applies to every copy in the list, including ones already killed.
			fight.currentHp = 0;
		}	
	}

}
