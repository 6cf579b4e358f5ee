/*
 * Shows monster group bonuses grouped by chapter in a TableView, and shows the summed monster
 * properties. Awake hides the two template prefabs and connects the four TableView callbacks.
 * Start then calls updataUI. updataUI loads the bonus table once, groups its entries by chapter,
 * and adds a title row and an info row for each chapter. It then reloads the table and fills the
 * property labels. The callbacks read listViewVo to get the row count, height, pool identifier and
 * cell content. The static instances field points to the live view and is cleared in OnDestroy.
 */
using DB;
using M;
using MonsterCard;
using System.Collections.Generic;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MonsterGroupPro : UIViewController<object>
{
    [SerializeField]
    private TextMeshProUGUI[] languageLabel;
    [SerializeField]
    private TableView tableView;
    [SerializeField]
    private Transform prefabTitle;
    [SerializeField]
    private Transform prefabInfo;

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null when no view is open.
    /// </summary>
    public static MonsterGroupPro instances;
    private int currNum = 1;
    private List<MonsterGroupProtView_VO> listViewVo;
    private List<Base_monster_copy_pro> listCopyPro;

    protected override void Awake()
    {
        instances = this;
        // The templates are hidden so that only instantiated copies appear. Each copy is activated
        // when it is created.
        prefabTitle.gameObject.SetActive(false);
        prefabInfo.gameObject.SetActive(false);

        // The callbacks are connected in Awake, so they are in place before Start triggers the
        // first reload.
        this.tableView.delegateNumberOfCells = new TableView.NumberOfCells(this.numberOfCellsForTableView);
        this.tableView.delegateSizeOfIndex = new TableView.SizeOfIndex(this.sizeForItemAtIndex);
        this.tableView.delegateIdentifierOfIndex = new TableView.IdentifierOfIndex(this.identifierForIndex);
        this.tableView.delegateTransformOfIndex = new TableView.TransformOfIndex(this.cellForItemAtIndex);
    }

    void Start()
    {
        updataUI();
    }

    public void updataUI()
    {
        listViewVo = new List<MonsterGroupProtView_VO>();
        // The bonus table is loaded on the first call and reused after that. Each call still
        // rebuilds listViewVo from scratch.
        if (listCopyPro == null)
        {
            listCopyPro = BaseISingleton<DBManager>.I.DBH.SelectDB<Base_monster_copy_pro>("base_monster_copy_pro", "1", string.Empty);
        }

        Dictionary<int, List<Base_monster_copy_pro>> dicCopy = new Dictionary<int, List<Base_monster_copy_pro>>();
        Base_monster_copy bCouyrr = null;
        List<Base_monster_copy> baseCopyM;
        // Groups the bonus entries by chapter, keeping each chapter's entries in their loaded
        // order.
        for (int i = 0; i < listCopyPro.Count; i++)
        {
            if (dicCopy.ContainsKey(listCopyPro[i].chapter))
            {
                dicCopy[listCopyPro[i].chapter].Add(listCopyPro[i]);
            }
            else
            {
                List<Base_monster_copy_pro> newListBCopyPro = new List<Base_monster_copy_pro>();
                newListBCopyPro.Add(listCopyPro[i]);
                dicCopy.Add(listCopyPro[i].chapter, newListBCopyPro);
            }
        }

        foreach (int key in dicCopy.Keys)
        {
            // The chapter copy is looked up again whenever the cached copy's part differs from
            // this chapter. The first copy with pass 1 is used. If no copy matches, bCouyrr is
            // null, and the title row needs it to be non-null.
            if (bCouyrr == null || (bCouyrr != null && bCouyrr.part != dicCopy[key][0].chapter))
            {
                baseCopyM = DataPort.monsterC.GetBaseCopyBuyChapter(dicCopy[key][0].chapter);
                bCouyrr = baseCopyM.Find(p => p.pass == 1);
            }
            // Each chapter adds two rows that share the same entry list: a title row (type 1) and
            // an info row (type 2).
            listViewVo.Add(new MonsterGroupProtView_VO(1, dicCopy[key], bCouyrr));
            listViewVo.Add(new MonsterGroupProtView_VO(2, dicCopy[key], bCouyrr));
        }

        this.tableView.ReloadData(-1, false);
        setProperty();
    }

    private void setProperty()
    {
        Property[] arrPro = DataPort.monsterC.PropertyMonster(DataPort.monsterC.GetCopyAll(), true);
        Property propertyP = null;
        Property propertyU = null;
        // OldMonster uses the first two property sets as they are. NewMonster adds the third set
        // to each of them.
        switch (VersionInit.Instance.versionVo.monsterPropertyType)
        {
            case VersionEnum.MonsterPropertyType.OldMonster:
                propertyP = arrPro[0];
                propertyU = arrPro[1];
                break;
            case VersionEnum.MonsterPropertyType.NewMonster:
                propertyP = arrPro[0] + arrPro[2];
                propertyU = arrPro[1] + arrPro[2];
                break;
        }

        languageLabel[0].text = Func.Obj2StringNumber(propertyP.hp);
        languageLabel[1].text = Func.Obj2StringNumber(propertyP.pDef);
        languageLabel[2].text = Func.Obj2StringNumber(propertyP.attack);
        languageLabel[3].text = Func.Obj2StringNumber(propertyP.mDef);

        languageLabel[4].text = Func.Obj2StringNumber(propertyU.hp);
        languageLabel[5].text = Func.Obj2StringNumber(propertyU.pDef);
        languageLabel[6].text = Func.Obj2StringNumber(propertyU.attack);
        languageLabel[7].text = Func.Obj2StringNumber(propertyU.mDef);
    }


    public void onClickClose()
    {
        MainController.CloseUIToView("MonsterGroupPro");
    }

    void OnDestroy()
    {
        instances = null;
    }

    int numberOfCellsForTableView(TableView table)
    {
        return this.listViewVo.Count;
    }

    float sizeForItemAtIndex(TableView table, int idx)
    {
        return this.listViewVo[idx].height;
    }

    string identifierForIndex(TableView table, int idx)
    {
        // Gives each row type its own reuse pool, "M_Cell1" for titles and "M_Cell2" for info
        // rows, so a reused cell always comes from the matching prefab.
        return "M_Cell" + this.listViewVo[idx].typeOf;
    }

    RectTransform cellForItemAtIndex(TableView table, int idx)
    {
        // A reused cell is returned if one exists. Otherwise one is created from the prefab for
        // this row's type and activated.
        RectTransform cell = table.DequeueReusabelCell(idx);
        int type = listViewVo[idx].typeOf;
        if (cell == null)
        {
            if (type == 1)
            {
                cell = Instantiate(prefabTitle) as RectTransform;
            }
            else if (type == 2)
            {
                cell = Instantiate(prefabInfo) as RectTransform;
            }
            cell.gameObject.SetActive(true);
        }

        var c = cell.GetComponent<MonsterCard.MonsterGroupProCell>();
        // Cells without the group cell component are returned without any data set.
        if (c)
        {
            c.setData(listViewVo[idx]);
        }

        return cell;
    }
}
