/*
 * Lets units board and leave a transport helicopter only while its Chinook_Logic state is Landed,
 * up to m_Transport_Size units (10 by default). Boarded units have their tasks stopped, their root
 * object deactivated and are removed from the unit selection. Unboarded units are reactivated,
 * stopped again and placed at the helicopter's position.
 */
using UnityEngine;

public class Transporter_Chinook : Transporter {
    [Tooltip("This is the maximum amount of units that can board this transporter.")]
    [SerializeField]
    protected int m_Transport_Size = 10;
    protected Identity m_Identity;

    protected virtual void Awake() {
        m_Identity = GetComponent<Identity>();
    }

    public override bool Can_Board(Identity identity) {
        return Is_Landed() && m_Transported_Units.Count < m_Transport_Size && base.Can_Board(identity);
    }

    public override bool Can_Unboard(Identity identity) {
        return Is_Landed() && base.Can_Unboard(identity);
    }

    protected virtual bool Is_Landed() {
        // The state is read on each call rather than cached, so the boarding checks follow every
        // takeoff and landing.
        return GetComponent<Chinook_Logic>().Get_State() == Chinook_Logic.States_Chinook.Landed;
    }

    public override bool Board_Unit(Identity identity) {
        if (!base.Board_Unit(identity)) {
            return false;
        }
        identity.transform.parent.BroadcastMessage("On_Stop_Task", SendMessageOptions.DontRequireReceiver);
        identity.transform.parent.gameObject.SetActive(false);
        m_Identity.Get_SuperMap_Controller().Get_UnitSelection().Remove_From_Selection(identity);
        return true;
    }

    public override bool Unboard_Unit(Identity identity) {
        if (!base.Unboard_Unit(identity)) {
            return false;
        }
        identity.transform.parent.gameObject.SetActive(true);
        identity.transform.parent.BroadcastMessage("On_Stop_Task", SendMessageOptions.DontRequireReceiver);
        identity.transform.position = transform.position;
        return true;
    }
}
