/*
 * Declares no members of its own, so it behaves exactly like DunQiangSkill.
 */
using UnityEngine;

public class NingJingSkill : DunQiangSkill {

}
