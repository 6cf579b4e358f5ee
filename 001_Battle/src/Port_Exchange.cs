/*
 * Holds the client-side state of the exchange shops: a catalogue of common offers built on demand
 * from the local base_shop table for each page, and one ShopDataVo per server-fed shop tab whose
 * offers, refresh timer and refresh cost come from the Exchange.GetInitData socket call. A caller
 * asks for a tab through one of the GetPaging… wrappers, which all go through GetPagingItems. The
 * first call for a tab, or a refresh request, goes to the server; later calls hand back the cached
 * list through the same callback. SetOnceItemData turns one server price entry into an
 * ExchangeItemData, and AfterBuy marks a cached offer as bought. isTimeToRefresh compares the
 * stored refresh time with Unity's realtime clock to tell when a tab is due, and Destroy clears
 * the callbacks and releases every shop record and the GM helper.
 */
using System;
using System.Collections.Generic;
using LitJson;
using SimpleSQL;
using UnityEngine;

using M_DB = M.BaseISingleton<DB.DBManager>;


public class Port_Exchange : IPort
{
    /// <summary>
    /// Callbacks held for other code; within this class they are only cleared, in Destroy and in
    /// the finalizer.
    /// </summary>
    public Action onUpdateSilver;
    public Action onLadderSilver;


    /// <summary>
    /// 普通戒指
    /// </summary>
    protected Dictionary<int, List<ExchangeItemData>> CommonItems;
    protected List<ExchangeItemData> CommonNewItems;
    /// <summary>
    /// 银币
    /// </summary>
    protected List<ExchangeItemData> SilverItems;
    /// <summary>
    /// 天梯
    /// </summary>
    protected List<ExchangeItemData> LadderItems;
    /// <summary>
    /// 公会
    /// </summary>
    protected List<ExchangeItemData> GuildItems;
    /// <summary>
    /// 积分
    /// </summary>
    protected List<ExchangeItemData> PointItems;

    /// <summary>
    /// 斗兽
    /// </summary>
    protected List<ExchangeItemData> KingOfBattleItems;

    /// <summary>
    /// 挑战者
    /// </summary>
    protected List<ExchangeItemData> challengerItems;


    //探索
    protected List<ExchangeItemData> ExplorerItems;

    /// <summary>
    /// One record per server-fed tab. Its ListItems stays null until the first fetch, and
    /// GetPagingItems reads that null as "never loaded"; the record also keeps the refresh cost,
    /// refresh count and timer from the last reply.
    /// </summary>
    private ShopDataVo _commonShopNewData = new ShopDataVo();
    private ShopDataVo _sliverShopData = new ShopDataVo();
    private ShopDataVo _ladderShopData = new ShopDataVo();
    private ShopDataVo _guildShopData = new ShopDataVo();
    private ShopDataVo _pointShopData = new ShopDataVo();
    private ShopDataVo _kingOfBattleShopData = new ShopDataVo();
    private ShopDataVo _fighterShopData = new ShopDataVo();
    private ShopDataVo _challengerShopData = new ShopDataVo();
    private ShopDataVo _explorerShopData = new ShopDataVo();

    /// <summary>
    /// Helper owned by this port; Destroy calls its Destroy and then drops the reference.
    /// </summary>
    public Port_ShopGM shopGM = new Port_ShopGM();

    /// <summary>
    /// 兑换道具: the title bar's currencies and the offers, null until a reply has carried them.
    /// </summary>
    public ExchangeItemVo exchangeItemVo;

    /// <summary>
    /// Drops any subscribers when the object is collected; Destroy does the same explicitly.
    /// </summary>
    ~Port_Exchange()
    {
        onUpdateSilver = null;
        onLadderSilver = null;
    }

    /// <summary>
    /// 获得商店后端数据
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public ShopDataVo GetShopData(ExchangeCellType type)
    {
        // Maps a tab to its server-fed record; the records are created with the object, so each
        // listed tab gets a non-null record unless other code replaces it.
        switch (type)
        {
            case ExchangeCellType.CommonNew:
                return _commonShopNewData;
            case ExchangeCellType.Silver:
                return _sliverShopData;
            case ExchangeCellType.Ladder:
                return _ladderShopData;
            case ExchangeCellType.Guild:
                return _guildShopData;
            case ExchangeCellType.Point:
                return _pointShopData;
            case ExchangeCellType.KingOfBattle:
                return _kingOfBattleShopData;
            case ExchangeCellType.Challenger:
                return _challengerShopData;
            case ExchangeCellType.Explorer:
                return _explorerShopData;
            case ExchangeCellType.Fighter:
                return _fighterShopData;
        }

        // Any other tab, such as the locally built Common pages, has no record here and gets null.
        return null;
    }

