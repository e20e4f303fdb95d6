/*
 * Marker component with no fields or methods of its own.
 */
using UnityEngine;

public class Delete_Confirmation_Panel : MonoBehaviour
{ // MonoBehaviour
} // Delete_Confirmation_Panel
