/*
 * Purchase confirmation pop menu. init fills the texts and remembers the cost type and price. sure
 * checks the tribe's gold (type 1) or diamonds (type 2) before it calls sure_callback and closes.
 * Any other cost type skips the balance check, and this menu deducts nothing itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class Shop_popomenu_manager:MonoBehaviour
{
	public Shop_popomenu_manager.SureDelegate sure_callback;
	public Image itemImg;
	public Text nameText;
	public Text desText;
	public Image costImg;
	public Text costText;
	private int costType;
	private int cost;

	public void init (string _name, Sprite _item_icon, string _des, Sprite _cost_icon, int _cost_type, int _cost)
	{
		this.nameText.text = _name;
		this.itemImg.sprite = _item_icon;
		this.desText.text = _des;
		this.costImg.sprite = _cost_icon;
		this.costText.text = Common.convert_int_to_string (_cost);
		this.costType = _cost_type;
		this.cost = _cost;
	}

	public void close ()
	{
		Define.UI_Root_mngr.close_popmenu ();
	}

	public void sure ()
	{
		if (this.costType == 1) {
			// Example: with 100 gold and a cost of 120, the tip shows and the menu stays open.
			if (Game_Data.tribe.gold - cost < 0) {
				Common.tip (Language_manager.get_value (Define.string_type.Tip, "notenough_gold"));
				return;
			}
		} else if (this.costType == 2) {
			if (Game_Data.tribe.diamond - cost < 0) {
				Common.tip (Language_manager.get_value (Define.string_type.Tip, "notenough_diamond"));
				return;
			}
		}

		if (sure_callback != null) {
			sure_callback ();
		}

		Define.UI_Root_mngr.close_popmenu ();
	}

	public delegate void SureDelegate ();
}
