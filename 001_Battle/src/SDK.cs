/*
 * Wraps an account server's HTTP API for login, registration, verification codes, password changes
 * and binding or unbinding e-mail and mobile numbers, and keeps a local history of saved accounts.
 * Each request method builds a URL from ServerConfig.authURL, an api name and query parameters
 * including GlobalData.I.channelID, then sends it with BestHTTP. The reply goes through
 * HttpRequestFinished, which turns it into a dictionary and picks the success or fail callback.
 * Success callbacks of several methods write the account fields of the shared Instance, so those
 * fields reflect the last completed call. The history methods keep name/password pairs in one
 * PlayerPrefs string, and Code2Msg turns the "code" of a failure dictionary into display text.
 */
using UnityEngine;


using System;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Lazily created singleton holding the current account session; callers reach it through Instance.
/// </summary>
public class SDK {

    /// <summary>
    /// Name used for the current session: Login sets it to the typed account, ChangeName to the new
    /// name, BoundMobile to the mobile number and UnBoundMobile back to username. ChangePassword
    /// sends this value, so it must be set before that call.
    /// </summary>
    public string account;
    public string mobile;
    public string email;
    public string username;
    /// <summary>
    /// Both come from the "uid" and "sessionkey" keys of a successful login or registration reply
    /// and are also handed to the caller's success callback.
    /// </summary>
    public string uid, sessionKey;
    /// <summary>
    /// Login and UnBoundMobile set this from whether the reply contains a "YK" key. RegisterVisitor
    /// forces it true, and the registration, rename and mobile-binding paths force it false.
    /// </summary>
    public bool isVisitor;

    public bool isInited = false;
    private static SDK instance= null;


    /// <summary>
    /// The first access creates the object and later calls return the same one, so every caller
    /// shares the session fields above.
    /// </summary>
    public static SDK Instance {
        get {
            if (instance == null) {
                instance = new SDK ();
            }

            return instance;
        }
    }


    /// <summary>
    /// Opens the URL in ServerConfig.URL_DECLARE with the platform's default handler.
    /// </summary>
    public void OpenDeclare ()
    {
        Application.OpenURL (ServerConfig.URL_DECLARE);
    }

    /// <summary>
    /// Callback adapter for Unity WWW requests, with the same outcome rules as HttpRequestFinished.
    /// A transport error gives fail {"code": -1}, and a body that doesn't decode to a JSON object,
    /// or one containing "err", also goes to fail. Anything else goes to success. A null fail is
    /// skipped, but success is called without a check.
    /// </summary>
    public static void WWWFinished(WWW www, Action<Dictionary<string,object>> success, Action<Dictionary<string,object>> fail=null){

        if (www.error != null) {

            Debug.LogError ("WWWFinished error -------------------------");
            Dictionary<string, object> toSend = new Dictionary<string, object> ();

             
            // Code -1 marks a request that got no usable response; Code2Msg has a case for it.
            toSend.Add("code",-1);
            if (fail != null) {
                fail (toSend);
            }
        } else {

            Debug.LogError ("WWWFinished  -------------------------"+www.text);

            // The cast yields null when the body is not a JSON object (for example an HTML error
            // page or an array), which the next branch handles.
            Dictionary<string,object> data = BestHTTP.JSON.Json.Decode (www.text) as Dictionary<string,object>;



            // A decoded object with an "err" key is a server-side refusal and is passed to fail as
            // decoded, keeping whatever "code" the server set.
            if (data == null || data.ContainsKey ("err")) {
                if (data == null) {
                    // For an undecodable body, a replacement dictionary keeps the raw text under
                    // "msg" and uses code 0, so Code2Msg can still find a "code" entry.
                    data = new Dictionary<string,object> ();
                    data.Add ("msg", www.text);
                    data.Add ("err", "本地网络超时");
                    data.Add ("code", 0);
                }

                if (fail != null) { 
                    fail (data);
                }


            } else {
                success (data);
            }


        }

    }

