/*
 * Damage-over-time buff. On start and on every process tick, it shows the process effect, rolls
 * damage from the buff's first two effect values and subtracts it from the target's per-frame HP
 * change.
 */
using UnityEngine;

using CodeStage.AntiCheat.ObscuredTypes;
using Newtonsoft.Json;
using LitJson;

public class Lose_Hp : Buff
{
		private int hurt_min;
		private int hurt_max;

		public Lose_Hp ()
		{
		}

		protected override void BuffStart ()
		{
				hurt_min = (int)buffData.effectValues [0];
				hurt_max = (int)buffData.effectValues [1];
				ShowEffect (processEffect);
				// Integer Random.Range excludes the upper bound, so values 5 and 10 roll 5 to 9.
				int damage = Random.Range (hurt_min, hurt_max);
				DisplayUtil.showHp (damage, targetUnit, false, true, false);
				targetUnit.FrameIncrementHp -= damage;
		}

		protected override void BuffProcess ()
		{
				ShowEffect (processEffect);
				int damage = Random.Range (hurt_min, hurt_max);
				DisplayUtil.showHp (damage, targetUnit, false, true, false);
				targetUnit.FrameIncrementHp -= damage;
		}
}
