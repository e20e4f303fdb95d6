using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The frame rate display: while enabled, its text shows the frames per second of real time,
/// counted over each half second; disabled, the text is hidden.
/// </summary>
public class FPS_Counter : MonoBehaviour
{
    [Tooltip("The frame rate is shown anew after this many seconds of real time.")]
    [SerializeField]
    protected float m_Interval = 0.5f;

    protected Text m_Text;
    protected int m_Frames;
    protected float m_Interval_Start;

    //--------------------------------------------------------------------------------------------

    protected virtual void Awake()
    {
        m_Text = GetComponent<Text>();
    }

    protected virtual void OnEnable()
    {
        m_Frames = 0;
        m_Interval_Start = Time.unscaledTime;
        m_Text.enabled = true;
    }

    protected virtual void OnDisable()
    {
        m_Text.enabled = false;
    }

    //--------------------------------------------------------------------------------------------

    protected virtual void Update()
    {
        // Real time, so pause and game speed leave the frame rate as it is.
        m_Frames++;
        float passed = Time.unscaledTime - m_Interval_Start;
        if (passed >= m_Interval)
        {
            m_Text.text = "FPS: " + Mathf.RoundToInt(m_Frames / passed);
            m_Frames = 0;
            m_Interval_Start = Time.unscaledTime;
        }
    }
}