    /// <summary>
    /// Same decision rules as WWWFinished, for BestHTTP. A null response gives fail {"code": -1};
    /// otherwise the body text is decoded and sent to success or fail depending on whether it holds
    /// "err". Every request method in this class hands its callbacks through here, and the response
    /// text is logged after the callbacks run.
    /// </summary>
    public static void HttpRequestFinished(BestHTTP.HTTPRequest req,  BestHTTP.HTTPResponse res,Action<Dictionary<string,object>> success, Action<Dictionary<string,object>> fail=null){

        if (res == null) {

            Dictionary<string,object> toSend = new Dictionary<string, object>();
            toSend.Add("code",-1);
            if (fail != null) {
                fail (toSend);
            }
        } else {
            // DataAsText is decoded as JSON. For example {"uid":12,"sessionkey":"abc"} becomes a
            // dictionary that reaches success, while {"err":"x","code":1003} reaches fail.
            Dictionary<string,object> data = BestHTTP.JSON.Json.Decode (res.DataAsText) as Dictionary<string,object>;
            if (data == null || data.ContainsKey ("err")) {
                if (data == null) {
                    data = new Dictionary<string,object> ();
                    data.Add ("msg", res.DataAsText);
                    data.Add ("err", "本地网络超时");
                    data.Add ("code", 0);
                }

                if (fail != null) { 
                    fail (data);
                }


            } else {
                success (data);
            }

        }

        if (res != null)
            Debug.Log ("http response:" + res.DataAsText);
        else
            Debug.Log ("http network unstable");
    }


    /// <summary>
    /// POSTs the login with the account in the query and the password as a form field. On success
    /// it marks VelvaRaSDK as logged in, stores the session fields and reports uid and sessionKey.
    /// </summary>
    public void Login (string account, string password, Action<string, string> success, Action<Dictionary<string, object>> fail)
    {




        BestHTTP.HTTPRequest request = new BestHTTP.HTTPRequest (new Uri (ServerConfig.authURL 
                                           + "?api=" + ServerConfig.AUTHAPI_NAME + ".login" 
                                           + "&username=" + account
                                           + "&channelid=" + GlobalData.I.channelID
                                           ), BestHTTP.HTTPMethods.Post, (req, res) => {



            HttpRequestFinished ( req,  res,  (data)=>{

                // Only the success path sets this flag; a failed login leaves it as it was.
                VelvaRaSDK.isLogin = true;

                this.account = account;

                // ToString on a missing key throws, so the server's success reply must carry both
                // "uid" and "sessionkey".
                uid = data ["uid"].ToString ();
                sessionKey = data ["sessionkey"].ToString ();



                if (data.ContainsKey ("YK")) {
                    isVisitor = true;
                } else {
                    isVisitor = false;
                }
                // Optional fields are written only when present, so a reply lacking "mobile" keeps
                // the value from an earlier session.
                if (data.ContainsKey ("mobile")) {
                    mobile = data ["mobile"].ToString ();
                }
                if (data.ContainsKey ("username")) {
                    username = data ["username"].ToString ();
                }
                if (data.ContainsKey ("email")) {
                    email = data ["email"].ToString ();
                }

                success (uid, sessionKey);

            },fail);

        });



        // AddField puts the password in the POST body rather than in the query string built above.
        request.AddField ("password", password);
        request.Send ();

    }

    /// <summary>
    /// Asks the server about a user name via the ".checkName" api. The reply content is ignored and
    /// only the route taken (success or fail) matters. Unlike the POST calls, it uses the
    /// constructor without a method argument.
    /// </summary>
    public void CheckUserName(string account, Action success, Action<Dictionary<string, object>> fail)
    {

        BestHTTP.HTTPRequest request = new BestHTTP.HTTPRequest (new Uri (ServerConfig.authURL 
                                           + "?api=" + ServerConfig.AUTHAPI_NAME + ".checkName" 
                                           + "&username=" + account 
                                           + "&channelid=" + GlobalData.I.channelID
                                           ), (req, res) => {


            HttpRequestFinished ( req,  res,  (data)=>{

                success ();
                

            },fail);

        });

        request.Send ();
    }


    /// <summary>
    /// Same shape as CheckUserName but calls ".checkName2"; success carries no data.
    /// </summary>
    public void CheckUserName2(string account, Action success, Action<Dictionary<string, object>> fail)
    {

        BestHTTP.HTTPRequest request = new BestHTTP.HTTPRequest (new Uri (ServerConfig.authURL 
                                           + "?api=" + ServerConfig.AUTHAPI_NAME + ".checkName2" 
                                           + "&username=" + account
                                           + "&channelid=" + GlobalData.I.channelID
                                           ), (req, res) => {


            HttpRequestFinished ( req,  res,  (data)=>{

                success ();


            },fail);

        });

        request.Send ();
    }

