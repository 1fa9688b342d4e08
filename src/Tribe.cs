/*
 * Plain data for the player's tribe: profile, age, level and currency counters. The constructor
 * sets empty strings, Stone_Age and zeros.
 */
using UnityEngine;

public class Tribe {
	public string name;
	public string avatar_path;

	public Define.Tribe_age age;

	public int level;

	public int exp;

	public int diamond;

	public int gold;

	public int faith;

	public int skillpoint;

	public int Max_Difficulty;	

	public int WinPoints;

	public int boom;

	public int remain_faith;

	public Tribe() {
		name = string.Empty;
		avatar_path = string.Empty;

		age = Define.Tribe_age.Stone_Age;
		level = 0;
		exp = 0;
		diamond = 0;
		gold = 0;
		faith = 0;
		skillpoint = 0;
		Max_Difficulty = 0;
		WinPoints = 0;
		remain_faith = 0;
	}
}
