/*
 * A missile that never rotates and just shows its sprite fully at launch.
 */
using UnityEngine;
using System.Collections;

public class MissileNoRot : MissileBase
{
	public override IEnumerator checkRot ()
	{
		if(sprite.color.a != 1)
		{
			sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 1);
		}
		yield return null;
	}
}
