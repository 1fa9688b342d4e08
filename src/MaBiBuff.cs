/*
 * Behaves exactly as YunXuanBuff and declares no members of its own.
 */
using UnityEngine;
using Spine;
using DG.Tweening;

public class MaBiBuff : YunXuanBuff
{

}
