using UnityEngine;

/// <summary>
/// The overlay over the game view that holds indicators such as the pause sign. It is shown while
/// one of its indicators is, and hidden with the last of them.
/// </summary>
public class GameOverlay_Controller : MonoBehaviour
{
    public virtual void Update_Visibility()
    {
        bool visible = false;
        foreach (Transform indicator in transform)
        {
            visible |= indicator.gameObject.activeSelf;
        }
        gameObject.SetActive(visible);
    }
}
