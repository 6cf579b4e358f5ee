/*
 * Watches one role each time CheckAnmationStuck is called and unsticks it. A dead role lying on
 * the ground still in a non-Stand state is forced through its death action. Separately, a role
 * whose x position and animation progress both stay frozen for long enough is reset. A dead role
 * is reset through its death action when dieDisappear is set. A living role is reset to Idle, and
 * its AI re-decides when it is automatic.
 */
using DB;
using Battle;
using UnityEngine;
public class CheckRoleAnimation
{
    /// <summary>
    /// Counted in calls, not seconds. With one call per frame, the position must stay frozen for 60
    /// frames before the animation progress is checked.
    /// </summary>
    const int TIME_CHECK = 60;
    RoleBase role;
    int timeCheck0;
    int timeCheck1;
    float normalizedTimeLast;
    int checktime;
    public CheckRoleAnimation(RoleBase _role)
    {
        this.role = _role;
    }
    /// <summary>
    /// 检测是否卡死
    /// </summary>
    public void CheckAnmationStuck()
    {
        if (!needCheack)
        {
            return;
        }

        // Every 15 such checks, a dead role on the ground that is not Standing while playing Idle,
        // Run or Hit1 is forced to die. The counter then restarts, whatever the clip was.
        if (role.IsInGround() && role.Data.hp == 0)
        {
            checktime++;
            if (role.currentState != Battle.Enum.PossibleStates.Stand && checktime >= 15)
            {
                AnimatorClipInfo[] currentClipInfo = role.animator.GetCurrentAnimatorClipInfo(0);
                AnimationClip nowClip = null;

                if (currentClipInfo != null && currentClipInfo.Length >= 1)
                {
                    nowClip = currentClipInfo[0].clip;
                    if (nowClip.name == "Idle" || nowClip.name == "Run" || nowClip.name == "Hit1" )
                    {
                        role.DeathAction(true);
                        role.currentState = Battle.Enum.PossibleStates.Stand;
                    }
                }
                checktime = 0;
            }

        }
        // Any horizontal movement since xLast clears all counters and the stored progress.
        if (role.m_transform.position.x == role.xLast)
        {
            timeCheck0++;
        }
        else
        {
            Reset();
        }
        if (timeCheck0 < TIME_CHECK)
        {
            return;
        }
        AnimatorStateInfo info0 = role.animator.GetCurrentAnimatorStateInfo(0);
        // A looping clip on a living role is treated as normal idling, not as being stuck.
        if (info0.loop && !role.IsDie)
        {
            Reset();
            return;
        }
        // The progress is clamped to 1, so a finished clip reads the same value on every call.
        float normalizedTime = Mathf.Min(info0.normalizedTime, 1);
        // Zero means no progress has been recorded yet. A clip truly at 0 is simply recorded again
        // on the next call.
        if (normalizedTimeLast == 0)
        {
            normalizedTimeLast = normalizedTime;
        }
        if (normalizedTimeLast == normalizedTime)
        {
            timeCheck1++;
        }
        else
        {
            Reset();
        }
        if (timeCheck1 < TIME_CHECK)
        {
            return;
        }
        // Counting from the first frozen call, timeCheck0 reaches 60 on call 60 and timeCheck1
        // reaches 60 on call 119. So the stuck reset fires after 119 consecutive calls with both
        // position and progress frozen.
        Reset(true);
    }


    bool needCheack
    {
        get
        {
            if (role.Data == null)
                return false;
            return true;
        }
    }

    /// <summary>
    /// Clearing the counters always happens. The recovery actions run only when stuck is true.
    /// </summary>
    private void Reset(bool stuck = false)
    {
        timeCheck0 = 0;
        timeCheck1 = 0;
        normalizedTimeLast = 0;
        if (stuck)
        {
            if (role.IsDie)
            {
                if (role.Data.dieDisappear)
                {
                    role.DeathAction(true);
                }
            }
            else
            {
                role.SetStatusNow(RoleAni.Idle.ToString());
                if (role.aiM.isAuto)
                {
                    role.aiM.Change();
                }
            }
        }
    }
}
