/*
 * Validates a name typed into an input field before handing it to the callback.
 */
using UnityEngine;

public class Name_input_controller : MonoBehaviour {

	public GameObject input_txt;
	
	public delegate void accept_and_return_EventHandler (string str);
	
	public accept_and_return_EventHandler callback { get; set; }
	
	string name_str = string.Empty;
	
	public void new_name_edited () {
		
		// Caches the field's text on each edit, and accept_new_name checks this copy.
		name_str = input_txt.GetComponent<UnityEngine.UI.InputField>().text;
	}
	
	public void accept_new_name () {
		
		// Checks run in order (empty, under 2 characters, over 12 characters, then the filter),
		// and the first failure shows a tip and returns.
		if (name_str.Equals(string.Empty)) {
			Common.tip("名字不能为空");
			return ; 
		}
		
		if (name_str.Length < 2){
			Common.tip("名字至少需要2位");
			return ; 
		}
		if (name_str.Length > 12){
			Common.tip("名字太长");
			return ; 
		}

        if (!SB_Fliter.CheckStrMatch(name_str))
        {
            Common.tip("名字里不能包含特殊字符");
            return;
        }
		
		// callback must be set, since invoking a null delegate throws.
		callback(name_str);

	}
}
