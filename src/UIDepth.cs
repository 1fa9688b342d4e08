/*
 * Sets draw order once at start: a UI object gets its own sorting Canvas, and any other object
 * sets sortingOrder on every renderer in itself and its children.
 */
using UnityEngine;

public class UIDepth : MonoBehaviour {

    public int order;
    public bool isUI=true;

	// Use this for initialization
	void Start () {
        if (isUI)
        {
            Canvas canvas = GetComponent<Canvas>();
            if (canvas == null)
            {
                canvas = gameObject.AddComponent<Canvas>();
            }
            canvas.overrideSorting = true;
            canvas.sortingOrder = order;
        }
        else {
            Renderer[] rs = GetComponentsInChildren<Renderer>();
            foreach(Renderer r in rs)
                r.sortingOrder = order;
        }
	}
}
