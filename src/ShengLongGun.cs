using UnityEngine;

public class ShengLongGun : ChuangXinChangMaoSkill {

}
