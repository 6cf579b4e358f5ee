/*
 * Drives the farm screen: it switches between the warehouse, friend list and seed shop panels,
 * visits a friend's farm and runs a one-click harvest. Awake subscribes to the farm and social
 * change events on DataPort, and OnDestroy unsubscribes from them. Server requests go through
 * SocketController.api. Each callback reads the refreshed DataPort state, then updates the panels,
 * the farm scene and the tips. curGotoFriendId marks a friend visit, and the harvest button
 * appears only while it is null.
 */
using System.Collections.Generic;
using System.Collections;
using DarkTonic.MasterAudio;
using DB;
using LitJson;
using M;
using UnityEngine;
using UnityEngine.UI;

//农场主页面
public class FarmPlant : MonoBehaviour
{
    [SerializeField] private Button warehouse;                                  //仓库
    [SerializeField] private Button gotoFriend;                                 //好友
    [SerializeField] private Button buySeeds;                                   //种子商店
    [SerializeField] private Button btnAllGather;                              //一件收获
    [SerializeField] private WarehouseAndSeeds warehouseAndSeeds;               //仓库
    [SerializeField] private GotoFriends gotoFrends;                            //好友
    [SerializeField] private FarmSeedsShop farmSeedsShop;                       //商店
    [SerializeField] private FarmTitle farmTitle;                               //标题排行
    [SerializeField] private RectTransform prefabItemCell;                      //信息格子
    [SerializeField] private RectTransform prefabFriendCell;                    //好友格子
    [SerializeField] private Font[] fonts;                                      //字体
    [SerializeField] private Text[] txtBtns;                                    //按钮
    /// <summary>
    /// Shown while visiting a friend, when setInFriend also hides the buy-seeds button.
    /// </summary>
    [SerializeField] private GameObject inFriend;                               //是否浇水
    [SerializeField] private Text waterNum;                                     //剩余浇水次数
    [SerializeField] private Text firstNum;                                     //剩余首度次数
    [SerializeField] private GameObject initPrizePos;                           //获得奖励位置
    [SerializeField] private GameObject endPrizePos;                            //获得奖励最终位置

    /// <summary>
    /// Set in the gotoFriends callback; within this class it is set back to null only in Awake.
    /// </summary>
    public Friend curGotoFriendId;//好友农场

    /// <summary>
    /// Row 0 supplies the watering limit and row 1 the first-visit limit, so the table needs at
    /// least two rows.
    /// </summary>
    private List<base_corner> baseCornerList;                                   //农场数据
    private void Awake()
    {
        curGotoFriendId = null;
        DataPort.farm.onValueChanged += changeFarmLand;
        DataPort.social.onValueChanged += changeUserSocial;
        setInFriend(false);
        // setInFriend on the line above runs while this list is still null, so its counter update
        // is skipped on that first call.
        baseCornerList = DBManager.I.DBH.SelectDB<base_corner>("base_corner");
        btnAllGather.gameObject.SetActive(false);
    }
    //刷新信息
    void changeUserSocial(user_social obj)
    {
        if (baseCornerList != null)
        {
            // Remaining count is the limit minus the used count; for example a limit of 10 with 3
            // used shows "7".
            waterNum.text = (baseCornerList[0].max - DataPort.social.uSocial.waterNum).ToString();
            firstNum.text = (baseCornerList[1].max - DataPort.social.uSocial.firstVisitNum).ToString();
        }
    }
    /// <summary>
    /// Opens the warehouse tab and then requests all visit info; setFarmTitle runs as the reply
    /// callback.
    /// </summary>
    public void setPro()
    {
        selectTab(1);
        JsonData json = new JsonData();
        SocketController.api("Farm.GetAllVisitInfo", json, setFarmTitle);
    }

    //因为农场需要刷新值变化的数据，故用委托刷新
    void changeFarmLand(int obj)
    {
        // Reloads only an open warehouse, and passes false so the list refreshes without jumping
        // back to the top.
        if (warehouseAndSeeds.gameObject.active)
        {
            setWarehouse(false);
        }
        checkShowAllGatherBtn();
    }

