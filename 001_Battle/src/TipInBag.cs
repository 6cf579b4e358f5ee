/*
 * Shows a reward list popup fed through UIViewPipeline. The input is either a comma-separated
 * award string or a TipInBagVO with locked and unlocked awards plus info text. InitTowerBag puts
 * locked entries first, so tipVoCB2 can mark a cell as locked by its index alone. Show stores a
 * static close callback that OnDestroy runs and clears. Closing a popup opened with a plain string
 * also passes that string to DataPort.tip.ViewAwardList.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TipInBagVO
{
    public string award = string.Empty;
    public string[] listAwardLock;

    public string awardLock = string.Empty;
    public string[] listAward;
    public string info;

    /// <summary>
    /// A null or empty string leaves the matching array null.
    /// </summary>
    public TipInBagVO(string _award, string _awardLock = "" , string _info = "" )
    {
        award = _award;
        awardLock = _awardLock;

        if (award != null && !award.Equals(string.Empty))
        {
            listAward = award.ToArray(',');
        }

        if (awardLock != null && !awardLock.Equals(string.Empty))
        {
            listAwardLock = awardLock.ToArray(',');
        }

        info = _info;
    }
}


public class TipInBag : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI txtTitle;
    [SerializeField]
    private Text txtInfo;
    [SerializeField]
    private Button btnInBag;
    [SerializeField]
    private Button btnClose;
    [SerializeField]
    private CellItemList cellAwardList;
    [SerializeField]
    private RectTransform rtfContent;

    static System.Action closeCB = null;
    string award;
    TipInBagVO tipVo;

    static TipInBag instance;

    public void OnBeforeEnter()
    {
        object o = UIViewPipeline.Get("TipInBag", false);
        // Types are matched exactly; any other payload leaves the popup unfilled.
        if (o.GetType() == typeof(TipInBagVO))
        {
            tipVo = o as TipInBagVO;
            InitTowerBag();
        }
        else if (o.GetType() == typeof(string))
        {
            award = o.ToString();
            Init(award);
        }
    }
    private void Init(string awardList)
    {
        txtInfo.gameObject.SetActive(false);

        award = awardList;
        string[] result = award.Split(',');
        int len = result.Length;
        // Two or fewer entries get a centred content pivot, e.g. "a,b" splits to 2; longer lists
        // keep the prefab's pivot.
        if (len <= 2)
        {
            rtfContent.pivot = new Vector2(0.5f, 0.5f);
        }
        cellAwardList.newObjCB = tipVoCB1;
        cellAwardList.setData(award, ',');
    }
    private void tipVoCB1(GameObject arg1, CommonCell arg2, int arg3)
    {
        // Runs for each created cell: it moves the CommonCell under "contParent" and hides the
        // lock label, since plain awards are never locked.
        Transform con = arg1.transform.Find("contParent");
        Transform lockTran = arg1.transform.Find("txt_unlock");
        if (lockTran)
        {
            lockTran.gameObject.SetActive(false);
        }
        con.gameObject.SetActive(true);
        arg2.transform.SetParent(con, false);
    }

    private void InitTowerBag()
    {
        txtInfo.gameObject.SetActive(true);
        txtInfo.text = tipVo.info;
        string award = string.Empty;

        if (tipVo.listAwardLock != null && tipVo.listAwardLock.Length > 0)
        {
            for (int i = 0; i < tipVo.listAwardLock.Length; i++)
            {
                // Example: locked ["a","b"] and awards ["c"] join to "a,b,c". The empty check
                // below avoids a leading comma only when nothing was locked.
                award = award + ((i > 0) ? "," : string.Empty) + tipVo.listAwardLock[i];
            }
        }

        if (tipVo.listAward != null && tipVo.listAward.Length > 0)
        {
            for (int i = 0; i < tipVo.listAward.Length; i++)
            {
                if(award.Equals(string.Empty))
                {
                    award = award + ((i > 0) ? "," : string.Empty) + tipVo.listAward[i];
                }
                else
                {
                    award = award + "," + tipVo.listAward[i];
                }
            }
        }

        int len = award.ToArray(',').Length;
        if (len <= 2)
        {
            rtfContent.pivot = new Vector2(0.5f, 0.5f);
        }
        cellAwardList.newObjCB = tipVoCB2;
        cellAwardList.setData(award, ',');
    }
    private void tipVoCB2(GameObject arg1, CommonCell arg2, int arg3)
    {
        Transform con = arg1.transform.Find("contParent");
        Transform lockTran = arg1.transform.Find("txt_unlock");
        // Index below the locked count means locked: with 2 locked entries, cells 0 and 1 show the
        // lock label and cell 2 does not.
        if (tipVo.listAwardLock != null && arg3 < tipVo.listAwardLock.Length) //增加解锁属性
        {
            if (lockTran)
            {
                lockTran.gameObject.SetActive(true);
            }
        }
        else
        {
            if (lockTran)
            {
                lockTran.gameObject.SetActive(false);
            }
        }
        con.gameObject.SetActive(true);
        arg2.transform.SetParent(con, false);
    }

    public void OnEnter()
    {

    }


    public static void Show(object data ,System.Action _closeCB = null)
    {
        if (instance) { return; }
        closeCB = _closeCB;
        UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "TipInBag", ViewState.Show, data, true,false,false);
    }

    // ===============================按钮事件函数=================================

    public void OnClose()
    {
        MainController.CloseUI(   "TipInBag"  );
        // tipVo is null only when the popup was opened with a plain award string.
        if (tipVo == null)
        {
            DataPort.tip.ViewAwardList(award);
        }
    }

    private void OnDestroy()
    {
        // The callback runs whenever the popup is destroyed, not only through OnClose.
        if (closeCB != null) { closeCB(); }
        closeCB = null;
        instance = null;

    }
}
