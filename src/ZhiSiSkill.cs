/*
 * Reuses MaBiSkill behaviour unchanged and declares no members of its own.
 */
using UnityEngine;
using DG.Tweening;

public class ZhiSiSkill : MaBiSkill {
}
