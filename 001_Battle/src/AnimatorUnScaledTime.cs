/*
 * Runs the animators and particle systems under this object on real time, so they keep moving when
 * the game's time scale is slowed or paused. Awake records each child Animator's update mode and
 * switches it to UnscaledTime. It also records each child ParticleSystem with its active state and
 * starts it. Each Update then advances the active systems by the real seconds since the last
 * frame. OnDestroy puts the recorded animator modes back, and the static Add and Remove attach or
 * destroy the component.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnimatorUnScaledTime : MonoBehaviour
{
    class ParticleVo
    {
        public ParticleSystem p;
        public bool activeInHierarchy;
        public ParticleVo(ParticleSystem _p, bool _a)
        {
            p = _p;
            activeInHierarchy = _a;
        }
    }

    /// <summary>
    /// Real time of the previous Update; the gap to the current real time is the step each frame.
    /// </summary>
    double lastTime;
    /// <summary>
    /// Each child animator's update mode from before the switch, so OnDestroy can restore it.
    /// </summary>
    Dictionary<Animator, AnimatorUpdateMode> ans = new Dictionary<Animator, AnimatorUpdateMode>();
    List<ParticleVo> particles;
    
    void Awake()
    {
        lastTime = Time.realtimeSinceStartup;
        SetDataAnimator();
        SetDataParticle();
    }

    void SetDataAnimator()
    {
        ans.Clear();

        // Passing true also collects inactive children, so objects enabled later are already
        // covered.
        Animator[] anis = GetComponentsInChildren<Animator>(true);
        for (int i = 0, l = anis.Length; i < l; i++)
        {
            ans.Add(anis[i], anis[i].updateMode);
            anis[i].updateMode = AnimatorUpdateMode.UnscaledTime;
        }
    }

    void SetDataParticle()
    {
        if (particles == null)
        {
            particles = new List<ParticleVo>();
        }
        else
        {
            particles.Clear();
        }
        
        ParticleSystem[] ps = GetComponentsInChildren<ParticleSystem>(true);
        for (int i = 0, l = ps.Length; i < l; i++)
        {
            // The active state is snapshotted here so Update can detect when a system is shown or
            // hidden.
            particles.Add(new ParticleVo(ps[i], ps[i].gameObject.activeInHierarchy));
            ps[i].Play(false);
        }
    }

    void Update()
    {
        // For example, a previous time of 10.000 and a current time of 10.016 give a 0.016 s step,
        // even when Time.timeScale is 0.
        float deltaTime = Time.realtimeSinceStartup - (float)lastTime;       
        if (particles != null)
        {
            for (int i = 0, l = particles.Count; i < l; i++)
            {
                ParticleVo pv = particles[i];
                if (pv.p.gameObject.activeInHierarchy != pv.activeInHierarchy)
                {
                    // The stored flag is flipped to the new state, and the system is restarted
                    // from empty so it does not resume with stale particles.
                    pv.activeInHierarchy = !pv.activeInHierarchy;
                    ResetParitcle(pv.p);
                }
                if (pv.activeInHierarchy)
                {
                    // Advances only this system, without restarting; child systems have their own
                    // entries in the list and advance themselves.
                    pv.p.Simulate(deltaTime, false, false);
                }
            }
        }
        lastTime = Time.realtimeSinceStartup;
    }

    void ResetParitcle(ParticleSystem p)
    {
        p.Stop();
        p.Clear();
        p.Play(false);
    }

    void OnDestroy()
    {
        foreach (KeyValuePair<Animator, AnimatorUpdateMode> pair in ans)
        {
            if (pair.Key.isActiveAndEnabled)//attached to null obj
            {
                pair.Key.updateMode = pair.Value;
            }
        }
    }

    /// <summary>
    /// Adds the component only if none is present, so repeated calls leave a single instance.
    /// </summary>
    public static void Add(GameObject gobj)
    {
        AnimatorUnScaledTime unscaledTime = gobj.GetComponent<AnimatorUnScaledTime>();
        if (unscaledTime == null)
        {
            unscaledTime = gobj.AddComponent<AnimatorUnScaledTime>();
        }
    }

    public static void Remove(GameObject gobj)
    {
        AnimatorUnScaledTime unscaledTime = gobj.GetComponent<AnimatorUnScaledTime>();
        if (unscaledTime != null)
        {
            // Destroying the component runs OnDestroy, which puts the animators back on their
            // recorded update modes.
            GameObject.Destroy(unscaledTime);
        }
    }
}
