/*
 * Entering the animator state tells the first Door_Logic found on or under the animator's parent
 * that the door opened.
 */
using UnityEngine;

public class Door_Opened_Behaviour : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Entries during deserialization, or with no parent to search, are ignored.
        if (animator.transform.parent == null || SerializedMonoBehaviour.m_IsDeserializing)
        {
            return;
        }

        var logic = animator.transform.parent.GetComponentInChildren<Door_Logic>();

        if (logic != null)
        {
            logic.On_Door_Opened();
        }
    }
}
