/*
 * Shows the player's fields as a list of cells and keeps each cell's crop icon current. Awake
 * builds one cell per entry in Game_Data.fields, gives it the matching number sprite and its
 * index, and has it draw its own state. update_seed_state redraws one cell's seed icon by index.
 * OnEnable places the harvest panel on the right or left side depending on handedness and tutorial
 * state.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Field_menu_manager : MonoBehaviour {


    private GameObject field_element;
    public GameObject elastic_container_obj;
    /// <summary>
    /// Indexed by field position, so it needs at least as many sprites as Game_Data.fields has
    /// entries.
    /// </summary>
    public Sprite[] field_indext_Vec;

    /// <summary>
    /// Cell i belongs to field i, which update_seed_state relies on.
    /// </summary>
    private List<GameObject> fieldList = new List<GameObject>();

    public HarvestAnim_manager harvest_manager;

    void Awake()
    {
        for (int i = 0; i < Game_Data.fields.Count; i++)
        {
            if (field_element == null)
            {
                field_element = Resources.Load("Prefabs/UI/field_element") as GameObject;
            }
            GameObject go = Instantiate(field_element);
            go.transform.SetParent(elastic_container_obj.transform);
            fieldList.Add(go);
            Field field = Game_Data.fields[i];

            field_item item=go.GetComponent<field_item>();
            item.indext.sprite = field_indext_Vec[i];
            item.field_id = i;
            item.refershField();

        }
        harvest_manager.gameObject.SetActive(false);
    }

	public void back_to_op_menu(){
        if (!Define.has_call_back) { return; }
        Define.UI_Root_mngr.switch_to_submenu(Define.UI_submenu.Manor_Menu, true, true);
	}

    public void update_seed_state(int index)
    {
        field_item item=fieldList[index].GetComponent<field_item>();
        Field field = Game_Data.fields[index];
        // A seed_id of 0 leaves the cell's current icon unchanged.
        if (field.seed_id!=0)
        {
            item.itemImg.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_SEED, Field_manager.get_field_icon_index(field));
        }
    }

    void OnEnable()
    {
        // Right-handed players, and any running tutorial, get the panel at x = 60; otherwise it
        // goes to x = -60.
        if (Define.right_hand_habit|| TutoralManager.getInstance().current_type != Define.Tutoral_Type.Null)
        {
            harvest_manager.transform.localPosition = new UnityEngine.Vector3(60, 199f, 0);
        }
        else
        {
            harvest_manager.transform.localPosition = new UnityEngine.Vector3(-60, 199f, 0);
        }
    }
}
