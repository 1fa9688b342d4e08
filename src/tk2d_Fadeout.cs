/*
 * Blinks a tk2d sprite by stepping its alpha by 0.05 down to zero and back up to one, one step
 * every time seconds.
 */
using UnityEngine;

public class tk2d_Fadeout : MonoBehaviour {

    tk2dSprite sprite;
    float i = 0;

    public float time = 0.1f;
    float A = 1.0f;
    bool end = false;

	// Use this for initialization
	void Start () {
        sprite = GetComponent<tk2dSprite>();	
	}
	
	// Update is called once per frame
	void Update () {
        i+=Time.deltaTime;
        if(i>time){
            i = 0;
            if(end == false){
                A -= 0.05f;
                // With the default 0.1 s interval, each half cycle takes 20 steps, about 2
                // seconds.
                if(A<=0){
                    end = true;
                }
            }else{
                A += 0.05f;
                if(A >= 1){
                    end = false;
                }
            }

            sprite.color = new Color(sprite.color.r,sprite.color.g,sprite.color.b,A);
        }
	}
}
