/*
 * Shows one god in a selectable list: init sets the icon, level label and list index. A mask
 * covers the entry when it is not selected, and a side button slides out to x 108 and back. move
 * tweens the whole entry horizontally. The wobble rotation uses the same +1/-1 degree chain as
 * god_item.
 */
using UnityEngine;
using UnityEngine.UI;
using p31.winter;
using DG.Tweening;
using Sample;


public class god_pop_item : MonoBehaviour
{


    public Image god;
    public GameObject mask;
    public GameObject light;
    public GameObject button;
    public Transform SelectButton;
    public RectTransform AnimTransform;
    public Text LvText;

    private int god_id;
    [HideInInspector]
    public int list_index;
    [HideInInspector]
    public bool button_open_state;



    public void init(int _god_id, Sprite icon, int index)
    {
        god_id = _god_id;
        god.sprite = icon;

        list_index = index;
        int lv = Game_Data.gods[god_id].level;
        LvText.text = "Lv." + lv;
    }

    public int getId()
    {
        return god_id;
    }
    public void set_mask_or_light(bool isSelect)
    {
        mask.SetActive(!isSelect);
        
    }

    /// <summary>
    /// button_open_state makes repeat calls no-ops. DOKill stops an in-flight slide before the new
    /// one starts.
    /// </summary>
    public void btn_open()
    {
        if (button_open_state)
            return;

        SelectButton.DOKill();
        SelectButton.DOLocalMoveX(108, 0.1f);
        button_open_state = true;
    }

    public void btn_close()
    {
        if (!button_open_state)
            return;

        SelectButton.DOKill();
        SelectButton.DOLocalMoveX(0, 0.01f);
        button_open_state = false;
    }

    /// <summary>
    /// Killing first keeps rapid calls from stacking tweens, so the last target wins.
    /// </summary>
    public void move(float x)
    {
        transform.DOKill();
        transform.DOLocalMoveX(x, 0.2f);
    }

    #region SacleAnimation
    public void start_anim()
    {
        AnimTransform.DOKill();
        r_l();
    }
    public void stop_anim()
    {
        AnimTransform.DOKill();
        AnimTransform.localEulerAngles = new Vector3(0, 0, 0);
    }

    void r_l()
    {
        AnimTransform.DOLocalRotate(new Vector3(0, 0, 1), 0.1f).OnComplete(l_r);
    }
    void l_r()
    {
        AnimTransform.DOLocalRotate(new Vector3(0, 0, -1), 0.1f).OnComplete(r_l);
    }
    #endregion
}
