using System;
using System.Collections.Generic;

/// <summary>
/// Splits the list cells of the data tables ("1|2|3"). Blank pieces are skipped, so an empty
/// cell gives an empty list.
/// </summary>
public static class String_Tool {
	public static List<string> prase_to_string_list(string data, char separator) {
		List<string> list = new List<string>();
		if (string.IsNullOrEmpty(data)) {
			return list;
		}
		foreach (string piece in data.Split(separator)) {
			string trimmed = piece.Trim();
			if (trimmed.Length > 0) {
				list.Add(trimmed);
			}
		}
		return list;
	}

	public static List<int> prase_to_int_list(string data, char separator) {
		List<int> list = new List<int>();
		foreach (string piece in prase_to_string_list(data, separator)) {
			list.Add(int.Parse(piece));
		}
		return list;
	}

	/// <summary>
	/// Tags are "|"-separated, each a Define.Tag_type name or number ("Beast|3").
	/// </summary>
	public static List<Define.Tag_type> prase_to_tag_list(string data) {
		List<Define.Tag_type> list = new List<Define.Tag_type>();
		foreach (string piece in prase_to_string_list(data, '|')) {
			list.Add((Define.Tag_type)Enum.Parse(typeof(Define.Tag_type), piece, true));
		}
		return list;
	}
}
