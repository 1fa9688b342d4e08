/*
 * Behaves exactly as ZhongJi and adds nothing of its own.
 */
using UnityEngine;

public class XinLingZhenBaoSkill :ZhongJi
{
}