    //主选项卡
    public void selectTab(int _type)
    {
        // All three panels are hidden first so at most one stays visible; a value other than 1 to
        // 3 leaves them all hidden.
        warehouseAndSeeds.gameObject.SetActive(false);
        gotoFrends.gameObject.SetActive(false);
        farmSeedsShop.gameObject.SetActive(false);
        if (_type == 1)
        {
            warehouseAndSeeds.gameObject.SetActive(true);
            setWarehouse(true);
        }
        else if (_type == 2)
        {
            WeakTip.NextStep();
            gotoFrends.gameObject.SetActive(true);
            setGotoFriend();
        }
        else if (_type == 3)
        {
            WeakTip.NextStep();
            farmSeedsShop.gameObject.SetActive(true);
            setSeedsShop();
        }
    }
    /// <summary>
    /// The default argument lets this be called directly as well as used as a server callback.
    /// </summary>
    public void setFarmTitle(JsonData _js = null)
    {
        farmTitle.dataList = DataPort.farm.GetAllUserSocialVisit();
        farmTitle.Reload();
        setFarmTtileName();
    }
    //显示名字
    public void setFarmTtileName(string _name = "", bool _btn = true)
    {
        farmTitle.setFarmName(_name);
    }
    //标题显示和隐藏
    public void setFarmTitleShowHide(bool _type)
    {
        farmTitle.gameObject.SetActive(_type);
        if (_type)
        {
            checkShowAllGatherBtn();
        }
    }
    //好友农场
    public void gotoFriends(Friend _friend)
    {
        // The friend-visit UI is switched on before the request, not in its reply.
        setInFriend(true);
        JsonData json = new JsonData();
        json["fid"] = _friend.uid;
        SocketController.api("Farm.VisitOneFriend", json, delegate (JsonData obj)
        {
            List<User_farm> userFarms = DataPort.farm.GetFriendFarms();
            Farm.instance.farmPlant.curGotoFriendId = _friend;
            setFarmTtileName(Farm.instance.farmPlant.curGotoFriendId.name, false);
            Farm.instance.setFarmLandTip(false);
            FarmScene.instance.setFarmLands(userFarms);
            DataPort.tip.ViewSys("进来噜");
            // Rewards are optional; when present they animate from initPrizePos to endPrizePos and
            // are also listed.
            if (obj.Contains("addWards"))
            {
                TipAwardsDropVO award = new TipAwardsDropVO();
                award.awards = obj["addWards"].ToString();
                award.transSpawn = initPrizePos.transform;
                award.transGround = endPrizePos.transform;
                DataPort.tip.ViewAwardsDrop(award);
                DataPort.tip.ViewAwardList(award.awards);
            }
            Farm.instance.setBtnCloseF(true);
            Farm.instance.setBtnRecord(false);
            // Runs after curGotoFriendId is set, so the check sees the friend visit.
            checkShowAllGatherBtn();
        }, true);
    }
    //检查显示一件收获
    public void checkShowAllGatherBtn()
    {
        // Hidden first, then shown only when DataPort reports something to harvest and no friend
        // farm is open.
        btnAllGather.gameObject.SetActive(false);
        if (DataPort.farm.isCanGaher() && Farm.instance.farmPlant.curGotoFriendId == null)
        {
            btnAllGather.gameObject.SetActive(true);
        }
    }
    //一键收获
    public void allGather()
    {
        JsonData json = new JsonData();
        SocketController.api("Farm.TotalGather", json, totalGather);
    }
    void totalGather(JsonData obj)
    {
        // Runs as a coroutine so each plot's harvest animation can be spaced out in time.
        StartCoroutine(totalGatherS(obj));
    }
    IEnumerator totalGatherS(JsonData obj)
    {
        if (obj.Contains("status"))
        {
            // "status" holds one entry per harvested plot, each with an award and a farmid.
            int statusCount = obj["status"].Count;
            string _award = string.Empty;
            int _farmid = 0;
            for (int i = 0; i < statusCount; i++)
            {
                _award = obj["status"][i]["award"].ToString();
                // Converts farmid to a zero-based plot index, so farmid 1 refreshes plot 0;
                // int.Parse throws if the value is not numeric.
                _farmid = int.Parse(obj["status"][i]["farmid"].ToString()) - 1;
                Debug.Log("_farmid:" + _farmid);
                FarmScene.instance.refreshUserLand(_farmid);
                Farm.instance.showGetPrizeAni(_award, _farmid);
                MasterAudio.PlaySound("Gather");
                // Waits 0.3 s between plots, so five plots take about 1.5 s before the summary
                // appears.
                yield return new WaitForSeconds(0.3f);
            }
            // The combined reward list is shown once, after every plot, and only when "status" was
            // present.
            DataPort.tip.ViewAwardList(obj["addWards"].ToString());
        }
    }
    //改变是否浇水状态
    public void setInFriend(bool _type)
    {
        inFriend.gameObject.SetActive(_type);
        // Seeds can be bought only on the player's own farm.
        buySeeds.gameObject.SetActive(!_type);
        if (baseCornerList != null)
        {
            waterNum.text = (baseCornerList[0].max - DataPort.social.uSocial.waterNum).ToString();
            firstNum.text = (baseCornerList[1].max - DataPort.social.uSocial.firstVisitNum).ToString();
        }
    }

