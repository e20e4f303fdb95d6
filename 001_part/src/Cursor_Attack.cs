// ReSharper disable RedundantUsingDirective
using SuperTiled2Unity;
using System;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Events; // Needed for children.
using Random = UnityEngine.Random;



/// <summary>
/// Cursor_Setter walks its cursor list in order and keeps the first non-null result from
/// Use_Cursor, so returning null here lets later entries such as Convert, Select or Move claim the
/// cursor.
/// </summary>
public class Cursor_Attack : Cursor_Implementation
{
    /// <summary>
    /// Checks the selected controllable units in order and returns on the first one that qualifies;
    /// for each unit the bomb branch is tried first, then attack-position, then a target attack.
    /// </summary>
    public override (Texture2D texture_2d, ClickCallback? callback_nullable)? Use_Cursor(Vector2 cursor_position, Identity identity, Collider2D collider)
    {
        // With no identity under the cursor, or an undetected one, both target branches are
        // skipped and only attack-position remains possible.
        bool fog_of_war_is_detected_identity = identity != null && identity.GetComponent<Fog_Of_War_Detected>().Is_Fog_Of_War_Detected();
        bool key_held_attack_position = Input.GetKey(m_Hotkey_Preferences.m_KeyCode_Attack_Position);

        foreach (Identity unit in m_Unit_Selection.Get_Selected_Controllable_Units())
        {
            if (fog_of_war_is_detected_identity && unit.TryGetComponent<Bomb_Placer>(out Bomb_Placer bomb_placer))
            {
                // Holding the attack-position key forces the bomb cursor for a bomber over a
                // detected target, whatever Use_Bomb_Cursor says.
                if (key_held_attack_position || bomb_placer.Use_Bomb_Cursor(identity))
                {
                    // If Can_Bomb fails, the same unit still falls through to the attack checks
                    // below.
                    if (bomb_placer.Can_Bomb(identity))
                    {
                        return (m_Cursors_Static.m_Bomb, () =>
                        {
                            Attack_Target(identity, cursor_position);
                        });
                    }
                }
            }

            if (unit.TryGetComponent(out Attack attack) && attack.Is_User_Controlled())
            {
                // Needs no identity, so with the key held this also fires over empty ground.
                if (key_held_attack_position && attack.Can_Attack_Position())
                {
                    return (m_Cursors_Static.m_Attack, () =>
                    {
                        Attack_Position(cursor_position);
                    });
                }
                if (fog_of_war_is_detected_identity && attack.Use_Attack_Cursor(identity)
                    && attack.Is_Viable_Target(identity)) // Must be in attack cursor condition, because method has side effects.
                {
                    // Units with Attack_Mind_Control only get a different texture; the click still
                    // issues the same Attack_Target command.
                    Texture2D texture_2d = unit.GetComponent<Attack_Mind_Control>() != null ? m_Cursors_Static.m_Mind_Control : m_Cursors_Static.m_Attack;
                    return (texture_2d, () => // This cursor handling stuff is getting extremely messy.
                    {
                        Attack_Target(identity, cursor_position);
                    });
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Commands go to the selection as it is when the callback runs, which Setter does on mouse-up.
    /// </summary>
    protected virtual void Attack_Target(Identity identity, Vector2 target_position)
    {
        m_Unit_Commands.Attack_Target(m_Unit_Selection.Get_Selected_Controllable_Units(), identity, target_position);
    }

    protected virtual void Attack_Position(Vector2 cursor_position)
    {
        m_Unit_Commands.Attack_Position(m_Unit_Selection.Get_Selected_Controllable_Units(), cursor_position);
    }
}