    /// <summary>
    /// Verifies a code sent to a mobile number through ".checkToken2"; the mobile and token both
    /// travel in the query.
    /// </summary>
    public void CheckToken2(string mobile,string token,Action success, Action<Dictionary<string, object>> fail)
    {

        BestHTTP.HTTPRequest request = new BestHTTP.HTTPRequest (new Uri (ServerConfig.authURL 
                                           + "?api=" + ServerConfig.AUTHAPI_NAME + ".checkToken2" 
                                           + "&mobile=" + mobile 
                                           +"&token="+token
                                           + "&channelid=" + GlobalData.I.channelID
                                           ), (req, res) => {


            HttpRequestFinished ( req,  res,  (data)=>{

                success ();


            },fail);

        });

        request.Send ();
    }


    /// <summary>
    /// Verifies a code tied to a user name through ".checkToken"; success carries no data.
    /// </summary>
    public void CheckToken (string username, string token, Action success, Action<Dictionary<string, object>> fail)
    {

        BestHTTP.HTTPRequest request = new BestHTTP.HTTPRequest (new Uri (ServerConfig.authURL 
                                           + "?api=" + ServerConfig.AUTHAPI_NAME + ".checkToken" 
                                           + "&username=" + username 
                                           +"&token="+token
                                           + "&channelid=" + GlobalData.I.channelID
                                           ), (req, res) => {

                                           

            HttpRequestFinished ( req,  res,  (data)=>{

               success ();


            },fail);

        });

        request.Send ();
    }


    /// <summary>
    /// Asks ".checkMail" about an e-mail address; only the route taken is reported.
    /// </summary>
    public void CheckMail(string email, Action success, Action<Dictionary<string, object>> fail)
    {


        BestHTTP.HTTPRequest request = new BestHTTP.HTTPRequest (new Uri (ServerConfig.authURL 
                                           + "?api=" + ServerConfig.AUTHAPI_NAME + ".checkMail" 
                                           + "&email=" + email
                                           + "&channelid=" + GlobalData.I.channelID
                                           ), (req, res) => {


            HttpRequestFinished ( req,  res,  (data)=>{

                success ();
  

            },fail);

        });
        request.Send ();
    }



    /// <summary>
    /// POSTs a new account with user name and e-mail in the query and password in the body.
    /// </summary>
    public void Register (string account, string password, string email, Action<string, string> success, Action<Dictionary<string, object>> fail)
    {
        // Mobile and email are cleared before sending, so they stay empty even if registration
        // fails. The email argument is not stored afterwards.
        this.mobile = null;
        this.email = null;
        BestHTTP.HTTPRequest request = new BestHTTP.HTTPRequest (new Uri (ServerConfig.authURL 
                                           + "?api=" + ServerConfig.AUTHAPI_NAME + ".register" 
                                           + "&username=" + account 
                                           + "&email=" + email
                                           + "&channelid=" + GlobalData.I.channelID
                                           ), BestHTTP.HTTPMethods.Post, (req, res) => {

            HttpRequestFinished ( req,  res,  (data)=>{

                // Registration logs the new account in at once: the reply must hold "uid" and
                // "sessionkey", which are saved and passed to success. Unlike Login, the account
                // field and VelvaRaSDK.isLogin are not set here.
                uid = data ["uid"].ToString ();
                sessionKey = data ["sessionkey"].ToString ();
                isVisitor = false;


                success (uid, sessionKey);

            },fail);

        });


        request.AddField ("password", password);
        request.Send ();
    }

