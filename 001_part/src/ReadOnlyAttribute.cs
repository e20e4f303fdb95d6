using UnityEngine;

/// <summary>
/// Marks a serialized field that the game sets itself; the Inspector shows it but does not let it be
/// edited. It changes nothing at runtime.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Field)]
public class ReadOnlyAttribute : PropertyAttribute
{
}
