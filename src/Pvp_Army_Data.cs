using System.Collections.Generic;
using Model.DataModel;
using GameServer.Script.Model.DataModel;

/// <summary>
/// A PVP opponent's (or friend's) army: line-up, god slots, gods and heroes.
/// </summary>
public class Pvp_Army_Data {
	public List<ArmyHeroData> armherodata = new List<ArmyHeroData>();
	public List<GodEquipment> godEquipment = new List<GodEquipment>();
	public List<GodData> godData = new List<GodData>();
	public List<HeroData> herodata = new List<HeroData>();
}
