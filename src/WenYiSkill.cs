/*
 * Behaves exactly as ChuangXinChangMaoSkill and adds nothing of its own.
 */
using UnityEngine;

public class WenYiSkill:ChuangXinChangMaoSkill
{
}
