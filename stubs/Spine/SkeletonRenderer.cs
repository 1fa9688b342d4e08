// Stand-in for spine-unity's components (SkeletonRenderer, SkeletonAnimation, BoneFollower) and its
// SpriteAttachmentLoader, in the global namespace as the game's spine-unity had them. Nothing is drawn:
// SkeletonAnimation's Update advances its AnimationState by Time.deltaTime * timeScale.
using Spine;
using UnityEngine;

public class SkeletonRenderer : MonoBehaviour
{
    [System.NonSerialized]
    public Skeleton skeleton;

    protected virtual void Awake()
    {
        skeleton = new Skeleton();
    }
}

public class SkeletonAnimation : SkeletonRenderer
{
    // The Inspector's starting animation; a prefab's skeleton plays it once from Awake.
    public string AnimationName = "animation";
    public bool loop;
    public float timeScale = 1f;
    [System.NonSerialized]
    public Spine.AnimationState state;

    protected override void Awake()
    {
        base.Awake();
        state = new Spine.AnimationState();
        if (!string.IsNullOrEmpty(AnimationName))
            state.SetAnimation(0, AnimationName, loop);
    }

    void Update()
    {
        state.Update(Time.deltaTime * timeScale);
    }
}

// Keeps its object on a bone of SkeletonRenderer; the blank skeleton's bones sit at its origin.
public class BoneFollower : MonoBehaviour
{
    public SkeletonRenderer SkeletonRenderer;
    public string boneName;
    public bool followZPosition = true;
    public bool followBoneRotation = true;
}

// Makes region attachments that show a Sprite with a shader.
public class SpriteAttachmentLoader
{
    public SpriteAttachmentLoader(Sprite sprite, Shader shader)
    {
    }

    public RegionAttachment NewRegionAttachment(Skin skin, string name, string path)
    {
        return new RegionAttachment { Name = name };
    }
}
