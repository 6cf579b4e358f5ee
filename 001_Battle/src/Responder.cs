/*
 * Fetches a URL with WWW and hands the response text to one stored callback, or an empty string on
 * error or timeout. CallServer runs the request coroutine on SoundManage.single rather than on
 * this component, and the static Count tracks requests in flight.
 */
using System.Security.Cryptography;
using System.ComponentModel.Design;
using System.Security.Cryptography.X509Certificates;
using System;
using UnityEngine;
using System.Collections;

public class Responder : MonoBehaviour
{

    [HideInInspector]
    public bool IsConnect;
    // 强制最大等待时间
    public static int OutTime = 20;
    // 回调方法
    public Action<string> OnCallOver;

    // 服务器地址
    private string ServerUrl = string.Empty;
    // 注册沙盘时的发送流编码是否压缩
    private bool iscompression = true;

    public static int Count;

    public static int tsig;

    // 返回值是否接收
    private bool isReceived;

    // 是否输出

    protected bool IsShowArguments = true;

    // 架链接服务器
    public void CallServer(string url, Action<string> _OnCallOver)
    {
        OnCallOver = _OnCallOver;
        SoundManage.single.StartCoroutine(CallServer2(url));
    }

    public IEnumerator CallServer2(string url)
    {
        WWW www = new WWW(url);

        Count++;
        float SendTime = Time.time;
        // Treated as received until the timeout or an error clears it.
        this.isReceived = true;

        while (!www.isDone)
        {
            // Checks every frame, and after OutTime seconds of game time (20 by default) it stops
            // waiting for the download.
            if (Time.time >= SendTime + Responder.OutTime)
            {
                this.isReceived = false;
                break;
            }
            yield return null;
        }



        Debug.Log("OK");
        // A request cut off by the timeout is still not done, so it also ends in CallOver.
        if (www.error != null || !www.isDone)
        {
            this.isReceived = false;
        }
        Debug.Log("-- WWW : " + www.text);

        if (isReceived)
        {
            HandleData(www.text);
        }
        else
        {
            CallOver();
        }
        Count--;
        www = null;
    }

    // 处理返回值
    public void HandleData(string resultStr)
    {
        if (OnCallOver != null)
        {
            OnCallOver(resultStr);
        }
    }

    // 服务器返回失败或者超时时回调空字符串
    protected virtual void CallOver()
    {
        if (OnCallOver != null)
        {
            OnCallOver(string.Empty);
        }
    }

    public virtual void Close()
    {
        Destroy(this);
    }
}
