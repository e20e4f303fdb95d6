using System.Linq;
using UnityEngine;



/// <summary>
/// This component augments tiled data.
/// It is used to store tile-specific exceptions from general Tiled object style for the entity positioning script.
/// It is a means of overcoming unhandled sprite pixels per unit ratios in Tiled.
/// The script destroys itself immediately upon awakening.
/// If it is not there, it is (hopefully) because it is unneeded, as the Tiled sprite is sized exactly as in Tiled.
/// </summary>
public class Tiled_Data : MonoBehaviour
{
    /// <summary>
    /// Kept only for import tooling, which reads it through Get_Tiled_Sprite.
    /// </summary>
    [Tooltip("This is the sprite that Tiled uses for this object. This is necessary to position the object correctly during TMX import."), SerializeField] protected Sprite m_TiledSprite;


    protected virtual void Awake()
    {
        // The component only matters at import time in the editor, so it is removed before any
        // runtime code sees it.
        DestroyImmediate(this);
    }


    public virtual Sprite Get_Tiled_Sprite()
    {
        return m_TiledSprite;
    }
}
