/*
 * Base class for buff visuals, giving subclasses empty ShowEffect and HideEffect hooks to
 * override.
 */
using UnityEngine;

/*buff效果脚本的基类
 * 显示
 * 处理
 * 消失
 */
public class BuffEffectBase : MonoBehaviour
{

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    public virtual void ShowEffect()
    {
    }

    public virtual void HideEffect()
    {
    }

}
