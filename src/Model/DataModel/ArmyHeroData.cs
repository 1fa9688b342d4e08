/*
 * Links an ArmyHeroId to a HeroId; RoleData keys dictionaries of these.
 */
namespace Model.DataModel
{
    public class ArmyHeroData
    {

        public int ArmyHeroId { get; set; }

        public int HeroId { get; set; }
    }
}
