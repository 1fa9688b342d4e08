/*
 * Plays the story movie full screen when the object starts. A coroutine then waits briefly, clears
 * the shader cache and loads the "main" scene.
 */
using UnityEngine;
using System.Collections;
using Newtonsoft.Json;
using LitJson;
using System.Collections.Generic;

using CodeStage.AntiCheat.ObscuredTypes;

public class CG : MonoBehaviour {
		public CG () {
		}

	void Start () {
		Play ();
	}

		public void Play () {
				// When Define.is_register is true the movie hides its controls and ignores input;
				// otherwise any input cancels it.
				if (Define.is_register) {
						Handheld.PlayFullScreenMovie ("story.mp4", Color.black, FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.AspectFit);
				} else {
						Handheld.PlayFullScreenMovie ("story.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFit);
				}

				StartCoroutine (IESkip ());
		}

		public void Skip () {
				Handheld.ClearShaderCache ();

				Application.LoadLevel ("main");
		}

	IEnumerator IESkip () {
		yield return new WaitForSeconds (0.001f);
		Skip ();
	}
}
