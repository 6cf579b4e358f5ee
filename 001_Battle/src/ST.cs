/*
 * Runs endless server call loops that take uid values from a counter and send one request per
 * tick, gated by the static isOpen flag. T returns false while isOpen is false; otherwise it
 * builds an ST and starts TestLogin on the main-thread dispatcher. TestLogin, TestR, TestFS and
 * TestFE fill device fields from DeviceInfo and session fields from UserVO, then call a
 * SocketServer method with the counter as uid. TestB sends a fixed d string through
 * SocketController.api2. Test starts only TestLogin, and onTestAPIEnd discards each response.
 */
using System;
using System.Collections;
using static VelvaRaSDK;
using LitJson;
using Server;
using UniRx;
using UnityEngine;

public class ST : MonoBehaviour
{
    /// <summary>
    /// False by default; T does nothing and returns false until this is set to true.
    /// </summary>
    public static bool isOpen = false;

    public ST()
    {
    }

    public void Test(string api)
    {
        // api is not used, and the same login loop starts regardless. The coroutine runs on
        // UniRx's MainThreadDispatcher, not on this instance.
        MainThreadDispatcher.StartCoroutine(TestLogin());
    }

    public static bool T(string api)
    {
        if (!isOpen)
        {
            return false;
        }
        var st = new ST();
        st.Test(api);
        return true;
    }

    IEnumerator TestR()
    {
        var dif0 = DeviceInfo.deviceInfo;
        int ccc = 202744;
        // TestR never wraps its counter, so uid rises by one per 0.05-second tick from 202745 with
        // no upper bound.
        while (true)
        {
            ccc++;

            yield return new WaitForSeconds(0.05f);

            JsonData parms = new JsonData();
            parms["deviceid"] = dif0.deviceid;
            parms["SystemHardward"] = dif0.SystemHardward;
            parms["SystemSoftware"] = dif0.SystemSoftware;
            parms["resolution"] = dif0.resolution;
            parms["network"] = dif0.network;
            parms["TelcomOper"] = dif0.TelcomOper;

            parms["name"] = PlayerPrefs.GetString(GamePrefs.GameAccount.ToString());

            parms["uid"] = string.Empty + ccc;
            parms["openid"] = "0";
            parms["channelid"] = UserVO.channelid;
            parms["sessionkey"] = UserVO.sessionkey;
            parms["zoneid"] = UserVO.zoneid;
            parms["dsessionkey"] = UserVO.dsessionkey;
            parms["RSize"] = TimerGlobal.SEVER_TIME;
            parms["acid"] = SDKConnect.ACID;

            // The stored account name set above is replaced here with "Player" plus the counter.
            parms["name"] = "Player" + ccc;
            parms["roleId"] = 1001;
            SocketServer.Call("Main.register", parms, onTestAPIEnd);
            Debug.LogError("*******************ITestAPI[" + DateTime.Now + "]" + parms.ToJson());
        }
    }

    IEnumerator TestLogin()
    {
        // Device info is read once before the loop, so every request reuses the same device
        // fields; only uid changes.
        var dif0 = DeviceInfo.deviceInfo;
        int ccc = 200040;
        while (true)
        {
            ccc++;

            // uid cycles from 200041 to 202601; e.g. after 202601 the next increment gives 202602,
            // which resets to 200040 and is sent as is.
            if (ccc >= 202602)
            {
                ccc = 200040;
            }

            // Because WaitForSeconds resumes at most once per frame, this loop sends at most one
            // call per frame.
            yield return new WaitForSeconds(0.01f);

            JsonData parms = new JsonData();
            parms["deviceid"] = dif0.deviceid;
            parms["SystemHardward"] = dif0.SystemHardward;
            parms["SystemSoftware"] = dif0.SystemSoftware;
            parms["resolution"] = dif0.resolution;
            parms["network"] = dif0.network;
            parms["TelcomOper"] = dif0.TelcomOper;

            parms["name"] = PlayerPrefs.GetString(GamePrefs.GameAccount.ToString());

            parms["uid"] = string.Empty + ccc;
            parms["openid"] = "0";
            parms["channelid"] = UserVO.channelid;
            parms["sessionkey"] = UserVO.sessionkey;
            parms["zoneid"] = UserVO.zoneid;
            parms["dsessionkey"] = UserVO.dsessionkey;
            parms["RSize"] = TimerGlobal.SEVER_TIME;
            parms["acid"] = SDKConnect.ACID;
            SocketServer.Call("Main.test", parms, onTestAPIEnd);
            // Each request is logged at error level with the local time and the full JSON.
            Debug.LogError("*******************ITestAPI[" + DateTime.Now + "]" + parms.ToJson());
        }
    }

