using UnityEngine;

namespace Pathfinding
{
    /// <summary>
    /// Keeps the unit's path agent heading for the target transform, and tells the components on
    /// this object with the message OnReachedDestination when the agent arrives there. It is saved
    /// with the unit like the other serialized behaviours.
    /// </summary>
    public class AIDestinationSetter : JsonSerializedMonoBehaviour
    {
        [Tooltip("The object the unit moves to; it is followed when it moves.")]
        public Transform target;

        [Tooltip("This is true while the agent stays at its destination, so arriving is reported once.")]
        [SerializeField, ReadOnly] protected bool m_Reached_Destination;

        protected AIPath m_AI;

        protected virtual void OnEnable()
        {
            m_AI = GetComponent<AIPath>();
        }

        protected virtual void Update()
        {
            if (m_IsDeserializing || m_AI == null || target == null)
            {
                return;
            }

            m_AI.destination = target.position;

            bool reached = m_AI.reachedDestination;
            if (reached && !m_Reached_Destination)
            {
                m_Reached_Destination = true;
                SendMessage("OnReachedDestination", SendMessageOptions.DontRequireReceiver);
            }
            else if (!reached)
            {
                m_Reached_Destination = false;
            }
        }
    }
}
