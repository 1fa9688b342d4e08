/*
 * Behaves exactly as YeXingQuShi, adding no overrides.
 */
using UnityEngine;

public class FuMoSkill : YeXingQuShi {
}
