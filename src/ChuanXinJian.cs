/*
 * On the skill frame, spawns the start-effect prefab and turns it into a piercing missile. The
 * missile's total, per-hit reduction and minimum damage rates come from effectValues[0], [1] and
 * [2].
 */
using UnityEngine;
using System.Globalization;

public class ChuanXinJian : ActionSkill {

    public override void DoSkillFrame()
    {
        
        GameObject go = Singleton<ResourcesManager>.GetInstance().CreatePrefab(Define.SkillEffects_Path + attackActionData.startEffect);
        go.transform.parent = attacker.myTransform.FindChild(Define.MissileBone).gameObject.transform;
        // While the prefab is still under the bone, its z offset is 1 or -1 depending on its own
        // world y rotation. It is then moved to the attacker's parent, which keeps its world
        // position, so it no longer follows the attacker.
        go.transform.localPosition = new Vector3(0, 0, go.transform.eulerAngles.y > 0 ? 1 : -1);
        go.transform.parent = attacker.myTransform.parent;
        LineThroughMissileBase linethroug = go.AddComponent<LineThroughMissileBase>();
        linethroug.sourcesFightUnit = attacker;
        linethroug.totalDamageRate = float.Parse(attackActionData.effectValues[0], CultureInfo.InvariantCulture);
        linethroug.subDamageRate = float.Parse(attackActionData.effectValues[1], CultureInfo.InvariantCulture);
        linethroug.minDamageRate = float.Parse(attackActionData.effectValues[2], CultureInfo.InvariantCulture);
        base.DoSkillFrame();
    }
}
