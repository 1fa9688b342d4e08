/*
 * Plays the "eye" or "eye_twice" animation, with even odds, at random intervals of 2, 3 or 4
 * seconds.
 */
using UnityEngine;

public class NPC_blink : MonoBehaviour {

    Animator eye_ani = null;

    float delay = 1f;

    void Awake()
    {
        eye_ani = GetComponent<Animator>();
        // Integer Random.Range excludes its maximum, so the delay is 2, 3 or 4.
        delay = UnityEngine.Random.Range(2, 5);
    }

	void Update () {
        delay -= Time.deltaTime;

        if (delay <= 0)
        {
            if(UnityEngine.Random.Range(0,2) == 0)
                eye_ani.Play("eye");
            else 
                eye_ani.Play("eye_twice");

            delay = UnityEngine.Random.Range(2, 5);
        }
	}
}
