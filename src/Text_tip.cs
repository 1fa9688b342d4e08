/*
 * Text_tip is a short-lived tip: init sets its text and places it at local origin under UI_Root.
 * After 0.3 s it rises to end_posY while its text, outline and background fade, and it destroys
 * itself when the move completes.
 */
using UnityEngine;
using Public.Base;
using DG.Tweening;
using UnityEngine.UI;

public class TextInfoTip : MonoBehaviour
{
    public Text titleText;
    public Text infoText;
}

public class Text_tip : MonoBehaviour {
    public Text info;
    public Outline line;
    public Image bg;
    private Transform parent;
    private float time = 2.0f;
    public int end_posY = 120;
    void Awake()
    {
        // Found in Awake, so init must run after Awake.
        parent = GameObject.Find("UI_Root").transform;
    }
    public void init(string _info, float _time)
    {
        time = _time;
        info.text = _info;
        // Invoke looks up delay_time by name, so renaming that method breaks this call.
        Invoke("delay_time", 0.3f);
        transform.SetParent(parent);
        transform.localPosition = new Vector3(0, 0, 0);
        
    }

    void delay_time()
    {
        transform.DOLocalMoveY(end_posY, time).OnComplete(end);
        info.DOFade(0, time);
        line.DOFade(0, time);
        bg.DOFade(0, time);
    }

    void end()
    {
        Destroy(this.gameObject);
    }
}
