/*
 * Decides a level's end once, as victory or defeat, and switches scene three seconds later.
 * Set_Victory or Set_Defeat stores the outcome in Level_State with the tracked statistics, closes
 * menus, shows the state image and plays the matching clip, then starts a serialized timer whose
 * callback is Switch_Scene. Init_Timers reattaches that callback and pools a timer still running,
 * so a game loaded during the delay still switches, and the saved m_State_Decided blocks a second
 * decision. Switch_Scene loads the chosen video scene, or the victory screen when no video name is
 * set, unless switching was disabled.
 */
using UnityEngine;
using UnityEngine.SceneManagement;



public class Victory_Manager : JsonSerializedMonoBehaviour
{
    [SerializeField, ReadOnly] protected SerializableTimerController.SerializableTimer m_Timer;
    [Tooltip("This is true as soon as the player has irreversibly won or was defeated."), SerializeField, ReadOnly] protected bool m_State_Decided;
    [SerializeField] protected AudioClip m_AudioClip_Victory;
    [SerializeField] protected AudioClip m_AudioClip_Defeat;
    /// <summary>
    /// Overwritten by Set_Victory_State and saved, so a loaded game switches to the scene chosen
    /// before saving.
    /// </summary>
    [SerializeField] protected string m_Scene_Name_Video;
    protected const string m_Scene_Name_Victory_Screen = "Victory";

    /// <summary>
    /// Not serialized, so a loaded game can switch scenes again.
    /// </summary>
    protected bool m_Scene_Switch_Enabled = true;
    protected AudioSource m_AudioSource;
    protected Level_State m_Level_State;
    protected Statistics_Tracker m_Statistics_Tracker;


    // ================================================================================================================
    // Awake, OnEnable, Destroy

    protected virtual void Awake()
    {
        m_AudioSource = GetComponent<AudioSource>();
        m_Level_State = Level_State.Get_Level_State();
        m_Statistics_Tracker = GetComponent<Statistics_Tracker>();
    }

    protected override void Init_Timers()
    {
        base.Init_Timers();
        // The callback is not serialized and is reassigned here; a timer with time left is also
        // put back in the pool.
        m_Timer.Init_Timer(Switch_Scene);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Takes the timer out of the pool so Switch_Scene cannot run for a destroyed manager.
        m_Timer.Stop_Timer();
    }


    // ================================================================================================================
    // Setter

    public virtual void Disable_Scene_Switching()
    {
        m_Scene_Switch_Enabled = false;
    }


    // ================================================================================================================
    // Victory/Defeat state handling

    public virtual void Set_Victory(string next_level_selection_scene, string scene_name_video, string victory_state_description)
    {
        // The first decision wins; later victory or defeat calls are ignored.
        if (m_State_Decided) return;

        Set_Victory_State(true, scene_name_video, victory_state_description);
        // Only a victory sets the next level selection scene.
        Level_Selection_State.Get_Level_Selection_State().m_Level_Selection_Scene_Name = next_level_selection_scene;
    }

    public virtual void Set_Defeat(string scene_name_video, string victory_state_description)
    {
        if (m_State_Decided) return;

        Set_Victory_State(false, scene_name_video, victory_state_description);
    }

    protected virtual void Set_Victory_State(bool won, string scene_name_video, string victory_state_description)
    {
        m_State_Decided = true;
        m_Scene_Name_Video = scene_name_video;
        m_Level_State.Set_Level_State(won, victory_state_description, m_Statistics_Tracker.Get_Data());
        IngameMenuController.Close_Menus();
        // The true flag finds the state image even while it is inactive.
        transform.root.GetComponentInChildren<Victory_State_Image>(true).On_Victory_State_Change(won);

        Play_AudioClip(won);
        // Counted down by fixed-step updates, so the switch follows three seconds of game time.
        m_Timer.Start_Timer(3);
    }

    protected virtual void Play_AudioClip(bool won)
    {
        m_AudioSource.clip = won ? m_AudioClip_Victory : m_AudioClip_Defeat;
        m_AudioSource.timeSamples = 0;
        m_AudioSource.Play();
    }


    // ================================================================================================================
    // Serialization

    protected virtual void Switch_Scene()
    {
        if (m_Scene_Switch_Enabled) {
            // A null or empty video name falls back to the victory screen, on defeat as well.
            SceneManager.LoadScene(string.IsNullOrEmpty(m_Scene_Name_Video) ? m_Scene_Name_Victory_Screen : m_Scene_Name_Video);
        }
    }


    public virtual bool Is_State_Decided()
    {
        return m_State_Decided;
    }

}
