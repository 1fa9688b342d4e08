/*
 * Holds one buff definition, which Buff.init copies into a live buff. This covers its duration (-1
 * means unlimited), its tick interval (0 means no ticks), its effect values, the names of its
 * effect prefabs, their placement and its control type.
 */
using UnityEngine;

public class BuffData{

	public int id;
	public int level;
	public string name;
	/**
	 * 目标类型
	 */
	public BuffTargetType buffTargetType;
	/**
	 * buff类型 
	 * 
	 */
	public string typeName;
	/**
	 * 描述
	 */
	public string description;
	/**
	 * 增益、减益
	 */
	public BuffType buffType;
	/**
	 * 驱散类型
	 */
	public DisperseType disperse;
	/**
	 * 持续时间
	 */
	public float lastTime;
	/**
	 * buff对应数值
	 */
	public float[] effectValues;
	/**
	 * 持续、间隔
	 */
	public float interval;
	/**
	 * 叠加类型
	 */
	public SuperpositionType superpositionType;

	/**
	 * 开始特效
	 */
	public string startEffect;
	/**
	 * 过程特效
	 */
	public string processEffect;
	/**
	 * 结束特效
	 */	
	public string endEffect;
	/**
	 * 站位
	 */	
	public PostionType postionType;
	/**
	 * 代理特效
	 */	
	public string agentEffect;
	/**
	 * 单次作用效果
	 */
	public string directEffect;

	/// <summary>
	/// ControlType_Boss makes IsCanControled return false when the target is a Boss-type unit.
	/// </summary>
	public ControlType controlType;
}
