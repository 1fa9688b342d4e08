/*
 * Calls Play(0) on the attached Animator on the first frame, then again after each random wait
 * between min_time and max_time seconds.
 */
using UnityEngine;

public class Animation_Delay : MonoBehaviour {

	float delay_time;

	public float min_time = 5f;
	public float max_time = 10f;
	
	Animator ami_ctrl;

	void Awake(){
		ami_ctrl = GetComponent<Animator> ();
	}

	// Update is called once per frame
	void Update () {
		delay_time -= Time.deltaTime;
		if (delay_time <= 0) {
			delay_time = Random.Range(min_time, max_time);
			ami_ctrl.Play(0);
		}
	}
}
