using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif
using Pathfinding;

public class SeekerGraph : MonoBehaviour
{
    [SerializeField]
    protected string m_Graph_Name;

    protected virtual void Start()
    {
        Recompute_Seeker_Graph();
    }

    protected virtual void On_SuperMap_Change()
    {
        Recompute_Seeker_Graph();
    }

    protected virtual void On_SuperMap_Graph_Change()
    {
        Recompute_Seeker_Graph();
    }

    protected virtual void Recompute_Seeker_Graph()
    {
        if (!AstarPath.active.enabled)
        {
            return;
        }

        // Update Graphs by sending a Seeker Graph Change Message
        GetComponent<Seeker>().graphMask.value = (int)GraphMask.FromGraphName(Astar_Graph_Names.Get_GraphName(m_Graph_Name, GetComponent<Identity>().Get_SuperMap()));
        gameObject.transform.parent.BroadcastMessage("On_Seeker_Graph_Change", SendMessageOptions.DontRequireReceiver);
    }
}

#if UNITY_EDITOR
[CustomEditor(typeof(SeekerGraph))]
public class Seeker_Graph_Editor : Editor
{
    public override void OnInspectorGUI()
    {
    }
}
#endif // UNITY_EDITOR