    //商店-------------------------------------
    /// <summary>
    /// 获得普通商品
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public List<ExchangeItemData> GetPagingCommonItems(ExchangeCommonCellType type)
    {
        // The page enum value serves as the dictionary key and, for every page but Hot, as the
        // type column value in base_shop.
        int key = (int)type;

        if (CommonItems == null)
            CommonItems = new Dictionary<int, List<ExchangeItemData>>();

        // Each page is built once; later calls return the same list instance, so a purchase marked
        // by AfterBuy on the Common tab stays visible here.
        if (!CommonItems.ContainsKey(key))
        {
            // The list is stored before the queries run, so a page with no matching rows is still
            // cached as empty and not queried again.
            CommonItems[key] = new List<ExchangeItemData>();

            //单个分页
            List<Base_shop> itemsBase = null;
            // The Hot page ignores its own key and takes every row flagged hot; both queries keep
            // only rows with isShow=1 and sort by id, so the page order is stable.
            if (type == ExchangeCommonCellType.Hot)//热门
                itemsBase = M_DB.I.DBH.SelectDB<Base_shop>("base_shop", "hot=" + 1 + " and isShow=1", "id ASC");
            else
                itemsBase = M_DB.I.DBH.SelectDB<Base_shop>("base_shop", "type=" + key + " and isShow=1", "id ASC");

            ExchangeItemData data;

            // The dress table and the main role are read once per page build rather than once per
            // row, since every dress offer is checked against them.
            List<Base_dress> listDress = M_DB.I.DBH.SelectDB<Base_dress>("base_dress");//头饰，翅膀，光环
            User_pet defPet = DataPort.pet.GetRoleMain();//自己的职业

            // Each base_shop row becomes one ExchangeItemData through SetCommon, unless the dress
            // filter below drops it.
            for (int i = 0; i < itemsBase.Count; i++)
            {
                // The award string is split on underscores; its first part gives the reward kind
                // and, for dress rewards, the second part is the dress id as text.
                string[] awardInfo = itemsBase[i].award.ToArray('_', true, true);//头饰，翅膀，光环

                // A dress offer is kept only if a matching dress row exists for the main role's
                // career, so dresses of other careers are left off this page; for example an award
                // of d_305 is listed only when dress row 305 has the main pet's career.
                if (awardInfo[0] == "d")
                {
                    for (int b = 0; b < listDress.Count; ++b)
                    {
                        // The dress id is compared as text with the award's second part, and the
                        // career with the main role pet's base career.
                        if (listDress[b].id.ToString() == awardInfo[1] && listDress[b].career == defPet.BasePet.career)
                        {
                            data = new ExchangeItemData();
                            data.SetCommon(itemsBase[i]);
                            CommonItems[key].Add(data);
                            // Setting b to the count ends the loop after the first match, so each
                            // shop row adds at most one entry.
                            b = listDress.Count;
                        }
                    }
                }
                else
                {
                    data = new ExchangeItemData();
                    data.SetCommon(itemsBase[i]);

                    CommonItems[key].Add(data);
                }
            }
        }

        return CommonItems[key];
    }
  

    //按页签取物品
    public void GetPagingCommonNewItems(Action<List<ExchangeItemData>> CB, string isRefresh = "0")
    {

        // Each public GetPaging… wrapper only forwards its tab to GetPagingItems with the same
        // callback and refresh flag.
        GetPagingItems(ExchangeCellType.CommonNew, CB, isRefresh);
    }
    public void GetPagingSilverItems(Action<List<ExchangeItemData>> CB, string isRefresh = "0")
    {
        GetPagingItems(ExchangeCellType.Silver, CB, isRefresh);
    }
    public void GetPagingLadderItems(Action<List<ExchangeItemData>> CB, string isRefresh = "0")
    {
        GetPagingItems(ExchangeCellType.Ladder, CB, isRefresh);
    }
    public void GetPagingGuildItems(Action<List<ExchangeItemData>> CB, string isRefresh = "0")
    {
        GetPagingItems(ExchangeCellType.Guild, CB, isRefresh);
    }

    public void GetPagingKingOfBattleItems(Action<List<ExchangeItemData>> CB, string isRefresh = "0")
    {
        GetPagingItems(ExchangeCellType.KingOfBattle, CB, isRefresh);
    }

     public void GetPagingPointItems(Action<List<ExchangeItemData>> CB, string isRefresh = "0")
    {
        GetPagingItems(ExchangeCellType.Point, CB, isRefresh);
    }

