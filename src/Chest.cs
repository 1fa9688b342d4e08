/*
 * When destroyed, adds drops to the warehouse once while the UI root exists.
 */
using UnityEngine;

public class Chest : MonoBehaviour
{
	bool has_added = false;
	
	void OnDestroy ()
	{
		if(has_added == true)
			return;
		has_added = true;
		
		if (Define.UI_Root_mngr != null) {
			Game_Data.add_drops_to_warehouse ();	
		}
	}
}
