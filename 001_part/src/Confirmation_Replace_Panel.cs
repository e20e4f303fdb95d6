/*
 * Holds no logic; SaveGameButton finds this marker by type to show or hide the
 * replace-confirmation panel.
 */
using UnityEngine;

public class Confirmation_Replace_Panel : MonoBehaviour
{ // MonoBehaviour
} // Confirmation_Replace_Panel