    /// <summary>
    /// Registers an account by mobile number and verification token, both in the query, with the
    /// password in the POST body.
    /// </summary>
    public void Register2 (string mobile, string password,string token, Action<string, string> success, Action<Dictionary<string, object>> fail)
    {
         
        this.mobile = null;
        this.email = null;
        BestHTTP.HTTPRequest request = new BestHTTP.HTTPRequest (new Uri (ServerConfig.authURL 
                                           + "?api=" + ServerConfig.AUTHAPI_NAME + ".register2" 
                                           + "&mobile=" + mobile
                                           +"&token="+ token
                                           + "&channelid=" + GlobalData.I.channelID
                                           ), BestHTTP.HTTPMethods.Post, (req, res) => {

            HttpRequestFinished ( req,  res, (data)=>{

                uid = data ["uid"].ToString ();
                sessionKey = data ["sessionkey"].ToString ();
                // The mobile is stored only after success; the earlier clear means a failed
                // attempt leaves it null.
                this.mobile = mobile;
                isVisitor = false;


                success (uid, sessionKey);

            },fail);

        });


        request.AddField ("password", password);
        request.Send ();
    }



    /// <summary>
    /// Reports a client-side message to the "Client.err" api. No fail callback is passed, so a
    /// failure only shows in HttpRequestFinished's log line.
    /// </summary>
    public void LogErr (string openid,string msg)
    {
        BestHTTP.HTTPRequest request = new BestHTTP.HTTPRequest (new Uri (ServerConfig.authURL 
                                           + "?api=Client.err" 
                                           + "&openid=" + openid 
                                           + "&msg=" + msg
                                           + "&channelid=" + GlobalData.I.channelID
                                           ), (req, res) => {

            HttpRequestFinished ( req,  res,  (data)=>{

                Debug.Log("Client Log Err OK");

            },null);

        });


        request.Send ();
    }

    /// <summary>
    /// Creates a visitor account with no input. The server returns its generated user name and
    /// password, which are passed to success together with uid and sessionKey.
    /// </summary>
    public void RegisterVisitor (Action<string, string,string,string> success, Action<Dictionary<string, object>> fail)
    {


        this.mobile = null;
        this.email = null;

        BestHTTP.HTTPRequest request = new BestHTTP.HTTPRequest (new Uri (ServerConfig.authURL 
                                           + "?api=" + ServerConfig.AUTHAPI_NAME + ".register1" 
                                           + "&channelid=" + GlobalData.I.channelID
                                           ), (req, res) => {

            HttpRequestFinished ( req,  res,  (data)=>{

                VelvaRaSDK.isLogin = true;

                uid = data ["uid"].ToString ();
                sessionKey = data ["sessionkey"].ToString ();
                isVisitor = true;
             

                // The reply must also carry "username" and "password", or ToString on the missing
                // key throws before success runs.
                success (uid, sessionKey,data["username"].ToString() ,data["password"].ToString());

            },fail);

        });


        request.Send ();
    }


    /// <summary>
    /// POSTs a password reset for the account, authorised by the token in the query; the new
    /// password goes in the body.
    /// </summary>
    public void ResetPassword (string account, string token, string newPwd, Action success, Action<Dictionary<string, object>> fail)
    {




        BestHTTP.HTTPRequest request = new BestHTTP.HTTPRequest (new Uri (ServerConfig.authURL 
                                           + "?api=" + ServerConfig.AUTHAPI_NAME + ".resetPass" 
                                           + "&username=" + account 
                                           + "&token=" +token
                                           + "&channelid=" + GlobalData.I.channelID
                                           ), BestHTTP.HTTPMethods.Post, (req, res) => {

            HttpRequestFinished ( req,  res,  (data)=>{

                success ();


            },fail);

        });


        request.AddField ("password", newPwd);
        request.Send ();
    }

    /// <summary>
    /// Changes the password of the account held in the account field, sending the old and new
    /// passwords as the "password" and "password2" form fields.
    /// </summary>
    public void ChangePassword (string oldPwd, string newPwd, Action success, Action<Dictionary<string, object>> fail)
    {
        
        BestHTTP.HTTPRequest request = new BestHTTP.HTTPRequest (new Uri (ServerConfig.authURL 
                                           + "?api=" + ServerConfig.AUTHAPI_NAME + ".changePass" 
                                           + "&username=" + account 
                                           + "&channelid=" + GlobalData.I.channelID
                                           ), BestHTTP.HTTPMethods.Post, (req, res) => {


            HttpRequestFinished ( req,  res,  (data)=>{

                success ();


            },fail);

        });


        request.AddField ("password", oldPwd);
        request.AddField ("password2", newPwd);
        request.Send ();
    }


