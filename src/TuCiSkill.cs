/*
 * Behaves exactly as MaBiSkill and adds nothing of its own.
 */
using UnityEngine;

public class TuCiSkill :MaBiSkill
{
}
