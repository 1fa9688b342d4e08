using UnityEngine;

public class ReXueSkill : DunQiangSkill {

}
