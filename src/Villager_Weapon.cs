/*
 * With a one-in-five chance at start, puts a randomly chosen sprite from weapons into the Spine
 * skeleton's "weapon" slot as a region attachment.
 */
using UnityEngine;

using System.Collections.Generic;
using Spine;

public class Villager_Weapon : MonoBehaviour {


    public List<Sprite> weapons;

	// Use this for initialization
	void Start () {
        // Integer Random.Range excludes its maximum, so this draws 0 to 4 and only 0 passes.
        if (UnityEngine.Random.Range(0, 5) == 0)
        {
            SkeletonRenderer sr = GetComponent<SkeletonRenderer>();


            // An empty weapons list makes this index throw.
            Sprite s = (Sprite)weapons[UnityEngine.Random.Range(0, weapons.Count)];
            SpriteAttachmentLoader loader = new SpriteAttachmentLoader(s, Shader.Find("Spine/Skeleton"));

            RegionAttachment attachment = loader.NewRegionAttachment(null, s.name, string.Empty);

            sr.skeleton.FindSlot("weapon").Attachment = attachment;            
        }
	}
}
