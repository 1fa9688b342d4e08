/*
 * Holds one icon entry's image, its lock overlay and its index.
 */
using UnityEngine;
using UnityEngine.UI;

public class headicon_item : MonoBehaviour {

    public Image iconImg;
    public GameObject lockObj;

    [HideInInspector]
    public int icon_index;

}
