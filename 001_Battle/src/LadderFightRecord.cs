/*
 * Shows one ladder fight-record row. Assigning vo stores the record and refreshes the row at once.
 * The refresh sets the win or lost marker from fightResult and picks the up, down or hidden arrow
 * from RankChange. It builds a portrait cell, or reuses the existing one, from a User_pet put
 * together from the record and its base_pet row. It then fills in level, power, days since the
 * fight and the rank badge. OnDestroy drops the cell's click handler and clears the cell.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DB;

public class LadderFightRecord : MonoBehaviour
{
    private LadderFightRecordVo _vo;
    [SerializeField]
    Transform playerIcon;
    [SerializeField]
    Text playerName;
    [SerializeField]
    Text lvText;
    [SerializeField]
    Text fight;
    [SerializeField]
    Text time;
    [SerializeField]
    GameObject win;
    [SerializeField]
    GameObject lost;

    [SerializeField]
    private Image currentFloatIcon;
	
	[SerializeField]
	private Image background;

    [SerializeField]
    private Image theThreeIcon;
    private CommonCell cell;
    [SerializeField]
    private Image THIcon;
    [SerializeField]
    private Text rankText;
    [SerializeField]
    private Image otherRankbackground;

    [SerializeField]
    private Sprite[] rankBackground;
    [SerializeField]
    private Sprite[] upDownIcon;
    [SerializeField]
    private Sprite[] leastThree;

    private string[] DAY_STR = new string[] { "今天", "天前" };
    /// <summary>
    /// Every assignment triggers uiUpdate; assigning null keeps whatever the row last showed,
    /// because uiUpdate does nothing for a null record.
    /// </summary>
    public LadderFightRecordVo vo
    {
        set
        {
            _vo = value;
            uiUpdate();
        }
        get
        {
            return _vo;
        }
    }
    void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {

    }

    private void uiUpdate()
    {
        if(_vo != null)
        {
            // fightResult is a string such as "0" or "1"; any other number hides both the win and
            // the lost markers.
            int resultType = System.Convert.ToInt32(_vo.fightResult);

            win.gameObject.SetActive(resultType == 1);
            lost.gameObject.SetActive(resultType == 0);
            currentFloatIcon.gameObject.SetActive(true);
            string rankChange = _vo.RankChange();
            // Up uses upDownIcon[1] and Down uses upDownIcon[0], so the array needs at least two
            // sprites.
            if (rankChange == "Up") //排名提升和用1区分，降低和用0区分
            {
                currentFloatIcon.sprite = upDownIcon[1];
            }
            else if (rankChange == "Down")
            {
                currentFloatIcon.sprite = upDownIcon[0];
            }
            else if (rankChange == "Level") //排名不变
            {
                currentFloatIcon.gameObject.SetActive(false);
            }

            // This check runs after the arrow is chosen, so low-score challenge records, and
            // records without a pre-fight rank ("error"), always hide the arrow.
            if (_vo.isRaids == LadderFightRecordVo.LOW_PLAYER||rankChange == "error") //扫荡无排名变化
            {
                currentFloatIcon.gameObject.SetActive(false);
            }

            // The portrait cell is created once per row and reused when the table view recycles
            // the row, so the click handler is subscribed only once.
            if (cell == null)
            {
                CommonCellData data = new CommonCellData(getUserPetData(_vo), 0);
                data.hideLv = true;

                cell = CommonCell.Create(playerIcon, data);
                cell.onPointerClick += OnClickCell;
            }
            else
            {
                CommonCellData data = new CommonCellData(getUserPetData(_vo), 0);
                data.hideLv = true;
                cell.Data = data;
            }
            cell.enabled = false;

            lvText.text = Language.Get(25014, new string[] { _vo.lv.ToString() });
            fight.text = Language.Get(36007) + Func.Obj2StringNumber(_vo.fight);
            time.text = formationLastDay(_vo.time);
            playerName.text = _vo.name;

            // Ranks 1 to 3 get a medal sprite: rank 2, for example, uses leastThree[1]. Higher
            // ranks show the number over a plain background.
            if (_vo.rank <= 3)
            {
               theThreeIcon.sprite = leastThree[_vo.rank-1];
               theThreeIcon.gameObject.SetActive(true);
               theThreeIcon.SetNativeSize();
               THIcon.gameObject.SetActive(false);

			    rankText.gameObject.SetActive(false);
                otherRankbackground.gameObject.SetActive(false);
            }
            else
            {
                theThreeIcon.gameObject.SetActive(false);
                THIcon.gameObject.SetActive(true);
                rankText.gameObject.SetActive(true);
                rankText.text = _vo.rank.ToString();
                otherRankbackground.gameObject.SetActive(true);
            }
        }

    }

    private void OnClickCell(CommonCell obj)
    {
    }

    /// <summary>
    /// Turns the record into a User_pet for the portrait. The skill comes from the base_pet row
    /// whose id matches the record's pid; card, position and exp get fixed values.
    /// </summary>
    private User_pet getUserPetData(LadderFightRecordVo vo)
    {
        Base_pet petData = M.BaseISingleton<DBManager>.I.DBH.SelectFirstDB<Base_pet>("base_pet", "`id` = " + vo.pid);
        User_pet userPet = new User_pet();

        userPet.id = vo.id;
        userPet.uid = vo.uid;
        userPet.pid = vo.pid;
        userPet.lv = vo.lv;
        userPet.grow = vo.grow;
        userPet.skill = petData.skill;
        userPet.card = 0;
        userPet.position = 1;
        userPet.exp = 0;

        return userPet;
    }
    /// <summary>
    /// 时间段内为今天的文字要定义
    /// </summary>
    private string formationLastDay(int time)
    {
        // Converts the fight's stamp to a date and gets stamps for midnight of that day and of the
        // next day.
        System.DateTime days = Func.StampToDateTime(time.ToString());
        System.DateTime startDate = new System.DateTime(days.Year, days.Month, days.Day, 0, 0, 0);
        System.DateTime endDate = startDate.AddDays(1);
        int starTimeStamp = Func.DateTimeToStamp(startDate);
        int endTimeStamp = Func.DateTimeToStamp(endDate);
        int _time = Singleton.Instance.curServerTime;
        int zreoTime = Singleton.Instance.dayZero;
        // If the server time is still before the next midnight, the fight counts as today (text
        // 25012).
        if (_time < endTimeStamp)
        {
            return Language.Get(25012);
        }
        else
        {
            // Otherwise the whole days from the fight's midnight to dayZero are counted. With
            // dayZero 172800 s after that midnight, lastTime is 2.
            int lastTime = (zreoTime - starTimeStamp) / 86400;
            return Language.Get(25013, new string[] { lastTime.ToString() });
        }

    }

    /// <summary>
    /// Unsubscribes from and clears the portrait cell, then drops the record.
    /// </summary>
    void OnDestroy()
    {
        cell.onPointerClick -= OnClickCell;
        cell.Clear();
        _vo = null;
    }
}
