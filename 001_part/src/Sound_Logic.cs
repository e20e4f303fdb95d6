/*
 * Plays a unit's voice and action sounds from the sound set chosen for its owning faction. Awake
 * finds the two audio sources and the unit's Identity and Health. Ownership changes and loading
 * pick the sound set, which may start a self-repeating random-sound timer. Clips are chosen by
 * weighted roll and play only while the unit is active on the super map. Static entry points find
 * the Sound_Logic for one unit or for a representative of a group, so only one unit answers for
 * the group.
 */
using System.Collections.Generic;
using UnityEngine;

public class Sound_Logic : JsonSerializedMonoBehaviour
{
    [SerializeField, ReadOnly] protected SerializableTimerController.SerializableTimer m_Timer_UnderAttack;
    [SerializeField, ReadOnly] protected SerializableTimerController.SerializableTimer m_Timer_RandomSound;

    /// <summary>
    /// Names of child objects under this transform; Awake looks each one up to get its AudioSource.
    /// </summary>
    protected const string m_AudioSourceActions_Name = "AudioSourceActions";
    protected const string m_AudioSourceVoices_Name = "AudioSourceVoices";

    [System.NonSerialized] public AudioSource m_AudioSourceActions;
    [System.NonSerialized] public AudioSource m_AudioSourceVoices;

    protected Sound_Assignments m_Assigned_Sounds;
    protected Identity m_Identity;
    protected Health m_Health;
    protected UnitSelection m_UnitSelection;

    #region Initialization
    protected virtual void Awake()
    {
        m_AudioSourceActions = transform.Find(m_AudioSourceActions_Name).GetComponent<AudioSource>();
        m_AudioSourceVoices = transform.Find(m_AudioSourceVoices_Name).GetComponent<AudioSource>();

        // The Identity sits under this object's grandparent, so this must run before
        // OnDeserialized and On_Health_Change use m_Identity and m_Health.
        m_Identity = transform.parent.parent.GetComponentInChildren<Identity>();
        m_Health = m_Identity.GetComponent<Health>();
    }
    protected override void Init_Timers()
    {
        base.Init_Timers();

        m_Timer_UnderAttack.Init_Timer();
        m_Timer_RandomSound.Init_Timer(Play_Random_Timed_Sound);
    }
    protected override void Stop_Timers_Lifetime()
    {
        base.Stop_Timers_Lifetime();

        m_Timer_UnderAttack.Stop_Timer();
        m_Timer_RandomSound.Stop_Timer();
    }
    public override void OnDeserialized()
    {
        base.OnDeserialized();

        if (m_Identity != null)
        {
            Update_Sound_Assignments(m_Identity.GetComponent<Ownership>().Get_Owner());
        }
    }
    #endregion
    #region Update_Sound_Assignments
    /// <summary>
    /// m_UnitSelection is set only here, and Is_Selected depends on it, so this must run before any
    /// animation sound is requested.
    /// </summary>
    public virtual void On_SuperMap_Change()
    {
        m_UnitSelection = transform.parent.parent.GetComponentInChildren<Identity>().Get_SuperMap_Controller().Get_UnitSelection();
    }
    protected virtual void On_Ownership_Change(Ownership.Faction owner)
    {
        Update_Sound_Assignments(owner);
    }
    /// <summary>
    /// The returned set may be null when no entry matches the owner; the sound callbacks read it
    /// without a check, apart from On_Health_Change.
    /// </summary>
    protected virtual void Update_Sound_Assignments(Ownership.Faction owner)
    {
        m_Assigned_Sounds = GetComponent<Sound_Logic_Assignments>().Get_Sound_Assignments(owner);

        // While deserializing the timer is not restarted, which leaves the serialized timer's
        // loaded state untouched.
        if (m_Assigned_Sounds.m_Random.Timed && !m_IsDeserializing)
        {
            m_Timer_RandomSound.Start_Timer(RandomRange.GetRandom(m_Assigned_Sounds.m_Random.WaitMin, m_Assigned_Sounds.m_Random.WaitMax));
        }
    }
    #endregion
    #region Helpers
    /// <summary>
    /// Picks an entry with chance proportional to its probability. With weights 1 and 3 the total
    /// is 4; a roll of 2.5 fails the first entry (2.5 &gt; 1), drops to 1.5 and lands in the second
    /// (1.5 &lt;= 3). An empty list plays nothing, and an entry with no clips ends the search
    /// silently.
    /// </summary>
    protected virtual void PlayRandomClip(AudioSource audio_source, List<Sound_Assignments.AudioClipsItem> audioClipsItem)
    {
        var probabilities = 0f;

        foreach (var item in audioClipsItem)
        {
            probabilities += item.probability;
        }

        var roll = RandomRange.GetRandom(0, probabilities);

        foreach (var item in audioClipsItem)
        {
            if (roll >= 0 && roll <= item.probability)
            {
                if (item.clips.Count > 0)
                {
                    PlaySpecificAudioClip(audio_source, item.clips[RandomRange.GetRandomInt(0, item.clips.Count)]);
                }

                break;
            }

            roll -= item.probability;
        }
    }
    /// <summary>
    /// Nothing plays unless the unit is active on the super map.
    /// </summary>
    protected virtual void PlaySpecificAudioClip(AudioSource audio_source, AudioClip clip)
    {
        if (!SuperMap_Selector.IsActive_On_SuperMap(m_Identity))
        {
            return;
        }

        Sound3DController.Set_AudioSource_Distance(audio_source);

        audio_source.clip = clip;
        // Resetting timeSamples makes a reused source start the new clip from its beginning.
        audio_source.timeSamples = 0;
        audio_source.Play();
    }
    #endregion
    #region Callbacks
    protected virtual void On_Attack_Perform()
    {
        PlayRandomClip(m_AudioSourceActions, m_Assigned_Sounds.m_AttackPerform);
    }
    protected override void On_Death(bool silent)
    {
        base.On_Death(silent);

        // A silent death skips the voice, but the voice source is still handed to Destroy_Sound.
        if (!silent)
        {
            Play_VoiceSound(true, m_Assigned_Sounds.m_Death);
        }

        gameObject.AddComponent<Destroy_Sound>().InitializeDestroy(m_AudioSourceVoices, GetComponent<SerializedGameObject>());
    }

