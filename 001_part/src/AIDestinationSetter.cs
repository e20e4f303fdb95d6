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
        [SerializeField, ReadOnly] protected Serialized_Transform_Reference m_Target = new Serialized_Transform_Reference();

        /// <summary>
        /// The object the unit moves to. It is kept as a reference that a savegame restores, so it
        /// must be a serialized object.
        /// </summary>
        public Transform target
        {
            get { return m_Target.Get(); }
            set { m_Target.Set(value); }
        }

        [Tooltip("This is true while the agent stays at the end of its path, so arriving is reported once a path.")]
        [SerializeField, ReadOnly] protected bool m_Reached_Destination;

        protected AIPath m_AI;

        protected virtual void OnEnable()
        {
            m_AI = GetComponent<AIPath>();
            m_AI.onSearchPath += On_Search_Path;
        }

        protected virtual void OnDisable()
        {
            m_AI.onSearchPath -= On_Search_Path;
        }

        /// <summary>
        /// A new path ends in a new arrival, also where the agent stands already, as for an order
        /// to the place it is at.
        /// </summary>
        protected virtual void On_Search_Path()
        {
            m_Reached_Destination = false;
            // The destination is brought up to date before the search too, so a new target is not
            // taken as reached where the old one was.
            if (target != null) m_AI.destination = target.position;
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
