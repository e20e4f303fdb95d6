using SuperTiled2Unity;
using UnityEngine;

/// <summary>
/// A field of Substance D on a collider of the map's "Resources" layer, in a group layer of fields.
/// A harvester claims it through m_Harvester and takes its amount bit by bit; the animator shows
/// how much is left, and an emptied field is gone.
/// </summary>
public class Resource_Logic : JsonSerializedMonoBehaviour
{
    [Tooltip("The harvester that has claimed this resource. Other harvesters leave it alone.")]
    [ReadOnly]
    public Serialized_Harvester_Logic_Reference m_Harvester;

    [Tooltip("The amount of Substance D left in this resource.")]
    public int m_Amount_Resource = 100;

    [Tooltip("The amount of Substance D this resource started with.")]
    [SerializeField, ReadOnly]
    protected int m_Amount_Resource_Start;

    protected Animator m_Animator;
    protected SuperMap m_SuperMap;

    //--------------------------------------------------------------------------------------------

    protected virtual void Awake()
    {
        m_Animator = GetComponent<Animator>();
        m_SuperMap = GetComponentInParent<SuperMap>();
    }

    protected override void Start_Serialized()
    {
        base.Start_Serialized();

        m_Amount_Resource_Start = m_Amount_Resource;
        Update_Animator();
    }

    //--------------------------------------------------------------------------------------------

    public virtual SuperMap Get_SuperMap()
    {
        return m_SuperMap;
    }

    //--------------------------------------------------------------------------------------------

    public virtual void Set_Amount(int amount)
    {
        m_Amount_Resource = amount;

        // An emptied field is gone, so no harvester finds it again.
        if (m_Amount_Resource <= 0)
        {
            GUID_Manager.Destroy_Serialized(this);
            return;
        }

        Update_Animator();
    }

    //--------------------------------------------------------------------------------------------

    protected virtual void Update_Animator()
    {
        m_Animator.SetFloat("Resources_Amount", (float)m_Amount_Resource / m_Amount_Resource_Start);
    }
}
