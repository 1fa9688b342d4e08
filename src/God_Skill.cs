/*
 * Defines buffs that change speed, deal damage or heal through FrameIncrementHp using
 * effectValues, together with god skills that share one sequence. StartAttack almost freezes game
 * time while a Spine intro plays. When the intro completes, it is faded out, time scale is set
 * back to 1, the intro is destroyed and the skill's effect begins: lightning strikes on random
 * enemies, a clock that gives its buffs to every enemy on a "baozha" event, a tree that gives its
 * buffs to all allies, or three falling blocks that damage all enemies. Each effect ends by
 * calling god_bg_disappear on the combat manager.
 */
using UnityEngine;
using System.Linq;
using FieldOfView;
using System.Collections.Generic;
using Spine;
using DG.Tweening;
using System;

public class GodSpeedUpBuff : Buff{
	public GodSpeedUpBuff(){}
	protected override void BuffStart()
	{		
		// The same value is added to both rates, and BuffEnd subtracts exactly this value, so the
		// two methods must stay matched or the rates drift.
		targetUnit.attackSpeedRateBuff += effectValues[0];
                targetUnit.moveSpeedRateBuff += effectValues[0];
	}
	
	protected override void BuffEnd()
	{
		targetUnit.attackSpeedRateBuff -= effectValues[0];
                targetUnit.moveSpeedRateBuff -= effectValues[0];
	}
}

public class GodLastDamage : Buff{
	public int hurt;
	public GodLastDamage(){}
        protected override void BuffProcess()
        {
            // Every process tick deals the same hurt again after the hit in BuffStart.
            ShowEffect(processEffect);
            FightRuleUtil.BuffAttackDamage(this, hurt);
        }
	protected override void BuffStart()
	{	
		// Taking the minimum with -1 keeps hurt at -1 or lower, e.g. a value of 5 gives -1 and a
		// value of -20 gives -20.
		hurt = Mathf.Min(-1,Mathf.RoundToInt(effectValues[0]));	
                FightRuleUtil.BuffAttackDamage(this, hurt);
	}
}
public class God_Cure : Buff{
	public int hurt;
	public  God_Cure(){}
	protected override void BuffProcess()
	{
            ShowEffect(processEffect);
            DisplayUtil.showHp(hurt, targetUnit, true, false);
            targetUnit.FrameIncrementHp += hurt;
	}
	protected override void BuffStart()
	{	
            // The heal is a fraction of max HP with a minimum of 1, e.g. 0.05 of 1000 HP gives 50;
            // it is applied here and again with the same amount on every BuffProcess.
            hurt = Mathf.Max(1,Mathf.RoundToInt(effectValues[0]*targetUnit.MaxHP));	
            DisplayUtil.showHp(hurt, targetUnit, true, false);
            targetUnit.FrameIncrementHp += hurt;
	}
}

public class God_Skill_1 : IAttack{
	private int flash_count;
	private float sb;
	private GameObject cloud;
	public God_Skill_1(){}
	public override void StartAttack()
	{
		// A time scale near zero almost stops scaled time while the god intro is shown.
		Time.timeScale = 0.00001f;
		GameObject show=Singleton<ResourcesManager>.GetInstance().CreatePrefab("Prefabs/Game/God_Show/god_show_1");
		show.transform.localPosition=Common.set_v3(115,-40,0);
		SkeletonAnimation ani=show.GetComponent<SkeletonAnimation>();
		ani.state.Complete +=delegate(Spine.AnimationState state, int trackIndex, int loopCount) {
			 // These tweens run on scaled time, so at a time scale of 0.00001 their durations last
			 // about 0.3 s and then 0.1 s of real time: alpha rises to 1, then fades to 0.
			 DOTween.To(delegate { return ani.skeleton.a; }, delegate (float x) { ani.skeleton.a = x; }, 1, 0.000003f).OnComplete(delegate {
					DOTween.To(delegate { return ani.skeleton.a; }, delegate (float x) { ani.skeleton.a = x; }, 0, 0.000001f).OnComplete(delegate {
						// Normal time has to be restored before add_cloud, because its 0.1 s
						// strike timers also use scaled time.
						Time.timeScale =1;
						                                     Util.SafeDestroy(show,0);
						add_cloud();
					});
				});
		};
	}
	
