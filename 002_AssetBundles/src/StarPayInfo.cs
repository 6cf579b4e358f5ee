/*
 * Payment request that SDKConnector.StarSDKPay stores and serializes with LitJson's JsonMapper
 * into the JSON given to the Java plugin's pay call. Fields marked as required in the comments are
 * not checked in this class. The defaults cover a single server (userServerId "0"), a non-test
 * server and a default currency name in sparName.
 */
using UnityEngine;
using com.pelsalio.starsdk;
using LitJson;

public class StarPayInfo
    {
        //订单号
        public string cporderid;
        //价格
        public string price;
        //计费点ID
        public string fpid;
        //openid
        public string openid;
        //【必传】角色ID全局唯一
        public string userId;
        //【必传】产品名称【有些限制，为空报错】											 
        public string productName;
        //【必传】产品简介
        public string productInfo;
        //【必传】【有些限制，为空报错】
        //服务器ID;如果只有一个区服,默认传0
        public string userServerId = "0";
        //【必传】角色名称	
        public string userName;
        //【必传】角色等级
        public string userLv;
        //【必传】【有些限制，为空报错】vip等级
        public string userVipLv;
        //【必传】【有些限制，为空报错】公会名称,没有为"无"
        public string userPartyName;
        //【必传】【有些限制，为空报错】游戏币名称,没有为"无"
        public string userSpar;
        //【必传】是否为测试服务器
        public int isTestServer = 0;
        //【选传】【有些限制，为空报错】角色服务器名称,没有为"无"
        public string userServerName = string.Empty;
        //【选传】透传字段,个人参数,网游最长200字节
        public string extra = string.Empty;
        //【选传】单机最长120字节
        public string property = string.Empty;
        public string sparName = "钻石";
        /// <summary>
        /// paytype has no default and stays null unless the caller sets it.
        /// </summary>
        public string paytype;
		
        public StarPayInfo()
        {
        }
    }
