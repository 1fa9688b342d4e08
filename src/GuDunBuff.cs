/// <summary>
/// 固盾，固定减伤BUFF
/// </summary>
public class GuDunBuff : ReduceHurtBuff
{
    public GuDunBuff()
    {
    }

    /// <summary>
    /// Aligns the start effect with the unit's facing before the base reduction starts; the effect
    /// must already exist in EffectDictionary.
    /// </summary>
    protected override void BuffStart()
    {
        EffectDictionary[startEffect].transform.eulerAngles = targetUnit.spineTransform.localEulerAngles;
        base.BuffStart();
    }
}
