/*
 * Holds four map areas computed in the editor relative to this object, and moves them into world
 * space once in Awake. Only after that Awake do the getters return world coordinates, which the
 * fog of war uses to size itself over the land-or-water area.
 */
using UnityEngine;
using SuperTiled2Unity;



public class TileLayerBounds : MonoBehaviour
{
    [Tooltip("Land includes the beach."), SerializeField, ReadOnly] protected Bounds m_Bounds_Land;
    [Tooltip("Water includes the beach."), SerializeField, ReadOnly] protected Bounds m_Bounds_Water;
    [SerializeField, ReadOnly] protected Bounds m_Bounds_Land_Or_Water;
    [Tooltip("Flight is a little larger than all, so airplanes can move off screen."), SerializeField, ReadOnly] protected Bounds m_Bounds_Flight;

    protected virtual void Awake()
    {
        // Each Awake shifts the centres by the object's position again, so they must run once per
        // loaded object.
        m_Bounds_Land.center += transform.position;
        m_Bounds_Water.center += transform.position;
        m_Bounds_Land_Or_Water.center += transform.position;
        m_Bounds_Flight.center += transform.position;
    }

    public virtual Bounds Get_Bounds_Land()
    {
        return m_Bounds_Land;
    }

    public virtual Bounds Get_Bounds_Water()
    {
        return m_Bounds_Water;
    }

    public virtual Bounds Get_Bounds_Land_Or_Water()
    {
        return m_Bounds_Land_Or_Water;
    }

    public virtual Bounds Get_Bounds_Flight()
    {
        return m_Bounds_Flight;
    }
}
