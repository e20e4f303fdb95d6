using UnityEngine;

/// <summary>
/// Sits on the worm sprite's "Dig_Out" state: when the state is left, the dig-out has played and
/// the worm is above ground again.
/// </summary>
public class Worm_Dug_Out_Behaviour : StateMachineBehaviour
{
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Skipped while a saved game loads, so restoring the animator state does not dig out twice.
        if (animator.transform.parent == null || SerializedMonoBehaviour.m_IsDeserializing)
        {
            return;
        }

        var roaming = animator.transform.parent.GetComponentInChildren<Worm_Roaming>();

        if (roaming != null)
        {
            roaming.On_Dug_Out();
        }
    }
}
