using System;
using SuperTiled2Unity;
using UnityEngine;



/// <summary>
/// Controls map settings depending on the selected difficulty.
/// </summary>
public class Difficulty_Controller : MonoBehaviour
{
    /// <summary>
    /// The prefix for the "medium" map objects that are only there in medium map difficulty.
    /// </summary>
    protected const string m_Medium_Prefix = "medium_";

    /// <summary>
    /// The prefix for the "hard" map objects that are only there in hard map difficulty.
    /// </summary>
    protected const string m_Hard_Prefix = "hard_";



    /// <summary>
    /// Runs in Awake, so difficulty content is removed before any Start in the scene.
    /// </summary>
    public virtual void Awake()
    {
        Game_Preferences game_Preferences = Game_Preferences.Get_Game_Preferences();

        // Without game preferences nothing is removed, so the map plays as on hard.
        if ( game_Preferences != null )
        {
            Set_Difficulty( game_Preferences.m_Difficulty );
        }
    }



    /// <summary>
    /// Sets the difficulty as per the selected preferences.
    /// </summary>
    protected virtual void Set_Difficulty ( Difficulty difficulty )
    {
        // Hard keeps everything. Only easy and medium remove prefixed objects.
        if ( difficulty == Difficulty.Hard )
        {
            return;
        }

        // Find the SuperMap to manipulate.
        SuperMap superMap = GetComponentInParent<SuperMap>();

        // Change difficulty of all child layers.
        foreach( SuperTileLayer layer in superMap.GetComponentsInChildren<SuperTileLayer>( includeInactive: true ) )
        {
            // The component arrays are fetched before the loop, so destroying layers inside it
            // does not disturb the iteration.
            Import_Layer_Difficulty( layer, difficulty );
        }

        foreach ( SuperObjectLayer layer in superMap.GetComponentsInChildren<SuperObjectLayer>( includeInactive: true ) )
        {
            Import_Layer_Difficulty( layer, difficulty );
        }

        foreach( Transform trigger_group in SuperMap_Controller.Get( superMap ).Get_Trigger_Manager().transform )
        {
            // Walks backwards because children are destroyed immediately. Going forwards would
            // skip the child after each removed one.
            for( int i = trigger_group.childCount - 1; i >= 0; --i )
            {
                Import_Layer_Difficulty( trigger_group.GetChild( i ), difficulty );
            }
        }
    }

    /// <summary>
    /// Removes difficulty-specific map objects (i.e. triggers) for the specified difficulty.
    /// </summary>
    /// <param name="layer">Layer to sort.</param>
    /// <param name="difficulty">Difficulty to sort for.</param>
    protected virtual void Import_Layer_Difficulty( Component layer, Difficulty difficulty )
    {
        // Case-insensitive prefix match: "Medium_Spawn" is removed on easy but kept on medium, and
        // "hard_" objects are removed on both.
        string layer_name_lowercase = layer.name.ToLower();

        if ( ( difficulty == Difficulty.Easy &&
                ( layer_name_lowercase.StartsWith( m_Medium_Prefix ) || layer_name_lowercase.StartsWith( m_Hard_Prefix ) ) ) ||
            ( difficulty == Difficulty.Medium &&
                ( layer_name_lowercase.StartsWith( m_Hard_Prefix ) ) ) )
        {
            GUID_Manager.Destroy_Serialized_Immediate( layer );
        }
    }
}
