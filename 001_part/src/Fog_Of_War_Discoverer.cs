/*
 * Base for components that reveal fog of war around their object: Awake and On_SuperMap_Change
 * fetch the fog manager logic that subclasses draw into, and the mind-control and ownership
 * handlers switch the component on or off.
 */
using UnityEngine;

public abstract class Fog_Of_War_Discoverer : MonoBehaviour {

    protected Fog_Of_War_Manager_Logic m_Fog_Of_War_Manager_Logic;

    protected Ownership m_Ownership;

    public abstract void Set_Size(Vector2 size, Vector2 offset, int border_size);

    protected virtual void Awake() {
        SuperMap_Controller superMap_Controller = SuperMap_Controller.Get(GetComponentInParent<SuperTiled2Unity.SuperMap>());
        m_Fog_Of_War_Manager_Logic = superMap_Controller?.Get_Fog_Of_War_Manager_Logic();

        m_Ownership = GetComponent<Ownership>();
    }

    protected virtual void On_SuperMap_Change() {
        m_Fog_Of_War_Manager_Logic = GetComponent<Identity>().Get_SuperMap_Controller().Get_Fog_Of_War_Manager_Logic();
    }
    protected virtual void On_Start_Mind_Controlled() {
        Update_Enabled();
    }
    protected virtual void On_Stop_Mind_Controlled() {
        Update_Enabled();
    }
    protected virtual void On_Ownership_Change() {
        Update_Enabled();
    }
    protected virtual void Update_Enabled() {
        // Disabling stops Unity from calling the subclass FixedUpdate, so only player-controlled
        // units uncover fog.
        this.enabled = m_Ownership.Is_Controlled_By_Player();
    }
}
