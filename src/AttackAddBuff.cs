/*
 * Declares no members of its own; all of its behaviour comes from LiZhua.
 */
using UnityEngine;

public class AttackAddBuff : LiZhua{

	
}
