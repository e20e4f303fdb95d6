/*
 * Per-map hub that sits as a child named SuperMap_Controller under a SuperMap. It caches that
 * map's camera, selection, spawning, fog-of-war, tile-bounds and trigger components for other
 * code, which finds it through the static Get. It also records whether the player has discovered
 * the map and reads a vision range multiplier from the map's custom properties. It switches the
 * map's tilemaps and camera branch on or off together.
 */
using UnityEngine;
using UnityEngine.Tilemaps;
using SuperTiled2Unity;

public class SuperMap_Controller : JsonSerializedMonoBehaviour
{
    protected const string m_PropertyName_VisionRange_Multiplier = "m_VisionRange_Multiplier";
    [SerializeField][ReadOnly] protected bool m_Discovered; //To determine if you've set foot in the map.
    protected Vector3 m_VisionRangeScale;
    protected Camera_Controller m_Camera_Controller;
    protected EntitySpawn m_EntitySpawn;
    protected Fog_Of_War_Manager_Logic m_Fog_Of_War_Manager_Logic;
    protected TileLayerBounds m_TileLayerBounds;
    protected Trigger_Manager m_Trigger_Manager;
    protected UnitSelection m_UnitSelection;

    public virtual void Awake()
    {
        // The include-inactive flag finds these even while Set_UserInterface_Controller_Active has
        // switched their branch off; the other lookups skip inactive objects.
        m_Camera_Controller = GetComponentInChildren<Camera_Controller>(true);
        m_UnitSelection = GetComponentInChildren<UnitSelection>(true);
        m_EntitySpawn = GetComponentInChildren<EntitySpawn>();
        m_Fog_Of_War_Manager_Logic = GetComponentInChildren<Fog_Of_War_Manager_Logic>();
        m_TileLayerBounds = GetComponentInChildren<TileLayerBounds>();
        m_Trigger_Manager = GetComponentInChildren<Trigger_Manager>();
    }

    public static SuperMap_Controller Get(SuperMap superMap)
    {
        // Looks up the child by a name that must equal the class name; a null map or a missing
        // child yields null.
        return superMap?.transform.Find(nameof(SuperMap_Controller))?.GetComponent<SuperMap_Controller>();
    }

    public virtual void Discover()
    {
        m_Discovered = true;
    }

    public virtual bool Is_Discovered()
    {
        return m_Discovered;
    }

    public virtual Camera_Controller Get_Camera_Controller()
    {
        return m_Camera_Controller;
    }

    public virtual EntitySpawn Get_EntitySpawn()
    {
        return m_EntitySpawn;
    }

    public virtual Fog_Of_War_Manager_Logic Get_Fog_Of_War_Manager_Logic()
    {
        return m_Fog_Of_War_Manager_Logic;
    }

    public virtual TileLayerBounds Get_TileLayerBounds()
    {
        return m_TileLayerBounds;
    }

    public virtual Trigger_Manager Get_Trigger_Manager()
    {
        return m_Trigger_Manager;
    }

    public virtual UnitSelection Get_UnitSelection()
    {
        return m_UnitSelection;
    }

    public virtual Vector3 Get_VisionRange_Scale()
    {
        // The value is cached after the first read; an x of 0 counts as not yet read, so a
        // multiplier of 0 makes every call read the property again.
        if(m_VisionRangeScale.x != 0f) return m_VisionRangeScale;
        // A multiplier of 1.5 gives (1.5, 1.5, 1), scaling x and y only; a missing or unparsable
        // property gives Vector3.one.
        m_VisionRangeScale = transform.parent.GetComponent<SuperCustomProperties>().TryGetCustomProperty(m_PropertyName_VisionRange_Multiplier, out CustomProperty visionRange) && Float_Serializer.Try_Parse(visionRange.m_Value, out float multiplier) ? new Vector3(multiplier, multiplier, 1f) : Vector3.one;
        return m_VisionRangeScale;
    }

    public virtual void Set_SuperMap_Active(bool active)
    {
        Set_TileMaps_Enabled(active);
        Set_UserInterface_Controller_Active(active);
    }

    protected virtual void Set_UserInterface_Controller_Active(bool active)
    {
        // Toggles the parent of Camera_Controller, so everything under that parent goes on or off
        // with it.
        m_Camera_Controller.transform.parent.gameObject.SetActive(active);
    }

    protected virtual void Set_TileMaps_Enabled(bool enable_tilemaps)
    {
        // Covers the tilemaps under the SuperMap that are currently active, and expects each to
        // have a TilemapRenderer.
        foreach(Tilemap tilemap in transform.parent.GetComponentsInChildren<Tilemap>()) {
            tilemap.enabled = enable_tilemaps;
            tilemap.GetComponent<TilemapRenderer>().enabled = enable_tilemaps;
        }
    }
}
