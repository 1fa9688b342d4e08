/*
 * Holds the UI references of one army list row (name, attack text, icon, and win and lose markers)
 * and keeps the id given to init.
 */
using UnityEngine;
using UnityEngine.UI;

public class Army_item : MonoBehaviour {
    public UnityEngine.UI.Text name;
    public UnityEngine.UI.Text attack_text;
    public UnityEngine.UI.Image icon_img;
    public GameObject winObj;
    public GameObject loseObj;

    private int id;

    public void init(int _id)
    {
        id = _id;
    }

    public void btn_add_friend_click()
    {
    }

    public void btn_challenge_click()
    {
    }

}
