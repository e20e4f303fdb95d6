/*
 * Picks one identity to stand for a group of units, using a fixed priority table in which a lower
 * number wins. Both overloads walk their input once and fold each identity into the current pick
 * with Compare. The result is the first identity met with the lowest number, and null when the
 * input is empty.
 */
using System.Collections.Generic;

public class Entity_Sounds_Priority {
    /// <summary>
    /// Priority per entity type, where lower values win. Equal values, such as Commando, Noyi and
    /// Spy at 1, keep the unit that came earlier. Every type passed to Compare needs an entry here,
    /// because the lookup uses the indexer.
    /// </summary>
    protected static readonly Dictionary<Identity.EntityType, float> m_Entity_Priority =
        new Dictionary<Identity.EntityType, float>() {
            {Identity.EntityType.Commando, 1},
            {Identity.EntityType.Noyi, 1},
            {Identity.EntityType.Spy, 1},
            {Identity.EntityType.Dog, 2},
            {Identity.EntityType.Engineer, 3},
            {Identity.EntityType.Destroyer, 4},
            {Identity.EntityType.Humvee, 5},
            {Identity.EntityType.SoldierBazooka, 6},
            {Identity.EntityType.Grenadier, 6},
            {Identity.EntityType.Soldier, 7},
            {Identity.EntityType.SoldierHidden, 8},
            {Identity.EntityType.Screamer, 9},
            {Identity.EntityType.Mutant, 10},
            {Identity.EntityType.Worm, 11},
            {Identity.EntityType.BrainSpider, 12},
            {Identity.EntityType.Chinook, 13},
            {Identity.EntityType.Harvester, 14},
            {Identity.EntityType.Airplane, 15},
            {Identity.EntityType.Hovercraft, 16},
            {Identity.EntityType.Civil, 17},
            {Identity.EntityType.CommandCenter, 18},
            {Identity.EntityType.WarFactory, 18},
            {Identity.EntityType.BarracksEAO, 19},
            {Identity.EntityType.GunTurretMedium, 20},
            {Identity.EntityType.FlamethrowerTower, 20},
            {Identity.EntityType.GuardTower, 20},
            {Identity.EntityType.WatchTowerShort, 21},
            {Identity.EntityType.WatchTowerLong, 21},
            {Identity.EntityType.Refinery, 22},
            {Identity.EntityType.PowerPlant, 22},
            {Identity.EntityType.Radar, 22},
            {Identity.EntityType.Silo, 22},
            {Identity.EntityType.Laboratory, 22},
            {Identity.EntityType.TowerWardenclyffe, 22},
            {Identity.EntityType.SuperMap_Exit, 23},
            {Identity.EntityType.Barrel, 24},
            {Identity.EntityType.Church, 25},
            {Identity.EntityType.House, 25},
            {Identity.EntityType.Bridge, 26},
            {Identity.EntityType.BarricadesHeavy, 27},
            {Identity.EntityType.BarricadesSandBags, 27},
            {Identity.EntityType.BarricadesWheels, 27},
            {Identity.EntityType.BarricadesWiredFence, 27},
            {Identity.EntityType.BarricadesWoodFence, 27},
            {Identity.EntityType.Trolley, 28},
        };

    public static Identity Get_Representative_Identity(IEnumerable<Identity> identities) {
        Identity representative_identity = null;
        foreach (Identity identity in identities) {
            Compare(ref representative_identity, identity);
        }
        return representative_identity;
    }

    /// <summary>
    /// Makes the same selection as the other overload, reading the Identity component from each
    /// Movement's GameObject.
    /// </summary>
    public static Identity Get_Representative_Identity(List<Movement> moving_units) {
        Identity representative_identity = null;
        foreach (Movement movement in moving_units) {
            Compare(ref representative_identity, movement.GetComponent<Identity>());
        }
        return representative_identity;
    }

    /// <summary>
    /// Replaces the representative only when none is set yet or when the compared type has a
    /// strictly lower number. Example: with a Soldier (7) as representative and a Dog (2) compared,
    /// 7 &gt; 2, so the Dog becomes the representative; a later Engineer (3) leaves the Dog in
    /// place.
    /// </summary>
    protected static void Compare(ref Identity representative, Identity compared) {
        if (representative == null ||
            m_Entity_Priority[representative.Get_Unit_Type()] > m_Entity_Priority[compared.Get_Unit_Type()]) {
            representative = compared;
        }
    }
}
