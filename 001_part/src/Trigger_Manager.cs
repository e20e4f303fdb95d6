using UnityEngine;
using Path = System.IO.Path;
using SceneManager = UnityEngine.SceneManagement.SceneManager;

/// <summary>
/// Holds no members.
/// </summary>
public class Trigger_Manager : MonoBehaviour
{
}