    /// <summary>
    /// Plays a random sound. If take_precedence is false the sound won't be overriden if already playing.
    /// </summary>
    protected virtual void Play_VoiceSound(bool take_precedence, List<Sound_Assignments.AudioClipsItem> audioClipsItem)
    {
        if (take_precedence || !m_AudioSourceVoices.isPlaying)
        {
            PlayRandomClip(m_AudioSourceVoices, audioClipsItem);
        }
    }
    #endregion
    #region Sound_Special_Events
    protected virtual void On_Health_Change()
    {
        // The sound is skipped when the roll is above Probability, so 1 always speaks, as for the
        // Kill sound.
        if (m_Assigned_Sounds == null ||
            RandomRange.GetRandom(0, 1) > m_Assigned_Sounds.m_UnderAttack.Probability ||
            m_Timer_UnderAttack.Is_Active())
        {
            return;
        }

        // Example: health 30 of max 100 gives 0.3; with HealthNeeded 0.5 the sound may play. A
        // ratio of exactly 0 or exactly 1 is skipped.
        float ratio = m_Health.Get_Health() / m_Health.Get_Max_Health();    //We pray that max_health won't be lowered...

        if (ratio > m_Assigned_Sounds.m_UnderAttack.HealthNeeded || ratio == 0 || ratio == 1)
        {
            return;
        }
        
        // The voice does not cut off a line already playing, and the timer started next blocks
        // further under-attack sounds until it ends.
        Play_VoiceSound(false, m_Assigned_Sounds.m_UnderAttack.UnderAttackSounds);
        m_Timer_UnderAttack.Start_Timer(RandomRange.GetRandom(m_Assigned_Sounds.m_UnderAttack.WaitMin, m_Assigned_Sounds.m_UnderAttack.WaitMax));
    }
    protected virtual void Play_Sound_Kill()
    {
        if (RandomRange.GetRandom(0, 1) > m_Assigned_Sounds.m_Kill.Probability)
        {
            return;
        }

        Play_VoiceSound(false, m_Assigned_Sounds.m_Kill.Sounds);
    }
    #endregion
    #region External_Events
    /// <summary>
    /// The Sound_Logic is looked up among the children of the Identity's parent; a null Identity or
    /// one without a parent yields false.
    /// </summary>
    protected static bool Try_Get_Sound_Logic(Identity identity, out Sound_Logic sound_logic)
    {
        sound_logic = identity != null && identity.transform.parent != null ? identity.transform.parent.GetComponentInChildren<Sound_Logic>() : null;
        return sound_logic != null;
    }
    /// <summary>
    /// A group speaks through one unit, chosen by Entity_Sounds_Priority.
    /// </summary>
    protected static bool Try_Get_Sound_Logic(IEnumerable<Identity> identities, out Sound_Logic sound_logic)
    {
        return Try_Get_Sound_Logic(Entity_Sounds_Priority.Get_Representative_Identity(identities), out sound_logic);
    }
    protected static bool Try_Get_Sound_Logic(List<Movement> moving_units, out Sound_Logic sound_logic)
    {
        return Try_Get_Sound_Logic(Entity_Sounds_Priority.Get_Representative_Identity(moving_units), out sound_logic);
    }
    public static void Play_Selection_Sound(IEnumerable<Identity> identities)
    {
        if (Try_Get_Sound_Logic(identities, out var sl))
        {
            sl.Play_VoiceSound(true, sl.m_Assigned_Sounds.m_SelectionSound);
        }
    }
    public static void Play_Selection_Sound(Identity identity)
    {
        if (Try_Get_Sound_Logic(identity, out var sl))
        {
            sl.Play_VoiceSound(true, sl.m_Assigned_Sounds.m_SelectionSound);
        }
    }
    public static void Play_Order_Move_Sound(List<Movement> moving_units)
    {
        if (Try_Get_Sound_Logic(moving_units, out var sl))
        {
            sl.Play_VoiceSound(true, sl.m_Assigned_Sounds.m_MoveOrder);
        }
    }
    public static void Play_Order_Attack_Sound(IEnumerable<Identity> identities)
    {
        if (Try_Get_Sound_Logic(identities, out var sl))
        {
            sl.Play_VoiceSound(true, sl.m_Assigned_Sounds.m_AttackOrder);
        }
    }
    public static void Play_Impossibility_Sound(IEnumerable<Identity> identities)
    {
        if (Try_Get_Sound_Logic(identities, out var sl))
        {
            sl.Play_VoiceSound(true, sl.m_Assigned_Sounds.m_Impossibility);
        }
    }
    public static void Play_Kill_Sound(Identity identity)
    {
        if (Try_Get_Sound_Logic(identity, out var sl))
        {
            sl.Play_Sound_Kill();
        }
    }
    /// <summary>
    /// Only a selected unit plays animation sounds, and only the first entry matching the clip is
    /// used.
    /// </summary>
    public static void Play_Animation_Sound(Animator animator, AnimationClip animationclip)
    {
        var sl = animator.GetComponentInChildren<Sound_Logic>();

        if (sl == null || !sl.Is_Selected())
        {
            return;
        }

        foreach (var animation_sound in sl.m_Assigned_Sounds.m_Animations.AnimationSounds)
        {
            if (animation_sound.Animation == animationclip)
            {
                sl.Play_VoiceSound(false, animation_sound.Sounds);

                return;
            }
        }
    }
    #endregion
    #region Timers
    /// <summary>
    /// Timer callback that re-arms the same timer with a fresh random wait between WaitMin and
    /// WaitMax, so random sounds repeat for as long as the timer runs.
    /// </summary>
    protected virtual void Play_Random_Timed_Sound()
    {
        Play_VoiceSound(false, m_Assigned_Sounds.m_Random.Sounds);
        m_Timer_RandomSound.Start_Timer(RandomRange.GetRandom(m_Assigned_Sounds.m_Random.WaitMin, m_Assigned_Sounds.m_Random.WaitMax));
    }
    #endregion
    #region Helpers
    protected virtual bool Is_Selected()
    {
        return m_UnitSelection.Is_Selected(m_Identity);
    }
    #endregion
}
