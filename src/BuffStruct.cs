/*
 * Pairs a buff's id and level with its BuffData record.
 */
using UnityEngine;

public class BuffStruct
{
	public int id;
	
	public int level;
	
	public BuffData myBuffData;
}
