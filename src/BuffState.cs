/*
 * Base behaviour for every buff component. init copies the data, computes the absolute end time
 * and first tick time, registers with the target, spawns the effects and calls BuffStart.
 * doUpdate, when called each frame, fires BuffProcess once per interval and ClearBuff at expiry.
 * ClearBuff runs BuffEnd, unregisters the buff and queues it with BuffManager.
 * ClearEffectsAndOthers destroys the effect objects and the component.
 */
using UnityEngine;
using Dorvirix.PbProtocol;
using PbProtocol;
using System.Collections.Generic;
using System;
using DG.Tweening;
using Spine.Unity;
using Spine;

public class Destroy_Obj
{
    public DateTime add_time;
    public List<FightUnit> obj_list;
}
public class Buff:MonoBehaviour {
	public BuffData buffData;
	
	public FightUnit sourceUnit;
	public FightUnit targetUnit;
	
	//Buff站位
	/**
	 * 0:头顶
	 * 1:身体
	 * 2:脚下
	 * 3:攻击区域
	 */
	
	protected float startTime = 0f;
	
	/// <summary>
	/// Absolute time of the next tick. It stays 0 when the interval is 0, and doUpdate treats that
	/// as no ticks.
	/// </summary>
	public float nextTime = 0f;
	/// <summary>
	/// Absolute expiry time: Mathf.Infinity for unlimited buffs. While it is 0, doUpdate skips both
	/// ticks and expiry.
	/// </summary>
	public float totalLastTime = 0f;
	public float interval = 0f;
	/// <summary>
	/// Seconds left, counted down by doUpdate. It starts at lastTime, so an unlimited buff starts
	/// at -1 and keeps falling.
	/// </summary>
	public float remainTime = 0f;
	
	/**
	 * 特效名
	 */
	public string startEffect;
	public string processEffect;
	public string endEffect;

	public int level;
	
	/**
	 * 是否结速
	 */
	private bool isClean = false;
	
	/**
	 * buff数值
	 */
	public float[] effectValues;
	
	/// <summary>
	/// Effect objects keyed by prefab name; AddEffects keeps at most one live object per name.
	/// </summary>
	public Dictionary<string,GameObject> EffectDictionary = new Dictionary<string, GameObject>();
	
