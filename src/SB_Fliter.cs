using System.Collections.Generic;
using System.Text.RegularExpressions;

/// <summary>
/// Name and chat checks. CheckStrMatch accepts names made only of letters, digits, '_' and
/// Chinese characters; fliter masks each blocked word of a chat line with '*'.
/// </summary>
public class SB_Fliter
{
    private static SB_Fliter instance;
    private static readonly Regex name_regex = new Regex("^[A-Za-z0-9_\u4e00-\u9fa5]*$");

    /// <summary>
    /// The blocked words; the tree ships no word list, so it starts empty.
    /// </summary>
    private readonly List<string> words = new List<string>();

    public static SB_Fliter ins()
    {
        if (instance == null)
        {
            instance = new SB_Fliter();
        }
        return instance;
    }

    public static bool CheckStrMatch(string str)
    {
        return str != null && name_regex.IsMatch(str);
    }

    public string fliter(string str)
    {
        foreach (string word in words)
        {
            str = str.Replace(word, new string('*', word.Length));
        }
        return str;
    }
}
