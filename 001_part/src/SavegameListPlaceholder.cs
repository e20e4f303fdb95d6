/*
 * Marker component; SavegameListView activates its GameObject only when no savegames exist.
 */
using UnityEngine;

public class SavegameListPlaceholder : MonoBehaviour
{ // MonoBehaviour
} // SavegameListPlaceholder