	private void add_cloud(){
		cloud=Singleton<ResourcesManager>.GetInstance().CreatePrefab("Prefabs/Game/God/cloud");
		Battle_Combat_manager combat_mngr=Define.UI_Root_mngr.battle_mngr.combat_mngr;
		cloud.transform.SetParent(Define.UI_Root_mngr.battle_mngr.god_skill_trans);
		cloud.transform.localPosition=Common.set_v3(0,300,300);
		// effectValues[1] sets the number of strikes; e.g. 3 gives flashes at counts 2, 1 and 0,
		// and the fourth tick, at -1, fades the cloud.
		flash_count=int.Parse(attackActionData.effectValues[1]);
		add_flash();
		Define.UI_Root_mngr.battle_mngr.shake_screen(3,20);
	}
	private void add_flash(){
		List<string> SE_list=Base_Data.god[1].effect_SE;
		Audio_manager.Ins().play_se(SE_list[UnityEngine.Random.Range(0,SE_list.Count)],1);
		// sb only serves as a 0.1 s timer; the tweened value itself is never used.
		DOTween.To(delegate { return sb; }, delegate (float x) { sb = x; }, 0, 0.1f).OnComplete(delegate {
				flash_count--;
				int fu_count=Singleton<FightManager>.GetInstance().enemyGroup.fightUnits.Count;
				// The chain stops once the strikes are used up or no enemies are left, and then
				// the cloud fades and the skill ends.
				if(flash_count>=0&&fu_count>0){
					// The next strike is scheduled before this strike's effect is spawned, so
					// strikes keep coming every 0.1 s whatever the flash animation length.
					add_flash();

                    int fu_index = UnityEngine.Random.Range(0, fu_count);
                    FightUnit fu = Singleton<FightManager>.GetInstance().enemyGroup.fightUnits[fu_index];
                    GameObject effect = Singleton<ResourcesManager>.GetInstance().CreatePrefab("Prefabs/Game/God/flash");
					effect.transform.SetParent(Define.UI_Root_mngr.battle_mngr.combat_mngr.transform);
					// A random horizontal offset of up to half the unit's width on either side,
					// placed a little below and in front of it.
					effect.transform.localPosition=fu.myTransform.localPosition+Common.set_v3(UnityEngine.Random.Range(-fu.fightUnitAttribute.width/2,fu.fightUnitAttribute.width/2),-35,-10);
					// Buffs and damage land only when the flash animation finishes, on the unit
					// chosen for this particular strike.
					effect.GetComponent<tk2dSpriteAnimator>().AnimationCompleted=(sprite, clip) => 
					{
						Util.SafeDestroy(effect,0);
						for(int i=0;i<attackActionData.buffIds.Length;i++){
							if(attackActionData.buffIds[i]!=0){
								// Buff data is looked up by buff id and then by skill level; ids
								// of 0 are skipped.
								BuffData bd=Singleton<ResourcesManager>.GetInstance().buffDatas[attackActionData.buffIds[i]][attackActionData.level];
								Util.AddBuffEffects(attackActionData.targetEffect,fu.headEffectGameObject.transform);
								Singleton<BuffManager>.GetInstance().AddNewBuff(fu,null,bd);
							}
						}
						// effectValues[0] is flat damage, parsed from its string again on every
						// strike.
						int hp=int.Parse(attackActionData.effectValues[0]);
						fu.FrameIncrementHp -= hp;
						DisplayUtil.showHp(hp, fu, false, false, true);
					};
				}else{
					SkeletonAnimation ani=cloud.GetComponent<SkeletonAnimation>();
					DOTween.To(delegate { return ani.skeleton.a; }, delegate (float x) { ani.skeleton.a = x; }, 0, 1f).OnComplete(delegate {
							Util.SafeDestroy(cloud,0);
							Define.UI_Root_mngr.battle_mngr.combat_mngr.god_bg_disappear();
					});
				}
			});
	}
}

public class God_Skill_10 : IAttack{
	public God_Skill_10(){}
	public override void StartAttack()
	{
		Time.timeScale = 0.00001f;
		GameObject show=Singleton<ResourcesManager>.GetInstance().CreatePrefab("Prefabs/Game/God_Show/god_show_10");
		show.transform.localPosition=Common.set_v3(115,-40,0);
		SkeletonAnimation ani=show.GetComponent<SkeletonAnimation>();
		ani.state.Complete +=delegate(Spine.AnimationState state, int trackIndex, int loopCount) {
			 DOTween.To(delegate { return ani.skeleton.a; }, delegate (float x) { ani.skeleton.a = x; }, 0, 0.000001f).OnComplete(delegate {
					Time.timeScale =1;
					Util.SafeDestroy(show,0);
					add_clock();
				});
		};
	}
	
