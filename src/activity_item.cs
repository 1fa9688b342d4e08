/*
 * Holds the state image, texts, three item images, and the claim and to-do objects of one activity
 * entry.
 */
using UnityEngine;
using UnityEngine.UI;

public class activity_item : MonoBehaviour {
	public Image stateImg;
	public Text titleText;
    public Text currentText;

    public Image itemImg;
    public Image item1Img;
    public Image item2Img;
    public GameObject lingquObj;
    public GameObject todoObj;
}
