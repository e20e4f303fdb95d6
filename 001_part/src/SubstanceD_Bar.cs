/*
 * Sizes a resource bar relative to its parent rectangle in LateUpdate, recomputing only when the
 * parent height differs from the one used last. Update_Resource_Counter resets that cached height
 * to force a recompute on the next LateUpdate. Nothing runs while deserialization is in progress.
 */
using UnityEngine;

public class SubstanceD_Bar : MonoBehaviour
{ // MonoBehaviour
    /// <summary>
    /// The resource amount at which the bar fills its parent.
    /// </summary>
    protected const float     m_Max_Capacity_Bar          = 10000;

    protected float           m_Parent_Height;
    protected RectTransform   m_RectTransform;
    protected RectTransform   m_ParentTransform;

///////////
// AWAKE //

    protected virtual void Awake()
    { // Awake

        m_RectTransform          = GetComponent<RectTransform>();
        m_ParentTransform        = transform.parent.GetComponent<RectTransform>();
    } // Awake

//////////////
// RESOURCES

    // Update_Resource_Counter //
    ////////////////////////////////////////////////////////////////
    public virtual void
    Update_Resource_Counter()
    { // Update_Resource_Counter
      // Update resource counter.

        m_Parent_Height = 0;
    } // Update_Resource_Counter

////////////
// UPDATE

    // LateUpdate //
    /////////////////////////////////////////////////////
    protected virtual void
    LateUpdate()
    { // LateUpdate
      // Update SubstanceD indicator height when parent height changes.

        if (SerializedMonoBehaviour.m_IsDeserializing)
            return;

        // Update SubstanceD counter.
        var     height    = m_ParentTransform.rect.height;
        if (height == m_Parent_Height)
            return;

        // The height offset is negative below capacity: 2500 of 10000 on a parent 200 high gives
        // (0.25 − 1) × 200 = −150.
        m_RectTransform.sizeDelta = new Vector2(0, (Player_Resources.Get_Player_Resources() / m_Max_Capacity_Bar - 1) * height);
        // Caching the height makes later frames skip until the parent resizes or
        // Update_Resource_Counter resets it.
        m_Parent_Height           = height;
    } // LateUpdate
} // SubstanceD_Bar
