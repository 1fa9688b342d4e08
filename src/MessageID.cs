/// <summary>
/// Action ids by game action, for the menus that send them through MessageID.
/// </summary>
public class MessageID {
	public enum GameActionIndex {
		kEvoluteHero = ActionIDDefine.TransferHero,
		kHeroEateFish = ActionIDDefine.EatFish,
	}
}