    /// <summary>
    /// Renames an account to username2, sending both passwords in the body and the e-mail in the
    /// query. The URL is logged first, without the passwords.
    /// </summary>
    public void ChangeName(string username,string pwd,string username2,string pwd2,string email,Action success, Action<Dictionary<string, object>> fail)
    {
        Debug.Log ( ServerConfig.authURL
            + "?api=" + ServerConfig.AUTHAPI_NAME + ".changeName"
            + "&username=" + username
            + "&username2=" + username2
            +"&email=" +email
            + "&channelid=" + GlobalData.I.channelID);
        BestHTTP.HTTPRequest request = new BestHTTP.HTTPRequest (new Uri (ServerConfig.authURL 
            + "?api=" + ServerConfig.AUTHAPI_NAME + ".changeName" 
            + "&username=" + username 
            + "&username2=" + username2
            +"&email=" +email
            + "&channelid=" + GlobalData.I.channelID
        ), BestHTTP.HTTPMethods.Post, (req, res) => {
            
            HttpRequestFinished ( req,  res,  (data)=>{

                // On success the session switches to the new name: username and account both
                // become username2, email is replaced, and the account is no longer a visitor.
                isVisitor = false;
                this.username = username2;
                this.email = email;
                this.account = username2;
                success ();
                
            },fail);
            
        });
        
        
        request.AddField ("password", pwd);
        request.AddField ("password2", pwd2);
        request.Send ();
    }
  
    public void CheckMobile (string mobile, Action success, Action<Dictionary<string, object>> fail)
    {
        


        BestHTTP.HTTPRequest request = new BestHTTP.HTTPRequest (new Uri (ServerConfig.authURL 
                                           + "?api=" + ServerConfig.AUTHAPI_NAME + ".checkMobile" 
                                           + "&mobile=" + mobile
                                           + "&channelid=" + GlobalData.I.channelID
                                           ), (req, res) => {

            HttpRequestFinished ( req,  res, (data)=>{

                success ();


            },fail);

        });

        request.Send ();
    }

    /// <summary>
    /// Binds an e-mail to an account, with the password in the POST body. No session field is
    /// updated on success.
    /// </summary>
    public void BoundEmail ( string account, string password, string email, Action success, Action<Dictionary<string, object>> fail)
    {

        BestHTTP.HTTPRequest request = new BestHTTP.HTTPRequest (new Uri (ServerConfig.authURL 
                                           + "?api=" + ServerConfig.AUTHAPI_NAME + ".boundEmail" 
                                           + "&username=" + account
                                           + "&email=" + email
                                           + "&channelid=" + GlobalData.I.channelID
                                           ), BestHTTP.HTTPMethods.Post, (req, res) => {


            HttpRequestFinished ( req,  res,  (data)=>{

                success ();


            },fail);

        });

        request.AddField ("password", password);
        request.Send ();
    }


    /// <summary>
    /// Binds a mobile number to an account, authorised by its password and a token.
    /// </summary>
    public void BoundMobile ( string account, string password, string mobile, string token, Action success, Action<Dictionary<string, object>> fail)
    {

        BestHTTP.HTTPRequest request = new BestHTTP.HTTPRequest (new Uri (ServerConfig.authURL 
                                           + "?api=" + ServerConfig.AUTHAPI_NAME + ".boundMobile" 
                                           + "&username=" + account
                                           + "&mobile=" + mobile
                                           + "&token=" + token
                                           + "&channelid=" + GlobalData.I.channelID
                                           ), BestHTTP.HTTPMethods.Post, (req, res) => {


            HttpRequestFinished ( req,  res,  (data)=>{
                // After binding, the mobile number becomes the account name. addHistory then
                // stores mobile and password as the newest history entry and as the saved
                // GameAccount and GamePassword.
                this.mobile=mobile;
                this.account = this.mobile;
                isVisitor = false;
                Instance.addHistory(this.account,password);

                success ();


            },fail);

        });

        request.AddField ("password", password);
        request.Send ();
    }



