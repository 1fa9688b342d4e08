/*
 * Totem wraps a type id whose class and level are read from Base_Data.totem on each access.
 * Totem_Embedded adds the bonus list that a slotted totem carries. Bouns is one type-value pair,
 * which Hero.reset_totem_buff sums by type.
 */
using UnityEngine;
using System.Collections.Generic;

public class Totem {

	public Totem(int new_type = 0) {
		type = new_type;
	}
	public int type { get; set; }

	public int totem_class { 
		get{
			return Base_Data.totem[type].totem_class;
		}
	}

	public int totem_level { 
		get{
			return Base_Data.totem[type].totem_level;
		}
	}

}

public class Totem_Embedded : Totem {

	public Totem_Embedded(int new_type = 0) : base(0) {
		type = new_type;
		bouns_list = new List<Bouns> ();
	}
		
	public List<Bouns> bouns_list { get; set; }
}

public class Bouns {
	public Bouns(int new_type, int new_value) {
		bouns_type = new_type;
		value = new_value;
	}

	public int bouns_type { get; set; }

	public int value { get; set; }
}
