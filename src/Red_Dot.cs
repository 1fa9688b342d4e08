using System;

/// <summary>
/// The red-dot flags: those the login replies set (sign-in, mail, friends, maintenance time) and
/// those the menus work out while the game runs.
/// </summary>
public static class Red_Dot
{
    public static bool has_sign_in;
    public static bool has_new_mail;
    public static bool has_new_friend;
    public static bool has_new_item;
    public static bool has_new_totem;
    public static bool has_task_complete;
    public static bool has_river_god_complete;
    public static bool can_godness_upgrade;
    public static bool can_hero_strengthen;
    public static bool has_pop_maintain;
    public static DateTime maintain_time = DateTime.MaxValue;
    public static bool[] can_harvest = new bool[6];

    /// <summary>
    /// Clears what the main scene works out anew; the flags the login replies set are kept.
    /// </summary>
    public static void init()
    {
        can_harvest = new bool[6];
        has_pop_maintain = false;
    }
}
