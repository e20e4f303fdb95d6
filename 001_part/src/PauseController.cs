/*
 * Shows or hides this object to match the pause state, then refreshes the overlay's visibility.
 */
using UnityEngine;

public class PauseController : MonoBehaviour
{
    public virtual void SetPaused(bool paused)
    {
        gameObject.SetActive(paused);
        GetComponentsInParent<GameOverlay_Controller>(true)[0].Update_Visibility();
    }
}
