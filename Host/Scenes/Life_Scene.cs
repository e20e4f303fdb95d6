using SuperTiled2Unity;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Where the mutants and the worm roam: they wander only inside these areas, out of each other's
    /// sight, and the fighters of this part keep 1.5 units (their sight) off the maps' north (y 5).
    /// </summary>
    public static readonly Bounds m_Mutant_Area = new Bounds(new Vector3(30.55f, 0.5f, 0f), new Vector3(2.5f, 0.6f, 0f));
    public static readonly Bounds m_Worm_Area = new Bounds(new Vector3(30.7f, 2.9f, 0f), new Vector3(2.2f, 0.8f, 0f));
    /// <summary>The pool of Substance D the sentry stands in, and the place of the sentry's guards.</summary>
    public static readonly Vector2 m_Sentry_Position = new Vector2(27.5f, 1.0f);
    /// <summary>Where the wrecks lie, and when the older one (its delays set here) fades and is removed.</summary>
    public static readonly Vector2 m_Old_Wreck_Position = new Vector2(23.0f, 3.4f), m_Wreck_Position = new Vector2(28.6f, 3.4f);
    public const float m_Old_Wreck_Destroy_Delay = 12f, m_Old_Wreck_Fade_Delay = 4f;

    /// <summary>
    /// The idle life in the east map's south, each group out of sight of the others. In the west a
    /// village of three civilians; east of them the player's commando, which the civilians follow
    /// once they see it. A soldier hidden in cover in the north of the region. Two guards beside a
    /// sentry standing in a pool of Substance D: when it dies, they go to look at its corpse. In
    /// the east, two mutants roaming their area and, north of them, a worm that roams and digs in
    /// and out. Two wrecks fade out: the older one soon, the other after the humvee wreck's delays.
    /// </summary>
    static partial void Add_Life(GameObject west, GameObject east)
    {
        var spawn = SuperMap_Controller_Of(east).transform.Find("EntitySpawn").gameObject;
        const Ownership.Faction WWA = Ownership.Faction.West_World_Alliance;
        const Ownership.Faction EAO = Ownership.Faction.Empire_Ascending_Order;
        const Ownership.Faction Neutral = Ownership.Faction.Neutral_Player;

        Place(spawn, Unit_Prefabs.m_Civil, Neutral, new Vector2(21.0f, 1.1f)).name = "Civil_1";
        Place(spawn, Unit_Prefabs.m_Civil, Neutral, new Vector2(21.3f, 1.4f)).name = "Civil_2";
        Place(spawn, Unit_Prefabs.m_Civil, Neutral, new Vector2(21.0f, 1.7f)).name = "Civil_3";
        Place(spawn, Unit_Prefabs.m_Commando, WWA, new Vector2(23.4f, 1.4f)).name = "Commando_East";

        Place(spawn, Unit_Prefabs.m_Soldier_Hidden, EAO, new Vector2(25.6f, 2.9f));

        var resources = Prefab_Builder.Child(east, "Resources", typeof(SuperGroupLayer));
        Add_Field(Prefab_Builder.Child(resources, "Pool", typeof(SuperGroupLayer)), m_Sentry_Position);
        Place(spawn, Unit_Prefabs.m_Soldier, EAO, m_Sentry_Position).name = "Sentry";
        Place(spawn, Unit_Prefabs.m_Guard, EAO, new Vector2(27.0f, 1.3f)).name = "Guard_1";
        Place(spawn, Unit_Prefabs.m_Guard, EAO, new Vector2(28.0f, 1.3f)).name = "Guard_2";

        // The roaming areas, as the map's object layer holds them.
        var areas = Prefab_Builder.Child(east, "Roaming_Areas", typeof(SuperObjectLayer));
        var mutant_area = Add_Roaming_Area(areas, "Mutant_Area", m_Mutant_Area);
        var worm_area = Add_Roaming_Area(areas, "Worm_Area", m_Worm_Area);
        foreach (var (name, x) in new[] { ("Mutant_1", 29.8f), ("Mutant_2", 31.2f) })
        {
            var mutant = Place(spawn, Unit_Prefabs.m_Mutant, EAO, new Vector2(x, m_Mutant_Area.center.y));
            mutant.name = name;
            Inspector.Link(Unit_Prefabs.Logic(mutant).GetComponent<Simple_Roaming>(), "m_Roaming_Area", mutant_area);
        }
        var worm = Place(spawn, Unit_Prefabs.m_Worm, Neutral, m_Worm_Area.center);
        Inspector.Link(Unit_Prefabs.Logic(worm).GetComponent<Worm_Roaming>(), "m_Roaming_Area", worm_area);

        var old_wreck = Place_Prop(spawn, Unit_Prefabs.m_Humvee_Wreck, m_Old_Wreck_Position);
        old_wreck.name = "Wreck_Old";
        Inspector.Set(old_wreck.GetComponent<Auto_Destroy>(), "m_Destroy_Delay", m_Old_Wreck_Destroy_Delay);
        Inspector.Set(old_wreck.GetComponent<Auto_Destroy>(), "m_Fade_Delay", m_Old_Wreck_Fade_Delay);
        Place_Prop(spawn, Unit_Prefabs.m_Humvee_Wreck, m_Wreck_Position).name = "Wreck";
    }

    /// <summary>An area of the map: a trigger collider on the default layer, which no unit bumps into or sees.</summary>
    static GameObject Add_Roaming_Area(GameObject layer, string name, Bounds bounds)
    {
        var area = Prefab_Builder.Child(layer, name, typeof(BoxCollider2D));
        area.transform.position = bounds.center;
        area.GetComponent<BoxCollider2D>().size = bounds.size;
        area.GetComponent<BoxCollider2D>().isTrigger = true;
        return area;
    }

    /// <summary>A prop placed on the map (a wreck), as the level editor places prefabs.</summary>
    static GameObject Place_Prop(GameObject spawn, GameObject prefab, Vector2 position)
    {
        var prop = Object.Instantiate(prefab, spawn.transform);
        prop.name = prefab.name;
        prop.transform.position = position;
        var parent = spawn.GetComponent<SerializedGameObject>();
        parent.Set_NextChildID(parent.Get_NextChildID() + 1);
        prop.GetComponent<SerializedGameObject>().Set_ChildID(parent.Get_NextChildID());
        return prop;
    }
}
