/*
 * Lists every monster by chapter in a TableView and shows the user's monster info count. Each
 * chapter adds a title row followed by one content row holding its monsters. OnBeforeShow stores
 * the chapter passed by the opener. Start then builds listViewVo from the Base_monster_copy and
 * Base_monster tables and scrolls to that chapter. The four TableView delegates all index into
 * listViewVo. ChangeValue listens to monsterC's info event from Awake until OnDestroy.
 */
using DB;
using M;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// 怪物卡牌－上阵
/// </summary>
public class MonsterChange : UIViewController<object>
{
    /// <summary> 数量 </summary>
    [SerializeField]
    private Text txt_num;
    /// <summary> 表格 </summary>
    [SerializeField]
    private TableView tableView;
    /// <summary> 标题格 </summary>
    [SerializeField]
    private Transform prefabTitle;
    /// <summary> 空格 </summary>
    [SerializeField]
    private Transform prefabEmpty;
    /// <summary> 内容格 </summary>
    [SerializeField]
    private Transform prefabInfo;
    /// <summary> 上阵提示 </summary>
    [SerializeField]
    private MonsterChangeTip m_changeTip;
    /// <summary>
    /// Exposes the serialized tip so other code can show it; Awake hides it first.
    /// </summary>
    public MonsterChangeTip changeTip { get { return m_changeTip; } }

    /// <summary> 唯一实例 </summary>
    public static MonsterChange instances;
    /// <summary> 表格的列表数据 </summary>
    private List<MonsterCard.MonsterChangeView_VO> listViewVo;
    /// <summary> copy表数据 </summary>
    private List<Base_monster_copy> listCopy;
    /// <summary> monster表数据 </summary>
    private List<Base_monster> listMonster;
    /// <summary> 当前数量 </summary>
    private int currNum = 1;
    /// <summary> 当前章节 </summary>
    private int chapter = 1;

    /// <summary>  界面主线程调用 </summary>
    protected override void Awake()
    {
        base.Awake();
        changeTip.gameObject.SetActive(false);
        instances = this;
        // OnDestroy removes this handler.
        DataPort.monsterC.onValueChangedInfo += ChangeValue;

        // The prefabs are templates; cellIndex activates each instance it creates.
        prefabTitle.gameObject.SetActive(false);
        prefabEmpty.gameObject.SetActive(false);
        prefabInfo.gameObject.SetActive(false);

        //默认的委托事件
        tableView.delegateNumberOfCells = cellNumber;
        // The delegates are wired before Start fills listViewVo, because they all read from that
        // list.
        tableView.delegateSizeOfIndex = cellSize1;
        tableView.delegateIdentifierOfIndex = cellReuse;
        tableView.delegateTransformOfIndex = cellIndex;
    }

    /// <summary>  初始化数据 </summary>
    void Start()
    {
        // OnBeforeShow has already set chapter by the time this runs.
        listViewVo = new List<MonsterCard.MonsterChangeView_VO>();

        // 拿表的数据
        if (listCopy == null)
        {
            // 章节数据
            listCopy = DBManager.I.DBH.SelectDB<Base_monster_copy>(
                Base_monster_copy.GetTableName(), "type=1 and pass=1", "");
        }
        // All monster rows are read, because the "1" condition matches every row.
        if (listMonster == null)
        {
            // 怪物数据
            listMonster = DBManager.I.DBH.SelectDB<Base_monster>(Base_monster.GetTableName(),
                "1", "");
        }

        // Groups the monsters by their chapter field.
        Dictionary<int, List<Base_monster>> _vo = new Dictionary<int, List<Base_monster>>();
        for (int i = 0; i < listMonster.Count; i++)
        {
            Base_monster _base = listMonster[i];
            //按章节分组
            if (_vo.ContainsKey(_base.chapter))
            {
                _vo[_base.chapter].Add(_base);
            }
            else
            {
                List<Base_monster> _voList = new List<Base_monster>();
                _voList.Add(_base);

                _vo.Add(_base.chapter, _voList);
            }
        }
        //添加排序，放置不可控的变量
        _vo = _vo.OrderBy(p => p.Key).ToDictionary(p => p.Key, o => o.Value);
        // For each chapter key, the copy row whose part equals that key provides the chapter name.
        Base_monster_copy _copyBase;

        //循环目标集合，插入格子上的数据
        foreach (var _id in _vo.Keys)
        {
            _copyBase = listCopy.Find((p) =>
            {
                return p.part == _id;
            });

            // typeOf 1 is a title row and typeOf 3 is a content row carrying the chapter's monster
            // list. Start never adds typeOf 2 (empty) rows.
            listViewVo.Add(new MonsterCard.MonsterChangeView_VO(1, null, _copyBase.chapterName));
            listViewVo.Add(new MonsterCard.MonsterChangeView_VO(3, _vo[_id], _copyBase.chapterName));
        }

        //刷新
        tableView.ReloadData(chapter * 2 - 2, false);
        // Draws the count once, before any info event arrives.
        ChangeValue(null);
    }

