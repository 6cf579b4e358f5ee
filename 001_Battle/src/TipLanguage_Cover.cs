/*
 * Builds a scrolling list of language choices from a serialized list of LanguageListLabelVo. Awake
 * keeps only entries with isShow set, orders them by sort and sizes the panel. Start reads the
 * saved language key from PlayerPrefs and reloads, and each cell receives that key with its entry.
 * The static Show loads the prefab from Resources at most once while an instance exists, and
 * OnDestroy clears the instance so Show can create it again.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

[System.Serializable]
public class LanguageListLabelVo
{
    public string name;
    public string key;
    public bool isShow = true;
    public int sort;
}

/// <summary>
/// A single language choice; entries with isShow false are left out of the list, and sort sets
/// their order.
/// </summary>
public class TipLanguage_Cover : DataListController<LanguageListLabelVo>
{

    public static TipLanguage_Cover instance = null;

    [SerializeField]
    private int maxNum;

    [SerializeField]
    private int rectInitHeight = 100;

    [SerializeField]
    private RectTransform rect;

    [SerializeField]
    private List<LanguageListLabelVo> listVo;

    /// <summary>
    /// The PlayerPrefs key is tied to the product name, so each product keeps its own saved
    /// language.
    /// </summary>
    public static string PlayerLanguageKey
    {
        get
        {
            return Application.productName + "LanguageKey";
        }
    }

    private string currLanguageKey;


    protected override void Awake()
    {
        base.Awake();
        // The template cell is hidden so only the cloned cells are visible.
        prefabCell.gameObject.SetActive(false);

        dataList = new List<LanguageListLabelVo>();
        for (int i = 0; i < listVo.Count; i++)
        {
            if (listVo[i].isShow)
            {
                dataList.Add(listVo[i]);
            }
        }
        // Ascending by sort; List.Sort is unstable, so entries with equal sort values may come out
        // in any order.
        dataList.Sort(Sort);

        SetHightRect();
    }

    private void Start()
    {
        currLanguageKey = PlayerPrefs.GetString(PlayerLanguageKey);
        Reload();
    }

    private int Sort(LanguageListLabelVo a,LanguageListLabelVo b)
    {
        if (a.sort < b.sort)
        {
            return -1;
        }
        else if (a.sort > b.sort)
        {
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// Height is rectInitHeight plus min(count, maxNum) rows. Example: rectInitHeight 100 and
    /// cellHeight 60 give 280 for 3 entries with maxNum 5, and 400 for 8 entries.
    /// </summary>
    private void SetHightRect()
    {
        if (dataList.Count < maxNum)
        {
            rect.sizeDelta = new Vector2(rect.sizeDelta.x, rectInitHeight + dataList.Count * cellHeight);
        }
        else
        {
            rect.sizeDelta = new Vector2(rect.sizeDelta.x, rectInitHeight + maxNum * cellHeight);
        }
    }

    protected override void OnUpdateCell(RectTransform age, int i)
    {
        var cell = age.GetComponent<TipLanguage_CoverCell>();
        if (cell != null)
        {
            // Each cell gets the saved key so it can compare it with its own entry.
            cell.SetData(dataList[i], currLanguageKey);
        }
    }

    public void OnClickClose()
    {
        Destroy(gameObject);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        instance = null;
    }

    public static void Show()
    {
        if (TipLanguage_Cover.instance == null)
        {
            GameObject prefab = Resources.Load<GameObject>("common/TipLanguage_Cover");
            prefab = GameObject.Instantiate(prefab);
            TipLanguage_Cover.instance = prefab.GetComponent<TipLanguage_Cover>();
            var go = GameObject.FindWithTag("CanvasFront");
            var temTransform = go ? go.transform : null;
            // With no object tagged CanvasFront the parent is null and the popup sits at the scene
            // root; false keeps the prefab's local layout.
            prefab.transform.SetParent(temTransform, false);
        }
    }

}