    IEnumerator TestB()
    {
        var dif0 = DeviceInfo.deviceInfo;
        int ccc = 200040;
        while (true)
        {
            ccc++;

            if (ccc >= 202602)
            {
                ccc = 200040;
            }

            yield return new WaitForSeconds(0.05f);

            JsonData parms = new JsonData();
            // TestB sends only this fixed d payload and the uid, without device or session fields.
            parms["d"] = "2|-13|-1.8|1.6||,,,|4";
            parms["uid"] = string.Empty + ccc;
            SocketController.api2("W.B2", parms, onTestAPIEnd);
            Debug.LogError("*******************ITestAPI[" + DateTime.Now + "]" + parms.ToJson());
        }
    }

    IEnumerator TestFS()
    {
        var dif0 = DeviceInfo.deviceInfo;
        int ccc = 202744;
        while (true)
        {
            ccc++;

            // TestFS and TestFE cycle uid from 202745 to 212743, resetting to 202744 when the
            // counter reaches 212744.
            if (ccc >= 212744)
            {
                ccc = 202744;
            }

            yield return new WaitForSeconds(0.05f);

            JsonData parms = new JsonData();
            parms["deviceid"] = dif0.deviceid;
            parms["SystemHardward"] = dif0.SystemHardward;
            parms["SystemSoftware"] = dif0.SystemSoftware;
            parms["resolution"] = dif0.resolution;
            parms["network"] = dif0.network;
            parms["TelcomOper"] = dif0.TelcomOper;

            parms["name"] = PlayerPrefs.GetString(GamePrefs.GameAccount.ToString());

            parms["uid"] = string.Empty + ccc;
            parms["openid"] = "0";
            parms["channelid"] = UserVO.channelid;
            parms["sessionkey"] = UserVO.sessionkey;
            parms["zoneid"] = UserVO.zoneid;
            parms["dsessionkey"] = UserVO.dsessionkey;
            parms["RSize"] = TimerGlobal.SEVER_TIME;
            parms["acid"] = SDKConnect.ACID;

            // Every uid requests the same cid, 1011.
            parms["cid"] = 1011;
            SocketServer.Call("Copy.goFight", parms, onTestAPIEnd);
            Debug.LogError("*******************ITestAPI[" + DateTime.Now + "]" + parms.ToJson());
        }
    }

    IEnumerator TestFE()
    {
        var dif0 = DeviceInfo.deviceInfo;
        int ccc = 202744;
        while (true)
        {
            ccc++;

            if (ccc >= 212744)
            {
                ccc = 202744;
            }

            yield return new WaitForSeconds(0.05f);

            JsonData parms = new JsonData();
            parms["deviceid"] = dif0.deviceid;
            parms["SystemHardward"] = dif0.SystemHardward;
            parms["SystemSoftware"] = dif0.SystemSoftware;
            parms["resolution"] = dif0.resolution;
            parms["network"] = dif0.network;
            parms["TelcomOper"] = dif0.TelcomOper;

            parms["name"] = PlayerPrefs.GetString(GamePrefs.GameAccount.ToString());

            parms["uid"] = string.Empty + ccc;
            parms["openid"] = "0";
            parms["channelid"] = UserVO.channelid;
            parms["sessionkey"] = UserVO.sessionkey;
            parms["zoneid"] = UserVO.zoneid;
            parms["dsessionkey"] = UserVO.dsessionkey;
            parms["RSize"] = TimerGlobal.SEVER_TIME;
            parms["acid"] = SDKConnect.ACID;

            parms["cid"] = 1011;

            // The end request carries fixed star, awards and win values, identical for every uid.
            parms["star"] = "1,1,1";
            parms["awards"] = "1,2,0,0";
            parms["win"] = 1;

            SocketServer.Call("Copy.endFight", parms, onTestAPIEnd);
            Debug.LogError("*******************ITestAPI[" + DateTime.Now + "]" + parms.ToJson());
        }
    }

    /// <summary>
    /// Shared response handler for all loops; it ignores the JsonData it receives.
    /// </summary>
    public void onTestAPIEnd(JsonData js)
    {
    }
}
