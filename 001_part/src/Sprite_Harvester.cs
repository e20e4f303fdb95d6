/*
 * Swaps a harvester's animator controller by faction and load level, and fires animation triggers
 * on state changes. Each of the two factions has four controllers, one per load band. State, load
 * and ownership changes all end in Update_Variant, which picks the controller from the current
 * owner and the stored load ratio.
 */
using UnityEngine;

public class Sprite_Harvester : Sprite_Logic
{
    [System.Serializable]
    protected class Harvester_AnimationControllers
    {
        [SerializeField] protected RuntimeAnimatorController m_Full;
        [SerializeField] protected RuntimeAnimatorController m_Half;
        [SerializeField] protected RuntimeAnimatorController m_Quarter;
        [SerializeField] protected RuntimeAnimatorController m_Empty;

        /// <summary>
        /// Bands: below 0.2 empty, below 0.4 quarter, below 0.8 half, otherwise full; 0.5 gives the
        /// half controller.
        /// </summary>
        public virtual RuntimeAnimatorController GetAnimator(float amount_ratio)
        {
            if (amount_ratio < .2f)
            {
                return m_Empty;
            }
            else if (amount_ratio < .4f)
            {
                return m_Quarter;
            }
            else if (amount_ratio < .8f)
            {
                return m_Half;
            }
            else
            {
                return m_Full;
            }
        }
    }

    #region Variables
    [SerializeField] protected Harvester_AnimationControllers m_AnimationControllers_WWA = null;
    [SerializeField] protected Harvester_AnimationControllers m_AnimationControllers_EAO = null;
    [SerializeField, ReadOnly] protected float m_AmountRatio = 0;
    #endregion
    #region On_Callbacks
    public virtual void On_State_Change(Harvester_Logic.HarvesterState state)
    {
        switch (state)
        {
            case Harvester_Logic.HarvesterState.IDLE:
                m_Animator.SetTrigger("Idle");
                break;
            case Harvester_Logic.HarvesterState.Moving_To_Resource:
                m_Animator.SetTrigger("Driving");
                break;
            case Harvester_Logic.HarvesterState.Harvesting:
                m_Animator.SetTrigger("Shovel");
                break;
            case Harvester_Logic.HarvesterState.Moving_To_Refinery:
                m_Animator.SetTrigger("Driving");
                break;
            case Harvester_Logic.HarvesterState.Delivering:
                m_Animator.SetTrigger("Dropping");
                break;
            default:
                break;
        }

        // Called after every state, including unlisted ones, so the controller always matches the
        // current owner and load.
        Update_Variant();
    }
    public virtual void On_Load_Change(float ratio)
    {
        m_AmountRatio = ratio;
        Update_Variant();
    }
    public override void On_Ownership_Change(Ownership.Faction owner)
    {
        base.On_Ownership_Change(owner);

        Update_Variant();
    }
    #endregion
    #region Tools
    protected virtual void Update_Variant()
    {
        // Only West_World_Alliance gets the WWA set; every other owner gets the EAO set.
        m_Animator.runtimeAnimatorController = (m_Ownership.Get_Owner() == Ownership.Faction.West_World_Alliance ? m_AnimationControllers_WWA : m_AnimationControllers_EAO).GetAnimator(m_AmountRatio);

        // Update(0) advances the animator by zero time so the new controller is evaluated at once;
        // this runs only inside the editor.
        if (Application.isEditor)
        {
            m_Animator.Update(0);
        }
    }
    #endregion
}
