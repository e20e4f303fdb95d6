/*
 * An empty MonoBehaviour that declares no members of its own.
 */
using UnityEngine;

public class Trigger_Manager : MonoBehaviour
{
}
