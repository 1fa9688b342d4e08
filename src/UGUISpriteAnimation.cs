using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Frame animation of an Image: shows SpriteFrames one after another at FPS frames a second.
/// A looping animation starts over; otherwise it stops after the last frame and calls OnEnd.
/// </summary>
public class UGUISpriteAnimation : MonoBehaviour {
	public List<Sprite> SpriteFrames = new List<Sprite>();
	public float FPS = 24f;
	public bool Loop;
	public bool PlayOnAwake;
	public Action OnEnd;

	private Image image;
	private int frame;
	private float frame_time;
	private bool playing;

	public bool IsPlaying {
		get { return playing; }
	}

	void Awake() {
		image = GetComponent<Image>();
		if (PlayOnAwake) {
			Play();
		}
	}

	public void Play() {
		frame = 0;
		frame_time = 0f;
		playing = true;
		show_frame();
	}

	void Update() {
		if (!playing) {
			return;
		}
		frame_time += Time.deltaTime;
		float frame_length = 1f / FPS;
		while (playing && frame_time >= frame_length) {
			frame_time -= frame_length;
			frame++;
			if (frame >= SpriteFrames.Count) {
				if (Loop && SpriteFrames.Count > 0) {
					frame = 0;
				} else {
					playing = false;
					if (OnEnd != null) {
						OnEnd();
					}
					return;
				}
			}
			show_frame();
		}
	}

	private void show_frame() {
		if (image != null && frame < SpriteFrames.Count) {
			image.sprite = SpriteFrames[frame];
		}
	}
}
