using DG.Tweening;
using UnityEngine;
using Xunit;

public class ThirdPartyTests : GameFixture
{
    private static void Run(float seconds)
    {
        for (float t = 0f; t < seconds - 0.001f; t += 0.05f)
            Host.Step(0.05f);
    }

    // Buff_Light fades its glow in 0.3 s, then its sprite after a 0.5 s delay in 0.3 s, then destroys itself.
    [Fact]
    public void BuffLightFadesInTurnAndEndsAfterItsTweens()
    {
        GameObject go = Host.CreateSceneObject("buff_light", typeof(Buff_Light));
        Buff_Light light = go.GetComponent<Buff_Light>();

        Run(0.5f);
        Assert.Equal(0f, light.light_sp.color.a, 3);
        Assert.Equal(1f, light.sp.color.a, 3);

        Run(0.45f);
        Assert.False(go == null);
        Assert.InRange(light.sp.color.a, 0.01f, 0.99f);

        Run(0.3f);
        Assert.True(go == null);
    }

    // DunQiangBuffEffect fades out after each run of its animation, then restores alpha and plays again.
    [Fact]
    public void DunQiangEffectReplaysAfterEachCompletedAnimation()
    {
        GameObject go = Host.CreateSceneObject("dunqiang", typeof(tk2dSprite), typeof(tk2dSpriteAnimator), typeof(DunQiangBuffEffect));
        tk2dSprite sprite = go.GetComponent<tk2dSprite>();

        Run(1.3f);
        Assert.InRange(sprite.color.a, 0.01f, 0.99f);

        Run(0.4f);
        Assert.Equal(1f, sprite.color.a, 3);

        Run(1.1f);
        Assert.InRange(sprite.color.a, 0.01f, 0.99f);

        Object.Destroy(go);
        Run(0.1f);
        Assert.Equal(0, DOTween.Kill(sprite));
    }
}
