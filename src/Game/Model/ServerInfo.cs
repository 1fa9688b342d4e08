using System;

namespace Game.Model
{
    /// <summary>
    /// One game server of the server list. Sorting puts the heaviest server first, the newest
    /// (highest ID) first among equal weights, so serverList[0] is the one offered by default.
    /// </summary>
    public class ServerInfo : IComparable<ServerInfo>
    {
        public int ID { get; set; }
        public string ServerName { get; set; }
        public string Status { get; set; }
        public string ServerUrl { get; set; }
        public int Weight { get; set; }
        public int TargetServer { get; set; }
        public int ActiveNum { get; set; }

        public int CompareTo(ServerInfo other)
        {
            if (other.Weight != Weight)
            {
                return other.Weight.CompareTo(Weight);
            }
            return other.ID.CompareTo(ID);
        }
    }
}