    /// <summary>
    /// Removes the mobile binding, authorised by a token; on success the session falls back to its
    /// username.
    /// </summary>
    public void UnBoundMobile ( string mobile, string token, Action success, Action<Dictionary<string, object>> fail)
    {

        BestHTTP.HTTPRequest request = new   BestHTTP.HTTPRequest (new Uri (ServerConfig.authURL 
                                           + "?api=" + ServerConfig.AUTHAPI_NAME + ".unBoundMobile" 
                                           + "&mobile=" + mobile
                                           + "&token=" + token
                                           + "&channelid=" + GlobalData.I.channelID
                                           ), (req, res) => {


            HttpRequestFinished ( req,  res,  (data)=>{
                // "0" is written as the mobile value rather than null.
                this.mobile="0";
                this.account = this.username;
               
                if (data.ContainsKey ("YK")) {
                    isVisitor = true;
                } else {
                    isVisitor = false;
                }
                // History is updated in this order: first the username entry is added, which also
                // makes it the saved GameAccount and GamePassword. Then the entry keyed by the
                // unbound mobile is dropped.
                Instance.addHistory(account,"111111");
                Instance.removeHistory(mobile);
                success ();


            },fail);

        });

        request.Send ();
    }

    /// <summary>
    /// Requests a verification code for a user name via ".token"; SendCode3 does the same through
    /// ".token3".
    /// </summary>
    public void SendCode (string account, Action success, Action<Dictionary<string, object>> fail)
    {


        BestHTTP.HTTPRequest request = new BestHTTP.HTTPRequest (new Uri (ServerConfig.authURL 
                                           + "?api=" + ServerConfig.AUTHAPI_NAME + ".token" 
                                           + "&username=" + account
                                           + "&channelid=" + GlobalData.I.channelID
                                           ), (req, res) => {


            HttpRequestFinished ( req,  res,  (data)=>{

                success ();


            },fail);

        });

        request.Send ();
    }

  

    public void SendCode3 (string account, Action success, Action<Dictionary<string, object>> fail)
    {


        BestHTTP.HTTPRequest request = new BestHTTP.HTTPRequest (new Uri (ServerConfig.authURL 
                                           + "?api=" + ServerConfig.AUTHAPI_NAME + ".token3" 
                                           + "&username=" + account
                                           + "&channelid=" + GlobalData.I.channelID
                                           ), (req, res) => {


            HttpRequestFinished ( req,  res,  (data)=>{

                success ();


            },fail);

        });

        request.Send ();

    }

    /// <summary>
    /// Requests a code for a mobile number via ".token2"; the parameter named account is sent as
    /// "mobile".
    /// </summary>
    public void SendCode2 (string account, Action success, Action<Dictionary<string, object>> fail)
    {


        BestHTTP.HTTPRequest request = new BestHTTP.HTTPRequest (new Uri (ServerConfig.authURL 
                                           + "?api=" + ServerConfig.AUTHAPI_NAME + ".token2" 
                                           + "&mobile=" + account
                                           + "&channelid=" + GlobalData.I.channelID
                                           ), (req, res) => {


            HttpRequestFinished ( req,  res,  (data)=>{

                success ();


            },fail);

        });

        request.Send ();
    }

 
    public void ShowLogin (string gameObject,string success,string fail)
    {
    }

    /// <summary>
    /// 读取以字符串形式保存的用户登录历史
    /// </summary>
    public Dictionary<string,string > getHistory()
    {
        // Parses the stored string of '@'-separated "name#password" pairs into a dictionary. For
        // example "a#1@b#2" gives {a:1, b:2}.
        Dictionary<string, string> dict = new Dictionary<string, string> ();
        string line = PlayerPrefs.GetString (GamePrefs.AccountHistory.ToString ());

        if (line == null) {
            line = string.Empty;
        }

        string[] users = line.Split ('@');

        foreach (var item in users) {
            string[] temp =item.Split ('#');
            // Pieces without a '#' are skipped, such as the single empty piece that splitting an
            // empty string produces, so no stored history yields an empty dictionary.
            if (temp.Length > 1) {
                dict.Add(temp [0], temp [1]);
            }
        }

        return dict;
    }

