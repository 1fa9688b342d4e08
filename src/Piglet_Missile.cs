/*
 * Applies the piglet's hits while it moves. A coroutine started in Start checks the enemy group
 * every count frames. Each enemy within its own width of the piglet is hit once, taking damage, a
 * screen shake and the buff set by the spawner.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Piglet_Missile : MonoBehaviour
{
		public int count = 2;
		public int damage;
		public BuffData buffData;
		private float dis = 1000;
		private List<FightUnit> hurtFightUnits;
		private int delTime;

		public void Start ()
		{
				init ();
		}

		private void init ()
		{
				// With count 2, starting at 2 makes the first pass check at once; after that a
				// check runs every second frame.
				delTime = 2;
				hurtFightUnits = new List<FightUnit> ();
				StartCoroutine (doCheckDamage ());
		}

		private IEnumerator doCheckDamage ()
		{

				while (true) {
						delTime++;
						if (delTime >= count) {
								delTime = 0;
								foreach (FightUnit fightUnit in Singleton<FightManager>.GetInstance ().enemyGroup.fightUnits) {
										// hurtFightUnits stops one piglet from hitting the same
										// enemy twice.
										if (!hurtFightUnits.Contains (fightUnit) && Util.Distance (transform.localPosition, fightUnit.myTransform.localPosition) <fightUnit.fightUnitAttribute.width) {
												Define.UI_Root_mngr.battle_mngr.shake_screen (1, 30);
												hurtFightUnits.Add (fightUnit);
												fightUnit.FrameIncrementHp -= damage;
												DisplayUtil.showHp (damage, fightUnit, false, false, true);
												Singleton<BuffManager>.GetInstance ().AddNewBuff (fightUnit, null, buffData);
										}
								}
						}
						yield return null;
				}
		}
}
