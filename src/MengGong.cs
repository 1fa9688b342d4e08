using UnityEngine;

/// <summary>
/// Same behaviour as ChuangXinChangMaoSkill under a separate skill type name.
/// </summary>
public class MengGong : ChuangXinChangMaoSkill {

}
