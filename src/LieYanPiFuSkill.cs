/*
 * Declares no members of its own, so it behaves exactly like DunQiangSkill.
 */
using UnityEngine;

public class LieYanPiFuSkill : DunQiangSkill {

}