    /// <summary>
    /// Rewrites the history with key moved to the end: the existing entry for key is dropped, the
    /// rest are joined with '@', and key#value is appended. For stored "a#1@b#2" and
    /// addHistory("a","9") the result is "b#2@a#9". Because each write removes the old entry first,
    /// a key appears at most once in strings written here.
    /// </summary>
    public void addHistory(string key,string value)
    {
        Dictionary<string, string> dict = getHistory ();
        if (dict.ContainsKey (key)) {
            dict.Remove (key);
        }

        string line = string.Empty;
        int i = 0;
        foreach (var item in dict) {
            if (i++ != 0) {
                line += "@";
            }
            line += item.Key + "#" + item.Value;
        }

        // The '@' is needed only when some other entry precedes the new one; with none, the line
        // is just "key#value".
        if (i != 0) {
            line += "@";
        }
        line += key + "#" + value;



        // Besides the history, the added pair becomes the saved GameAccount and GamePassword.
        PlayerPrefs.SetString (GamePrefs.GameAccount.ToString (), key);
        PlayerPrefs.SetString (GamePrefs.GamePassword.ToString (), value);
        PlayerPrefs.SetString (GamePrefs.AccountHistory.ToString (), line);
    }

    /// <summary>
    /// Drops key's entry and rewrites the history; a missing key just rewrites the same entries.
    /// Unlike addHistory, it leaves GameAccount and GamePassword untouched.
    /// </summary>
    public void removeHistory (string key)
    {
        Dictionary<string, string> dict = Instance.getHistory ();
        if (dict.ContainsKey (key)) {
            dict.Remove (key);
        }

        string line = string.Empty;
        int i = 0;
        foreach (var item in dict) {
            if (i++ != 0) {
                line += "@";
            }
            line += item.Key + "#" + item.Value;
        }
        PlayerPrefs.SetString (GamePrefs.AccountHistory.ToString (), line);
    }

    /// <summary>
    /// Reads the "code" entry of a fail dictionary and maps it with the string overload. The two
    /// finish handlers set this entry themselves for transport and decode failures.
    /// </summary>
    public static string Code2Msg(Dictionary<string,object> d){
        return Code2Msg (d ["code"].ToString ());
    }
    /// <summary>
    /// Maps codes "0", "-1" and "1001" through "1018" in order to LanguageCoverData entries 134 to
    /// 153; for example "1003" gives GetCover(138). Any other code returns an empty string.
    /// </summary>
    public static string Code2Msg(string code){

        string msg = string.Empty;

        switch (code) {
        case "0":
            msg = LanguageCoverData.GetCover (134, null, '#');
            break;
        case "-1":
            msg = LanguageCoverData.GetCover (135, null, '#');
            break;
        case "1001":
            msg = LanguageCoverData.GetCover (136, null, '#');
            break;
        case "1002":
            msg = LanguageCoverData.GetCover (137, null, '#');
            break;
        case "1003":
            msg = LanguageCoverData.GetCover (138, null, '#');
            break;
        case "1004":
            msg = LanguageCoverData.GetCover (139, null, '#');
            break;
        case "1005":
            msg = LanguageCoverData.GetCover (140, null, '#');
            break;
        case "1006":
            msg = LanguageCoverData.GetCover (141, null, '#');
            break;
        case "1007":
            msg = LanguageCoverData.GetCover (142, null, '#');
            break;
        case "1008":
            msg = LanguageCoverData.GetCover (143, null, '#');
            break;
        case "1009":
            msg = LanguageCoverData.GetCover (144, null, '#');
            break;
        case "1010":
            msg = LanguageCoverData.GetCover (145, null, '#');
            break;
        case "1011":
            msg = LanguageCoverData.GetCover (146, null, '#');
            break;
        case "1012":
            msg = LanguageCoverData.GetCover (147, null, '#');
            break;
        case "1013":
            msg = LanguageCoverData.GetCover (148, null, '#');
            break;
        case "1014":
            msg = LanguageCoverData.GetCover (149, null, '#');
            break;
        case "1015":
            msg = LanguageCoverData.GetCover (150, null, '#');
            break;
        case "1016":
            msg = LanguageCoverData.GetCover (151, null, '#');
            break;
        case "1017":
            msg = LanguageCoverData.GetCover (152, null, '#');
            break;
        case "1018":
            msg = LanguageCoverData.GetCover (153, null, '#');
            break;
        default:
            break;
        }

        return msg;
    }
}
