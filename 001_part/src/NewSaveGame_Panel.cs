using UnityEngine;

/// <summary>
/// Marker component that is hidden when the replace confirmation is shown.
/// </summary>
public class NewSaveGame_Panel : MonoBehaviour
{ // MonoBehaviour
} // NewSaveGame_Panel
