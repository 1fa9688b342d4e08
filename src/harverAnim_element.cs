using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// One reward popped by the harvest screen. It shows the reward of its "type_id[_count]" entry
/// (gold and exp carry their amount in place of an id) and, once placed by the manager, flies
/// from the start position to its grid cell, then calls movend.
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
				break;
			case (int)Define.Harvest_Type.EXP:
				iconImg.sprite = Preload.getInstance().ExpSprite;
				count = item_type;
				break;
			case (int)Define.Harvest_Type.RESOURCES:
				// Ids from 501 up are plants (seeds), as in the warehouse.
				if (item_type >= 501)
					iconImg.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_ITEM, Base_Data.plant[item_type].icon_index);
				else
					iconImg.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_MATERIAL, Base_Data.material[item_type].icon_index);
				break;
			case (int)Define.Harvest_Type.TOTEM:
				iconImg.sprite = Preload.getInstance().getIconSpriteByIndext(Define.IconType.ICON_TOTEM, Base_Data.totem[item_type].icon_index);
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
