/*
 * Wraps an IK-driven character and remembers the last animation state it was given. When the
 * character is reset, switched on, or started through the delayed coroutine, it replays that state
 * and puts the inertia bodies back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using RootMotion.FinalIK;

public class avatar : MonoBehaviour
{
    public avatar_type type;

    public Animator anim;
    public string current_anim;
    public FullBodyBipedIK ik;
    public Inertia inertia;
    public LookAtIK look_at;

    public void Reset()
    {
        inertia.ResetBodies();
        anim.Play(current_anim);
    }
    public void turn_off()
    {
        
        gameObject.SetActive(false);
    }
    public void turn_on()
    {
        gameObject.SetActive(true);
        anim.Play(current_anim);
        inertia.ResetBodies();
    }

    /// <summary>
    /// Must be run with StartCoroutine. It waits for the end of the frame, then replays the stored
    /// state and turns inertia back on.
    /// </summary>
    public IEnumerator interia_delay()
    {
        yield return new WaitForEndOfFrame();
        anim.Play(current_anim);
        inertia.enabled = true;
    }

}
