using UnityEngine;

/// <summary>
/// Chassis only; the turret is animated by Sprite_Humvee_Turret.
/// </summary>
public class Sprite_Humvee : Sprite_Logic
{
    //Nothing... Just a chassis...
}
