/*
 * Drives a legacy Animation component by clip name. Start sets a layer and wrap mode on each known
 * clip that exists and begins the IdleBattle loop. Update maps F1 to F8 and the number keys 6 to 0
 * to cross-fades. Every playback also spawns the particle effects that _aniFX lists for that
 * animation type. PlayComboAnimation chains clips back to back through coroutines, each delayed by
 * the total length of the clips before it. The clip-name strings in Start, GetAnimationName and
 * Update must match the clip names on the component.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// RequireComponent makes Unity add an Animation when this script is attached, so the GetComponent
/// call in Start finds one.
/// </summary>
[RequireComponent(typeof(Animation))]

public class ProjectA_MotionFX : MonoBehaviour 
{
    /// <summary>
    /// Inspector-set table that pairs an animation type with effect prefabs and their start delays.
    /// Several entries may share one type, and every matching entry fires.
    /// </summary>
    public cAnimationInfo[] _aniFX;

    /// <summary>
    /// Cached in Start and used by Update and the coroutines, so PlayComboAnimation must not run
    /// before Start.
    /// </summary>
    private Animation getAnimation;

    void Start () 
    {
        getAnimation = GetComponent<Animation>();

        // The indexer gives null for a clip the component lacks, so that block is skipped and a
        // model can be missing any of these clips.
        if (getAnimation["Idle"] != null)
        {
            // The idle and run loops sit on layer 0, below the action clips on layer 1, so an action
            // clip overrides them while it plays.
            getAnimation["Idle"].layer = 0;
            getAnimation["Idle"].wrapMode = WrapMode.Loop;
        }

        if (getAnimation["IdleBattle"] != null)
        {
            getAnimation["IdleBattle"].layer = 0;
            getAnimation["IdleBattle"].wrapMode = WrapMode.Loop;
        }

        if (getAnimation["Run"] != null)
        {
            getAnimation["Run"].layer = 0;
            getAnimation["Run"].wrapMode = WrapMode.Loop;
        }

        // ClampForever holds Death on its last frame after it ends, so it keeps overriding the
        // layer 0 loops. The Once clips below stop when they finish, which lets the loop beneath
        // show again.
        if (getAnimation["Death"] != null)
        {
            getAnimation["Death"].layer = 1;
            getAnimation["Death"].wrapMode = WrapMode.ClampForever;
        }

        if (getAnimation["Damaged"] != null)
        {
            getAnimation["Damaged"].layer = 1;
            getAnimation["Damaged"].wrapMode = WrapMode.Once;
        }

        if (getAnimation["Attack_01"] != null)
        {
            getAnimation["Attack_01"].layer = 1;
            getAnimation["Attack_01"].wrapMode = WrapMode.Once;
        }

        if (getAnimation["Attack_02"] != null)
        {
            getAnimation["Attack_02"].layer = 1;
            getAnimation["Attack_02"].wrapMode = WrapMode.Once;
        }

        if (getAnimation["Attack_03"] != null)
        {
            getAnimation["Attack_03"].layer = 1;
            getAnimation["Attack_03"].wrapMode = WrapMode.Once;
        }

        if (getAnimation["Skill_01"] != null)
        {
            getAnimation["Skill_01"].layer = 1;
            getAnimation["Skill_01"].wrapMode = WrapMode.Once;
        }

        if (getAnimation["Skill_02"] != null)
        {
            getAnimation["Skill_02"].layer = 1;
            getAnimation["Skill_02"].wrapMode = WrapMode.Once;
        }

        if (getAnimation["Skill_03"] != null)
        {
            getAnimation["Skill_03"].layer = 1;
            getAnimation["Skill_03"].wrapMode = WrapMode.Once;
        }

        if (getAnimation["Skill_04"] != null)
        {
            getAnimation["Skill_04"].layer = 1;
            getAnimation["Skill_04"].wrapMode = WrapMode.Once;
        }

        if (getAnimation["Skill_05"] != null)
        {
            getAnimation["Skill_05"].layer = 1;
            getAnimation["Skill_05"].wrapMode = WrapMode.Once;
        }

        // The character starts in the battle idle loop. F1 switches to plain Idle.
        getAnimation.Play("IdleBattle");
    }

    /// <summary>
    /// Turns an animation type into the clip name used as the component's key. Animations.Damaged
    /// has no branch here.
    /// </summary>
    public string GetAnimationName(Animations animationType)
    {
        if (animationType == Animations.Idle)
        {
            return "Idle";
        }
        else if (animationType == Animations.Run)
        {
            return "Run";
        }
        else if (animationType == Animations.IdleBattle)
        {
            return "IdleBattle";
        }
        else if (animationType == Animations.Death)
        {
            return "Death";
        }
        else if (animationType == Animations.Attack01)
        {
            return "Attack_01";
        }
        else if (animationType == Animations.Attack02)
        {
            return "Attack_02";
        }
        else if (animationType == Animations.Attack03)
        {
            return "Attack_03";
        }
        else if (animationType == Animations.Skill01)
        {
            return "Skill_01";
        }
        else if (animationType == Animations.Skill02)
        {
            return "Skill_02";
        }
        else if (animationType == Animations.Skill03)
        {
            return "Skill_03";
        }
        else if (animationType == Animations.Skill04)
        {
            return "Skill_04";
        }
        else if (animationType == Animations.Skill05)
        {
            return "Skill_05";
        }

        // Damaged and any other unlisted type end up here. A lookup with the empty name finds no
        // state, so PlayComboAnimation skips such entries.
        return string.Empty;
    }

    public void PlayParticles(Animations animationType)
    {
        if (_aniFX.Length > 0)
        {
            // The loop does not stop at the first match. Every entry with the same type spawns its
            // whole effect set.
            for (int i = 0; i < _aniFX.Length; i++)
            {
                if (_aniFX[i]._animationType == animationType)
                {
                    for (int j = 0; j < _aniFX[i]._fxSet.Length; j++)
                    {
                        // Spawned at the character's current position and rotation with no parent,
                        // so the effect stays where it appeared while the character moves.
                        GameObject particleController = Instantiate(_aniFX[i]._fxSet[j]._fxNode, transform.position, transform.rotation) as GameObject;

                        float delayTime = _aniFX[i]._fxSet[j]._fxDelayTime;

                        // Both coroutines start together. For example, with a delay of 0.3 the
                        // effect plays at 0.3 s and is destroyed at 5.3 s.
                        StartCoroutine(PlayParticleDelay(particleController, delayTime));
                        StartCoroutine(DestroyParticleDelay(particleController, delayTime));
                    }
                }
            }
        }
    }

    IEnumerator PlayParticleDelay(GameObject particle, float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        // The prefab's root must carry a ParticleSystem, or GetComponent returns null and this
        // line throws.
        particle.GetComponent<ParticleSystem>().Play();
    }

    IEnumerator DestroyParticleDelay(GameObject particle, float delayTime)
    {
        // Lifetime is fixed at five seconds after the play time, whatever the particle system's
        // own duration.
        yield return new WaitForSeconds(delayTime + 5.0f);
        Destroy(particle);
    }

    /// <summary>
    /// Schedules each clip at the summed length of the clips before it. For example, Attack_01 (0.8
    /// s), Attack_02 (0.6 s) and Attack_03 start at 0, 0.8 and 1.4 s. A missing clip is skipped and
    /// adds no delay, so the next clip takes its slot.
    /// </summary>
    public void PlayComboAnimation(Animations[] arrAnimationType)
    {
        float delayTime = 0;

        for (int i = 0; i < arrAnimationType.Length; i++)
        {
            string animationName = GetAnimationName(arrAnimationType[i]);

            if (getAnimation[animationName] != null)
            {
                StartCoroutine(PlayComboDelay(i, arrAnimationType[i], delayTime));
                delayTime += getAnimation[animationName].length;
            }
        }
    }

    IEnumerator PlayComboDelay(int i, Animations animationType, float delayTime)
    {
        string _clipName = GetAnimationName(animationType);

        yield return new WaitForSeconds(delayTime);
        // A fade time of 0 switches at once. Since the action clips share layer 1, each one
        // replaces the previous clip in the chain.
        getAnimation.CrossFade(_clipName, 0.00f);
        PlayParticles(animationType);
    }

    /// <summary>
    /// Each key is checked on its own every frame, and each plays only if its clip exists, with a
    /// 0.05 s cross-fade and the matching particles.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.F1))
        {
            if (getAnimation["Idle"] != null)
            {
                getAnimation.CrossFade("Idle", 0.05f);
                PlayParticles(Animations.Idle);
            }
        }

        if (Input.GetKeyDown(KeyCode.F2))
        {
            if (getAnimation["IdleBattle"] != null)
            {
                getAnimation.CrossFade("IdleBattle", 0.05f);
                PlayParticles(Animations.IdleBattle);
            }
        }

        if (Input.GetKeyDown(KeyCode.F3))
        {
            if (getAnimation["Run"] != null)
            {
                getAnimation.CrossFade("Run", 0.05f);
                PlayParticles(Animations.Run);
            }
        }

        if (Input.GetKeyDown(KeyCode.F4))
        {
            if (getAnimation["Death"] != null)
            {
                getAnimation.CrossFade("Death", 0.05f);
                PlayParticles(Animations.Death);
            }
        }

        // PlayParticles matches by enum value, so Damaged effects still fire here even though
        // GetAnimationName has no name for Damaged.
        if (Input.GetKeyDown(KeyCode.F5))
        {
            if (getAnimation["Damaged"] != null)
            {
                getAnimation.CrossFade("Damaged", 0.05f);
                PlayParticles(Animations.Damaged);
            }
        }

        if (Input.GetKeyDown(KeyCode.F6))
        {
            if (getAnimation["Attack_01"] != null)
            {
                getAnimation.CrossFade("Attack_01", 0.05f);
                PlayParticles(Animations.Attack01);
            }
        }

        if (Input.GetKeyDown(KeyCode.F7))
        {
            if (getAnimation["Attack_02"] != null)
            {
                getAnimation.CrossFade("Attack_02", 0.05f);
                PlayParticles(Animations.Attack02);
            }
        }

        if (Input.GetKeyDown(KeyCode.F8))
        {
            if (getAnimation["Attack_03"] != null)
            {
                getAnimation.CrossFade("Attack_03", 0.05f);
                PlayParticles(Animations.Attack03);
            }
        }

        // Number keys 6, 7, 8, 9 and 0 map in order to Skill_01 through Skill_05.
        if (Input.GetKeyDown(KeyCode.Alpha6))
        {
            if (getAnimation["Skill_01"] != null)
            {
                getAnimation.CrossFade("Skill_01", 0.05f);
                PlayParticles(Animations.Skill01);
            }
        }

        if (Input.GetKeyDown(KeyCode.Alpha7))
        {
            if (getAnimation["Skill_02"] != null)
            {
                getAnimation.CrossFade("Skill_02", 0.05f);
                PlayParticles(Animations.Skill02);
            }
        }

        if (Input.GetKeyDown(KeyCode.Alpha8))
        {
            if (getAnimation["Skill_03"] != null)
            {
                getAnimation.CrossFade("Skill_03", 0.05f);
                PlayParticles(Animations.Skill03);
            }
        }

        if (Input.GetKeyDown(KeyCode.Alpha9))
        {
            if (getAnimation["Skill_04"] != null)
            {
                getAnimation.CrossFade("Skill_04", 0.05f);
                PlayParticles(Animations.Skill04);
            }
        }

        if (Input.GetKeyDown(KeyCode.Alpha0))
        {
            if (getAnimation["Skill_05"] != null)
            {
                getAnimation.CrossFade("Skill_05", 0.05f);
                PlayParticles(Animations.Skill05);
            }
        }
    }
}
