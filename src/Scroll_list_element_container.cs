/*
 * Holds the lists behind one scroll list: the element GameObjects and their hero and item
 * controllers. Each list starts empty, and its property swaps in a whole new list on set.
 */
using System.Collections.Generic;
using UnityEngine;

public class Scroll_list_element_container : MonoBehaviour
{
    private List<GameObject> element_obj_list = new List<GameObject>();
    private List<Scroll_list_element_Hero> hero_element_ctl_list = new List<Scroll_list_element_Hero>();
    private List<Scroll_list_element_Item> item_element_ctl_list = new List<Scroll_list_element_Item>();

    public List<GameObject> element_list
    {
        set { element_obj_list = value; }
        get { return element_obj_list; }
    }

    public List<Scroll_list_element_Hero> hero_element_ctl
    {
        set { hero_element_ctl_list = value; }
        get { return hero_element_ctl_list; }
    }

    public List<Scroll_list_element_Item> item_element_ctl
    {
        set { item_element_ctl_list = value; }
        get { return item_element_ctl_list; }
    }
}
