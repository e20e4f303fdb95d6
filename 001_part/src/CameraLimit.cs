/*
 * Empty marker component whose RectTransform position Camera_Resizer reads as its screen limit.
 */
using UnityEngine;

public class CameraLimit : MonoBehaviour
{
}
