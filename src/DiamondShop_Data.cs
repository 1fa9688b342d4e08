/// <summary>
/// Plain holder for one diamond shop entry: the fields of DiamondCSV_Data plus the isFirst flag,
/// with no parsing of its own.
/// </summary>
public class DiamondShop_Data
    {
        public DiamondShop_Data()
        {

        }
        public int id{get;set;}
        public int count { get; set; }
        public int cost { get; set; }
        public string detail { get; set; }
 
        public string reward_detail { get; set; }

        public int first_reward { get; set; }

        public bool isFirst { get; set; }
    }
