/*
 * Holds two images, a text and an index for one gallery entry.
 */
using UnityEngine;
using UnityEngine.UI;

public class Gallery_element : MonoBehaviour
{
	public Image f_img;
	public Image img;
	public Text txt;
	public int index;
	
}
