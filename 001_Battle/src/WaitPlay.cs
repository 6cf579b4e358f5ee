/*
 * Waits for a delay, plays the Animation and Animator components and the child particle systems,
 * waits until they finish, and then closes itself. Timing comes from m_deltaTime, which Update
 * advances only while a run is in progress and not paused. Every enable and start resets the timer
 * and launches the Run coroutine again. Close either deactivates the object or only disables this
 * component, depending on m_Remove. SetSpeed scales the start delay and the animation playback
 * speed.
 */
using System.Collections;
using UnityEngine;

public class WaitPlay : MonoBehaviour
{
    /// <summary>
    /// Delay before playback, in seconds of accumulated time, divided by the speed.
    /// </summary>
    public float m_WaitTime;

    public bool m_Animation;
    public bool m_Particle;
    bool isLoad;

    /// <summary>
    /// When above zero, a separate coroutine closes the effect after this many scaled seconds,
    /// whether or not playback has finished.
    /// </summary>
    public float RunTime = -1.0f;

    bool isRun;

    protected bool m_bRun = false;

    /// <summary>
    /// Close deactivates the object when this is true and only disables this component when it is
    /// false.
    /// </summary>
    public bool m_Remove = true;

    private float m_deltaTime = 0;
    private float m_AnimTime = 0;
    private float m_Speed = 1.0f;
    private bool m_bPause = false;

    void Awake()
    {
        // Caches the particle systems, then stops all animation and clears all particles, so
        // nothing plays before the delay.
        m_Awake();
    }
    void m_Awake()
    {
        InitEmitters();
        StopAllAnim();
        CleanAllParticle();
    }
    void OnEnable()
    {
        // On first activation both OnEnable and Start call Reset, so Run is started twice.
        Reset();
    }
    void Start()
    {
        Reset();
    }
    public void Reset()
    {
        // Zeroes the timer, stops and clears everything, and restarts Run. isRun goes false first,
        // so the new coroutine is allowed through its guard.
        m_bRun = true;
        isRun = false;
        enabled = true;
        m_deltaTime = 0;
        StopAllAnim();
        CleanAllParticle();
        gameObject.SetActive(true);
        StartCoroutine(Run(isLoad));
    }

    private IEnumerator Run(bool _load)
    {
        if (!isRun)
        {
            isRun = true;
            if (m_WaitTime > 0)
            {
                float sTime = m_deltaTime;
                // The delay is counted in accumulated time divided by speed; for example a wait of
                // 2 at speed 2 needs 1 second, and pausing stretches it.
                while (m_deltaTime < sTime + m_WaitTime / m_Speed)
                {
                    // Every wait loop leaves early when isLoad differs from the value passed in,
                    // and then the later steps are skipped.
                    if (_load != isLoad) break;
                    yield return null;
                }
            }
            if (_load == isLoad)
            {
                if (RunTime > 0)
                {
                    StartCoroutine(WaitClose(RunTime));
                }
                if (m_Animation)
                {
                    m_AnimTime = PlayAllAnim(string.Empty);
                }
                if (m_Particle)
                {
                    PlayAllParticle();
                }
                // Animation waiting starts half a second in, and the loop measures the clip length
                // from when the clip began.
                float aTime = m_deltaTime;
                yield return new WaitForSeconds(0.5f);
                while (m_Animation && m_deltaTime < aTime + m_AnimTime)
                {
                    if (isLoad != _load) break;
                    yield return null;
                }
                // Waits until no cached particle system, or its children, is still alive.
                while (m_Particle && CheckIsAlive())
                {
                    if (isLoad != _load) break;
                    yield return null;
                }
                if (isLoad == _load)
                {
                    // When the effect ends naturally, Close runs here; a RunTime timeout can also
                    // call it.
                    Close();
                }
            }
        }
    }

