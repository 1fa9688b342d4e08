/*
 * Behaves exactly as ThunderAttack and adds nothing of its own.
 */
using UnityEngine;

public class ZhanDouFaShiAttack :ThunderAttack
{
}
