using UnityEngine;

/// <summary>
/// Marker component of the panel that SavegameController shows while a savegame is written and
/// hides when the writing or a load is done.
/// </summary>
public class SavegameScreen : MonoBehaviour
{ // MonoBehaviour
} // SavegameScreen
