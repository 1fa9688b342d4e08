/*
 * Reuses YeXingQuShi behaviour unchanged and declares no members of its own.
 */
using UnityEngine;

public class ZuZhouSkill : YeXingQuShi {

}
