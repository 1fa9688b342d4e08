using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;

/// <summary>
/// Holds the text tables of the current language, one per Define.string_type, read from
/// Data/Language/<language>/<string_type>: one "key,text" line per key. A text may end with
/// "#size" to give its label a font size; "{0}", "{1}" ... mark inserted parameters.
/// </summary>
public class Language_manager {

	public static Define.language language = Define.language.CN;

	public static Language_manager language_data = new Language_manager();

	private Dictionary<Define.string_type, Dictionary<string, string>> tables = new Dictionary<Define.string_type, Dictionary<string, string>>();

	private static readonly Regex font_size_suffix = new Regex("#(\\d+)$");

	/// <summary>
	/// (Re)loads every table of the current language; a missing table leaves that type empty.
	/// </summary>
	public void init()
	{
		tables.Clear();
		foreach (Define.string_type type in System.Enum.GetValues(typeof(Define.string_type)))
		{
			Dictionary<string, string> table = new Dictionary<string, string>();
			tables.Add(type, table);
			TextAsset asset = Resources.Load("Data/Language/" + language + "/" + type, typeof(TextAsset)) as TextAsset;
			if (asset == null)
			{
				continue;
			}
			foreach (string raw in asset.text.Split('\n'))
			{
				string line = raw.TrimEnd('\r');
				int comma = line.IndexOf(',');
				if (comma <= 0)
				{
					continue;
				}
				// A repeated key keeps its last text.
				table[line.Substring(0, comma)] = line.Substring(comma + 1);
			}
		}
	}

	/// <summary>
	/// Returns the text for key, or the key itself when the table has no such key.
	/// </summary>
	public static string get_value(Define.string_type type, string key)
	{
		Dictionary<string, string> table;
		string value;
		if (key != null && language_data.tables.TryGetValue(type, out table) && table.TryGetValue(key, out value))
		{
			return value;
		}
		return key;
	}

	public static string get_value_with_inserted_parameter(Define.string_type type, string key, List<string> values)
	{
		string text = get_value(type, key);
		for (int i = 0; i < values.Count; i++)
		{
			text = text.Replace("{" + i + "}", values[i]);
		}
		return text;
	}

	public static string get_value_with_inserted_parameter_value(Define.string_type type, string key, string value)
	{
		return get_value_with_inserted_parameter(type, key, new List<string> { value });
	}

	/// <summary>
	/// The text without its "#size" suffix.
	/// </summary>
	public static string get_content(string text)
	{
		return font_size_suffix.Replace(text, string.Empty);
	}

	/// <summary>
	/// The font size given by the "#size" suffix, or 0 when there is none.
	/// </summary>
	public static int get_font_size(string text)
	{
		Match m = font_size_suffix.Match(text);
		return m.Success ? int.Parse(m.Groups[1].Value) : 0;
	}

	/// <summary>
	/// A random name from the Name table; empty when that table has none.
	/// </summary>
	public static string get_random_name()
	{
		Dictionary<string, string> table;
		if (!language_data.tables.TryGetValue(Define.string_type.Name, out table) || table.Count == 0)
		{
			return string.Empty;
		}
		List<string> names = new List<string>(table.Values);
		return names[Random.Range(0, names.Count)];
	}
}