	public virtual void init(FightUnit targetUnit,FightUnit sourceUnit,BuffData buffData)
	{
		this.targetUnit = targetUnit;
		this.sourceUnit = sourceUnit;
		
		
		this.buffData = buffData;
		
		this.interval = buffData.interval;
		
		this.startTime = Time.time;
		
		if(this.interval!=0)
		{
			// nextTime starts at 0, so this gives now plus the interval. For example, a buff added
			// at 10 with an interval of 2 first ticks after 12.
			this.nextTime += Time.time;
			this.nextTime += this.interval;
		}
		
		if(buffData.lastTime!=-1)
		{
			this.totalLastTime = buffData.lastTime+this.startTime;
		}
		else
		{
			this.totalLastTime = Mathf.Infinity;
		}
		// Copies the values so a subclass can change them per instance without writing to the
		// shared BuffData.
		this.effectValues = new float[buffData.effectValues.Length];
		for (int i=0;i< this.effectValues.Length;i++)
		{
			this.effectValues[i] = buffData.effectValues[i];
		}
		
		remainTime = buffData.lastTime;
		
		this.level = buffData.level;
		
		this.targetUnit.AddBuff (this);
		
		startEffect = buffData.startEffect;
		processEffect = buffData.processEffect;
		endEffect = buffData.endEffect;
		
		AddEffects (startEffect,targetUnit.headEffectGameObject.transform);
		AddEffects (processEffect,targetUnit.headEffectGameObject.transform);
		AddEffects (endEffect,targetUnit.headEffectGameObject.transform);
		Util.AddDirectEffects(buffData.directEffect,targetUnit);
		// Runs last, once targetUnit, sourceUnit, effectValues and the effects are set, because
		// subclasses read these fields.
		BuffStart ();
	}
//	是否可控制
	public bool IsCanControled()
	{
		// Returns false only for a ControlType_Boss buff on a Boss target.
		if(this.buffData.controlType == ControlType.ControlType_Boss &&
			this.targetUnit.fightUnitAttribute.armyType == ArmyType.Boss)
		{
			return false;
		}
		return true;
	}
//	重置BUFF，升级时使用
	public void ResetData()
	{
		// Restarts the duration from now for timed buffs; an unlimited buff keeps its end time.
		// buffData.effectValues must be at least as long as the copy made in init.
		level = buffData.level;
		if(buffData.lastTime !=-1)
		{
			totalLastTime = Time.time + buffData.lastTime;
		}
		
		for(int i=0; i<effectValues.Length; i++)
		{
			effectValues[i] = buffData.effectValues[i];
		}
		remainTime = buffData.lastTime;
		
		SelfReset();
	}
	/// <summary>
	/// Empty hook that subclasses can override; ResetData calls it last.
	/// </summary>
	public virtual void SelfReset(){
		
	}
	private void AddEffects(string name,Transform parenttrTransform)
	{
		if(!string.IsNullOrEmpty(name))
		{
			// Skips creation when a live object exists for the name. A destroyed object compares
			// equal to null in Unity, so it gets replaced.
			if(EffectDictionary.ContainsKey(name) && EffectDictionary[name] != null)
			{
				return;
			}
			
			GameObject effect = Singleton<ResourcesManager>.GetInstance().CreatePrefab(Define.Effect_Path+name);
			Transform trTransform = parenttrTransform;
			float zOffect = targetUnit.spineGameObject.transform.localPosition.z-2;
			// For any other position type, the switch sets no parent and no position.
			switch(this.buffData.postionType)
			{
			case PostionType.PostionType_Head:
				trTransform = targetUnit.headEffectGameObject.transform;
				effect.transform.parent = trTransform;
				effect.transform.localPosition = new Vector3(0,0,zOffect);
				break;
			case PostionType.PostionType_Body:
				trTransform = targetUnit.spineTransform.transform;
				effect.transform.parent = trTransform;
				// Body effects are raised by half the source unit's height, scaled by the effect's
				// own y scale.
				effect.transform.localPosition = new Vector3(0,sourceUnit.fightUnitAttribute.high/2*effect.transform.localScale.y,zOffect);
				break;
			case PostionType.PostionType_Foot:
				trTransform = targetUnit.myTransform;
				effect.transform.parent = trTransform;
				effect.transform.localPosition = new Vector3(0,0,zOffect);
				break;
			case PostionType.PostionType_Effect:
				trTransform = targetUnit.attackEffectGameObject.transform;
				effect.transform.parent = trTransform;
				// z is -1 when the spine's y rotation is above 0, otherwise 1.
				effect.transform.localPosition = new Vector3(0,0,targetUnit.spineGameObject.transform.eulerAngles.y>0?-1:1);
				break;
			}
			
			EffectDictionary[name] = effect;
		}
	}
	public void ShowEffect(string name)
	{
		if(!string.IsNullOrEmpty(name))
		{
			AddEffects (name,targetUnit.headEffectGameObject.transform);
		}
	}
	public void doUpdate()
	{
		// Once the buff is cleared, doUpdate does nothing more, so it can't reach ClearBuff a
		// second time.
		if(isClean){return;}
		this.remainTime -= Time.deltaTime;
		// An end time of 0 stops ticks and expiry, although remainTime still counts down.
		if(this.totalLastTime == 0)
		{return;}
		// Fires at most one tick per call. nextTime advances from its previous value rather than
		// from now, so the tick times don't drift.
		if(nextTime>0&&Time.time>nextTime)
		{
			nextTime+=interval;
			BuffProcess();
		}
		if(Time.time>totalLastTime)
		{
			ClearBuff();
		}
	}
	
	/**
	 * 处理BUFF持续压在一个角色头上的情况
	 */
	public void AddBuffAgain()
	{
		BuffStart();
		Util.AddDirectEffects(buffData.directEffect,targetUnit);
	}
	
	protected virtual void BuffStart()
	{}
	
	protected virtual void BuffProcess()
	{}
	
	protected virtual void BuffEnd()
	{}
	
	public void ClearBuff()
	{
		// Set before BuffEnd so that later doUpdate calls return at once.
		this.isClean = true;
		BuffEnd();
		targetUnit.RemoveBuff(this);
		
		Singleton<BuffManager>.GetInstance().PushToDelete(this);
	}
	
	public void ClearEffectsAndOthers()
	{
		foreach(var v in EffectDictionary.Values)
		{
			// Destroys every tracked effect object, then this component.
			Util.SafeDestroy(v, 0);
		}
		UnityEngine.Object.Destroy(this);
	}
}
