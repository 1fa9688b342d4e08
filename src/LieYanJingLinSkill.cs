/*
 * Declares no members of its own, so it behaves exactly like ZiYangSkill.
 */
using UnityEngine;

public class LieYanJingLinSkill : ZiYangSkill {

}
