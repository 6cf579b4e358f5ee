/*
 * Runs the shop screen. A sorted list of shop buttons leads to one shop panel at a time. Assigning
 * CurPaging goes through SetPaging to ShowWhichShop, which passes true to the chosen panel's Show
 * method and false to the others. A shown panel either asks DataPort.exchange for its items with
 * an init callback, or loads and then reuses a child controller inside a container. The per-shop
 * NeedGetNew flags are shared by those callbacks, the once-a-second RefreshHander timer and the
 * paid Refresh path. OnBeforeEnter must run before the rest, because Init creates the cell lists
 * the other methods index into.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using UnityEngine;

using LitJson;
using TMPro;
using UnityEngine.UI;

/// <summary>
/// One panel is visible at a time. The static instance lets other views reach the live screen while
/// it is open.
/// </summary>
public class Exchange : MonoBehaviour
{
    /// <summary>
    /// Purchase popup shared by every shop through the ShowBuy overloads. RefreshHander hides it
    /// when the current shop's stock renews, so a purchase cannot go ahead against an item list
    /// that is out of date.
    /// </summary>
    [SerializeField]
    private EBuyCell buyCell;
    [SerializeField]
    private GameObject bg_shop;
    [SerializeField]
    private GameObject titleBG;
    [SerializeField]
    private GameObject shopList;
    [SerializeField]
    private GameObject btnList;
    [SerializeField]
    private GameObject commonShop;
    [SerializeField]
    private GameObject silverShop;
    [SerializeField]
    private GameObject ladderShop;
    [SerializeField]
    private GameObject guildShop;
    [SerializeField]
    private GameObject kingOfBattleShop;
    [SerializeField]
    private GameObject commonNewShop;
    /// <summary>
    /// Shop entry buttons that are shown or hidden by version checks in Awake and OnBeforeEnter.
    /// </summary>
    [SerializeField]
    private GameObject callPointShopBtn;
    [SerializeField]
    private GameObject callHeroShopBtn;

    /// <summary>
    /// Template cells. Each init method clones its template under the template's own parent, and
    /// the item lists hold only the clones, so destroying a list never removes the template.
    /// </summary>
    [SerializeField]
    private EItemCell commonNewCell;
    [SerializeField]
    private EItemCell commonCell;
    [SerializeField]
    private EItemCell silverCell;
    [SerializeField]
    private EItemCell ladderCell;
    [SerializeField]
    private EItemCell guildCell;
    [SerializeField]
    private TextMeshProUGUI commonTitle;
    [SerializeField]
    private EItemCell kingOfBattleCell;
    [SerializeField]
    private TabController tabCont;

    /// <summary>
    /// Footer texts filled by the init callbacks: the next refresh time comes from
    /// ShopDataVo.TimeString, and the refresh cost is followed by the text for key 27.
    /// </summary>
    [SerializeField]
    private Text CommonNewRefreshTime;
    [SerializeField]
    private Text SilverRefreshTime;
    [SerializeField]
    private Text LadderRefreshTime;
    [SerializeField]
    private Text GuildRefreshTime;
    [SerializeField]
    private Text KobRefreshTime;
    [SerializeField]
    private TextMeshProUGUI CommonNewRefreshMoney;
    [SerializeField]
    private TextMeshProUGUI SilverRefreshMoney;
    [SerializeField]
    private TextMeshProUGUI LadderRefreshMoney;
    [SerializeField]
    private TextMeshProUGUI GuildRefreshMoney;
    [SerializeField]
    private TextMeshProUGUI KobRefreshMoney;

    /// <summary>
    /// Remaining-refresh texts, written as cap minus used, then a slash, then the cap. The cap is
    /// read from vipBase.
    /// </summary>
    [SerializeField]
    private Text CommonNewRefreshNumTxt;
    [SerializeField]
    private Text SilverRefreshNumTxt;
    [SerializeField]
    private Text LadderRefreshNumTxt;
    [SerializeField]
    private Text GuildRefreshNumTxt;

    /// <summary>
    /// Shop entry buttons that SortShopBtn reorders. Each one must carry a component implementing
    /// IExchange_Cell, because the result of GetComponent is used directly.
    /// </summary>
    [SerializeField]
    private GameObject[] Objs = null;
    [SerializeField]
    private Text txt_guildSale;
    [SerializeField]
    private Text KobRefreshNumTxt;
    //  商店分类的展示位置
    [SerializeField]
    private UnityEngine.Transform pointShopContainer;
    [SerializeField]
    private UnityEngine.Transform fighterShopContainer;
    [SerializeField]
    private UnityEngine.Transform challengerContainer;
    [SerializeField]
    private UnityEngine.Transform explorerContainer;
    [SerializeField]
    private UnityEngine.Transform gmContainer;

    /// <summary>
    /// Awake indexes entries 0 to 3, so a non-empty array must hold at least four objects.
    /// </summary>
    [SerializeField]
    private UnityEngine.GameObject[] obj_version; // 0>国服，1>外服
    [SerializeField]
    private UnityEngine.GameObject obj_title;     // 右上角标题

    /// <summary>
    /// Keys passed in ExchangeOpenVO.typeOpen. ListChoose switches on the same literal strings, not
    /// on these fields, so a changed value here must also change there.
    /// </summary>
    public static string TYPE_NORMAL = "common";
    public static string TYPE_SPAR = "silver";
    public static string TYPE_LADDER = "ladder";   // 对应打开界面的标识
    public static string TYPE_Guild = "guild";
    public static string TYPE_POINT = "point";
    public static string TYPE_PUMPSCORE = "callHero";
    public static string TYPE_KINGOFBATTLE = "kingOfBattle";
    public static string TYPE_FIGHTER = "fighter";
    public static string TYPE_CHALLENGER = "challenger";
    public static string TYPE_EXPLORER = "explorer";
    public static string TYPE_GM = "gm";      // GM 商店
    public static string TYPE_EXCHANGEITEM = "exchangeItem";

    /// <summary>
    /// Panel currently shown. It is None while the button list is up. RefreshHander, ShowBuy and
    /// ReFreshOnce all branch on it.
    /// </summary>
    private ExchangeCellType curPaging;
    /// <summary>
    /// Tab of the common shop. SetCommonPaging returns early when asked for this same value, which
    /// is why Init first sets it to Item before requesting Hot.
    /// </summary>
    private ExchangeCommonCellType commonCurPaging;
    /// <summary>
    /// Cells of the common shop, keyed by (int)ExchangeCommonCellType. Each tab's list is built the
    /// first time that tab is opened, and only on CHINA builds.
    /// </summary>
    private Dictionary<int, List<EItemCell>> CommonItems;
    private List<EItemCell> CommonNewItems;
    private List<EItemCell> SilverItems;
    private List<EItemCell> LadderItems;
    private List<EItemCell> GuildItems;
    private List<EItemCell> KingOfBattleItems;
    /// <summary>
    /// These three lists are never filled here; the fighter, challenger and explorer shops draw
    /// through their own controllers.
    /// </summary>
    private List<EItemCell> FighterItems;
    private List<EItemCell> ChallengerItems;
    private List<EItemCell> ExplorerItems;
    /// <summary>
    /// VIP row for the user's current level, read once in Init. It supplies the refresh caps
    /// shopTimes, ordshopTimes, guildTimes and fsTimes.
    /// </summary>
    private Base_vip vipBase;

    /// <summary>
    /// When a flag is true, the next item list delivered for that shop is drawn; the matching init
    /// callback then sets it back to false. While it is false, RefreshHander polls isTimeToRefresh
    /// for the current shop.
    /// </summary>
    private bool CommonNeedGetNew = true;
    private bool SilverNeedGetNew = true;
    private bool LadderNeedGetNew = true;
    private bool GuildNeedGetNew = true;
    private bool KobNeedGetNew = true;

    /// <summary>
    /// typeOpen is kept across opens until CallAfterLeaveState clears it, so reopening without a
    /// new key returns to the same shop. typeData is cleared only by ShowGM when it reads it.
    /// </summary>
    private string typeOpen = string.Empty;
    private string typeData = string.Empty;
    /// <summary>
    /// When this is set, ShopBack closes the whole Exchange UI instead of returning to the button
    /// list.
    /// </summary>
    private ExchangeOpenVO beforeObj = null;   // 从哪个UI打开的标识

    public static Exchange instance;

    /// <summary>
    /// Write-only. Every assignment re-runs ShowWhichShop, so assigning the current value again
    /// still re-requests that shop's data and resets its title.
    /// </summary>
    public ExchangeCellType CurPaging
    {
        set
        {
            curPaging = value;
            SetPaging(curPaging);
        }
    }

    protected void Reset()
    {
    }

    /// <summary>
    /// Chooses which version objects are visible from the shop type. A DEV server with the GM shop
    /// open turns entry 0 back on even for OUT builds, because that check runs after the switch.
    /// </summary>
    void Awake()
    {
        if (callPointShopBtn != null)
        {
            callPointShopBtn.gameObject.SetActive(true);
        }

        // The same text is restored by ShopBack whenever the user leaves a panel.
        commonTitle.text = Language.Get(22004);
        // 国服/外服商店控制
        switch ( VersionInit.Instance.versionVo.shopType )
        {
            case VersionEnum.ShopType.CHINA :   // 国服
                if( this.obj_version.Length > 0 )
                {
                    this.obj_version[ 0 ].SetActive( true );
                    this.obj_version[ 1 ].SetActive( false );
                    this.obj_version[ 2 ].SetActive( false );
                    this.obj_version[ 3 ].SetActive( false );
                }
                break;
            case VersionEnum.ShopType.OUT :
                if( this.obj_version.Length > 0 )
                {
                    this.obj_version[ 0 ].SetActive( false );
                    this.obj_version[ 1 ].SetActive( true );
                    this.obj_version[ 2 ].SetActive( true );
                    this.obj_version[ 3 ].SetActive( true );
                }
                break;
        }
        if( VersionInit.Instance.versionVo.serverType == VersionEnum.ServerType.DEV &&
            VersionInit.Instance.versionVo.shopGmOpenType == VersionEnum.ShopGMOpenType.OPEN )
        {
            if( this.obj_version.Length > 0 )
            {
                this.obj_version[ 0 ].SetActive( true );
            }
        }
    }

    private void Start()
    {
    }

    /// <summary>
    /// Puts open buttons first and closed ones after, each group in ascending SortB order, then
    /// sets sibling indexes from 0 in that order. Example: A (open, 3), B (closed, 1), C (open, 2)
    /// gives C, A, B. List.Sort is not stable, so buttons with equal SortB may come out in either
    /// order.
    /// </summary>
    void SortShopBtn()
    {


        List<GameObject> ObjsList = new List<GameObject>();

        List<GameObject> isOpenList = new List<GameObject>();
        List<GameObject> NotOpenList = new List<GameObject>();
        for ( int i = 0; i < Objs.Length; ++i )
        {
            IExchange_Cell cell = Objs[ i ].GetComponent<IExchange_Cell>();
            if ( cell.IsOpen() )
            {
                isOpenList.Add( Objs[ i ] );
            }
            else
            {
                NotOpenList.Add( Objs[ i ] );
            }
        }
        isOpenList.Sort( ( x, y ) =>
                         {
                             IExchange_Cell xCell = x.GetComponent<IExchange_Cell>();
                             IExchange_Cell yCell = y.GetComponent<IExchange_Cell>();

                             return xCell.SortB().CompareTo( yCell.SortB() );
                         } );
        NotOpenList.Sort( ( x, y ) =>
                          {
                              IExchange_Cell xCell = x.GetComponent<IExchange_Cell>();
                              IExchange_Cell yCell = y.GetComponent<IExchange_Cell>();

                              return xCell.SortB().CompareTo( yCell.SortB() );
                          } );

        ObjsList.AddRange( isOpenList );
        ObjsList.AddRange( NotOpenList );

        // Sibling indexes are assigned in the merged order, so the open buttons come first in the
        // layout.
        for ( int i = 0; i < ObjsList.Count; ++i )
        {
            ObjsList[ i ].transform.SetSiblingIndex( i );
        }

    }

    /// <summary>
    /// Runs each time the screen is entered. It registers the instance, sorts the buttons and reads
    /// the opener's data from UIViewPipeline. With no data, beforeObj stays null and Init runs with
    /// whatever typeOpen was left from before. With data, the non-empty fields replace typeOpen and
    /// typeData.
    /// </summary>
    public void OnBeforeEnter()
    {
        if ( VersionInit.Instance.versionVo.formationNum == VersionEnum.FormationNumType.FIVE )
        {
            // On five-member formation builds, the card shop button follows
            // DataPort.box.InBoxLimitShop. On other builds it is always hidden.
            callHeroShopBtn.gameObject.SetActive( DataPort.box.InBoxLimitShop );
        }
        else
        {
            callHeroShopBtn.gameObject.SetActive( false );
        }

        instance = this;
        SortShopBtn();

        object obj = UIViewPipeline.Get( "Exchange", true );
        this.beforeObj = null;
        if( null == obj )
        {
            Init();
            return;
        }

        this.beforeObj = obj as ExchangeOpenVO;
        String param1 = this.beforeObj.typeOpen;
        String param2 = this.beforeObj.typeData;

        // A null or empty parameter keeps the earlier value, so a key from a previous open can
        // still apply.
        if( param1 != null && !param1.Equals( string.Empty ) )
        {
            this.typeOpen = param1;
        }
        if( param2 != null && !param2.Equals( string.Empty ) )
        {
            this.typeData = param2;
        }

        // 如果是切磋商店但是没有开启
        if( this.typeOpen == TYPE_LADDER && VersionInit.Instance.versionVo.shopType == VersionEnum.ShopType.OUT )
        {
            this.typeOpen = TYPE_FIGHTER;
        }
        Init();
    }

    /// <summary>
    /// Rebuilds state on every entry. It reads the VIP row, shows the button list, creates empty
    /// cell lists and sets every NeedGetNew flag. The lists must exist before SetCommonPaging,
    /// which reads CommonItems. It then starts RefreshHander on a one-second repeat, and jumps
    /// straight to a panel when an opener key is pending.
    /// </summary>
    protected void Init()
    {
        vipBase = DataPort.vip.SelectFirstBase( DataPort.user.data.vip );
        shopList.SetActive( true );
        bg_shop.SetActive( false );
        this.buyCell.gameObject.SetActive( false );
        CommonItems = new Dictionary<int, List<EItemCell>>();

        CommonNewItems = new List<EItemCell>();
        SilverItems = new List<EItemCell>();
        LadderItems = new List<EItemCell>();
        GuildItems = new List<EItemCell>();
        KingOfBattleItems = new List<EItemCell>();

        CommonNeedGetNew = true;
        SilverNeedGetNew = true;
        LadderNeedGetNew = true;
        GuildNeedGetNew = true;
        KobNeedGetNew = true;

        // Setting Item and then asking for Hot gets past the equality guard in SetCommonPaging, so
        // the Hot tab is built or shown on every Init.
        commonCurPaging = ExchangeCommonCellType.Item;
        SetCommonPaging( ExchangeCommonCellType.Hot );
        this.tabCont.OnSwitchTab( 0 );

        // Starts immediately and repeats every second until CancelInvoke in CallAfterLeaveState.
        InvokeRepeating( "RefreshHander", 0, 1 );
        // With a key, ListChoose hides the button list and opens that shop. Without one, the user
        // starts at the list.
        if( !this.typeOpen.Equals( string.Empty ) )
        {
            ListChoose( this.typeOpen );
        }
    }

    /// <summary>
    /// Turns off each top-bar currency flag whose panel is still active, then destroys the cloned
    /// cells and clears the static instance, so stale callers see null.
    /// </summary>
    protected void OnDestroy()
    {
        if ( ladderShop.gameObject.activeSelf )
        {
            MainTop.SetMoneyTypeDic( BaseIDSet.ITEM_BADGE, false );
        }
        if ( silverShop.gameObject.activeSelf )
        {
            MainTop.SetMoneyTypeDic( BaseIDSet.ITEM_CRISTAL, false );
        }
        if ( guildShop.gameObject.activeSelf )
        {
            MainTop.SetMoneyTypeDic( MoneyTypeEnum.target_furniture, false );
        }
        if ( null != kingOfBattleShop && kingOfBattleShop.gameObject.activeSelf )
        {
            MainTop.SetMoneyTypeDic( BaseIDSet.ITEM_FSCOIN, false );
        }

        if ( null != PointShopController.Instance &&
            PointShopController.Instance.gameObject.activeSelf )
        {
            MainTop.SetMoneyTypeDic( BaseIDSet.ITEM_POINT, false ); // PointStore
        }

        removeCell();

        instance = null;
    }

    /// <summary>
    /// Destroys every cloned cell and empties the lists. CommonItems, SilverItems, LadderItems and
    /// GuildItems are then set to null, and initSilver, initLadder and initGuild skip drawing when
    /// their list is null. CommonNewItems and KingOfBattleItems are only emptied.
    /// </summary>
    private void removeCell()
    {
        if ( null != CommonItems )
        {
            // Only the inner lists are cleared inside the loop. The dictionary is cleared after
            // the loop, because removing keys while enumerating Keys would throw.
            foreach ( int key in CommonItems.Keys )
            {
                if ( CommonItems.ContainsKey( key ) )
                {
                    for ( int i = 0; i < CommonItems[key].Count; ++i )
                    {
                        Destroy( CommonItems[key][i].gameObject );
                    }
                    CommonItems[key].Clear();
                }
            }

            CommonItems.Clear();
        }

        if ( null != CommonNewItems )
        {
            for ( int i = 0; i < CommonNewItems.Count; ++i )
            {
                Destroy( CommonNewItems[i].gameObject );
            }

            CommonNewItems.Clear();
        }

        if ( null != SilverItems )
        {
            for ( int i = 0; i < SilverItems.Count; ++i )
            {
                Destroy( SilverItems[i].gameObject );
            }

            SilverItems.Clear();
        }

        if ( null != LadderItems )
        {
            for ( int i = 0; i < LadderItems.Count; ++i )
            {
                Destroy( LadderItems[i].gameObject );
            }

            LadderItems.Clear();
        }

        if ( null != GuildItems )
        {
            for ( int i = 0; i < GuildItems.Count; ++i )
            {
                Destroy( GuildItems[i].gameObject );
            }

            GuildItems.Clear();
        }

        if ( null != KingOfBattleItems )
        {
            for ( int i = 0; i < KingOfBattleItems.Count; ++i )
            {
                Destroy( KingOfBattleItems[i].gameObject );
            }

            KingOfBattleItems.Clear();
        }

        if ( null != CommonNewItems )
        {
            for ( int i = 0; i < CommonNewItems.Count; ++i )
            {
                Destroy( CommonNewItems[i].gameObject );
            }

            CommonNewItems.Clear();
        }

        CommonItems = null;
        SilverItems = null;
        LadderItems = null;
        GuildItems = null;
    }

    public void OnBack()
    {
        // Closes the Exchange UI, passing false to CloseUI.
        MainController.CloseUI( "Exchange", false );
    }

    /// <summary>
    /// Runs every second through InvokeRepeating, and is also handed to the fighter, challenger and
    /// explorer controllers as TimeToUpdate. For the current shop, when its flag is false, it asks
    /// isTimeToRefresh. When a refresh is due, it sets the flag, re-requests the items, and closes
    /// an open buy popup with tip 22002, or shows tip 22003 when no popup is open.
    /// </summary>
    private void RefreshHander()
    {
        // Skips ticks while the screen object is inactive, though the repeat itself keeps running.
        if ( !gameObject.activeSelf )
            return;
        if ( curPaging == ExchangeCellType.CommonNew && !CommonNeedGetNew )
        {
            // On CHINA builds the CommonNew panel is never polled.
            switch ( VersionInit.Instance.versionVo.shopType )
            {
                case VersionEnum.ShopType.CHINA:
                    return;
                case VersionEnum.ShopType.OUT:

                    // The flag is set from the check, so the request below lands in initCommonNew
                    // with drawing enabled. The mode argument is "2" here, "0" when a panel is
                    // shown and "1" from a paid Refresh.
                    CommonNeedGetNew = DataPort.exchange.isTimeToRefresh( curPaging );
                    if ( CommonNeedGetNew )
                    {
                        DataPort.exchange.GetPagingCommonNewItems( initCommonNew, "2" );
                        if ( this.buyCell.gameObject.activeSelf )
                        {
                            this.buyCell.gameObject.SetActive( false );
                            showTip( Language.Get( 22002 ) );
                        }
                        else
                        {
                            showTip( Language.Get( 22003 ) );
                        }
                    }
                    return;
            }
        }
        else if ( curPaging == ExchangeCellType.Silver && !SilverNeedGetNew )
        {
            SilverNeedGetNew = DataPort.exchange.isTimeToRefresh( curPaging );
            if ( SilverNeedGetNew )
            {
                DataPort.exchange.GetPagingSilverItems( initSilver, "2" );
                if ( this.buyCell.gameObject.activeSelf )
                {
                    this.buyCell.gameObject.SetActive( false );
                    showTip( Language.Get( 22002 ) );
                }
                else
                {
                    showTip( Language.Get( 22003 ) );
                }
            }
        }
        else if ( curPaging == ExchangeCellType.Ladder && !LadderNeedGetNew )
        {
            LadderNeedGetNew = DataPort.exchange.isTimeToRefresh( curPaging );
            if ( LadderNeedGetNew )
            {
                DataPort.exchange.GetPagingLadderItems( initLadder, "2" );
                if ( this.buyCell.gameObject.activeSelf )
                {
                    this.buyCell.gameObject.SetActive( false );
                    showTip( Language.Get( 22002 ) );
                }
                else
                {
                    showTip( Language.Get( 22003 ) );
                }
            }
        }
        else if ( curPaging == ExchangeCellType.Guild && !GuildNeedGetNew )
        {
            GuildNeedGetNew = DataPort.exchange.isTimeToRefresh( curPaging );
            if ( GuildNeedGetNew )
            {
                DataPort.exchange.GetPagingGuildItems( initGuild, "2" );

                if ( this.buyCell.gameObject.activeSelf )
                {
                    this.buyCell.gameObject.SetActive( false );
                    showTip( Language.Get( 22002 ) );
                }
                else
                {
                    showTip( Language.Get( 22003 ) );
                }
            }
        }
        else if ( curPaging == ExchangeCellType.KingOfBattle && !KobNeedGetNew )
        {
            KobNeedGetNew = DataPort.exchange.isTimeToRefresh( curPaging );
            if ( KobNeedGetNew )
            {
                DataPort.exchange.GetPagingKingOfBattleItems( initKingOfBattle, "2" );

                if ( this.buyCell.gameObject.activeSelf )
                {
                    this.buyCell.gameObject.SetActive( false );
                    showTip( Language.Get( 22002 ) );
                }
                else
                {
                    showTip( Language.Get( 22003 ) );
                }
            }
        }
        else if ( curPaging == ExchangeCellType.Fighter )
        {
            // These three shops keep no flag in this class. The check runs on each tick and only
            // closes the popup and shows a tip.
            if ( !DataPort.exchange.isTimeToRefresh( curPaging ) )
                return;
            if ( this.buyCell.gameObject.activeSelf )
            {
                this.buyCell.gameObject.SetActive( false );
                showTip( Language.Get( 22002 ) );
            }
            else
            {
                showTip( Language.Get( 22003 ) );
            }
        }
        else if ( curPaging == ExchangeCellType.Explorer )
        {
            if ( !DataPort.exchange.isTimeToRefresh( curPaging ) )
                return;
            if ( this.buyCell.gameObject.activeSelf )
            {
                this.buyCell.gameObject.SetActive( false );
                showTip( Language.Get( 22002 ) );
            }
            else
            {
                showTip( Language.Get( 22003 ) );
            }
        }
        else if ( curPaging == ExchangeCellType.Challenger )
        {
            if ( !DataPort.exchange.isTimeToRefresh( curPaging ) )
                return;
            if ( this.buyCell.gameObject.activeSelf )
            {
                this.buyCell.gameObject.SetActive( false );
                showTip( Language.Get( 22002 ) );
            }
            else
            {
                showTip( Language.Get( 22003 ) );
            }
        }
    }

    /// <summary>
    /// Hides the button list, shows the panel frame and maps a key string to a panel. An unknown
    /// key still swaps the frame in but leaves curPaging unchanged.
    /// </summary>
    public void ListChoose( string _curPaging )
    {
        shopList.SetActive( false );
        bg_shop.SetActive( true );
        btnList.SetActive( true );
        titleBG.SetActive( true );
        switch ( _curPaging )
        {
            case "common":
                // The "common" key opens the tabbed shop on CHINA builds, with its first tab
                // reselected, and the CommonNew panel on OUT builds.
                switch ( VersionInit.Instance.versionVo.shopType )
                {
                    case VersionEnum.ShopType.CHINA:
                        IsChoose( ExchangeCellType.Common );
                        this.tabCont.OnSwitchTab( 0 );
                        break;
                    case VersionEnum.ShopType.OUT:
                        IsChoose( ExchangeCellType.CommonNew );
                        break;
                }
                break;
            case "silver":
                IsChoose( ExchangeCellType.Silver );
                break;
            case "ladder":
                IsChoose( ExchangeCellType.Ladder );
                break;
            case "guild":
                IsChoose( ExchangeCellType.Guild );
                break;
            case "point":
                IsChoose( ExchangeCellType.Point );
                break;
            case "callHero":
                IsChoose( ExchangeCellType.CallHero );
                break;
            case "kingOfBattle":
                IsChoose( ExchangeCellType.KingOfBattle );
                break;
            case "fighter":
                IsChoose( ExchangeCellType.Fighter );
                break;
            case "challenger":
                IsChoose( ExchangeCellType.Challenger );
                break;
            case "explorer":
                IsChoose( ExchangeCellType.Explorer );
                break;
            case "gm":
                // The GM panel is shown without the shared background.
                this.bg_shop.SetActive( false );
                IsChoose( ExchangeCellType.GM );
                break;
            case "exchangeItem":
                IsChoose( ExchangeCellType.ExchangeItem );
                break;
        }
    }

    /// <summary>
    /// If another view opened this screen, the whole UI closes, and CloseUI gets true unless
    /// typeCloseToMain is set. Otherwise CurPaging None passes false to every Show method. The
    /// loaded controllers are then deactivated, not destroyed, so the next visit reuses them.
    /// </summary>
    public void ShopBack()
    {
        if( null != this.beforeObj )
        {
            MainController.CloseUI( "Exchange", !this.beforeObj.typeCloseToMain );
            commonTitle.text = Language.Get( 22004 );
            return;
        }

        //从对应战斗结束返回
        CurPaging = ExchangeCellType.None;
        shopList.SetActive( true );
        bg_shop.SetActive( false );
        btnList.SetActive( false );
        if( PointShopController.Instance != null )
        {
            PointShopController.Instance.gameObject.SetActive( false );
        }
        if( null != BaseFighterShopController.Instance )
        {
            BaseFighterShopController.Instance.gameObject.SetActive( false );
        }
        if( null != BaseChallengerShopController.Instance )
        {
            BaseChallengerShopController.Instance.gameObject.SetActive( false );
        }
        if( null != BaseExplorerShopController.Instance )
        {
            BaseExplorerShopController.Instance.gameObject.SetActive( false );
        }
        if( null != BaseGMShopController.Instance )
        {
            BaseGMShopController.Instance.gameObject.SetActive( false );
        }
        commonTitle.text = Language.Get( 22004 );
    }

    public void IsChoose( ExchangeCellType _curPaging )
    {
        CurPaging = _curPaging;
    }

    private void SetPaging( ExchangeCellType _curPaging )
    {
        ShowWhichShop( _curPaging );
    }

    /// <summary>
    /// Sets exactly one flag for the type; None sets none. Only GM hides the title. Show methods
    /// for panels present on both builds are always called. The four OUT-only panels are touched
    /// only on OUT, so on CHINA the CommonNew, Fighter, Challenger and Explorer panels are never
    /// switched.
    /// </summary>
    private void ShowWhichShop( ExchangeCellType type )
    {
        bool isShowCommon = false;
        bool isShowSilver = false;
        bool isShowLadder = false;
        bool isShowPoint = false;
        bool isShowGuild = false;
        bool isShowCallHero = false;
        bool isShowKingOfBattle = false;
        bool isShowCommonNew = false;
        bool isShowFighter = false;
        bool isShowChallenger = false;
        bool isShowExplorer = false;
        bool isShowGM = false;
        bool isShowExchangeItem = false;

        // 控制显示 通用界面 “商店/神秘商店/GM商店”的大“商店”
        bool isShowTitleSale = true;

        switch ( type )
        {
            case ExchangeCellType.Common:
                isShowCommon = true;
                break;
            case ExchangeCellType.Silver:
                isShowSilver = true;
                break;
            case ExchangeCellType.Ladder:
                isShowLadder = true;
                break;
            case ExchangeCellType.Guild:
                isShowGuild = true;
                break;
            case ExchangeCellType.Point:
                isShowPoint = true;
                break;
            case ExchangeCellType.CallHero:
                isShowCallHero = true;
                break;
            case ExchangeCellType.KingOfBattle:
                isShowKingOfBattle = true;
                break;
            case ExchangeCellType.CommonNew:
                isShowCommonNew = true;
                break;
            case ExchangeCellType.Fighter:
                isShowFighter = true;
                break;
            case ExchangeCellType.Challenger:
                isShowChallenger = true;
                break;
            case ExchangeCellType.Explorer:
                isShowExplorer = true;
                break;
            case ExchangeCellType.GM:
                isShowGM = true;
                isShowTitleSale = false;
                break;
            case ExchangeCellType.ExchangeItem:
                isShowExchangeItem = true;
                break;
        }

        this.SetTitleVisible( isShowTitleSale );

        ShowCommon( isShowCommon );
        ShowSilver( isShowSilver );
        ShowLadder( isShowLadder );
        ShowPoint( isShowPoint );
        ShowGuild( isShowGuild );
        ShowCallHero( isShowCallHero );
        ShowKingOfBattle( isShowKingOfBattle );
        ShowGM( isShowGM );
        ShowExchangeItem( isShowExchangeItem );

        switch (VersionInit.Instance.versionVo.shopType)
        {
            case VersionEnum.ShopType.CHINA:
                return;
            case VersionEnum.ShopType.OUT:

                // Called only on OUT, so on CHINA these panels are never hidden here either.
                ShowCommonNew(isShowCommonNew);
                ShowFighter(isShowFighter);
                ShowChallenger(isShowChallenger);
                ShowExplorer(isShowExplorer);
                return;
        }
    }

    /// <summary>
    /// OUT only. The items are requested before the panel is activated, and initCommonNew draws
    /// them only while CommonNeedGetNew is set.
    /// </summary>
    private void ShowCommonNew(bool _isShow)
    {
        switch (VersionInit.Instance.versionVo.shopType)
        {
            case VersionEnum.ShopType.CHINA:
                return;
            case VersionEnum.ShopType.OUT:

                if (_isShow)
                {
                    DataPort.exchange.GetPagingCommonNewItems(initCommonNew, "0");
                }
                commonNewShop.SetActive(_isShow);
                if (_isShow)
                {
                    commonTitle.text = Language.Get(22005);
                }
                break;
        }
    }

    /// <summary>
    /// Tab indexes 0 to 3 map to Hot, Item, Clothes and Horse. Any other index is ignored.
    /// </summary>
    public void OnClickTab( int index )
    {
        switch( index )
        {
            case 0:
                SetCommonPaging( ExchangeCommonCellType.Hot );
                break;
            case 1:
                SetCommonPaging( ExchangeCommonCellType.Item );
                break;
            case 2:
                SetCommonPaging( ExchangeCommonCellType.Clothes );
                break;
            case 3:
                SetCommonPaging( ExchangeCommonCellType.Horse );
                break;
        }
    }

    /// <summary>
    /// Hides every child under the template's parent, including the template and all tabs' cells,
    /// then on CHINA shows only the requested tab. The first visit clones one cell per entry of the
    /// synchronous data list. Later visits reactivate the stored cells. On OUT, the call only
    /// hides. CommonItems must already exist, which Init makes sure of.
    /// </summary>
    public void SetCommonPaging( ExchangeCommonCellType _curPaging )
    {
        if ( commonCurPaging == _curPaging )
            return;
        commonCurPaging = _curPaging;
        for ( int i = 0; i < commonCell.transform.parent.childCount; ++i )
        {
            commonCell.transform.parent.GetChild( i ).gameObject.SetActive( false );
        }
        switch (VersionInit.Instance.versionVo.shopType)
        {
            case VersionEnum.ShopType.CHINA:
                if (!CommonItems.ContainsKey((int)_curPaging))
                {
                    EItemCell cell;
                    List<EItemCell> list = new List<EItemCell>();
                    List<ExchangeItemData> dataList = DataPort.exchange.GetPagingCommonItems(_curPaging);
                    for (int i = 0; i < dataList.Count; ++i)
                    {
                        cell = Instantiate<EItemCell>(commonCell);
                        cell.transform.SetParent(commonCell.transform.parent, false);
                        // The position i is the index that ShowBuy and ReFreshOnce later use to
                        // find this cell and its data.
                        cell.Show(ExchangeCellType.Common, dataList[i], i);
                        cell.gameObject.SetActive(true);
                        list.Add(cell);
                    }
                    CommonItems.Add((int)_curPaging, list);
                }
                else
                {
                    for (int i = 0; i < CommonItems[(int)_curPaging].Count; ++i)
                    {
                        CommonItems[(int)_curPaging][i].gameObject.SetActive(true);
                    }
                }
                return;
            case VersionEnum.ShopType.OUT:
                return;
        }
    }

    public void ShowCommon(bool _isShow = false)
    {
        // The title is set only when shown. Hiding leaves the title to the next panel.
        commonShop.SetActive( _isShow );
        if ( _isShow )
        {
            commonTitle.text = Language.Get( 22005 );
        }
    }

    /// <summary>
    /// Callback for CommonNew items. It draws once per flag set, so a delivery that arrives after
    /// the flag was cleared is dropped. The first fill clones one cell per entry. Later fills
    /// rewrite the existing cells by position, which needs dataList to be at least as long; extra
    /// entries are not shown.
    /// </summary>
    public void initCommonNew( List<ExchangeItemData> dataList )
    {
        if ( CommonNeedGetNew )
        {
            CommonNeedGetNew = false;
            EItemCell cell;
            if ( CommonNewItems.Count == 0 )
            {
                for ( int i = 0; i < dataList.Count; ++i )
                {
                    cell = Instantiate<EItemCell>( commonNewCell );
                    cell.transform.SetParent( commonNewCell.transform.parent, false );
                    cell.Show( ExchangeCellType.CommonNew, dataList[i], i );
                    cell.gameObject.SetActive( true );
                    CommonNewItems.Add( cell );
                }
            }
            else
            {
                for ( int i = 0; i < CommonNewItems.Count; ++i )
                {
                    CommonNewItems[i].Show( ExchangeCellType.CommonNew, dataList[i], i );
                }
            }
            ShopDataVo vo = DataPort.exchange.GetShopData( ExchangeCellType.CommonNew );
            CommonNewRefreshTime.text = Language.Get( 22001, new string[] { vo.TimeString } );
            CommonNewRefreshMoney.text = vo.RefreshMoney.ToString() + Language.Get( 27 );
            // Remaining refreshes use ordshopTimes. Example: a cap of 5 with RefreshNum 2 shows
            // the 22007 label followed by 3/5.
            CommonNewRefreshNumTxt.text = Language.Get(22007) + (vipBase.ordshopTimes - vo.RefreshNum)
                + "/" + vipBase.ordshopTimes;
        }
    }

    /// <summary>
    /// Same pattern as initCommonNew, plus a null check: after removeCell nulls SilverItems, late
    /// deliveries are ignored. The footer uses the shopTimes cap.
    /// </summary>
    public void initSilver( List<ExchangeItemData> dataList )
    {
        if ( SilverNeedGetNew && null != SilverItems )
        {
            SilverNeedGetNew = false;
            EItemCell cell;
            if ( SilverItems.Count == 0 )
            {
                for ( int i = 0; i < dataList.Count; ++i )
                {
                    cell = Instantiate<EItemCell>( silverCell );
                    cell.transform.SetParent( silverCell.transform.parent, false );
                    cell.Show( ExchangeCellType.Silver, dataList[i], i );
                    cell.gameObject.SetActive( true );
                    SilverItems.Add( cell );
                }
            }
            else
            {
                for ( int i = 0; i < SilverItems.Count; ++i )
                {
                    SilverItems[i].Show( ExchangeCellType.Silver, dataList[i], i );
                }
            }
            ShopDataVo vo = DataPort.exchange.GetShopData( ExchangeCellType.Silver );

            SilverRefreshTime.text = Language.Get( 22001, new string[] { vo.TimeString.ToString() } );
            SilverRefreshMoney.text = vo.RefreshMoney.ToString() + Language.Get( 27 );
            SilverRefreshNumTxt.text = Language.Get(22007) + ( vipBase.shopTimes - vo.RefreshNum)
                + "/" + vipBase.shopTimes;
        }
    }

    public void ShowSilver( bool _isShow = false )
    {
        if( _isShow )
        {
            // The request goes out before the panel is activated, with mode "0".
            DataPort.exchange.GetPagingSilverItems( initSilver, "0" );
        }
        silverShop.SetActive( _isShow );
        if ( _isShow )
        {
            commonTitle.text = Language.Get( 22008 );
            // The crystal currency shows in the top bar only while this panel is visible.
            MainTop.SetMoneyTypeDic( BaseIDSet.ITEM_CRISTAL, true );
        }
        else
        {
            MainTop.SetMoneyTypeDic( BaseIDSet.ITEM_CRISTAL, false );
        }
    }

    /// <summary>
    /// Same draw-once pattern as initSilver. The ladder shop also counts refreshes against
    /// vipBase.shopTimes.
    /// </summary>
    public void initLadder( List<ExchangeItemData> dataList )
    {
        if ( LadderNeedGetNew && null != LadderItems )
        {
            LadderNeedGetNew = false;
            EItemCell cell;
            if ( LadderItems.Count == 0 )
            {
                for ( int i = 0; i < dataList.Count; ++i )
                {
                    cell = Instantiate<EItemCell>( ladderCell );
                    cell.transform.SetParent( ladderCell.transform.parent, false );
                    cell.Show( ExchangeCellType.Ladder, dataList[i], i );
                    cell.gameObject.SetActive( true );
                    LadderItems.Add( cell );
                }
            }
            else
            {
                for ( int i = 0; i < LadderItems.Count; ++i )
                {
                    LadderItems[i].Show( ExchangeCellType.Ladder, dataList[i], i );
                }
            }
            ShopDataVo vo = DataPort.exchange.GetShopData( ExchangeCellType.Ladder );
            LadderRefreshTime.text = Language.Get( 22001, new string[] { vo.TimeString } );
            LadderRefreshMoney.text = vo.RefreshMoney.ToString() + " " + Language.Get( 27 );
            LadderRefreshNumTxt.text = Language.Get(22007) + ( vipBase.shopTimes - vo.RefreshNum)
                + "/" + vipBase.shopTimes;
        }
    }

    /// <summary>
    /// Before drawing, it writes the guild discount text. The discount is the Count of the user's
    /// PRICE guild science, truncated to an int, for example 12.7 shows as 12. It is 0 when the
    /// user has no guild id or no guild data is loaded. Refreshes are capped by guildTimes.
    /// </summary>
    public void initGuild( List<ExchangeItemData> dataList )
    {
        if ( GuildNeedGetNew && null != GuildItems )
        {
            int sale = 0;
            if ( DataPort.user.data.gid != 0 &&
                null != DataPort.guild.userGuild )
            {
                float s = DataPort.guild.userGuild.GetUserGuildScience( GuildScienceType.PRICE ).Count();
                sale = (int)s;
            }
            this.txt_guildSale.text = Language.Get( 22006, new string[] { sale.ToString() } );

            GuildNeedGetNew = false;
            EItemCell cell;
            if ( GuildItems.Count == 0 )
            {
                for ( int i = 0; i < dataList.Count; ++i )
                {
                    cell = Instantiate<EItemCell>( guildCell );
                    cell.transform.SetParent( guildCell.transform.parent, false );
                    cell.Show( ExchangeCellType.Guild, dataList[i], i );
                    cell.gameObject.SetActive( true );
                    GuildItems.Add( cell );
                }
            }
            else
            {
                for ( int i = 0; i < GuildItems.Count; ++i )
                {
                    GuildItems[i].Show( ExchangeCellType.Guild, dataList[i], i );
                }
            }
            ShopDataVo vo = DataPort.exchange.GetShopData( ExchangeCellType.Guild );
            GuildRefreshTime.text = Language.Get( 22001, new string[] { vo.TimeString } );
            GuildRefreshMoney.text = vo.RefreshMoney.ToString() + " " + Language.Get( 27 );
            GuildRefreshNumTxt.text = Language.Get(22007) + ( vipBase.guildTimes - vo.RefreshNum)
                + "/" + vipBase.guildTimes;
        }
    }

    /// <summary>
    /// Same draw-once pattern, with no null check, since removeCell empties KingOfBattleItems but
    /// never nulls it. Refreshes are capped by fsTimes.
    /// </summary>
    public void initKingOfBattle( List<ExchangeItemData> dataList )
    {
        if ( KobNeedGetNew )
        {
            KobNeedGetNew = false;
            EItemCell cell;
            if ( KingOfBattleItems.Count == 0 )
            {
                for ( int i = 0; i < dataList.Count; ++i )
                {
                    cell = Instantiate<EItemCell>( kingOfBattleCell );
                    cell.transform.SetParent( kingOfBattleCell.transform.parent, false );
                    cell.Show( ExchangeCellType.KingOfBattle, dataList[i], i );
                    cell.gameObject.SetActive( true );
                    KingOfBattleItems.Add( cell );
                }
            }
            else
            {
                for ( int i = 0; i < KingOfBattleItems.Count; ++i )
                {
                    KingOfBattleItems[i].Show( ExchangeCellType.KingOfBattle, dataList[i], i );
                }
            }
            ShopDataVo vo = DataPort.exchange.GetShopData( ExchangeCellType.KingOfBattle );
            KobRefreshTime.text = Language.Get( 22001, new string[] { vo.TimeString } );
            KobRefreshMoney.text = vo.RefreshMoney.ToString() + " " + Language.Get( 27 );
            KobRefreshNumTxt.text = Language.Get(22007) + ( vipBase.fsTimes - vo.RefreshNum)
                + "/" + vipBase.fsTimes;
        }
    }

    /// <summary>
    /// Requests ladder items with mode "0", then shows the panel and its badge currency, or clears
    /// that currency when hidden.
    /// </summary>
    public void ShowLadder( bool _isShow = false )
    {
        if ( _isShow )
        {
            DataPort.exchange.GetPagingLadderItems( initLadder, "0" );
        }
        ladderShop.SetActive( _isShow );
        if ( _isShow )
        {
            MainTop.SetMoneyTypeDic( BaseIDSet.ITEM_BADGE, true );
            commonTitle.text = Language.Get( 22009 );
        }
        else
        {
            MainTop.SetMoneyTypeDic( BaseIDSet.ITEM_BADGE, false );
        }
    }

    /// <summary>
    /// The first show loads the PointShop view into the shared container. Later shows reactivate it
    /// and call ReloadToTop. Hiding only deactivates it, and clears the point currency only if the
    /// view was ever loaded.
    /// </summary>
    public void ShowPoint( bool _isShow = false )
    {
        if ( _isShow )
        {
            if ( null == PointShopController.Instance )
            {
                UIViewSwitcher.LoadToState(this.pointShopContainer, "PointShop", ViewState.Show, null);
            }
            else
            {
                PointShopController.Instance.gameObject.SetActive(true);
                PointShopController.Instance.ReloadToTop();
            }

            MainTop.SetMoneyTypeDic( BaseIDSet.ITEM_POINT, true ); // Reward Store
            commonTitle.text = Language.Get( 22011 );
        }
        else
        {
            if ( null != PointShopController.Instance )
            {
                PointShopController.Instance.gameObject.SetActive( false );
                MainTop.SetMoneyTypeDic( BaseIDSet.ITEM_POINT, false ); // Reward Store
            }
        }
    }

    /// <summary>
    /// Unlike the point shop, hiding destroys the CardShop view, so each show after a hide loads a
    /// fresh one into the shared container.
    /// </summary>
    public void ShowCallHero( bool _isShow = false )
    {
        if ( _isShow )
        {
            if ( null == CardShopController.Instance )
            {
                UIViewSwitcher.LoadToState( this.pointShopContainer, "CardShop", ViewState.Show, null );
            }
            else
            {
                CardShopController.Instance.gameObject.SetActive( true );
                CardShopController.Instance.ReloadToTop();
            }

            MainTop.SetMoneyTypeDic( BaseIDSet.ITEM_PUMPSCORE, true );
            commonTitle.text = Language.Get( 50040 );
        }
        else
        {
            if ( null != CardShopController.Instance )
            {
                Destroy( CardShopController.Instance.gameObject );
                MainTop.SetMoneyTypeDic( BaseIDSet.ITEM_PUMPSCORE, false );
            }
        }
    }

    /// <summary>
    /// When no guild data is loaded, it first calls Guild.init on the socket and requests guild
    /// items in that reply. Otherwise it requests them at once. The furniture currency stays in the
    /// top bar when hidden for as long as GuildMain.instance exists.
    /// </summary>
    public void ShowGuild( bool _isShow = false )
    {
        if ( _isShow )
        {
            if ( null == DataPort.guild.userGuild )
            {
                JsonData data = new JsonData();
                SocketController.api( "Guild.init", data, (p) =>
                {
                    DataPort.exchange.GetPagingGuildItems( initGuild, "0" );
                }, true );
            }
            else
            {
                DataPort.exchange.GetPagingGuildItems( initGuild, "0" );
            }
        }
        guildShop.SetActive( _isShow );
        if ( _isShow )
        {
            MainTop.SetMoneyTypeDic( MoneyTypeEnum.target_furniture, true );
            commonTitle.text = Language.Get( 22010 );
        }
        else
        {
            if ( null == GuildMain.instance )
            {
                MainTop.SetMoneyTypeDic( MoneyTypeEnum.target_furniture, false );
            }
        }
    }

    public void ShowKingOfBattle( bool _isShow = false )
    {
        // The panel reference is optional in the scene. When it is missing, the shop is never
        // shown or hidden here.
        if ( null == kingOfBattleShop )
            return;

        if ( _isShow )
        {
            DataPort.exchange.GetPagingKingOfBattleItems( initKingOfBattle, "0" );
        }
        kingOfBattleShop.SetActive( _isShow );
        if ( _isShow )
        {
            MainTop.SetMoneyTypeDic( BaseIDSet.ITEM_FSCOIN, true );
            commonTitle.text = Language.Get( 54014 );
        }
        else
        {
            // As with the guild shop, the currency flag stays while GuildMain.instance exists.
            if ( null == GuildMain.instance )
            {
                MainTop.SetMoneyTypeDic( BaseIDSet.ITEM_FSCOIN, false );
            }
        }
    }

    /// <summary>
    /// The first show loads ShopFighter with a FightShopVo whose TimeToUpdate is RefreshHander, so
    /// the loaded view can trigger the same refresh check. Later shows reactivate it and call
    /// UpdateUI. The challenger and explorer shops below follow the same pattern with their own
    /// view, container and currency.
    /// </summary>
    public void ShowFighter( bool _isShow = false )
    {
        if ( _isShow )
        {
            if ( null == BaseFighterShopController.Instance )
            {
                FightShopVo data = new FightShopVo();
                data.TimeToUpdate = this.RefreshHander;

                UIViewSwitcher.LoadToState( this.fighterShopContainer, "ShopFighter", ViewState.Show, data );
            }
            else
            {
                BaseFighterShopController.Instance.gameObject.SetActive( true );
                BaseFighterShopController.Instance.UpdateUI();
            }

            MainTop.SetMoneyTypeDic( BaseIDSet.ITEM_GLABADGE, true );
            commonTitle.text = Language.Get( 275 );
        }
        else
        {
            if ( null != BaseFighterShopController.Instance )
            {
                BaseFighterShopController.Instance.gameObject.SetActive( false );
                MainTop.SetMoneyTypeDic( BaseIDSet.ITEM_GLABADGE, false );
            }
        }
    }

    public void ShowChallenger( bool _isShow = false )
    {
        if ( _isShow )
        {
            if ( null == BaseChallengerShopController.Instance )
            {
                ChallengerShopVo data = new ChallengerShopVo();
                data.TimeToUpdate = this.RefreshHander;

                UIViewSwitcher.LoadToState( this.challengerContainer, "ShopChallenger", ViewState.Show, data );
            }
            else
            {
                BaseChallengerShopController.Instance.gameObject.SetActive( true );
                BaseChallengerShopController.Instance.UpdateUI();
            }

            MainTop.SetMoneyTypeDic( BaseIDSet.ITEM_CBADGE, true );
            commonTitle.text = Language.Get( 276 );
        }
        else
        {
            if ( null != BaseChallengerShopController.Instance )
            {
                BaseChallengerShopController.Instance.gameObject.SetActive( false );
                MainTop.SetMoneyTypeDic( BaseIDSet.ITEM_CBADGE, false );
            }
        }
    }

    public void ShowExplorer( bool _isShow = false )
    {
        if ( _isShow )
        {
            if ( null == BaseExplorerShopController.Instance )
            {
                ExplorerShopVo data = new ExplorerShopVo();
                data.TimeToUpdate = this.RefreshHander;

                UIViewSwitcher.LoadToState( this.explorerContainer, "ShopExplorer", ViewState.Show, data );
            }
            else
            {
                BaseExplorerShopController.Instance.gameObject.SetActive( true );
                BaseExplorerShopController.Instance.UpdateUI();
            }

            MainTop.SetMoneyTypeDic( BaseIDSet.ITEM_EBADGE, true );
            commonTitle.text = Language.Get( 277 );
        }
        else
        {
            if ( null != BaseExplorerShopController.Instance )
            {
                BaseExplorerShopController.Instance.gameObject.SetActive( false );
                MainTop.SetMoneyTypeDic( BaseIDSet.ITEM_EBADGE, false );
            }
        }
    }

    /// <summary>
    /// GM 商店
    /// </summary>
    /// <param name="_isShow"></param>
    private void ShowGM( bool _isShow )
    {
        // Only works when the GM shop is OPEN. A pending typeData is parsed as an int with
        // NumberStyles.Any into openGM and then cleared, so it applies to one show only. An
        // existing controller gets the new vo through Data. Hiding calls OnUIClose instead of
        // deactivating the view.
        switch( VersionInit.Instance.versionVo.shopGmOpenType )
        {
            case VersionEnum.ShopGMOpenType.OPEN :
                if ( _isShow )
                {
                    GMShopVo vo = new GMShopVo();

                    if( this.typeData != string.Empty )
                    {
                        vo.openGM = Func.str2NumberInt( this.typeData, NumberStyles.Any );
                        this.typeData = string.Empty;
                    }

                    if ( null == BaseGMShopController.Instance )
                    {
                        UIViewSwitcher.LoadToState( this.gmContainer, "ShopGM", ViewState.Show, vo );
                    }
                    else
                    {
                        BaseGMShopController.Instance.gameObject.SetActive( true );
                        BaseGMShopController.Instance.Data = vo;
                    }

                    this.commonTitle.text = Language.Get( 305 );
                }
                else
                {
                    if ( null != BaseGMShopController.Instance )
                    {
                        BaseGMShopController.Instance.OnUIClose();
                    }
                }
                break;
        }
    }

    /// <summary>
    /// The exchange-item shop shares the point store container; it is loaded on first show and
    /// then reused, and hiding it only deactivates it.
    /// </summary>
    public void ShowExchangeItem( bool _isShow = false )
    {
        if ( _isShow )
        {
            if ( null == ExchangeItem.Instance )
            {
                UIViewSwitcher.LoadToState( this.pointShopContainer, "ExchangeItem", ViewState.Show, null );
            }
            else
            {
                ExchangeItem.Instance.gameObject.SetActive( true );
                ExchangeItem.Instance.UpdateItem();
            }
        }
        else if ( null != ExchangeItem.Instance )
        {
            ExchangeItem.Instance.gameObject.SetActive( false );
        }
    }

    public void ShowBuy( ExchangeItemData data, int index )
    {
        // curPaging tells the popup which shop the item belongs to. The index is the cell's
        // position in that shop's list.
        this.buyCell.Show( curPaging, data, index );
    }

    public void ShowBuy( GMShopCellVo vo )
    {
        this.buyCell.Show( vo );
    }

    public void ShowBuy( ExchangeItemCellVo vo, Action<int> onBuy, int maxNum )
    {
        this.buyCell.Show( vo, onBuy, maxNum );
    }

    /// <summary>
    /// Marks the item at index as bought, both on the cell and in DataPort.exchange. The common
    /// shop reacts only when type is 2 or 3, and uses the current tab as the extra argument. The
    /// other shops pass 0. Only the king-of-battle branch checks the index against the list length.
    /// </summary>
    public void ReFreshOnce( int index, int type = -1 )
    {
        if ( curPaging == ExchangeCellType.Common )
        {
            if ( type == 2 || type == 3 )
            {
                CommonItems[(int)commonCurPaging][index].AfterBuy();
                DataPort.exchange.AfterBuy( ExchangeCellType.Common, index, (int)commonCurPaging );
            }
        }
        if ( curPaging == ExchangeCellType.CommonNew )
        {
            CommonNewItems[index].AfterBuy();
            DataPort.exchange.AfterBuy( ExchangeCellType.CommonNew, index, 0 );
        }
        else if ( curPaging == ExchangeCellType.Silver )
        {
            SilverItems[index].AfterBuy();
            DataPort.exchange.AfterBuy( ExchangeCellType.Silver, index, 0 );
        }
        else if ( curPaging == ExchangeCellType.Ladder )
        {
            LadderItems[index].AfterBuy();
            DataPort.exchange.AfterBuy( ExchangeCellType.Ladder, index, 0 );
        }
        else if ( curPaging == ExchangeCellType.Guild )
        {
            GuildItems[index].AfterBuy();
            DataPort.exchange.AfterBuy( ExchangeCellType.Guild, index, 0 );
        }
        else if ( curPaging == ExchangeCellType.Fighter )
        {
            // The store is updated first, then the fighter controller if one is loaded.
            DataPort.exchange.AfterBuy( ExchangeCellType.Fighter, index, 0 );
            if ( null != BaseFighterShopController.Instance )
            {
                BaseFighterShopController.Instance.AfterBuy( index );
            }
        }
        else if ( curPaging == ExchangeCellType.Explorer )
        {
            DataPort.exchange.AfterBuy( ExchangeCellType.Explorer, index, 0 );
            if ( null != BaseExplorerShopController.Instance )
            {
                BaseExplorerShopController.Instance.AfterBuy( index );
            }
        }
        else if ( curPaging == ExchangeCellType.Challenger )
        {
            DataPort.exchange.AfterBuy( ExchangeCellType.Challenger, index, 0 );
            if ( null != BaseChallengerShopController.Instance )
            {
                BaseChallengerShopController.Instance.AfterBuy( index );
            }
        }
        else if ( curPaging == ExchangeCellType.KingOfBattle )
        {
            DataPort.exchange.AfterBuy( ExchangeCellType.KingOfBattle, index, 0 );
            if ( index < KingOfBattleItems.Count )
            {
                KingOfBattleItems[index].AfterBuy();
            }
        }
    }

    /// <summary>
    /// 右上角的"神秘商店,GM商店"等等标题
    /// </summary>
    /// <param name="visible"></param>
    private void SetTitleVisible( bool visible )
    {
        // The title object is optional. When it is unassigned, the GM branch cannot hide it.
        if( null != this.obj_title )
        {
            this.obj_title.SetActive( visible );
        }
    }

    /// <summary>
    /// Paid manual refresh. The type strings are case-sensitive: "CommonNew" is capitalized and the
    /// rest are lowercase. It stops with tip 22012 when spar is below the refresh cost, and with
    /// tip 22013 when the used count has reached the cap. Example: a cap of 5 with RefreshNum 5 is
    /// refused. Otherwise it sets the shop's flag and requests mode "1". The reply shows tip 22014
    /// and then draws.
    /// </summary>
    public void Refresh( string type )
    {
        if ( type == "CommonNew" )
        {
            ShopDataVo data = DataPort.exchange.GetShopData( ExchangeCellType.CommonNew );
            if ( DataPort.user.data.spar < data.RefreshMoney )
            {
                showTip( Language.Get( 22012 ) );
                return;
            }
            int times = 0;
            // The CommonNew cap depends on the build: shopTimes on CHINA, ordshopTimes on OUT.
            switch ( VersionInit.Instance.versionVo.shopType )
            {
                case VersionEnum.ShopType.CHINA:
                    times = vipBase.shopTimes;
                    break;
                case VersionEnum.ShopType.OUT:
                    times = vipBase.ordshopTimes;
                    break;
            }

            if ( data.RefreshNum >= times )
            {
                showTip( Language.Get( 22013 ) );
                return;
            }
            // The flag must be set before the request, or the init callback would drop the new
            // list.
            CommonNeedGetNew = true;
            DataPort.exchange.GetPagingCommonNewItems( (List<ExchangeItemData> dataList) =>
            {
                showTip( Language.Get( 22014 ) );
                initCommonNew( dataList );
            }, "1" );
        }
        else if ( type == "silver" )
        {
            ShopDataVo data = DataPort.exchange.GetShopData( ExchangeCellType.Silver );
            if ( DataPort.user.data.spar < data.RefreshMoney )
            {
                showTip( Language.Get( 22012 ) );
                return;
            }
            if ( data.RefreshNum >= vipBase.shopTimes )
            {
                showTip( Language.Get( 22013 ) );
                return;
            }
            SilverNeedGetNew = true;
            DataPort.exchange.GetPagingSilverItems( (List<ExchangeItemData> dataList) =>
                                                   {
                                                       showTip( Language.Get( 22014 ) );
                                                       initSilver( dataList );
                                                   }, "1" );
        }
        else if ( type == "ladder" )
        {
            ShopDataVo data = DataPort.exchange.GetShopData( ExchangeCellType.Ladder );
            if ( DataPort.user.data.spar < data.RefreshMoney )
            {
                showTip( Language.Get( 22012 ) );
                return;
            }
            if ( data.RefreshNum >= vipBase.shopTimes )
            {
                showTip( Language.Get( 22013 ) );
                return;
            }

            LadderNeedGetNew = true;
            DataPort.exchange.GetPagingLadderItems( (List<ExchangeItemData> dataList) =>
                                                   {
                                                       showTip( Language.Get( 22014 ) );
                                                       initLadder( dataList );
                                                   }, "1" );
        }
        else if ( type == "guild" )
        {
            ShopDataVo data = DataPort.exchange.GetShopData( ExchangeCellType.Guild );
            if ( DataPort.user.data.spar < data.RefreshMoney )
            {
                showTip( Language.Get( 22012 ) );
                return;
            }
            if ( data.RefreshNum >= vipBase.guildTimes )
            {
                showTip( Language.Get( 22013 ) );
                return;
            }
            GuildNeedGetNew = true;
            DataPort.exchange.GetPagingGuildItems( (List<ExchangeItemData> dataList) =>
                                                  {
                                                      showTip( Language.Get( 22014 ) );
                                                      initGuild( dataList );
                                                  }, "1" );
        }
        else if ( type == "kingOfBattle" )
        {
            ShopDataVo data = DataPort.exchange.GetShopData( ExchangeCellType.KingOfBattle );
            if ( DataPort.user.data.spar < data.RefreshMoney )
            {
                showTip( Language.Get( 22012 ) );
                return;
            }
            if ( data.RefreshNum >= vipBase.fsTimes )
            {
                showTip( Language.Get( 22013 ) );
                return;
            }
            KobNeedGetNew = true;
            DataPort.exchange.GetPagingKingOfBattleItems( (List<ExchangeItemData> dataList) =>
                                                         {
                                                             showTip( Language.Get( 22014 ) );
                                                             initKingOfBattle( dataList );
                                                         }, "1" );
        }
    }

    // 打开界面后调用 
    public void CallAfterEnterState()
    {
        // Updates the read state for the silver and ladder shops.
        DataPort.redMessage.UpdateShopSilverReadMessage();
        DataPort.redMessage.UpdateShopLadderReadMessage( false );
    }

    /// <summary>
    /// Clears top-bar currencies for active panels and destroys the fighter, challenger and
    /// explorer controllers, so the next visit loads them fresh. It then clears typeOpen so the
    /// next plain open starts at the button list, hides all panels, stops the timer, updates read
    /// state and destroys the cells.
    /// </summary>
    public void CallAfterLeaveState()
    {
        if ( ladderShop.gameObject.activeSelf )
        {
            MainTop.SetMoneyTypeDic( BaseIDSet.ITEM_BADGE, false );
        }
        if ( silverShop.gameObject.activeSelf )
        {
            MainTop.SetMoneyTypeDic( BaseIDSet.ITEM_CRISTAL, false );
        }
        if ( guildShop.gameObject.activeSelf )
        {
            MainTop.SetMoneyTypeDic( MoneyTypeEnum.target_furniture, false );
        }
        if ( kingOfBattleShop != null && kingOfBattleShop.gameObject.activeSelf )
        {
            MainTop.SetMoneyTypeDic( BaseIDSet.ITEM_FSCOIN, false );
        }

        if ( null != BaseFighterShopController.Instance )
        {
            if ( BaseFighterShopController.Instance.gameObject.activeSelf )
            {
                MainTop.SetMoneyTypeDic( BaseIDSet.ITEM_GLABADGE, false );
            }

            Destroy( BaseFighterShopController.Instance.gameObject );
        }
        if ( null != BaseChallengerShopController.Instance )
        {
            if ( BaseChallengerShopController.Instance.gameObject.activeSelf )
            {
                MainTop.SetMoneyTypeDic( BaseIDSet.ITEM_CBADGE, false );
            }

            Destroy( BaseChallengerShopController.Instance.gameObject );
        }
        if ( null != BaseExplorerShopController.Instance )
        {
            if ( BaseExplorerShopController.Instance.gameObject.activeSelf )
            {
                MainTop.SetMoneyTypeDic( BaseIDSet.ITEM_EBADGE, false );
            }

            Destroy( BaseExplorerShopController.Instance.gameObject );
        }

        typeOpen = string.Empty;
        CurPaging = ExchangeCellType.None;
        shopList.SetActive( true );
        bg_shop.SetActive( false );
        btnList.SetActive( false );
        // Stops the repeat started in Init. Without this, RefreshHander would keep firing after
        // the screen leaves.
        CancelInvoke( "RefreshHander" );
        DataPort.redMessage.UpdateShopReadMessage();
        removeCell();
    }

    public void onLadder()
    {
    }

    /// <summary>
    /// Shows the message through DataPort.tip and also writes it to the Unity console with print.
    /// </summary>
    private void showTip( string info )
    {
        DataPort.tip.ViewSys( info, false );
        print( info );
    }

    public EBuyCell BuyCell()
    {
        return this.buyCell;
    }

}