    /// <summary>
    /// 戒指争霸
    /// </summary>
    /// <param name="CB"></param>
    /// <param name="isRefresh"></param>
    public void GetPagingFighterItems(Action<List<ExchangeItemData>> CB, string isRefresh = "0")
    {
        GetPagingItems(ExchangeCellType.Fighter, CB, isRefresh);
    }



    /// <summary>
    /// 挑战赛
    /// </summary>
    /// <param name="CB"></param>
    /// <param name="isRefresh"></param>
    public void GetPagingChallengerItems(Action<List<ExchangeItemData>> CB, string isRefresh = "0")
    {
        GetPagingItems(ExchangeCellType.Challenger, CB, isRefresh);
    }



    public void GetPagingExplorerItems(Action<List<ExchangeItemData>> CB, string isRefresh = "0")
    {
        GetPagingItems(ExchangeCellType.Explorer, CB, isRefresh);
    }


    //获取商店物品
    private void GetPagingItems(ExchangeCellType _type, Action<List<ExchangeItemData>> _CB, string isRefresh = "0")
    {
        // Builds the request body d, whose type field names the shop for the server, and creates
        // the empty list of a tab seen for the first time. The refresh flag is a string: "0" uses
        // the cache, "1" is a paid refresh checked against spar, and "2" fetches again without
        // that check.
        JsonData d = new JsonData();
        // Cost of a manual refresh, taken from the last stored reply for the tab; it stays 0 for
        // tabs whose branch below does not set it.
        int p = 0;
        bool isFirst = false;
        // The common tab is prepared only for shop type TYPE_1; for any other shop type no list is
        // created and no type field is sent.
        if (_type == ExchangeCellType.CommonNew)
        {

            var shopType = VersionInit.Instance.versionVo.shopType;
            switch (shopType)
            {
                case VersionEnum.ShopType.TYPE_1:
                    if (_commonShopNewData.ListItems == null)
                    {
                        isFirst = true;
                        _commonShopNewData.ListItems = new List<ExchangeItemData>();
                    }
                    // The cost stored from the previous reply; on first load it is whatever the
                    // record was created with.
                    p = _commonShopNewData.RefreshMoney;
                    d["type"] = "ord";

                    break;
            }
        }
        else if (_type == ExchangeCellType.Silver)
        {
            if (_sliverShopData.ListItems == null)
            {
                isFirst = true;
                _sliverShopData.ListItems = new List<ExchangeItemData>();
            }
            p = _sliverShopData.RefreshMoney;
            d["type"] = "silver";
        }
        else if (_type == ExchangeCellType.Ladder)
        {
            if (_ladderShopData.ListItems == null)
            {
                isFirst = true;
                _ladderShopData.ListItems = new List<ExchangeItemData>();
            }
            p = _ladderShopData.RefreshMoney;
            d["type"] = "ladder";
        }
        else if (_type == ExchangeCellType.Guild)
        {
            if (_guildShopData.ListItems == null)
            {
                isFirst = true;
                _guildShopData.ListItems = new List<ExchangeItemData>();
            }
            p = _guildShopData.RefreshMoney;
            d["type"] = "guild";
        }
        else if (_type == ExchangeCellType.KingOfBattle)
        {
            if (_kingOfBattleShopData.ListItems == null)
            {
                isFirst = true;
                _kingOfBattleShopData.ListItems = new List<ExchangeItemData>();
            }
            p = _kingOfBattleShopData.RefreshMoney;
            d["type"] = "fs";
        }
        else if (_type == ExchangeCellType.Point)
        {
            // The Point tab only gets its list here: no type field is added and p stays 0, so the
            // spar check below compares against 0 for this tab.
            if (_pointShopData.ListItems == null)
            {
                isFirst = true;
                _pointShopData.ListItems = new List<ExchangeItemData>();
            }
        }
        else if (_type == ExchangeCellType.Fighter)
        {
            if (_fighterShopData.ListItems == null)
            {
                isFirst = true;
                _fighterShopData.ListItems = new List<ExchangeItemData>();
            }
            // The Fighter tab sends the same type value as Ladder, and its reply is read with the
            // ladder refresh keys further down.
            d["type"] = "ladder";

        }
        else if (_type == ExchangeCellType.Challenger)
        {
            if (_challengerShopData.ListItems == null)
            {
                isFirst = true;
                _challengerShopData.ListItems = new List<ExchangeItemData>();
            }
            d["type"] = "challenger";
        }
        else if (_type == ExchangeCellType.Explorer)
        {
            if (_explorerShopData.ListItems == null)
            {
                isFirst = true;
                _explorerShopData.ListItems = new List<ExchangeItemData>();
            }
            d["type"] = "explorer";
        }

        // A paid refresh is stopped before any request when the player's spar is below the stored
        // cost; for example with cost 50 and 30 spar the tip is logged and the callback is not
        // called.
        if (isRefresh == "1" && DataPort.user.data.spar < p)
        {
            showTip(Language.Get(12042));
            return;
        }

        // Forwarded unchanged so the server can tell a plain load from the two refresh kinds.
        d["refresh"] = isRefresh;

        // A request goes out only on first load or on a refresh; otherwise the cached list is
        // handed over synchronously in the else branch.
        if (isFirst || isRefresh == "1"|| isRefresh=="2")
        {
            SocketController.api("Exchange.GetInitData", d, (_d) =>
            {

                // The server can still refuse with noSpar; then nothing is changed and the
                // callback is not invoked.
                if (_d.Keys.Contains("noSpar"))
                {
                    showTip(Language.Get(12042));
                    return;
                }
                // On a refresh of a tab that already holds items, each entry replaces the item at
                // the same position, keeping the list instance and its order; on first load, or
                // when the list is empty, entries are appended.
                bool isR = isRefresh == "1"|| isRefresh=="2";
                // The prices field is one string with an entry per offer separated by '|'; each
                // entry is parsed by SetOnceItemData.
                string[] prices = _d["prices"].ToString().ToArray('|', true, true);
                for (int i = 0; i < prices.Length; ++i)
                {
                    if (_type == ExchangeCellType.CommonNew)
                    {

                        var shopType = VersionInit.Instance.versionVo.shopType;
                        switch (shopType)
                        {
                            case VersionEnum.ShopType.TYPE_1:
                                // The old item is passed in so SetOnceItemData fills it instead of
                                // starting from a default value.
                                if (isR && _commonShopNewData.ListItems.Count > 0)
                                    _commonShopNewData.ListItems[i] = SetOnceItemData(_type, prices[i], _commonShopNewData.ListItems[i]);
                                else
                                    _commonShopNewData.ListItems.Add(SetOnceItemData(_type, prices[i]));
                                break;
                        }

                    }
                    else if (_type == ExchangeCellType.Silver)
                    {
                        if (isR && _sliverShopData.ListItems.Count > 0)
                            _sliverShopData.ListItems[i] = SetOnceItemData(_type, prices[i], _sliverShopData.ListItems[i]);
                        else
                            _sliverShopData.ListItems.Add(SetOnceItemData(_type, prices[i]));
                    }
                    else if (_type == ExchangeCellType.Ladder)
                    {
                        if (isR && _ladderShopData.ListItems.Count > 0)
                            _ladderShopData.ListItems[i] = SetOnceItemData(_type, prices[i], _ladderShopData.ListItems[i]);
                        else
                            _ladderShopData.ListItems.Add(SetOnceItemData(_type, prices[i]));
                    }
                    else if (_type == ExchangeCellType.Guild)
                    {
                        if (isR && _guildShopData.ListItems.Count > 0)
                            _guildShopData.ListItems[i] = SetOnceItemData(_type, prices[i], _guildShopData.ListItems[i]);
                        else
                            _guildShopData.ListItems.Add(SetOnceItemData(_type, prices[i]));
                    }
                    else if (_type == ExchangeCellType.KingOfBattle)
                    {
                        if (isR && _kingOfBattleShopData.ListItems.Count > 0)
                            _kingOfBattleShopData.ListItems[i] = SetOnceItemData(_type, prices[i], _kingOfBattleShopData.ListItems[i]);
                        else
                            _kingOfBattleShopData.ListItems.Add(SetOnceItemData(_type, prices[i]));
                    }
                    else if (_type == ExchangeCellType.Point)
                    {
                        if (isR && _pointShopData.ListItems.Count > 0)
                            _pointShopData.ListItems[i] = SetOnceItemData(_type, prices[i], _pointShopData.ListItems[i]);
                        else
                            _pointShopData.ListItems.Add(SetOnceItemData(_type, prices[i]));
                    }
                    else if (_type == ExchangeCellType.Fighter)
                    {
                        if (isR && _fighterShopData.ListItems.Count > 0)
                            _fighterShopData.ListItems[i] = SetOnceItemData(_type, prices[i], _fighterShopData.ListItems[i]);
                        else
                            _fighterShopData.ListItems.Add(SetOnceItemData(_type, prices[i]));
                    }
                    else if (_type == ExchangeCellType.Challenger)
                    {
                        if (isR && _challengerShopData.ListItems.Count > 0)
                            _challengerShopData.ListItems[i] = SetOnceItemData(_type, prices[i], _challengerShopData.ListItems[i]);
                        else
                            _challengerShopData.ListItems.Add(SetOnceItemData(_type, prices[i]));
                    }
                    else if (_type == ExchangeCellType.Explorer)
                    {
                        if (isR && _explorerShopData.ListItems.Count > 0)
                            _explorerShopData.ListItems[i] = SetOnceItemData(_type, prices[i], _explorerShopData.ListItems[i]);
                        else
                            _explorerShopData.ListItems.Add(SetOnceItemData(_type, prices[i]));
                    }
                }

                // After the items, the tab's timer and refresh data are stored and the callback
                // receives the tab's own list, the same instance that later cached calls return.
                if (_type == ExchangeCellType.CommonNew)
                {
                    // RefreshTime is the local realtime clock at reply time and Time is the
                    // interval sent by the server; isTimeToRefresh adds the two.
                    _commonShopNewData.RefreshTime = Time.realtimeSinceStartup;
                    _commonShopNewData.TimeString = (string)_d["timeString"];
                    _commonShopNewData.Time = (int)_d["timeRefresh"];
                    _commonShopNewData.RefreshMoney = (int)_d["OrdRefreshMoney"];
                    _commonShopNewData.RefreshNum = (int)_d["ordRefreshCount"];
                    _CB(_commonShopNewData.ListItems);
                }
                else if (_type == ExchangeCellType.Silver)
                {
                    _sliverShopData.RefreshTime = Time.realtimeSinceStartup;
                    _sliverShopData.TimeString = (string)_d["timeString"];
                    _sliverShopData.Time = (int)_d["timeRefresh"];
                    _sliverShopData.RefreshMoney = (int)_d["SilverRefreshMoney"];
                    _sliverShopData.RefreshNum = (int)_d["silverRefreshCount"];
                    _CB(_sliverShopData.ListItems);
                }
                else if (_type == ExchangeCellType.Ladder)
                {
                    _ladderShopData.RefreshTime = Time.realtimeSinceStartup;
                    _ladderShopData.TimeString = (string)_d["timeString"];
                    _ladderShopData.Time = (int)_d["timeRefresh"];
                    _ladderShopData.RefreshMoney = (int)_d["LadderRefreshMoney"];
                    _ladderShopData.RefreshNum = (int)_d["ladderRefreshCount"];
                    _CB(_ladderShopData.ListItems);
                }
                else if (_type == ExchangeCellType.Guild)
                {
                    _guildShopData.RefreshTime = Time.realtimeSinceStartup;
                    _guildShopData.TimeString = (string)_d["timeString"];
                    _guildShopData.Time = (int)_d["timeRefresh"];
                    _guildShopData.RefreshMoney = (int)_d["GuildRefreshMoney"];
                    _guildShopData.RefreshNum = (int)_d["guildRefreshCount"];
                    _CB(_guildShopData.ListItems);
                }
                else if (_type == ExchangeCellType.KingOfBattle)
                {
                    _kingOfBattleShopData.RefreshTime = Time.realtimeSinceStartup;
                    _kingOfBattleShopData.TimeString = (string)_d["timeString"];
                    _kingOfBattleShopData.Time = (int)_d["timeRefresh"];
                    _kingOfBattleShopData.RefreshMoney = (int)_d["FsRefreshMoney"];
                    _kingOfBattleShopData.RefreshNum = (int)_d["fsRefreshCount"];
                    _CB(_kingOfBattleShopData.ListItems);
                }
                else if (_type == ExchangeCellType.Point)
                {
                    _pointShopData.RefreshTime = Time.realtimeSinceStartup;
                    _pointShopData.TimeString = (string)_d["timeString"];
                    _pointShopData.Time = (int)_d["timeRefresh"];
                    // The Point tab reads its refresh cost and count from the guild keys of the
                    // reply.
                    _pointShopData.RefreshMoney = (int)_d["GuildRefreshMoney"];
                    _pointShopData.RefreshNum = (int)_d["guildRefreshCount"];
                    _CB(_pointShopData.ListItems);
                }
                else if (_type == ExchangeCellType.Fighter)
                {
                    _fighterShopData.RefreshTime = Time.realtimeSinceStartup;
                    _fighterShopData.TimeString = (string)_d["timeString"];
                    _fighterShopData.Time = (int)_d["timeRefresh"];
                    _fighterShopData.RefreshMoney = (int)_d["LadderRefreshMoney"];
                    _fighterShopData.RefreshNum = (int)_d["ladderRefreshCount"];
                    _CB(_fighterShopData.ListItems);
                }
                else if (_type == ExchangeCellType.Challenger)
                {
                    _challengerShopData.RefreshTime = Time.realtimeSinceStartup;
                    _challengerShopData.TimeString = (string)_d["timeString"];
                    _challengerShopData.Time = (int)_d["timeRefresh"];
                    _challengerShopData.RefreshMoney = (int)_d["ChallengerRefreshMoney"];
                    _challengerShopData.RefreshNum = (int)_d["challengerRefreshCount"];
                    _CB(_challengerShopData.ListItems);
                }
                else if (_type == ExchangeCellType.Explorer)
                {
                    _explorerShopData.RefreshTime = Time.realtimeSinceStartup;
                    _explorerShopData.TimeString = (string)_d["timeString"];
                    _explorerShopData.Time = (int)_d["timeRefresh"];
                    _explorerShopData.RefreshMoney = (int)_d["ExplorerRefreshMoney"];
                    _explorerShopData.RefreshNum = (int)_d["explorerRefreshCount"];
                    _CB(_explorerShopData.ListItems);
                }                
            });
        }
        else
        {
            // Each cached shop, Point included, is handed to the callback here. The
            // chain also restarts with a plain "if" at KingOfBattle.
            if (_type == ExchangeCellType.CommonNew)
                _CB(_commonShopNewData.ListItems);
            else if (_type == ExchangeCellType.Silver)
                _CB(_sliverShopData.ListItems);
            else if (_type == ExchangeCellType.Ladder)
                _CB(_ladderShopData.ListItems);
            else if (_type == ExchangeCellType.Guild)
                _CB(_guildShopData.ListItems);
            if (_type == ExchangeCellType.KingOfBattle)
                _CB(_kingOfBattleShopData.ListItems);
            else if (_type == ExchangeCellType.Point)
                _CB(_pointShopData.ListItems);
            else if (_type == ExchangeCellType.Fighter)
                _CB(_fighterShopData.ListItems);
            else if (_type == ExchangeCellType.Challenger)
                _CB(_challengerShopData.ListItems);
            else if (_type == ExchangeCellType.Explorer)
                _CB(_explorerShopData.ListItems);
        }

    }

