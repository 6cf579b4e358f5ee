/*
 * Every 2 seconds, collects the user's level-0 rides whose hatchTime has been reached and reports
 * their ids to the server through Ride.hatchEnd. The server reply goes to OnActionCall, and null
 * replies are dropped. Reports need requestToServer and are limited to one per 60 server seconds.
 * AddCompAction adds the single instance to Singleton's GameObject if none exists yet.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;
public class RideHatchReNew : MonoBehaviour {
    public static RideHatchReNew instance;

    public Action timeAction;
    private float tmpT = 0f;
    public Action<JsonData> OnActionCall;
    /// <summary>
    /// Server time of the last Ride.hatchEnd request, used to throttle reports.
    /// </summary>
    private int toJavaTime = 0;

    public bool requestToServer = true;

    void Awake() {
        instance = this;
    }

    void Start() {
        InvokeRepeating("UpdateTime", 0f, 2.0f);
    }

    void UpdateTime() {
        if(DataPort.user == null) { return; }
        if(DataPort.ride.GetUserRides().Count <= 0) { return; }
        int curTime = Singleton.Instance.curServerTime;
        // Keeps level-0 rides with hatchTime at or before now. With hatchTime 1000 and curTime
        // 1000 the difference is 0, so the ride is included.
        List<User_ride> listRides = DataPort.ride.GetUserRides().FindAll((d) => d.lv == 0 && !((d.hatchTime - curTime) > 0));
        if(listRides.Count > 0 && requestToServer) {
            //通知时间到了，且是来自用户发起的界面打开
            toSeverAction(listRides);
        }
    }

    public void Play() {
        
    }

    public void Stop() {
        
    }

    private void toSeverAction(List<User_ride> listRides) {
        if(MainController.instance == null) {
            return;
        }
        // With the last request at 1000, a call at 1059 returns early and a call at 1060 sends.
        if(Singleton.Instance.curServerTime - toJavaTime < 60) {
            return;
        }
        toJavaTime = Singleton.Instance.curServerTime;
        JsonData json = new JsonData();
        List<string> s = new List<string>();
        foreach(User_ride r in listRides) {
            s.Add(r.rid.ToString());
        }
        // All due rids go in one request as a comma-joined string.
        json["rid"] = s.ToArray().ToString(",");
        SocketController.api("Ride.hatchEnd", json, cbSever, false);
    }

    private void cbSever(JsonData p) {
        if(p == null) {
            return;
        }
        OnActionCall?.Invoke(p);
    }

    void OnDestroy() {
        timeAction = null;
        instance = null;
        OnActionCall = null;
        CancelInvoke();
    }

    public static void AddCompAction() {
        if(instance) {
            return;
        }
        Singleton.Instance.gameObject.AddComponent<RideHatchReNew>();
    }
}
