/*
 * Polls every two seconds for limited gifts whose end time has passed. When it finds one, it
 * requests fresh data with RechargeGift.GetData and reports the reply through OnActionCall. A new
 * request is held back while one is outstanding (isToJava) and for 60 server-time units after the
 * last one. AddCompAction attaches the component to Singleton.Instance's GameObject unless
 * instance is already set.
 */
using LitJson;
using System;
using UnityEngine;
//限时礼包更新
public class LimitGiftReNew : MonoBehaviour
{
    public static LimitGiftReNew instance;
    bool isToJava = false;
    int toJavaTime = 0;
    public Action OnActionCall;
    void Start()
    {
        InvokeRepeating("UpdateTime", 0f, 2f);
    }

    void UpdateTime()
    {
        if (DataPort.user == null  ||DataPort.limitGift == null || isToJava== true)
        {
            return;
        }
        if (MainController.instance == null) {
            return;
        }
       
        var list = DataPort.limitGift.GetListUserChargetGift();
        bool b = false;
        if (list.Count > 0)
        {
            for (int i = 0; i < list.Count; i++)
            {
                // Gifts with an end time of -1 or 0 have no countdown. At server time 5000, a gift
                // ending at 4990 is 10 past its end and triggers a request.
                if (list[i].timeEnd == -1 || list[i].timeEnd == 0)
                {
                    continue;
                }
                int timeEnd = Singleton.Instance.curServerTime - list[i].timeEnd;
                if (timeEnd > 0)
                {
                    b = true;
                    break;
                }
            }
        }
        else if (DataPort.limitGift.endTime != -1)
        {
            // With no gifts listed, the group end time, when it is not -1, is checked the same
            // way.
            int time = Singleton.Instance.curServerTime - DataPort.limitGift.endTime;
            if (time > 0)
            {
                b = true;
            }
        }
        if (b == true)
        {
            toSeverAction();
        }
    }

    void toSeverAction()
    {
        if (Singleton.Instance.curServerTime- toJavaTime <60)
        {
            return;
        }
        isToJava = true;
        toJavaTime = Singleton.Instance.curServerTime;
        LitJson.JsonData data = new LitJson.JsonData();
        SocketController.api("RechargeGift.GetData", data, cbSever, false);

    }

    void cbSever(JsonData p){
        // The flag is cleared before the null check, so a null reply still lets polling resume.
        isToJava = false;       
        if(p == null){
            return;
        } 
        if (OnActionCall != null) {
            OnActionCall();
        }
    }

    private void OnDestroy()
    {
        if (IsInvoking("UpdateTime"))
        {
            CancelInvoke("UpdateTime");
        }

    }
    public static void AddCompAction()
    {
        if (instance)
        {
            return;
        }
     Singleton.Instance.gameObject.AddComponent<LimitGiftReNew>();
    }
}
