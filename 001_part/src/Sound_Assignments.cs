/*
 * Serializable per-faction sound settings for a unit: groups of clips for selection, orders,
 * attacks, kills, being hit, death, animations and idle sounds, each group paired with a
 * probability value. It holds data only; no member here chooses or plays a clip.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Sound_Assignments {
	[Tooltip("If the unit this component is attached to is owned by this faction, then the sounds in this class will be used.\n" +
		"        Chose Neutral for this to be used for any faction.")]
	public Ownership.Faction m_Faction;

	[Tooltip("One of these sounds is played when selecting this unit.")]
	public List<AudioClipsItem> m_SelectionSound;

	[Tooltip("One of these sounds is played when this unit cant make an action.")]
	public List<AudioClipsItem> m_Impossibility;

	[Tooltip("One of these sounds is played when the unit is ordered to move.")]
	public List<AudioClipsItem> m_MoveOrder;

	[Tooltip("One of these sounds is played when ordering this unit to attack an enemy.")]
	public List<AudioClipsItem> m_AttackOrder;

	[Tooltip("One of these sounds is played when the unit performs an attack.")]
	public List<AudioClipsItem> m_AttackPerform;

	[Tooltip("One of these sounds is played when the unit kills an entity.")]
	public KillSound m_Kill;

    public UnderAttack m_UnderAttack;

    /// <summary>
    /// UnderAttack is a class, unlike the sibling structs, so copying the m_UnderAttack field
    /// shares one instance.
    /// </summary>
    [System.Serializable]
	public class UnderAttack
	{
		[Tooltip("Probability that the entity will make an UnderAttack sound when is under attack, the health is above the HealthNeeded and the wait timer finished. 100% will always make a sound")]
		public float Probability;
		[Tooltip("Ratio value of health needed to make a UnderAttack sound. 1 is the max health, meaning that may play the sound on each hit if the  wait time finished.")]
		public float HealthNeeded;
		[Tooltip("Minimum wait until the next UnderAttack sound")]
		public float WaitMin;
		[Tooltip("Maximum wait until the next UnderAttack sound")]
		public float WaitMax;
		[Tooltip("One of these sounds is played when the unit is under attack.")]
		public List<AudioClipsItem> UnderAttackSounds;
	}

	[Tooltip("One of these sounds is played when the unit was killed.")]
	public List<AudioClipsItem> m_Death;

	/// <summary>
	/// Inside this class the name Animation resolves to the nested struct below, not to
	/// UnityEngine.Animation. Code here that needs Unity's component must qualify the name.
	/// </summary>
	public Animation m_Animations;
	public RandomSound m_Random;

	[System.Serializable]
	public class AudioClipsItem {
		public float probability;
		public List<AudioClip> clips;
	}

	[System.Serializable]
	public struct KillSound {
		[Tooltip("Probability that the entity will make a Kill sound. 100% will always make a sound")]
		public float Probability;
		[Tooltip("One of these sounds is played when the unit makes a kill sound.")]
		public List<AudioClipsItem> Sounds;
	}

	[System.Serializable]
	public struct Animation {
		[Tooltip("List of sounds for specific animations")]
		public List<AnimationSound> AnimationSounds;
	}

	[System.Serializable]
	public struct AnimationSound {
		[Tooltip("Animation key to play one of the sounds")]
		public AnimationClip Animation;
		[Tooltip("One of these sounds is played when the animation key is playing.")]
		public List<AudioClipsItem> Sounds;
	}

	[System.Serializable]
	public struct RandomSound {
		[Tooltip("If true, the sounds assigned here will be randomly played if the unit is selected and idle (initiated through the animation clip).\n" +
		         "            If false, these sounds will be randomly played in the given time interval if the unit is selected and not making a sound then.")]
		public bool Timed;
		[Tooltip("Minimum wait until the next RandomSound sound")]
		public float WaitMin;
		[Tooltip("Maximum wait until the next RandomSound sound")]
		public float WaitMax;
		[Tooltip("One of these sounds is played when the unit makes a random sound.")]
		public List<AudioClipsItem> Sounds;
    }
}