	private void add_clock(){
		Audio_manager.Ins().play_se(Base_Data.god[10].effect_SE[0],1);
		GameObject god=Singleton<ResourcesManager>.GetInstance().CreatePrefab("Prefabs/Game/God/clock");
		god.transform.SetParent(Define.UI_Root_mngr.battle_mngr.god_skill_trans);
		god.transform.localPosition=Common.set_v3(0,200,300);
		SkeletonAnimation ani=god.GetComponent<SkeletonAnimation>();
		// The Spine event drives the gameplay effect; the Complete handler only fades the clock
		// and ends the god background.
		ani.state.Event+=Event;
                ani.state.Complete += delegate
                {
                    DOTween.To(delegate { return ani.skeleton.a; }, delegate(float x) { ani.skeleton.a = x; }, 0, 1f).OnComplete(delegate
                    {
                        Define.UI_Root_mngr.battle_mngr.combat_mngr.god_bg_disappear();
                    });
                };
	}

    public void Event(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        // Only the "baozha" event stops the background animation and applies the buffs; other
        // events are ignored.
        if (e.Data.name.Equals("baozha")){
            Define.UI_Root_mngr.battle_mngr.combat_mngr.god_bg_ani_stop();
            slow_all_enemy();
        }
    }
    void slow_all_enemy()
    {
        // Every enemy gets each non-zero buff id in buffIds at this skill's level.
        foreach (FightUnit fu in Singleton<FightManager>.GetInstance().enemyGroup.fightUnits)
        {
            for (int i = 0; i < attackActionData.buffIds.Length; i++)
            {
                if (attackActionData.buffIds[i] != 0)
                {
                    BuffData bd = Singleton<ResourcesManager>.GetInstance().buffDatas[attackActionData.buffIds[i]][attackActionData.level];
                    Util.AddBuffEffects(attackActionData.targetEffect, fu.headEffectGameObject.transform);
                    Singleton<BuffManager>.GetInstance().AddNewBuff(fu, null, bd);
                }
            }
        }
    }
}

public class God_Skill_11 : IAttack{
	public God_Skill_11(){}
	public override void StartAttack()
	{
		Time.timeScale = 0.00001f;
		GameObject show=Singleton<ResourcesManager>.GetInstance().CreatePrefab("Prefabs/Game/God_Show/god_show_11");
		show.transform.localPosition=Common.set_v3(115,-40,0);
		SkeletonAnimation ani=show.GetComponent<SkeletonAnimation>();
		ani.state.Complete +=delegate(Spine.AnimationState state, int trackIndex, int loopCount) {
			 DOTween.To(delegate { return ani.skeleton.a; }, delegate (float x) { ani.skeleton.a = x; }, 0, 0.000001f).OnComplete(delegate {
					Time.timeScale =1;
					Util.SafeDestroy(show,0);
					add_tree();
				});
		};
	}
	
	private void add_tree(){
		Define.UI_Root_mngr.battle_mngr.shake_screen(3,10);
		Audio_manager.Ins().play_se(Base_Data.god[11].effect_SE[0],1);
		// The buffs go to the player's own group, while skills 1, 10 and 12 act on the enemy
		// group.
		foreach(FightUnit fu in Singleton<FightManager>.GetInstance().mineGroup.fightUnits){
			for(int i=0;i<attackActionData.buffIds.Length;i++){
				if(attackActionData.buffIds[i]!=0){
					BuffData bd=Singleton<ResourcesManager>.GetInstance().buffDatas[attackActionData.buffIds[i]][attackActionData.level];
					Util.AddBuffEffects(attackActionData.targetEffect,fu.headEffectGameObject.transform);
					Singleton<BuffManager>.GetInstance().AddNewBuff(fu,null,bd);
				}
			}
		}
		
		GameObject tree = Singleton<ResourcesManager>.GetInstance().CreatePrefab ("Prefabs/Game/God/tree");
		tree.transform.SetParent(Define.UI_Root_mngr.battle_mngr.combat_mngr.transform);
		// Subtracting the parent's world position turns the fixed point (-30, 20, 750) into a
		// local position, which holds when the parent is not rotated or scaled.
		Vector3 end_pos=Common.set_v3(-30,20,750)-tree.transform.parent.position;
		tree.transform.localPosition=end_pos;
		SkeletonAnimation tree_ani=tree.GetComponent<SkeletonAnimation>();
		tree_ani.state.Complete+=delegate(Spine.AnimationState state, int trackIndex, int loopCount) {
			DOTween.To(delegate { return tree_ani.skeleton.a; }, delegate (float x) { tree_ani.skeleton.a = x; }, 0, 2f).OnComplete(delegate {
					Util.SafeDestroy(tree,0);
				});
				// The background is removed as soon as the tree animation completes, without
				// waiting for the 2 s fade.
				Define.UI_Root_mngr.battle_mngr.combat_mngr.god_bg_disappear();
			};
	}
}

