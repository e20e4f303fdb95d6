/*
 * Mirrors a silo's stored amount in its animation: the storage found at Awake supplies the used
 * capacity, which is pushed to the animator after ownership changes and on resource-amount
 * changes.
 */
using UnityEngine;

public class Sprite_Silo : Sprite_Logic
{
    protected Resource_Storage_Logic m_Resource_Storage_Logic;

    public override void Awake()
    {
        base.Awake();

        // The search starts at the parent, so storage on a sibling object is found.
        m_Resource_Storage_Logic = transform.parent.GetComponentInChildren<Resource_Storage_Logic>();
    }

    protected virtual void On_Resource_Amount_Change()
    {
        Update_Resources();
    }

    public override void On_Ownership_Change(Ownership.Faction owner)
    {
        base.On_Ownership_Change(owner);

        Update_Resources();
    }

    protected virtual void Update_Resources()
    {
        m_Animator.SetFloat("Resources_Amount", m_Resource_Storage_Logic.Get_Used_Capacity());
    }
}
