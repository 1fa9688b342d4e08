/*
 * Behaves exactly as ChuangXinChangMaoSkill, adding no overrides.
 */
using UnityEngine;

public class DuYeJianSheSkill : ChuangXinChangMaoSkill {
}
