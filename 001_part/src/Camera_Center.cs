/*
 * Moves the camera onto a group of units. It gathers every Identity under the SuperMap whose
 * Ownership matches a faction, then asks Camera_Controller to move to the unit nearest the centre
 * of their combined bounds. At serialized start it centres on the West_World_Alliance faction.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class Camera_Center : JsonSerializedMonoBehaviour
{
    protected Camera_Controller m_Camera_Controller;

    protected virtual void Awake()
    {
        m_Camera_Controller = GetComponent<Camera_Controller>();
    }

    protected override void Start_Serialized()
    {
        base.Start_Serialized();
        Center_On_Units(Ownership.Faction.West_World_Alliance);
    }

    public virtual void Center_On_Units(Ownership.Faction owner)
    {
        // A HashSet keeps each Identity only once.
        var identities = new HashSet<Identity>();
        foreach(Ownership ownership in GetComponentInParent<SuperTiled2Unity.SuperMap>().GetComponentsInChildren<Ownership>()) {
            if(ownership.Get_Owner() == owner) identities.Add(ownership.GetComponent<Identity>());
        }
        Center_Objects(identities);
    }

    public virtual void Center_Objects(IEnumerable<Identity> identities)
    {
        // An empty collection does nothing, so Find_Center_Point can rely on having at least one
        // entry.
        if(identities.Any()) m_Camera_Controller.Move_Camera_To(Find_Center_Point(identities));
    }

    protected virtual Vector3 Find_Center_Point(IEnumerable<Identity> identities)
    {
        var position = identities.First().transform.position;
        if(identities.Count() == 1) return position;
        var bounds = new Bounds(position, Vector3.zero);
        foreach(Identity identity in identities) bounds.Encapsulate(identity.transform.position);
        Vector3 closestPosition = default;
        float closestDistance = float.PositiveInfinity;
        // The camera lands on a real unit rather than on the bounds centre: units at x=0, 1 and 10
        // give a centre of 5, and the unit at 1 (distance² 16) beats 0 and 10 (both 25).
        foreach(Identity identity in identities) {
            float distance = (identity.transform.position - bounds.center).sqrMagnitude;
            if(distance < closestDistance) {
                closestPosition = identity.transform.position;
                closestDistance = distance;
            }
        }
        return closestPosition;
    }
}