    //获取单个
    private ExchangeItemData SetOnceItemData(ExchangeCellType type, string prices, ExchangeItemData data = default(ExchangeItemData))
    {

        // Splits one price entry on commas and hands the fields to the setter for the tab; fields
        // 0, 3, 4 and on are parsed with int.Parse, so a non-numeric value throws FormatException
        // and a missing field throws IndexOutOfRangeException.
        string[] shopInfo = prices.ToArray(',', true, true);

        // data is the item passed in on a refresh, or the default value when appending.
        if (type == ExchangeCellType.CommonNew)
        {
            var shopType = VersionInit.Instance.versionVo.shopType;
            switch (shopType)
            {
                case VersionEnum.ShopType.TYPE_1:
                    // Common entries may carry a seventh field; a six-field entry gets 0 in its
                    // place.
                    if (shopInfo.Length == 7)
                        data.SetCommon(int.Parse(shopInfo[0]), shopInfo[1], shopInfo[2], int.Parse(shopInfo[3]), int.Parse(shopInfo[4]), int.Parse(shopInfo[5]), int.Parse(shopInfo[6]));
                    else
                        data.SetCommon(int.Parse(shopInfo[0]), shopInfo[1], shopInfo[2], int.Parse(shopInfo[3]), int.Parse(shopInfo[4]), int.Parse(shopInfo[5]), 0);
                    break;
            }
        }
        else if (type == ExchangeCellType.Silver)
        {
            // Silver entries use five fields; the other tabs use six.
            data.SetSilver(int.Parse(shopInfo[0]), shopInfo[1], shopInfo[2], int.Parse(shopInfo[3]), int.Parse(shopInfo[4]));
        }
        else if (type == ExchangeCellType.Ladder)
        {
            data.SetLadder(int.Parse(shopInfo[0]), shopInfo[1], shopInfo[2], int.Parse(shopInfo[3]), int.Parse(shopInfo[4]), int.Parse(shopInfo[5]));
        }
        else if (type == ExchangeCellType.Guild)
        {
            data.SetGuild(int.Parse(shopInfo[0]), shopInfo[1], shopInfo[2], int.Parse(shopInfo[3]), int.Parse(shopInfo[4]), int.Parse(shopInfo[5]));
        }
        else if (type == ExchangeCellType.KingOfBattle)
        {
            data.SetKingOfBattle(int.Parse(shopInfo[0]), shopInfo[1], shopInfo[2], int.Parse(shopInfo[3]), int.Parse(shopInfo[4]), int.Parse(shopInfo[5]));
        }
        else if (type == ExchangeCellType.Fighter)
        {
            data.SetFighter(int.Parse(shopInfo[0]), shopInfo[1], shopInfo[2], int.Parse(shopInfo[3]), int.Parse(shopInfo[4]), int.Parse(shopInfo[5]));
        }
        else if (type == ExchangeCellType.Challenger)
        {
            data.SetChallenger(int.Parse(shopInfo[0]), shopInfo[1], shopInfo[2], int.Parse(shopInfo[3]), int.Parse(shopInfo[4]), int.Parse(shopInfo[5]));
        }
        else if (type == ExchangeCellType.Explorer)
        {
            data.SetExplorer(int.Parse(shopInfo[0]), shopInfo[1], shopInfo[2], int.Parse(shopInfo[3]), int.Parse(shopInfo[4]), int.Parse(shopInfo[5]));
        }

        // A tab with no branch above, such as Point, gets data back unchanged.
        return data;

    }

