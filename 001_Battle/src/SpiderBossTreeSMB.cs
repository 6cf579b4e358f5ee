/*
 * Animator state behaviour that fires the IdleChange trigger at random intervals while the
 * animator stays in this state.
 */
using UnityEngine;
using AssetBundles;

public class SpiderBossTreeSMB : CustomSMB
{
    public float rangeStartTime;
    public float rangeEndTime = 15f;
    public float waitNextRandom = 2f;

    private float changeTime = 3f;
    private float lastChangeTime;
    private bool doChangeIdle = false;

    public float currentTime;
    private bool firstEnter = true;

    /// <summary>
    /// 随机播放首次进入
    /// </summary>
    /// <param name="animator"></param>
    /// <param name="stateInfo"></param>
    /// <param name="layerIndex"></param>
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, stateInfo, layerIndex);
        // Only the first entry arms a delay between 1 and 15 seconds; later entries keep the
        // running timer and the pending delay, because currentTime advances only during state
        // updates.
        if (firstEnter)
        {
            changeTime = Random.Range(1f, 15f);
            currentTime = Time.time;
            lastChangeTime = currentTime;
            doChangeIdle = true;
            firstEnter = false;
        }
    }

    /// <summary>
    /// 判断表情播放时间
    /// </summary>
    /// <param name="animator"></param>
    /// <param name="stateInfo"></param>
    /// <param name="layerIndex"></param>
    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateUpdate(animator, stateInfo, layerIndex);

        currentTime += Time.deltaTime;

        // Cycle: fire the trigger, wait waitNextRandom seconds, then pick a new delay between
        // rangeStartTime and rangeEndTime. With the defaults and a pick of 6, triggers come about
        // 8 seconds apart.
        if (doChangeIdle && currentTime - lastChangeTime > changeTime)
        {
            animator.SetTrigger("IdleChange");
            doChangeIdle = false;
            lastChangeTime = currentTime;
        }
        if (!doChangeIdle && currentTime - lastChangeTime > waitNextRandom)
        {
            changeTime = Random.Range(rangeStartTime, rangeEndTime);
            lastChangeTime = currentTime;
            doChangeIdle = true;
        }
    }
}