    //仓库
    void setWarehouse(bool _isSliding = true)
    {
        // Type 4 items are the same type the seed shop queries, so the warehouse lists owned
        // seeds.
        warehouseAndSeeds.dataList = DataPort.item.GetAllUserByType(new int[] { 4 });
        warehouseAndSeeds.setSeedTip(false);
        // The empty tip is cleared first and shown again only for an empty list.
        if (warehouseAndSeeds.dataList.Count <= 0)
        {
            warehouseAndSeeds.setSeedTip(true);
        }
        if (_isSliding)
        {
            warehouseAndSeeds.ReloadToTopWithAnimation();
        }
        else
        {
            warehouseAndSeeds.Reload();
        }
    }

    //好友
    void setGotoFriend()
    {
        JsonData json = new JsonData();
        // The friend list comes from DataPort after the server replies, not from the reply data
        // itself.
        SocketController.api("Farm.VisitFriendFarm", json, delegate (JsonData j0)
        {
            gotoFrends.dataList = DataPort.farm.GetAllUserFarmFriends();
            gotoFrends.setNoFriendsTip(false);
            if (gotoFrends.dataList.Count <= 0)
            {
                gotoFrends.setNoFriendsTip(true);
            }
            gotoFrends.ReloadToTopWithAnimation();
        });
    }

    //商店
    void setSeedsShop()
    {
        farmSeedsShop.dataList = changeObj();
        farmSeedsShop.ReloadToTopWithAnimation();
    }
    //修改对象参数
    List<Base_item> changeObj()
    {
        List<Base_item> tempList = new List<Base_item>();
        List<Base_item> databaseList = DBManager.I.DBH.SelectDB<Base_item>("base_item", "type = 4");
        int length = databaseList.Count;
        for (int i = 0; i < length; i++)
        {
            // Only items whose isCanBuy parses to 1 reach the shop; int.Parse throws on a
            // non-numeric value.
            if (int.Parse(databaseList[i].propertyData["isCanBuy"].ToString()) == 1)
            {
                Base_item baseItem = databaseList[i];
                tempList.Add(baseItem);
            }
        }
        return tempList;
    }

    void OnDestroy()
    {
        // Removes both handlers so the DataPort events stop calling into this destroyed object.
        DataPort.farm.onValueChanged -= changeFarmLand;
        DataPort.social.onValueChanged -= changeUserSocial;
    }
}