    void Update()
    {
        if (m_bRun)
        {
            // Time is added only while a run is in progress and not paused, so Pause freezes every
            // wait counted by m_deltaTime.
            if (m_bPause || !isRun) { return; }
            m_deltaTime += Time.deltaTime;
        }
    }
    public void Pause()
    {
        m_bPause = true;
    }
    public void Resume()
    {
        m_bPause = false;
    }
    public void SetSpeed(float newSpd)
    {
        m_Speed = newSpd;
    }

    private IEnumerator WaitClose(float rTime)
    {
        if (rTime > 0)
            yield return new WaitForSeconds(rTime);
        Close();
    }
    protected virtual void Close()
    {
        m_bRun = false;
        if (m_Remove)
        {
            gameObject.SetActive(false);
        }
        else
        {
            enabled = false;
        }
    }
    #region ANIM/粒子
    public bool RUN
    {
        get { return m_bRun; }
    }
    Animation[] anims;
    Animator animator;

    bool m_bInitAnim = false;
    /// <summary>
    /// Caches the components only once, so Animation components added later are not found.
    /// </summary>
    void InitAnim() { if (!m_bInitAnim) { m_bInitAnim = true; anims = gameObject.GetComponentsInChildren<Animation>(); animator = gameObject.GetComponent<Animator>(); } }
    /// <summary>
    /// Returns the longest length among the child clips and the Animator's current layer-0 state;
    /// for example clips of 1.2 and 0.8 seconds give 1.2.
    /// </summary>
    float PlayAllAnim(string animName)
    {
        if (!m_bInitAnim) { InitAnim(); }
        float pTime = 0;
        Animation anim = null;
        for (int i = 0; i < anims.Length; i++)
        {
            anim = anims[i];
            if (anim != null)
            {
                if (animName != string.Empty)
                {
                    anim.Play(animName);
                }
                else
                {
                    anim.Play();
                }
                if (anim.clip != null)
                {
                    // Plays each clip at m_Speed, but the length it reports is the clip's own
                    // length, not scaled by speed.
                    anim[anim.clip.name].speed = m_Speed;
                    if (anim.clip.length > pTime)
                    {
                        pTime = anim.clip.length;
                    }
                }

            }
        }

        if (animator)
        {
            // Restores the Animator's speed, which StopAllAnim set to 0 to freeze it.
            animator.speed = 1.0f * m_Speed;
            var ani = animator.GetCurrentAnimatorStateInfo(0);
            if (ani.length > pTime)
            {
                pTime = ani.length;
            }
        }


        return pTime;
    }
    public void StopAllAnim()
    {
        if (!m_bInitAnim) { InitAnim(); }
        Animation anim = null;
        for (int i = 0; i < anims.Length; i++)
        {
            anim = anims[i];
            if (anim != null)
            {
                // Turns off automatic play so a reactivated object does not start its clip before
                // the delay.
                anim.playAutomatically = false;
                anim.Stop();
            }
        }
        var temp = gameObject.GetComponent<Animator>();
        if (temp)
        {
            temp.speed = 0.0f;
        }
    }
    ParticleSystem[] m_emitters = new ParticleSystem[0];
    void InitEmitters() { m_emitters = gameObject.GetComponentsInChildren<ParticleSystem>(); }
    bool CheckIsAlive()
    {
        if (m_emitters == null) { InitEmitters(); }
        foreach (ParticleSystem m_system in m_emitters)
        {
            if (m_system != null && m_system.IsAlive(false))
            {
                return true;
            }
        }
        return false;
    }
    void PlayAllParticle()
    {
        if (m_emitters == null) { InitEmitters(); }
        foreach (ParticleSystem particle in m_emitters)
        {
            if (particle != null)
            {
                particle.Play(false);
            }
        }
    }
    void StopAllParticle()
    {
        if (m_emitters == null) { InitEmitters(); }
        foreach (ParticleSystem particle in m_emitters)
        {
            if (particle != null)
            {
                particle.Stop(false);
            }
        }
    }
    void CleanAllParticle()
    {
        if (m_emitters == null) { InitEmitters(); }
        foreach (ParticleSystem particle in m_emitters)
        {
            if (particle != null)
            {
                particle.Clear(false);
                particle.Stop();
            }
        }
    }
    #endregion
}
