/// <summary>
/// A shop goods record, kept in Game_Data.shop_data by id.
/// </summary>
public class Shop_Data {
}
