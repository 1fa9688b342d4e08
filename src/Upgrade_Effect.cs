/*
 * Replays its animation through Animator.Play(0) each time it is enabled, and hidden deactivates
 * the object.
 */
using UnityEngine;

public class Upgrade_Effect : MonoBehaviour {
	
	Animator ani;
	
	public Upgrade_Effect () {}
	
	void Awake () {
	
		ani = GetComponent<Animator>();
	}

	void OnEnable () {
		
		ani.Play(0);
	}
	
	public void hidden () {
		
		gameObject.SetActive(false);
	}
}
