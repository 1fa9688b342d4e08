/*
 * Plays a ground-strike effect made of a self-destroying flash, a persistent effect and ten
 * staggered pieces, while damage comes from the shared damage-and-buff action on the skill frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class ZhenDiYiJiSkill : ActionSkill {
	private List<GameObject> goList;

	public override void DoEffectFrame() {
		GameObject attackGO = Singleton<ResourcesManager>.GetInstance().CreatePrefab (Define.SkillEffects_Path + "Skill_Effect_ZhenDiYiJi1");
		attackGO.transform.name = attackGO.transform.name + "_" + attacker.name;
		attackGO.transform.localEulerAngles = attacker.spineTransform.localEulerAngles;
		// Local position set under the effect anchor, then reparenting with world position kept,
		// puts the effect at the anchor, one step forward, in the attacker's parent space.
		attackGO.transform.parent = attacker.attackEffectGameObject.transform;
		attackGO.transform.localPosition = new Vector3 (0, 0, -1);
		attackGO.transform.parent = attacker.myTransform.parent;
		if (attackGO.GetComponent<tk2dSpriteAnimator > () != null) {
			attackGO.GetComponent<tk2dSpriteAnimator > ().AnimationCompleted = delegate(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip) {
				Util.SafeDestroy (sprite.gameObject);
			};
		}
		// goList holds the second effect and the pieces so the coroutine can destroy them
		// together.
		goList = new List<GameObject> ();
		GameObject attackCGO = Singleton<ResourcesManager>.GetInstance().CreatePrefab (Define.SkillEffects_Path + "Skill_Effect_ZhenDiYiJi2");
		attackCGO.transform.name = attackCGO.transform.name + "_" + attacker.name;
		attackCGO.transform.localEulerAngles = attacker.spineTransform.localEulerAngles;
		attackCGO.transform.parent = attacker.attackEffectGameObject.transform;
		attackCGO.transform.localPosition = new Vector3 (0, 0, -1);
		attackCGO.transform.parent = attacker.myTransform.parent;
		goList.Add (attackCGO);
		Singleton<FightManager>.GetInstance().StartCoroutine (createCi ());
		base.DoEffectFrame ();
	}

	IEnumerator createCi() {
		for(int i=0;i<10;i++){
			GameObject go3 = Singleton<ResourcesManager>.GetInstance().CreatePrefab (Define.SkillEffects_Path + "Skill_Effect_ZhenDiYiJi3");
			go3.transform.name = go3.transform.name + "_" + attacker.name;
			go3.transform.localEulerAngles = attacker.spineTransform.localEulerAngles;
			go3.transform.parent = attacker.attackEffectGameObject.transform;
			// Pieces step 80 back and 10 up each time, e.g. i=0 at (70,-130) and i=9 at
			// (-650,-40), spawned 0.05 s apart.
			go3.transform.localPosition = new Vector3 (70 - 80 * i, -130 + 10 * i, -2);
			go3.transform.parent = attacker.myTransform.parent;
			goList.Add (go3);
			yield return new WaitForSeconds (0.05f);
		}
		// After the last wait, about 0.5 s in, all listed effects are destroyed and the list
		// emptied.
		foreach (GameObject go in goList) {
			Util.SafeDestroy (go);
		}
		goList.Clear ();
	}

	public override void DoSkillFrame() {
		DamageAndBuffAction ();
		base.DoSkillFrame ();
	}
}
