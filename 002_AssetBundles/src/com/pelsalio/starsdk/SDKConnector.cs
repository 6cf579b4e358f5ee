/*
 * Drives the Android Java plugin named by STAR_SDK. Init passes this GameObject's name to the
 * plugin, and the private CallBack methods take its string results. Each handler parses JSON in
 * which a "code" of "0" means success, then forwards the outcome to the callback object set by
 * SetCallBack. IsSDK stays false while ACId is "1", its value until an init result supplies
 * another acid, and most calls then return without reaching the plugin. Login finishes with an
 * HTTP check through a Responder, and only the server's reply reaches LoginCallback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Runtime.InteropServices;
using LitJson;

namespace com.pelsalio.starsdk
{
    public class SDKConnector : MonoBehaviour
    {
	    /// <summary>
	    /// Fully qualified Java class name used for every static plugin call below.
	    /// </summary>
	    public const string STAR_SDK = "com.xl.lrbattle.StarSDKUtil";
	    private string _gameName = null;		
	    private bool _isShowSDKLogin = false;
        private List<StarSkuDetail> _details = null;
        //======================================
        //StarSDK参数
        //======================================
        private string ACId = "1";
	    private string curPT = string.Empty;
        /// <summary>
        /// Base URL used both in the init data sent to the plugin and in the login verification
        /// request built by VerifyLogin.
        /// </summary>
        public static string serverURL = "http://203.0.113.10/auth/amfphp/Services/Star.php";
        /// <summary>
        /// openid and sessionkey are static, so the logged-in identity is shared by all connectors;
        /// the login result and the server reply set them, and logout clears them.
        /// </summary>
        public static string openid = string.Empty;
		public static string sessionkey = string.Empty;
        /// <summary>
        /// Kept from the last StarSDKPay call even when that call does not reach the plugin.
        /// </summary>
        private StarPayInfo payInfo;

        internal VelvaRaSDKCallBackImpl callback;

        [DllImport("__Internal", EntryPoint = "U3dInit")]
        private static extern void U3dInit(string jsondata);
        [DllImport("__Internal", EntryPoint = "U3dLogin")]
        private static extern void U3dLogin(string jsondata);
        [DllImport("__Internal", EntryPoint = "U3dLogout")]
        private static extern void U3dLogout();
        [DllImport("__Internal", EntryPoint = "U3dShowFloatView")]
        private static extern void U3dShowFloatView();
        [DllImport("__Internal", EntryPoint = "U3dHideFloatView")]
        private static extern void U3dHideFloatView();
        [DllImport("__Internal", EntryPoint = "U3dPay")]
        private static extern void U3dPay(string jsondata, bool showMutiPay);
        [DllImport("__Internal", EntryPoint = "U3dSubmitExtendData")]
        private static extern void U3dSubmitExtendData(string jsondata);

        private GameObject TestObj{
			get{
				return this.transform.gameObject;
			}
		}
		public string gameName{
			get{
				return this._gameName;
			}
		}
		public bool IsShowSDKLogin{
			get{
				return this._isShowSDKLogin;
			}
		}
		/// <summary>
		/// True once init has replaced the default ACId "1"; it stays false when init failed, or
		/// when the plugin class was missing and the catch path ran.
		/// </summary>
		public bool IsSDK{
			get{
				return !ACId.Equals("1");
			}
		}
		public string ACID{
			get{
				return this.ACId;
			}
		}
		public string PT{
			get{
				return this.curPT;
			}
		}
		public string SDKVersion{
			get{
				return this.sdkVersion;
			}
		}
		//当前调用接口名称
		private string apiName;
		//skuDetail回调
		private string skuDetailCallBack;
		private string sdkVersion = "v1";
	//=========================引用=================
	        private Responder rep = new Responder();

        private void Awake()
        {
	    	Debug.Log(this.transform.name);
            // Default game name, kept until an init result supplies gameName.
            _gameName = Application.productName;
            
        }



        /// <summary>
        /// Must be called before any result arrives, because the result handlers use callback
        /// without a null check.
        /// </summary>
        public void SetCallBack(VelvaRaSDKCallBackImpl callback)
        {
            this.callback = callback;
        }

        public void StarSDKInit()
        {
            //======================================
            //初始化时将service未知作为信息传入
            //======================================
            Hashtable serverHT = new Hashtable();
            serverHT.Add("ObserverGameObject", this.transform.gameObject.name);
            serverHT.Add("serverURL", serverURL);
            try
            {
                using (AndroidJavaClass pluginClass = new AndroidJavaClass(STAR_SDK))
                {
                    pluginClass.CallStatic("init", LitJson.JsonMapper.ToJson(serverHT));
                }
            }
            catch (AndroidJavaException e)
            {
                LitJson.JsonData resultData = new LitJson.JsonData();
                resultData["code"] = "0";
                StarSDKInitCallBack(resultData.ToJson());
            }

        }

        //=====================skuDetail
        public void StarSDKGetSkuDetail(string[] skuids)
        {
            // Outside SDK mode the query is skipped and no SkuCallback follows.
            if (!IsSDK)
            {
                return;
            }
            using (AndroidJavaClass pluginClass = new AndroidJavaClass(STAR_SDK))
            {
                // The IDs are joined into one comma-separated string, so {"a","b"} becomes "a,b".
                pluginClass.CallStatic("getSkuDetails",string.Join(",",skuids));
            }
        }
				//登录调用
		public void StarSDKLogin(string type = StarSDKLoginType.LoginType_None){
			// Goes to the plugin whether or not IsSDK is true; the type should be a
			// StarSDKLoginType constant.
			using (AndroidJavaClass pluginClass = new AndroidJavaClass(STAR_SDK))
            {
                pluginClass.CallStatic("login", type);
            }
		}
		
		/// <summary>
		/// 注销
		/// </summary>
		public void StarSDKLogout(){
			// Outside SDK mode the logout is simulated with a code "0" result, which clears the
			// stored identity and reports success through LogoutCallback.
			if (!IsSDK)
            {
                JsonData logoutResult = new JsonData();
                logoutResult["code"] = "0";
                StarSDKLogoutCallBack(logoutResult.ToJson());
                return;
            }
			using (AndroidJavaClass pluginClass = new AndroidJavaClass(STAR_SDK))
            {
                pluginClass.CallStatic("logout");
            }
		}
        //==============================支付
        public void StarSDKPay(StarPayInfo info, bool showMutiPay = false)
        {
            this.payInfo = info;
            if (!IsSDK)
            {
                return;
            }
            using (AndroidJavaClass pluginClass = new AndroidJavaClass(STAR_SDK))
            {
                // Serializes every public field of info with LitJson's JsonMapper, defaults
                // included.
                pluginClass.CallStatic("pay", LitJson.JsonMapper.ToJson(info));
            }
        }

        /// <summary>
        /// 显示浮标
        /// </summary>
        public void StarSDKShowFloatView()
        {
            if (!IsSDK)
            {
                return;
            }
            using (AndroidJavaClass pluginClass = new AndroidJavaClass(STAR_SDK))
            {
                pluginClass.CallStatic("showFloatView");
            }
            
        }


        //=================================================================================================
        //隐藏浮标
        //=================================================================================================
        public void StarSDKHideFloatView()
        {
            if (!IsSDK)
            {
                return;
            }
            using (AndroidJavaClass pluginClass = new AndroidJavaClass(STAR_SDK))
            {
                pluginClass.CallStatic("hideFloatView");
            }
            
        }

        //---------提交角色信息
        public void StarSDKSubmitExtendData(StarExtendDataInfo info)
        {
            if (!IsSDK)
            {
                return;
            }
 
            using (AndroidJavaClass pluginClass = new AndroidJavaClass(STAR_SDK))
            {
                pluginClass.CallStatic("submitExtendData",LitJson.JsonMapper.ToJson(info));
            }
            
        }
        //---------退出
        public void StarSDKShowExitDialog()
        {
            if (!IsSDK)
            {
                return;
            }
            using (AndroidJavaClass jo = new AndroidJavaClass(STAR_SDK))
            {
                jo.CallStatic("showExitDialog");
            }
        }
        //-----检查订单
        public void StarSDKCheckOrderSuccess(StarCheckOrderInfo info)
        {
            // Sent whether or not IsSDK is true; the plugin's answer comes back through
            // StarSDKCheckOrderCallBack.
            using (AndroidJavaClass jo = new AndroidJavaClass(STAR_SDK))
            {
                jo.CallStatic("checkOrderSuccess",LitJson.JsonMapper.ToJson(info));
            }
        }





//==========================================CALLBACK==============================================

        //=====================================================
        // StarSDK初始化回调
        //=====================================================
	    private void StarSDKInitCallBack(string result)
        {
            Debug.Log("===============StarSDKInitCallBack================" + result);

            // Optional keys override the current settings only when code is "0"; a missing key
            // keeps the current value, so gameName stays the product name and sdkVersion stays
            // "v1".
            LitJson.JsonData resultData = LitJson.JsonMapper.ToObject(result);
            string code = resultData["code"].ToString();
            string message = "";
            if (resultData.Contains("msg"))
            {
                message = resultData["msg"].ToString();
            }
            bool isSuccess = code == "0";
            if (isSuccess)
            {
                //如果contain在list中
                if (resultData.Contains("acid"))
                {
                    this.ACId = resultData["acid"].ToString();
                }
                //如果contain在list中
                if (resultData.Contains("isShowSDKLogin"))
                {
                    // The explicit cast needs a JSON boolean here; LitJson rejects other value
                    // types with an exception.
                    this._isShowSDKLogin = (bool)resultData["isShowSDKLogin"];
                }

				if (resultData.Contains("platformType"))
                {
                    this.curPT = resultData["platformType"].ToString();
                }

                //如果contain在list中
                if (resultData.Contains("gameName"))
                {
                    this._gameName = resultData["gameName"].ToString();
                }

                //如果contain在list中
                if (resultData.Contains("sdkVersion"))
                {
                    this.sdkVersion = resultData["sdkVersion"].ToString();
                }

            }

            // Also called on failure, with the message taken from "msg" when it is present.
            this.callback.InitCallback(isSuccess, message);


        }
        //=====================================================
        // StarSDK登录回调
        //=====================================================
		
		private void StarSDKLoginCallBack(string result)
        {
            Debug.Log("===============StarSDKLoginCallBack================");

            LitJson.JsonData resultData = LitJson.JsonMapper.ToObject(result);
            string code = resultData["code"].ToString();
            bool isSuccess = code == "0";
            if (isSuccess)
            {
                // If an identity is already stored and the plugin reports a different uid, the
                // handler runs the logout path and stops, so this login is neither stored nor
                // verified. Example: with "u1" stored and a result uid of "u2",
                // LogoutCallback(true, "") fires and no LoginCallback follows.
                if (openid != string.Empty && openid != resultData["uid"].ToString())
                {
                    LitJson.JsonData logoutResult = new LitJson.JsonData();
                    logoutResult["code"] = "0";
                    StarSDKLogoutCallBack(logoutResult.ToJson());
                    return;
                }
                // The uid and session key are stored, and the floating view is shown, before the
                // server has answered.
                openid = resultData["uid"].ToString();
                sessionkey = resultData["sessionkey"].ToString();
                this.StarSDKShowFloatView();

                // The login outcome reaches callback only from VerifyLogin's HTTP reply; when the
                // code is not "0" this handler does nothing.
                this.VerifyLogin();

            }


        }

        //=====================================================
        // StarSDK注销回调
        //=====================================================

		private void StarSDKLogoutCallBack(string result)
        {
            Debug.Log("===============StarSDKLogoutCallBack================" + result);
            LitJson.JsonData resultData = LitJson.JsonMapper.ToObject(result);
            string code = resultData["code"].ToString();
            string message = "";
            if (resultData.Contains("msg"))
            {
                message = resultData["msg"].ToString();
            }
            bool isSuccess = code == "0";
            if (isSuccess)
            {
                // Clearing the static identity means the next login is not compared with the old
                // uid.
                openid = string.Empty;
                sessionkey = string.Empty;
                this.StarSDKHideFloatView();
            }

            this.callback.LogoutCallback(isSuccess, message);

        }

//==================================================
// StarSDK支付回调
//==================================================
		private void StarSDKPayCallBack(string result){
			Debug.Log("===============StarSDKPayCallBack================"+result);
            LitJson.JsonData resultData = LitJson.JsonMapper.ToObject(result);
			string code = resultData["code"].ToString();
			string message = "";
            if (resultData.Contains("msg")){
                message = resultData["msg"].ToString();
            }
			// Success comes only from code "0"; a cancel arrives through StarSDKPayCancelCallBack
			// instead.
			bool isSuccess = (code == "0");
			callback.PurchaseCallback(isSuccess,message);
		}

		private void StarSDKPayCancelCallBack(string result){
			Debug.Log("===============StarSDKPayCancelCallBack================" + result);
            
            callback.PurchaseCanceledCallback();
		}

		//=====================================================
		// StarSDK关闭登录回调
		//=====================================================
		private void StarSDKDoExitCallBack(string result){
			Debug.Log("===============StarSDKDoExitCallBack================" + result);
			callback.ExitCallback();
		}
		//=====================================================
		// StarSDK 商品查询回调
		//=====================================================
		private void StarSDKSkuDetailsCallBack(string result){
			Debug.Log("===============StarSDKSkuDetailsCallBack================" + result);
            LitJson.JsonData resultData = LitJson.JsonMapper.ToObject(result);
            // The details value is turned back into text and parsed again into an array, and each
            // element fills one StarSkuDetail. When details is missing, _details keeps the list
            // from an earlier query, or null if none has arrived.
            if(resultData.Contains("details") && resultData["details"] != null){
                LitJson.JsonData fuckUnityData = LitJson.JsonMapper.ToObject(resultData["details"].ToString());
                _details = new List<StarSkuDetail>();
				for(int i=0;i<fuckUnityData.Count;i++){
					_details.Add(new StarSkuDetail().setData(fuckUnityData[i]));
					Debug.Log("===============StarSDKSkuDetailsCallBack======details=========="+_details[i].fpid); 
				}
            }
            callback.SkuCallback(_details);
		}
		//=====================================================
		// StarSDK 订单检查回调
		//=====================================================
		private void StarSDKCheckOrderCallBack(string result){
			Debug.Log("===============StarSDKCheckOrderCallBack================" + result);
            // The raw result string is forwarded without parsing.
            callback.OrderCheckCallback(result);
		}


        //=========================debug临时自服务器登录验证

        public void VerifyLogin()
        {//=========================服务器验证
		    // Marks the pending request so that wwwwCallBack passes the reply to VerifyLogin_t.
		    this.apiName = "Verify";
		    string device = "Android";
            // Any platform other than Android is reported as "Ios".
            if (Application.platform == RuntimePlatform.Android)
            {
                device = "Android";
            }
            else
            {
                device = "Ios";
            }
            // openid and sessionkey are escaped because they may contain characters reserved in a
            // query string, so a session key "a+b" goes out as "a%2Bb"; ACId and sdkVersion are
            // appended as they are.
            string verifyURL = serverURL + "?api=SDK.login" + "&AC_ID=" + ACId + "&openid=" + Uri.EscapeDataString(openid) + "&sessionkey=" + Uri.EscapeDataString(sessionkey) + "&device=" + device + "&sdkVersion=" + this.sdkVersion;

			// The logged copy leaves out openid and sessionkey.
			Debug.LogError("Verify:" + serverURL + "?api=SDK.login" + "&AC_ID=" + ACId + "&device=" + device + "&sdkVersion=" + this.sdkVersion);
            rep.CallServer(this, verifyURL, new Action<string>(this.wwwwCallBack));
        }
		/// <summary>
		/// 登录验证
		/// </summary>
		public void VerifyLogin_t(LitJson.JsonData jsondata){
			// Fails when the reply has an "err" key or a code of "-1", which wwwwCallBack also
			// produces for an empty or unparsable reply; the string cast expects code to be a JSON
			// string.
			if(jsondata.Contains("err") || (jsondata.Contains("code") && (string)jsondata["code"]=="-1")){
				callback.LoginCallback(false,null,null, "Login verification error");
            }
            else
            {
                // On success, the server's openid and sessionkey replace the values from the
                // plugin, so the reply must contain both keys.
                openid = jsondata["openid"].ToString();
                sessionkey = jsondata["sessionkey"].ToString();
                callback.LoginCallback(true,jsondata["openid"].ToString(), jsondata["sessionkey"].ToString(), "login success");
				
            }
		}
	    

	    public void wwwwCallBack(string re)
	    {
		    LitJson.JsonData jsondata = new LitJson.JsonData();
		    // An empty string is how Responder reports a timeout or network error, so it becomes
		    // code "-1" with a message, as does a reply that is not valid JSON.
		    if (re == null || re == string.Empty)
		    {
			    jsondata["code"] = "-1";
			    jsondata["msg"] = "请检测网络后再试";
		    }
		    else
		    {
			    try
			    {
				    jsondata = LitJson.JsonMapper.ToObject(re);
			    }
			    catch (Exception e)
			    {
				    jsondata["code"] = "-1";
				    jsondata["msg"] = "数据格式出错";

			    }
		    }
		    // Replies are routed by apiName, so a reply for any other api is dropped.
		    if (this.apiName == "Verify")
		    {
			    this.VerifyLogin_t(jsondata);
		    }

	    }
    }
}
