/*
 * Polls every two seconds once base and user data exist and invokes the timeAction and
 * OnActionCall subscribers on each poll. When skill points are below the cap and the stored
 * restore time has passed, it asks the server to restore them. Those requests are throttled to one
 * per 60 seconds of server time, and OnActionCall fires again on each non-null reply. One instance
 * is kept in the static field and attached to the Singleton object through AddCompAction.
 */
using LitJson;
using System;
using UnityEngine;

public class HeroSkillReNew : MonoBehaviour
{
    public static HeroSkillReNew instance;

    public Action timeAction;

    private float tmpT;

    public Action OnActionCall;

    /// <summary>
    /// Server time of the last restore request; it starts at 0, so the first request is held back
    /// only while server time is under 60.
    /// </summary>
    private int toJavaTime;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        base.InvokeRepeating("UpdateTime", 0f, 2f);
    }

    private void UpdateTime()
    {
        if (DataPort.BaseInit == null || DataPort.user == null)
        {
            return;
        }
        if (this.timeAction != null)
        {
            this.timeAction();
        }
        if (this.OnActionCall != null)
        {
            this.OnActionCall();
        }
        if (DataPort.user.data != null)
        {
            if (MainController.instance == null)
            {
                return;
            }
            int maxHeroSkill = DataPort.BaseInit.maxHeroSkill;
            int skillCountET = DataPort.user.data.skillCountET;
            // A zero or negative restore timestamp means no restore is pending, so nothing is
            // sent.
            if (skillCountET <= 0)
            {
                return;
            }
            if (DataPort.user.data.skillCount < maxHeroSkill && DataPort.BaseInit.renewSkillTime != -1)
            {
                int num = Singleton.Instance.curServerTime - skillCountET;
                if (num >= 0)
                {
                    this.toSeverAction();
                }
            }
        }
    }

    private void toSeverAction()
    {
        if (Singleton.Instance.curServerTime - this.toJavaTime < 60)
        {
            return;
        }
        this.toJavaTime = Singleton.Instance.curServerTime;
        JsonData data = new JsonData();
        SocketController.api("Skill.Restroe", data, new Action<JsonData>(this.cbSever), false);
    }

    private void cbSever(JsonData p)
    {
        if (p == null)
        {
            return;
        }
        if (this.OnActionCall != null)
        {
            this.OnActionCall();
        }
    }

    private void OnDestroy()
    {
        this.timeAction = null;
        HeroSkillReNew.instance = null;
        this.OnActionCall = null;
        base.CancelInvoke();
    }

    public static void AddCompAction()
    {
        // Unity's bool conversion is false for a missing or destroyed component, so a second
        // component is added only when none is live.
        if (HeroSkillReNew.instance)
        {
            return;
        }
        Singleton.Instance.gameObject.AddComponent<HeroSkillReNew>();
    }
}
