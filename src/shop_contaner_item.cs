using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// One shop section: its goods tiles, their bundle counts and the black market reset controls.
/// </summary>
public class shop_contaner_item : MonoBehaviour {
	public List<shopitem> item_list = new List<shopitem>();
	public List<Text> item_count_list = new List<Text>();
	public Text timeLable;
	public GameObject resetBtnObj;
	public GameObject zuanshiRestObj;
}
