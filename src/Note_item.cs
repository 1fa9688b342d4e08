/*
 * Plays idle or explode animations for a note through a tk2d sprite animator, and hides the note
 * shortly after Stop.
 */
using UnityEngine;

public class Note_item : MonoBehaviour {
	private tk2dSpriteAnimator anim;
	[HideInInspector]
	public bool stop;
	void Awake() {
		anim = GetComponent<tk2dSpriteAnimator>();
	}
	void Start () {
		stop = false;
	}
	public void Stop(){
		stop = false;
		// Deactivation is delayed 0.05 seconds, and Invoke finds time by its name.
		Invoke("time",0.05f);
	}
	void time(){
		gameObject.SetActive(false);
	}
	public void play_idle(int id){
		string idleName = "note_" + id + "_idle";
        anim.Play(idleName);
	}
	public void play_exp(int id){
		string expName = "note_" + id + "_exp";
		anim.Play(expName);
	}
}
