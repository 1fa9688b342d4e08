/*
 * Marks the group as Mine, targets the enemy group, and lays six slots leftward from x -600 in
 * steps of 80.
 */
using UnityEngine;

public class HeroFightGroup : FightGroup
{
	public HeroFightGroup()
	{
	}
	
	public override void init()
	{
		group = GroupType.Mine;
		targetGroup = FightManager.GetInstance().enemyGroup;
		
		pos = new Vector3[6];
		for(int i = 0; i < 6; ++i)
		{
			pos[i] = Common.set_v3(-600 - 80*i, 0, 400+i*2);
		}
	}
}
