/*
 * Runs one HTTP GET through Unity's WWW as a coroutine that is started on another MonoBehaviour,
 * then hands the body text to the callback set by CallServer. A request that errors, or that takes
 * OutTime seconds or more, also invokes that callback, but with an empty string, so callers treat
 * empty as failure. Count tracks requests in flight across all instances, while isReceived and
 * OnCallOver belong to each instance, so one Responder should carry one request at a time.
 */
using System;
using System.Collections;
using UnityEngine;

namespace com.pelsalio.starsdk
{
    public class Responder : MonoBehaviour
    {
        // web请求超时时间
        public static int OutTime = 20;
        // 是否连接
        [HideInInspector]
        public bool IsConnect = false;
        public Action<string> OnCallOver;
        public static int Count = 0;

        public static int tsig = 0;

        private bool isReceived = false;

        protected bool IsShowArguments = true;


        public void CallServer(MonoBehaviour go, string url, Action<string> _OnCallOver)
        {
            this.OnCallOver = _OnCallOver;
            go.StartCoroutine(CallServer2(url));
        }

        // HTTP访问
        public IEnumerator CallServer2(string url)
        {

            WWW www = new WWW(url);
            
            Count += 1;
            
            float SendTime = Time.time;
            
            isReceived = true;
            // Polls once per frame; Time.time is scaled game time, so a time scale of zero stops
            // the timeout from advancing.
            while (!www.isDone)
            {
                if (Time.time >= SendTime + OutTime)
                {
                    isReceived = false;
                    break;
                }
                yield return null;
            }

            Debug.Log("OK");

            // A timed-out request is still not done at this point, which also marks it as failed.
            if (www.error != null || !www.isDone)
            {
                isReceived = false;
            }

            Debug.Log("-- WWW : " + (www.isDone && www.text != null ? www.text.Length : 0) + " chars");

            if (this.isReceived)
            {
                this.HandleData(www.text);
            }
            else
            {
                this.CallOver();
            }

            Count -= 1;
            www = null;
            
        }


        // 处理结果
        public void HandleData(string resultStr)
        {
            if (OnCallOver != null)
            {
                this.OnCallOver(resultStr);
            }
        }

        /// <summary>
        /// 连接失败
        /// </summary>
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
}
