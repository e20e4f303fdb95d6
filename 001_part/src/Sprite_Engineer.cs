using UnityEngine;

public class Sprite_Engineer : Sprite_Logic
{
    //Repairing, hacking and conversion all have the same animation...
    public virtual void On_Conversion_Started() => m_Animator.SetTrigger("Conversion");
    public virtual void On_Hacking_Started() => m_Animator.SetTrigger("Conversion");
    public virtual void On_Repair_Started() => m_Animator.SetTrigger("Conversion");
}
