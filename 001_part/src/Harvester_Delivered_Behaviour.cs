using UnityEngine;

/// <summary>
/// Sits on the harvester sprite's "Dropping" state: when the state is left, the dropping animation
/// has played and the harvester's delivery ends.
/// </summary>
public class Harvester_Delivered_Behaviour : StateMachineBehaviour
{
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Skipped while a saved game loads, so restoring the animator state does not deliver twice.
        if (animator.transform.parent == null || SerializedMonoBehaviour.m_IsDeserializing)
        {
            return;
        }

        var logic = animator.transform.parent.GetComponentInChildren<Harvester_Logic>();

        if (logic != null)
        {
            logic.On_Delivery_Animation_Finish();
        }
    }
}
