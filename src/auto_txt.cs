/*
 * Localizes a Text component. Its current text, or a given key, has each run of whitespace
 * replaced by an underscore and is lowercased, then looked up under string_type. The result
 * supplies both the content and an optional font size. Start does this once and then removes the
 * component when auto_destroy is set.
 */
using UnityEngine;
using DG.Tweening;
using System.Text.RegularExpressions;
using System;
using UnityEngine.UI;

public class auto_txt : MonoBehaviour {
	
	public Define.string_type string_type;
	
	Text show_txt;

	bool has_refreshed;

    public bool auto_destroy = true;

    void Start()
    {
		// Skipped when refresh_new_txt_by_key ran first, so the explicit key wins.
		if (has_refreshed) return;
		refresh_new_txt();
		has_refreshed= true;
        if(auto_destroy)
        Destroy(this);
    }

	void refresh_new_txt () {
		if (show_txt == null) show_txt = GetComponent<Text>();
        string str = show_txt.text;
        Regex r = new Regex("\\s+");
        // Example: "Start  Game" becomes start_game.
        str = r.Replace(str, "_").ToLower();

        string loc_str = Language_manager.get_value(string_type, str);
		show_txt.text = Language_manager.get_content(loc_str);
		
		int new_font_size = Language_manager.get_font_size(loc_str);
		// A size of 0 or less leaves the font size unchanged.
		if (new_font_size > 0)
			show_txt.fontSize = new_font_size;
	}

	public void refresh_new_txt_by_key (string key) {
		if (show_txt == null) show_txt = GetComponent<Text>();
        has_refreshed = true;

        Regex r = new Regex("\\s+");
        string fineKey = r.Replace(key, "_").ToLower();

		string tip_str = Language_manager.get_value(string_type, fineKey);
		show_txt.text = Language_manager.get_content(tip_str);
		
		int new_font_size = Language_manager.get_font_size(tip_str);
		if (new_font_size > 0)
			show_txt.fontSize = new_font_size;
	}
}
