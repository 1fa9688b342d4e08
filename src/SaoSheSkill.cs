using UnityEngine;

public class SaoSheSkill : DunQiangSkill {

}