    /// <summary> 打开界面获取数据 </summary>
    protected override void OnBeforeShow()
    {
        //取出界面跳转数据,判读是否为空
        object _obj = UIViewPipeline.Get("MonsterChange", false);

        //判断界面之间是否有跳转数据,并记录当前章节
        if (_obj != null && _obj.GetType() == typeof(int))
        {
            // Only an int jump value changes the chapter; otherwise it stays at 1.
            chapter = (int)_obj;
        }
    }
    /// <summary> 数据发生变化修改UI </summary>
    private void ChangeValue(User_monster_info obj)
    {
        // Shows 0 when monsterC has no user info.
        txt_num.text = Func.NumAddUint(DataPort.monsterC.userInfo != null ? DataPort.monsterC.userInfo.num : 0);
    }

    #region//按键响应接口

    /// <summary> 关闭 </summary>
    public void onClickClose()
    {
        MainController.CloseUIToView("MonsterChange");
    }

    #endregion

    /// <summary> 销毁 </summary>
    void OnDestroy()
    {
        DataPort.monsterC.onValueChangedInfo -= ChangeValue;
        instances = null;
    }

    #region //委托实现

    /// <summary> 表格有多少cell </summary>
    private int cellNumber(TableView t)
    {
        return listViewVo.Count;
    }
    /// <summary> 表格的大小自定义 </summary>
    private float cellSize1(TableView t, int i)
    {
        return listViewVo[i].height;
    }
    /// <summary> 不同的开头index标识 </summary>
    private string cellReuse(TableView t, int i)
    {
        // Using "M_Cell" plus typeOf as the identifier keeps title, empty and content cells in
        // separate reuse pools.
        return "M_Cell" + listViewVo[i].typeOf;
    }
    /// <summary> 传递index, 重载预制件 </summary>
    private RectTransform cellIndex(TableView t, int i)
    {
        //判断是否加载过了，没加载过
        RectTransform cell_rec = t.DequeueReusabelCell(i);

        //为第一次加载的格子赋值
        int _typeOf = listViewVo[i].typeOf;

        // The new cell is created from the prefab that matches the row type.
        if (cell_rec == null)
        {
            if (_typeOf == 1)
            {
                cell_rec = Instantiate(prefabTitle) as RectTransform;
            }
            else if (_typeOf == 2)
            {
                cell_rec = Instantiate(prefabEmpty) as RectTransform;
            }
            else if (_typeOf == 3)
            {
                cell_rec = Instantiate(prefabInfo) as RectTransform;
            }

            cell_rec.gameObject.SetActive(true);
        }

        // Rows without a MonsterChangeCell component are returned without data.
        MonsterCard.MonsterChangeCell _cell = cell_rec.GetComponent<MonsterCard.MonsterChangeCell>();
        if (_cell)
        {
            _cell.setData(listViewVo[i]);
        }

        return cell_rec;
    }

    #endregion

}