    /// <summary>
    /// Each reply that carries the exchange items replaces them whole, so the bought counts n_c
    /// come fresh after an exchange.
    /// </summary>
    public void LoadExchangeItem(JsonData jsonData)
    {
        // Builds the new value object completely before assigning it, so exchangeItemVo is not
        // left half-filled if parsing stops partway. listItem is kept as plain strings, and each
        // items entry is parsed by ExchangeItemCellVo.SetData.
        ExchangeItemVo vo = new ExchangeItemVo();
        vo.listItem = new List<string>();
        vo.items = new List<ExchangeItemCellVo>();
        for (int i = 0; i < jsonData["listItem"].Count; i++)
        {
            vo.listItem.Add(jsonData["listItem"][i].ToString());
        }
        for (int i = 0; i < jsonData["items"].Count; i++)
        {
            ExchangeItemCellVo cell = new ExchangeItemCellVo();
            cell.SetData(jsonData["items"][i]);
            vo.items.Add(cell);
        }
        // Assigned last, after both lists are filled.
        exchangeItemVo = vo;
    }

    //购买刷新
    public void AfterBuy(ExchangeCellType type, int index, int page = 0)
    {
        // Marks the offer at index as bought in the tab's cached list: the item is read out, its
        // isBuy set to 1 and stored back at the same index. For each server-fed tab handled here,
        // an index past the end is ignored.
        if (type == ExchangeCellType.CommonNew)
        {
            if (index < _commonShopNewData.ListItems.Count)
            {
                ExchangeItemData eid1 = _commonShopNewData.ListItems[index];
                eid1.isBuy = 1;
                _commonShopNewData.ListItems[index] = eid1;
            }
        }
        else if (type == ExchangeCellType.Common)
        {
            // For Common, page must be a key already built by GetPagingCommonItems and index must
            // lie within that page.
            ExchangeItemData eid2 = CommonItems[page][index];
            eid2.isBuy = 1;
            CommonItems[page][index] = eid2;
        }

        else if (type == ExchangeCellType.Silver)
        {
            if (index < _sliverShopData.ListItems.Count)
            {
                ExchangeItemData eid3 = _sliverShopData.ListItems[index];
                eid3.isBuy = 1;
                _sliverShopData.ListItems[index] = eid3;
            }
        }
        else if (type == ExchangeCellType.Ladder)
        {
            if (index < _ladderShopData.ListItems.Count)
            {
                ExchangeItemData eid4 = _ladderShopData.ListItems[index];
                eid4.isBuy = 1;
                _ladderShopData.ListItems[index] = eid4;
            }
        }
        else if (type == ExchangeCellType.Guild)
        {
            if (index < _guildShopData.ListItems.Count)
            {
                ExchangeItemData eid5 = _guildShopData.ListItems[index];
                eid5.isBuy = 1;
                _guildShopData.ListItems[index] = eid5;
            }
        }
        else if (type == ExchangeCellType.KingOfBattle)
        {
            if (index < _kingOfBattleShopData.ListItems.Count)
            {
                ExchangeItemData eid6 = _kingOfBattleShopData.ListItems[index];
                eid6.isBuy = 1;
                _kingOfBattleShopData.ListItems[index] = eid6;
            }
        }
        else if (type == ExchangeCellType.Fighter)
        {
            if (index < _fighterShopData.ListItems.Count)
            {
                ExchangeItemData eid6 = _fighterShopData.ListItems[index];
                eid6.isBuy = 1;
                _fighterShopData.ListItems[index] = eid6;
            }
        }
        else if (type == ExchangeCellType.Explorer)
        {
            if (index < _explorerShopData.ListItems.Count)
            {
                ExchangeItemData eid6 = _explorerShopData.ListItems[index];
                eid6.isBuy = 1;
                _explorerShopData.ListItems[index] = eid6;
            }
        }
        else if (type == ExchangeCellType.Challenger)
        {
            if (index < _challengerShopData.ListItems.Count)
            {
                ExchangeItemData eid6 = _challengerShopData.ListItems[index];
                eid6.isBuy = 1;
                _challengerShopData.ListItems[index] = eid6;
            }
        }
    }


