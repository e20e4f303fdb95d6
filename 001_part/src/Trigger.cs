/*
 * Base for triggers; caches the SuperMap above it at Awake for subclasses to use.
 */
using SuperTiled2Unity;
using UnityEngine;

public abstract class Trigger : JsonSerializedMonoBehaviour
{
    protected SuperMap m_SuperMap;



    protected virtual void Awake()
    {
        m_SuperMap = GetComponentInParent<SuperMap>();
    }
}
