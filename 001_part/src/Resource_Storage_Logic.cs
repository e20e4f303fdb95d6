/*
 * Keeps one storage building's resource amount and registers it with Player_Resources on owner
 * changes and on death. Add_Resources stores only what fits in free capacity and what
 * Player_Resources accepts. When the amount changes, it is broadcast to sibling components as
 * On_Resource_Amount_Change.
 */
using UnityEngine;

[System.Serializable]
public class SerializableHashSet_Resource_Storage_Logic : SerializableHashSet<Resource_Storage_Logic> { }

public class Resource_Storage_Logic : JsonSerializedMonoBehaviour
{
    [SerializeField, ReadOnly]
    protected int m_Amount;
    [SerializeField]
    protected int m_Amount_Max;
    [SerializeField]
    protected bool m_Gain_Resources_On_Conversion;

    protected Ownership m_Ownership;

    protected virtual void Awake()
    {
        m_Ownership = GetComponent<Ownership>();
    }

    protected virtual void On_Ownership_Change(Ownership.Faction owner)
    {
        Player_Resources.Get().On_Ownership_Change(this, owner, m_Gain_Resources_On_Conversion);
    }

    protected override void On_Death(bool silent)
    {
        Player_Resources.Get().On_Death(this);

        // Destroy after unregister.
        base.On_Death(silent);
    }

    public virtual int Get_Resources()
    {
        return m_Amount;
    }

    public virtual float Get_Used_Capacity()
    {
        // Returns a fraction, so 30 of 120 gives 0.25. The cast avoids integer division, which
        // would give 0. A capacity of 0 gives a non-finite value rather than an exception.
        return (float)m_Amount / m_Amount_Max;
    }

    public virtual int Get_Capacity()
    {
        return m_Amount_Max;
    }

    protected virtual int Get_Free_Capacity()
    {
        // Clamped at 0, so an amount above the maximum never gives negative free space.
        return Mathf.Max(0, m_Amount_Max - m_Amount);
    }

    public virtual void Drop_Resources()
    {
        m_Amount = 0;

        Send_Message();
    }

    protected virtual void Send_Message()
    {
        transform.parent.BroadcastMessage("On_Resource_Amount_Change", SendMessageOptions.DontRequireReceiver);
    }

    public virtual int Add_Resources(int resource)
    {
        int added_resources = Mathf.Min(resource, Get_Free_Capacity());
        // With 50 free and 80 offered, 50 are tried and 30 fail at once. Whatever Player_Resources
        // rejects of the 50 is added to the failures. If it rejects 10, 40 fail and 40 are stored.
        int failed_added_resources = resource - added_resources + Player_Resources.Add_Resources(m_Ownership.Get_Owner(), added_resources, false);
        int real_added_resources = resource - failed_added_resources;

        // Nothing is broadcast when no resource was stored.
        if (real_added_resources != 0)
        {
            m_Amount += real_added_resources;

            Send_Message();
        }

        return failed_added_resources;
    }
}