    /// <summary>
    /// Scratch result of isTimeToRefresh, reset at the start of every call.
    /// </summary>
    private bool _check = false;
    //是否到了刷新时间
    public bool isTimeToRefresh(ExchangeCellType type)
    {

        _check = false;

        // A tab is due when the realtime clock has passed RefreshTime plus Time; for example, with
        // RefreshTime 100 and Time 3600 it becomes due after 3700 seconds since startup.
        if (type == ExchangeCellType.CommonNew && Time.realtimeSinceStartup > (_commonShopNewData.RefreshTime + _commonShopNewData.Time))
        {
            var shopType = VersionInit.Instance.versionVo.shopType;
            switch (shopType)
            {
                case VersionEnum.ShopType.TYPE_1:
                    // Either field at -1 keeps the result false even after the time has passed.
                    _check = _commonShopNewData.RefreshTime != -1 && _commonShopNewData.Time != -1;
                    break;
            }
        }
        if (type == ExchangeCellType.Silver && Time.realtimeSinceStartup > (_sliverShopData.RefreshTime + _sliverShopData.Time))
            _check = _sliverShopData.RefreshTime != -1 && _sliverShopData.Time != -1;
        if (type == ExchangeCellType.Ladder && Time.realtimeSinceStartup > (_ladderShopData.RefreshTime + _ladderShopData.Time))
            _check = _ladderShopData.RefreshTime != -1 && _ladderShopData.Time != -1;
        if (type == ExchangeCellType.Guild && Time.realtimeSinceStartup > (_guildShopData.RefreshTime + _guildShopData.Time))
            _check = _guildShopData.RefreshTime != -1 && _guildShopData.Time != -1;
        if (type == ExchangeCellType.KingOfBattle && Time.realtimeSinceStartup > (_kingOfBattleShopData.RefreshTime + _kingOfBattleShopData.Time))
            _check = _kingOfBattleShopData.RefreshTime != -1 && _kingOfBattleShopData.Time != -1;
        if (type == ExchangeCellType.Fighter && Time.realtimeSinceStartup > (_fighterShopData.RefreshTime + _fighterShopData.Time))
            _check = _fighterShopData.RefreshTime != -1 && _fighterShopData.Time != -1;
        if (type == ExchangeCellType.Challenger && Time.realtimeSinceStartup > (_challengerShopData.RefreshTime + _challengerShopData.Time))
            _check = _challengerShopData.RefreshTime != -1 && _challengerShopData.Time != -1;
        if (type == ExchangeCellType.Explorer && Time.realtimeSinceStartup > (_explorerShopData.RefreshTime + _explorerShopData.Time))
            _check = _explorerShopData.RefreshTime != -1 && _explorerShopData.Time != -1;
        // Tabs with no check above, such as Point and Common, and CommonNew under a shop type
        // other than TYPE_1, return false.
        return _check;
    }

