using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shared helpers: prefab loading with a per-path cache, effects on fight units, safe destroy and
/// the battle's distances (a 2D side view: Distance is along x, DistanceY along y).
/// </summary>
public static class Util {
	private static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

	/// <summary>
	/// The prefab at a Resources path, loaded once and then served from the cache; null if missing.
	/// </summary>
	public static GameObject LoadPrefabFromResources(string path) {
		GameObject prefab;
		if (prefabs.TryGetValue(path, out prefab) && prefab != null) {
			return prefab;
		}
		prefab = Resources.Load(path) as GameObject;
		if (prefab != null) {
			prefabs[path] = prefab;
		}
		return prefab;
	}

	/// <summary>
	/// Drops a cached prefab so that it can be unloaded.
	/// </summary>
	public static void DestroyPrefab(string path) {
		if (prefabs.Remove(path)) {
			Resources.UnloadUnusedAssets();
		}
	}

	public static void SafeDestroy(GameObject go) {
		if (go != null) {
			Object.Destroy(go);
		}
	}

	public static void SafeDestroy(GameObject go, float delay) {
		if (go != null) {
			Object.Destroy(go, delay);
		}
	}

	public static float Distance(Vector3 a, Vector3 b) {
		return Mathf.Abs(a.x - b.x);
	}

	public static float DistanceY(Vector3 a, Vector3 b) {
		return Mathf.Abs(a.y - b.y);
	}

	/// <summary>
	/// A random value in [min, max).
	/// </summary>
	public static float Random(int min, int max) {
		return UnityEngine.Random.Range((float)min, (float)max);
	}

	/// <summary>
	/// Shows a buff effect (Define.Effect_Path + name) at the given point, e.g. a unit's head.
	/// Nothing is shown for an empty name.
	/// </summary>
	public static void AddBuffEffects(string name, Transform parent) {
		if (string.IsNullOrEmpty(name)) {
			return;
		}
		GameObject effect = Singleton<ResourcesManager>.GetInstance().CreatePrefab(Define.Effect_Path + name);
		effect.transform.parent = parent;
		effect.transform.localPosition = Vector3.zero;
	}

	/// <summary>
	/// Shows a buff's direct effect at the unit's feet.
	/// </summary>
	public static void AddDirectEffects(string name, FightUnit unit) {
		AddBuffEffects(name, unit.myTransform);
	}
}
