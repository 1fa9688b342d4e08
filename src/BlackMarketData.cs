/// <summary>
/// One goods slot of the sundry shop (black market) as the server sends it.
/// </summary>
public class BlackMarketData {
	public int Id;
	public int type;
	public int subtype;
	public int currentBuyCount;
	public int buyType;
	public float discount;
}
