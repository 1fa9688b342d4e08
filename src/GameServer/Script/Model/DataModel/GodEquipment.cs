/*
 * Pairs an Index with a GodId; RoleData keeps a list of these.
 */
namespace GameServer.Script.Model.DataModel
{
    public class GodEquipment
    {
        public int Index { get; set; }
        public int GodId { get; set; }
    }
}