public class God_Skill_12 : IAttack{
	private float sb;
	public God_Skill_12(){}
	public override void StartAttack()
	{
		Time.timeScale = 0.00001f;
		GameObject show=Singleton<ResourcesManager>.GetInstance().CreatePrefab("Prefabs/Game/God_Show/god_show_12");
		show.transform.localPosition=Common.set_v3(40,-40,0);
		SkeletonAnimation ani=show.GetComponent<SkeletonAnimation>();
		ani.state.Complete +=delegate(Spine.AnimationState state, int trackIndex, int loopCount) {
			 DOTween.To(delegate { return ani.skeleton.a; }, delegate (float x) { ani.skeleton.a = x; }, 0, 0.000001f).OnComplete(delegate {
					Time.timeScale =1;
					Util.SafeDestroy(show,0);
					add_iron_block();
				});
		};
	}
	
	private void add_iron_block(){
		create_iron_block(0,0);
		// Three blocks drop 0.1 s apart at x offsets 0, -60 and 75; the index lets iron_splash
		// recognise the last one.
		DOTween.To(delegate { return sb; }, delegate (float x) { sb = x; }, 1, 0.1f).OnComplete(delegate {
				create_iron_block(1,-60);
				DOTween.To(delegate { return sb; }, delegate (float x) { sb = x; }, 1, 0.1f).OnComplete(delegate {
						create_iron_block(2,75);
						
					});
			});
	}
	
	private void create_iron_block(int index,int offset){
		GameObject block=Singleton<ResourcesManager>.GetInstance().CreatePrefab("Prefabs/Game/God/block_"+UnityEngine.Random.Range(0,7));
		block.transform.SetParent(Define.UI_Root_mngr.battle_mngr.combat_mngr.transform);
		// E.g. an offset of -60 gives world x 40, and the block starts at height 900.
		float target_end_x=100+offset;
		Vector3 start_pos=Common.set_v3(target_end_x,900,750)-block.transform.parent.position;
		block.transform.localPosition=start_pos;
		// Moving local y to the negative of the parent's world y brings the block down to world y
		// 0 in 0.3 s, as long as the parent is not scaled.
		block.transform.DOLocalMoveY(-block.transform.parent.position.y, 0.3f).OnComplete(delegate{
				iron_splash(index,block.transform);
				Util.SafeDestroy(block,0);
			}).SetEase(Ease.Linear);
	}
	
	private void iron_splash(int index,Transform trans){
		Audio_manager.Ins().play_se(Base_Data.god[12].effect_SE[0],1);
		Define.UI_Root_mngr.battle_mngr.shake_screen(1,20);
		// Every block hits every enemy for effectValues[0], so the three blocks together deal
		// three times that amount.
		List<FightUnit> units=Singleton<FightManager>.GetInstance().enemyGroup.fightUnits;
		for(int i=0;i<units.Count;i++)
		{
			int hp=int.Parse(attackActionData.effectValues[0]);
			units[i].FrameIncrementHp -= hp;
			DisplayUtil.showHp(hp, units[i], false, false, true);
		}
		GameObject effect=Singleton<ResourcesManager>.GetInstance().CreatePrefab("Prefabs/Game/God/block_blast");
		effect.transform.SetParent(Define.UI_Root_mngr.battle_mngr.combat_mngr.transform);
		effect.transform.localPosition=trans.localPosition;
		effect.GetComponent<tk2dSpriteAnimator>().AnimationCompleted=(sprite, clip) => 
		{
			Util.SafeDestroy(effect,0);
			// Only the blast of the third block ends the skill and removes the god background.
			if(index==2){
				Define.UI_Root_mngr.battle_mngr.combat_mngr.god_bg_disappear();
			}
		};
	}
}
