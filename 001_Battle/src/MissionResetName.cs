/*
 * Rename dialog that proposes a random name and submits the player's chosen one. Show stores a
 * success callback, loads the name and filter tables on first use, fills the input with a random
 * name and shows the dialog. A random name joins a part from the first pool with one from the
 * second or third pool, chosen by role, and is redrawn until no filter word appears in it.
 * Confirming checks length and filter words locally and sends the name to the server. The reply
 * either shows an error tip or runs the callback and hides the dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using DB;
using M;

public class MissionResetName : MonoBehaviour {
	#region 层级0

	[SerializeField]
	private InputField resetName;

    public GameObject resetBtn;
    public RectTransform rankBtn;

    //命名库
    private List<Base_name> names;   
    //过滤库
    private List<Base_name_filter> filters;

    private bool isInit;

    private System.Action cb;

    /// <summary>
    /// Name part pools built from the name table's three columns, with their sizes cached in
    /// nameCount1..3.
    /// </summary>
    List<string> name1 = new List<string>();
    List<string> name2 = new List<string>();
    List<string> name3 = new List<string>();

    int nameCount1;
    int nameCount2;
    int nameCount3;
    #endregion

    void Awake()
    {

    }

    public void Show(System.Action _cb) {
        cb = _cb;
        init();
        gameObject.SetActive(true);
    }

	private void init () {

        setShow(true);
		onClickRank ();
	}   
    
    private void setShow(bool _isInit) {
        isInit = _isInit;
        
        // Tables are read once per instance and later calls reuse the pools, so SetNames never
        // appends a second copy.
        if (names == null)
        {
            names = DBManager.I.DBH.SelectDB<Base_name>("base_name");

            filters = DBManager.I.DBH.SelectDB<Base_name_filter>("base_name_filter");

            SetNames();
        }
    }

    private void SetNames() {
        int count = names.Count;
        for (int i = 0; i < count; i++)
        {
            // "none" marks an empty cell in that column and is left out of the pool.
            if (!names[i].name1.Equals("none"))
            {
                name1.Add(names[i].name1);
            }
            if (!names[i].name2.Equals("none"))
            {
                name2.Add(names[i].name2);
            }
            if (!names[i].name3.Equals("none")) {
                name3.Add(names[i].name3);
            }
        }

        nameCount1 = name1.Count;
        nameCount2 = name2.Count;
        nameCount3 = name3.Count;        
    }

    private string GetRankName() {
        string name = string.Empty;
        // Role 1001 pairs name1 with name2 and other roles pair name1 with name3. If that second
        // pool is empty, the name is the name1 part alone. name1 must hold at least one entry.
        if (DataPort.user.data.roleId == 1001)
        {
            if (nameCount2 > 0)
            {
                // Each pick builds a new Random seeded from a fresh Guid hash, so picks made in
                // quick succession do not share a seed.
                name = name1[new System.Random(Guid.NewGuid().GetHashCode()).Next(0, nameCount1)];
                name += name2[new System.Random(Guid.NewGuid().GetHashCode()).Next(0, nameCount2)];
            }
            else
            {
                name = name1[new System.Random(Guid.NewGuid().GetHashCode()).Next(0, nameCount1)];
            }
        }
        else
        {
            if (nameCount3 > 0)
            {
                name = name1[new System.Random(Guid.NewGuid().GetHashCode()).Next(0, nameCount1)];
                name += name3[new System.Random(Guid.NewGuid().GetHashCode()).Next(0, nameCount3)];
            }
            else
            {
                name = name1[new System.Random(Guid.NewGuid().GetHashCode()).Next(0, nameCount1)];
            }
        }
        return name;
    }

    private void setRankName(InputField _txt)
    {
        int count = names.Count;
        string name = GetRankName();

        // Draws again until the name holds no filter word, and keeps drawing for as long as every
        // draw hits the filter.
        while (IsTextHasSensitiveKeyWord(name))
        {
            name = GetRankName();
        }
        _txt.text = name;
    }

    private bool IsTextHasSensitiveKeyWord(string name)
    {
        bool result = false;

        int filterCount = filters.Count;
        for (int i = 0; i < filterCount; i++)
        {
            // Any filter word found anywhere inside the name counts, not only a whole-word match.
            if (name.IndexOf(filters[i].fname) != -1)
            {
                result = true;
                break;
            }
        }
        return result;
    }
    private bool checkFilters(InputField _txt) {
        bool result = true;

        // Allowed length is 3 to 20 for French and 4 to 12 otherwise, as measured by
        // Func.GetLength.
        int length = Func.GetLength(_txt.text);

        if (VersionInit.Instance.versionVo.languageType == VersionEnum.LanguageType.FR) {
            if (length < 3 || length > 20) {
                result = false;
                showTip(0);
            }
        } else {
            if (length < 4 || length > 12) {
                result = false;
                showTip(0);
            }
        }
        // The filter check runs even after a length failure, so a name failing both shows two
        // tips.
        if (IsTextHasSensitiveKeyWord(_txt.text))
        {
            result = false;
            showTip(1);
        }
        return result;
    }

    private bool checkItem() {
        return true;
    }     

	#region 层级0点击事件
	/// <summary>
	/// 随机按钮
	/// </summary>
	public void onClickRank()
	{
        setRankName(resetName);
    }
    
	/// <summary>
	/// 取消按钮
	/// </summary>
	public void onClickCancel()
	{
        DestroyDialog();
    }

    private void DestroyDialog() {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 确定按钮
    /// </summary>
    public void onClickSure()
	{
        if (checkItem() && checkFilters(resetName))
        {
            JsonData data = new JsonData();
            // This dialog always sends isInit as 1.
            data["isInit"] = 1;
            data["rename"] = resetName.text;

            SocketController.api("Main.ResetName", data, CBHandler, true);
        }
    }

    private void CBHandler(JsonData obj) {
        
        // ResetNameErr holds a tip code as a string and goes straight to showTip. A code outside
        // showTip's cases shows a system tip with an empty message.
        if (obj.Keys.Contains("ResetNameErr"))
        {
            showTip(int.Parse((string)obj["ResetNameErr"]));
            return;
        } else if (obj.Keys.Contains("rename")) {

            // A reply holding rename counts as success: the SDK is notified, the callback runs,
            // and the dialog hides.
            VelvaRaSDK.Instance.submitLogin(StarExtendDataInfo.Type_Tutorial, string.Empty);
                showTip(-1);
                DestroyDialog();
        }
        else {
            // A reply with neither key gets the generic server tip (key 3).
            showTip(3);
        }
    }

    private void showTip(int key)
    {
        string name = string.Empty;
        switch (key)
        {
            case 0://username
                name = Language.Get(11025);
                break;
            case 1://Filter
                name = Language.Get(11026);
                break;
            case 2://coin
                name = Language.Get(11027);
                break;
            case 3://server
                name = Language.Get(11028);
                break;
            case 4://coin
                name = Language.Get(11029);

                // Key 4 also opens a purchase prompt for the rename card, filled from the item
                // table and from the shop row whose award is that card.
                TipBuyVo buyVo = new TipBuyVo();
                Base_item card = DataPort.item.ListBaseItem.Find(p => { return p.id == BaseIDSet.ITEM_RENAME_CARD; });
                Base_shop shop = DB.DBManager.I.DBH.SelectFirstDB<Base_shop>("base_shop", "award='i_" + BaseIDSet.ITEM_RENAME_CARD.ToString() + "'");

                buyVo.baseId = card.id;
                buyVo.name = card.name;
                buyVo.content = card.info;
                buyVo.currency = Currency.Spar;
                buyVo.originData = card;
                buyVo.baseId = shop.id;
                buyVo.price = shop.price;
                DataPort.tip.ViewBuy(buyVo);
                break;
            // -1 runs the success callback and returns before ViewSys, so no system tip appears.
            case -1://SUCCESS
                if (cb != null) {
                    cb();
                }
                return;
        }
		DataPort.tip.ViewSys(name);
    }

    #endregion
}