    /// <summary>
    /// Only logs the message to the Unity console; nothing is shown on screen here.
    /// </summary>
    void showTip(string info)
    {
        Debug.Log(info);
    }

    /// <summary>
    /// Clears the callbacks and releases each shop record and the GM helper. The records and the
    /// Common page cache stay in place, so shopGM is the only field set to null.
    /// </summary>
    public void Destroy()
    {
        onUpdateSilver = null;
        onLadderSilver = null;

        if (_commonShopNewData != null)
            _commonShopNewData.OnDestroy();
        if (_sliverShopData != null)
            _sliverShopData.OnDestroy();
        if (_ladderShopData != null)
            _ladderShopData.OnDestroy();
        if (_guildShopData != null)
            _guildShopData.OnDestroy();
        if (_pointShopData != null)
            _pointShopData.OnDestroy();
        if (_kingOfBattleShopData != null)
            _kingOfBattleShopData.OnDestroy();

        if (_challengerShopData != null)
            _challengerShopData.OnDestroy();

        if (_explorerShopData != null)
            _explorerShopData.OnDestroy();

        if (_fighterShopData != null)
            _fighterShopData.OnDestroy();
        if (shopGM != null)
            shopGM.Destroy();

        // After this, shopGM is null, so any later use of it needs a new instance first.
        shopGM = null;
    }
}
