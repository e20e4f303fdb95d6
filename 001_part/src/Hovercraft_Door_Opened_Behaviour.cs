using UnityEngine;

/// <summary>
/// Sits on the hovercraft sprite's opened-door state, as Door_Opened_Behaviour does on a door's: when
/// the door has opened, the hovercraft is told, so a pending unboarding goes on.
/// </summary>
public class Hovercraft_Door_Opened_Behaviour : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Skipped while a saved game loads, so restoring the animator state does not unboard again.
        if (animator.transform.parent == null || SerializedMonoBehaviour.m_IsDeserializing)
        {
            return;
        }

        var hovercraft = animator.transform.parent.GetComponentInChildren<Transporter_Hovercraft>();

        if (hovercraft != null)
        {
            hovercraft.On_Door_Opened();
        }
    }
}
