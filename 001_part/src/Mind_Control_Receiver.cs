/*
 * Records which unit mind-controls this entity, and that unit's Ownership, in serialized
 * references. Starting and stopping control both notify the map's unit selection and broadcast a
 * message to the entity hierarchy. Any ownership change received while controlled ends the
 * control.
 */
using System;

using UnityEngine;

[Serializable]
public class Serialized_Ownership_Reference : SerializedComponentReference<Ownership> { }

[Serializable]
public class SerializableHashSet_Ownership : SerializableHashSet<Ownership> { }


public class Mind_Control_Receiver : JsonSerializedMonoBehaviour
{
    [SerializeField]
    [ReadOnly]
    protected Serialized_Identity_Reference m_Controlled_By_Identity;

    [SerializeField]
    [ReadOnly]
    protected Serialized_Ownership_Reference m_Controlled_By_Ownership;


    protected Identity m_Identity;
    protected Ownership m_Ownership;


    protected virtual void Awake()
    {
        m_Identity = GetComponent<Identity>();
        m_Ownership = GetComponent<Ownership>();
    }

    /// <summary>
    /// Arrives as a broadcast message. Any ownership change while controlled releases the entity.
    /// </summary>
    protected virtual void On_Ownership_Change()
    {
        if (Is_Mind_Controlled())
        {
            Stop_Mind_Control();
        }
    }

	public virtual void Start_Mind_Control(Identity identity)
	{
		m_Controlled_By_Identity.Set(identity);
		// The controller's Ownership is stored separately, so Get_Mind_Controller_Owner reads it
		// from its own reference.
		m_Controlled_By_Ownership.Set(identity.GetComponent<Ownership>());

        m_Identity.Get_SuperMap_Controller().Get_UnitSelection().On_Start_Mind_Controlled(m_Identity);

        transform.parent.BroadcastMessage(
			"On_Start_Mind_Controlled",
			SendMessageOptions.DontRequireReceiver);
	}

	public virtual void Stop_Mind_Control()
	{
		m_Controlled_By_Identity.Clear();
		m_Controlled_By_Ownership.Clear();

        m_Identity.Get_SuperMap_Controller().Get_UnitSelection().On_Stop_Mind_Controlled(m_Identity);

        transform.parent.BroadcastMessage(
			"On_Stop_Mind_Controlled",
			SendMessageOptions.DontRequireReceiver);
	}

	public virtual bool Is_Mind_Controlled()
	{
		// Control is judged only by the Identity reference, not the Ownership one.
		return m_Controlled_By_Identity.Has();
	}

	public virtual Identity Get_Mind_Controller()
	{
		return m_Controlled_By_Identity.Get();
	}

	public virtual Ownership Get_Mind_Controller_Owner()
	{
		return m_Controlled_By_Ownership.Get();
	}
}
