/*
 * Empty MonoBehaviour component with no fields or methods.
 */
using UnityEngine;

public class Skill : MonoBehaviour {

}
