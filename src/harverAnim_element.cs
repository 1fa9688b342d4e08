using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// One reward popped by the harvest screen. It shows and credits the reward of its "type_id[_count]"
/// entry (gold and exp carry their amount in place of an id), as neither the harvest nor the seed
/// shop credits it otherwise, and, once placed by the manager, flies from the start position to
/// its grid cell, then calls movend.
/// </summary>
public class harverAnim_element : MonoBehaviour {
	public Image iconImg;
	public Text countText;

	public System.Action movend;
	[HideInInspector]
	public int element_index;

	private Vector2 end_pos;
	private const float move_time = 0.3f;

	public void init_contaner(Vector2 _end_pos, int type, int item_type, string _info) {
		end_pos = _end_pos;
		string[] info = _info.Split('_');
		int count = info.Length > 2 ? int.Parse(info[2]) : 1;
		switch (type) {
			case (int)Define.Harvest_Type.GOLD:
				iconImg.sprite = Preload.getInstance().GoldSprite;
				count = item_type;
				Game_Data.tribe.gold += count;
				Define.UI_Root_mngr.refresh_date();
				break;
			case (int)Define.Harvest_Type.EXP:
				iconImg.sprite = Preload.getInstance().ExpSprite;
				count = item_type;
				Game_Data.tribe.exp += count;
				Define.UI_Root_mngr.refresh_date();
				break;
			case (int)Define.Harvest_Type.RESOURCES:
				// Ids from 501 up are plants (seeds), kept with the items as in the warehouse.
				if (item_type >= 501) {
					iconImg.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_ITEM, Base_Data.plant[item_type].icon_index);
					int stock;
					Game_Data.warehouse_stock.items.TryGetValue(item_type, out stock);
					Game_Data.warehouse_stock.items[item_type] = stock + count;
					Game_Data.warehouse_stock.item_is_new[item_type] = true;
					Red_Dot.has_new_item = true;
				} else {
					iconImg.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_MATERIAL, Base_Data.material[item_type].icon_index);
					Game_Data.warehouse_stock.materials[item_type] += count;
				}
				break;
			case (int)Define.Harvest_Type.TOTEM:
				iconImg.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_TOTEM, Base_Data.totem[item_type].icon_index);
				Game_Data.warehouse_stock.totems[item_type] += count;
				Game_Data.warehouse_stock.totem_is_new[item_type] = true;
				Red_Dot.has_new_totem = true;
				break;
		}
		countText.text = "x" + count;
	}

	// The manager sets the start position, scale and turn after init_contaner, so the move starts here.
	void Start() {
		transform.DOScale(1f, move_time);
		transform.DOLocalRotate(Vector3.zero, move_time);
		transform.DOLocalMove(new Vector3(end_pos.x, end_pos.y, 0), move_time).OnComplete(move_end);
	}

	void move_end() {
		if (movend != null)
			movend();
	}
}
