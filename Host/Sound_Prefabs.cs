/*
 * Gives each unit's sprite a child sound object whose logic component is chosen by the unit's
 * entity type, along with two audio sources and a faction table of event clips. Add_Sound builds
 * the object and fills it. Sound_Table builds one faction's table, and Sounds wraps a clip name
 * into a one-entry list. Clip names combine the unit name, a faction tag and an event suffix, so
 * each unit prefab gets its own set of names.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The units' sound: under the sprite (so that the death voice outlives the unit) a sound object with
/// the sound logic of the unit's type, its faction tables and its two sources, one for the voices and
/// one for the effects. Every clip is a short placeholder named after the unit, the side and the event.
/// </summary>
public static partial class Unit_Prefabs
{
    static void Add_Sound(GameObject sprite, string unit_name, Identity.EntityType type)
    {
        // Spies get the bomb-placer logic, and any type not named here falls back to plain
        // Sound_Logic.
        Type sound_logic = type == Identity.EntityType.Harvester ? typeof(Sound_Harvester)
                         : type == Identity.EntityType.Engineer ? typeof(Sound_Engineer)
                         : type == Identity.EntityType.Spy ? typeof(Sound_Bomb_Placer)
                         : typeof(Sound_Logic);
        var sound = Prefab_Builder.Child(sprite, "Sound", sound_logic, typeof(Sound_Logic_Assignments));
        // Neither source starts playing by itself when the prefab is spawned.
        Prefab_Builder.Child(sound, "AudioSourceActions", typeof(AudioSource)).GetComponent<AudioSource>().playOnAwake = false;
        Prefab_Builder.Child(sound, "AudioSourceVoices", typeof(AudioSource)).GetComponent<AudioSource>().playOnAwake = false;
        // There are two faction tables plus a NONE table, all built from the same unit name.
        Inspector.Set(sound.GetComponent<Sound_Logic_Assignments>(), "m_Sound_Assignments", new[]
        {
            Sound_Table(unit_name, Ownership.Faction.West_World_Alliance),
            Sound_Table(unit_name, Ownership.Faction.Empire_Ascending_Order),
            Sound_Table(unit_name, Ownership.Faction.NONE),
        });

        var logic = sound.GetComponent<Sound_Logic>();
        if (logic is Sound_Engineer)
        {
            // These extra lists carry no faction tag, so both sides share them; a unit named
            // "Engineer" would get "Engineer_Repair", for example.
            Inspector.Set(logic, "m_Conversion_Sounds", Sounds(unit_name + "_Convert"));
            Inspector.Set(logic, "m_Repair_Sounds", Sounds(unit_name + "_Repair"));
            Inspector.Set(logic, "m_Hacking_Sounds", Sounds(unit_name + "_Hack"));
        }
        else if (logic is Sound_Harvester)
        {
            Inspector.Set(logic, "m_Harvesting_Sounds", Sounds(unit_name + "_Harvest"));
            Inspector.Set(logic, "m_Delivery_Sounds", Sounds(unit_name + "_Deliver"));
        }
        else if (logic is Sound_Bomb_Placer)
        {
            Inspector.Set(logic, "m_Bomb_Order", Sounds(unit_name + "_Bomb"));
        }
    }

    /// <summary>The sounds of one side (NONE: any side), each event with one clip.</summary>
    static Sound_Assignments Sound_Table(string unit_name, Ownership.Faction faction)
    {
        // Unit "Dog" with faction NONE gives "Dog_Any", so its death clip is "Dog_Any_Death". Any
        // faction other than the two named ones also maps to "Any".
        string name = unit_name + "_" + (faction == Ownership.Faction.West_World_Alliance ? "WWA" : faction == Ownership.Faction.Empire_Ascending_Order ? "EAO" : "Any");
        // The kill and under-attack entries carry fixed settings: a 0.5 probability, a 0.8 health
        // value and a 2 to 4 second wait. The animation and random lists start empty.
        return new Sound_Assignments
        {
            m_Faction = faction,
            m_SelectionSound = Sounds(name + "_Select"),
            m_Impossibility = Sounds(name + "_Impossible"),
            m_MoveOrder = Sounds(name + "_Move"),
            m_AttackOrder = Sounds(name + "_Attack"),
            m_AttackPerform = Sounds(name + "_Shot"),
            m_Kill = new Sound_Assignments.KillSound { Probability = 0.5f, Sounds = Sounds(name + "_Kill") },
            m_UnderAttack = new Sound_Assignments.UnderAttack
            {
                Probability = 0.5f, HealthNeeded = 0.8f, WaitMin = 2f, WaitMax = 4f, UnderAttackSounds = Sounds(name + "_Under_Attack"),
            },
            m_Death = Sounds(name + "_Death"),
            m_Animations = new Sound_Assignments.Animation { AnimationSounds = new List<Sound_Assignments.AnimationSound>() },
            m_Random = new Sound_Assignments.RandomSound { Sounds = new List<Sound_Assignments.AudioClipsItem>() },
        };
    }

    static List<Sound_Assignments.AudioClipsItem> Sounds(string clip_name)
    {
        // The list has a single entry with probability 1, so the whole probability rests on that
        // one clip.
        return new List<Sound_Assignments.AudioClipsItem>
        {
            new Sound_Assignments.AudioClipsItem { probability = 1f, clips = new List<AudioClip> { Assets.Sound_Clip(clip_name) } },
        };
    }
}
