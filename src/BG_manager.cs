/*
 * Builds scrolling background layers for a terrain from Base_Data.terrain and keeps the per-layer
 * settings in parallel lists indexed by layer. load_bg flags loading and starts a coroutine that
 * creates one parent object per layer, fills it with prefab tiles and calls loading_off when done.
 * clean_bg destroys the layers and empties every list, and it has to run before a reload so that
 * list indices match layer numbers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class BG_manager : MonoBehaviour {
	public delegate void CallBackDelegate ();
	public CallBackDelegate loading_off;
	protected List<GameObject> bg_layer_obj = new List<GameObject>();
	protected int current_terrain = 1;
	protected List<float> bg_layer_loop_width = new List<float>();
	protected List<float> bg_layer_natural_speed = new List<float>();
	protected List<float> bg_layer_speed_factor = new List<float>();
	protected List<float> bg_layer_y_factor = new List<float>();
	public float bg_speed;
	protected int layer_count;
	protected bool is_loading;

	public void clean_bg() {
		foreach (GameObject obj in bg_layer_obj) {
			obj.transform.DOKill ();
			Destroy (obj);
		}
		bg_layer_obj.Clear ();
		bg_layer_loop_width.Clear ();
		bg_layer_natural_speed.Clear();
		bg_layer_speed_factor.Clear();
		bg_layer_y_factor.Clear();
	}

	public void load_bg(int new_terrain, float bg_width) {
		is_loading = true;
		StartCoroutine (loading_bg (new_terrain, bg_width));
	}

	IEnumerator loading_bg(int new_terrain, float bg_width) {
		
		yield return new WaitForSeconds (0.25f);
		current_terrain = new_terrain;
		Dictionary <int, Terrain_Data> layer_data = Base_Data.terrain[current_terrain];
		layer_count = layer_data.Count;
		// Layers are read by index from 0 to Count-1, so the terrain's layer keys must be
		// contiguous from 0; one frame is yielded per layer.
		for (int i = 0; i < layer_count; i++) {
			yield return null;
			// Loop width is the layer's loop_length measured in screen widths: 2 with a bg_width
			// of 1280 gives 2560.
			bg_layer_loop_width.Add (layer_data [i].loop_length * bg_width);
			bg_layer_obj.Add (new GameObject());
			bg_layer_obj [i].transform.SetParent (this.transform);
			List<string> path_list = layer_data [i].path_list;
			for (int j = 0; j < path_list.Count; j++) {
				// A nothing entry leaves an empty slot, because later tiles are still placed at j
				// times bg_width.
				if (path_list [j] == "nothing") {
					continue;
				}
				create_new_bg (path_list [j], bg_layer_obj [i].transform, Common.set_v3 ((float)j * bg_width, 0f, 0f));
			}
			bg_layer_obj [i].transform.localPosition = Common.set_v3 (0f, 0f, layer_data [i].depth);
			bg_layer_natural_speed.Add(layer_data [i].natural_speed);
			bg_layer_speed_factor.Add(layer_data [i].x_factor);
			bg_layer_y_factor.Add(layer_data[i].y_factor);
		}
		yield return null;
		is_loading = false;
		if (loading_off != null) {
			loading_off ();
		}
	}

	/// <summary>
	/// 生成新的背景素材
	/// </summary>
	/// <param name="path">Path.</param>
	/// <param name="parent_trans">Parent trans.</param>
	/// <param name="offset_v3">Offset v3.</param>

	void create_new_bg(string path, Transform parent_trans, Vector3 offset_v3) {
		GameObject new_obj = Instantiate (Resources.Load ("Prefabs/Map_BG/" + path) as GameObject);
		new_obj.transform.SetParent (parent_trans);
		new_obj.transform.Translate (offset_v3);
	}
}
