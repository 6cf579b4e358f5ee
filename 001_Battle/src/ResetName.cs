/*
 * Runs the naming dialog in two modes: naming for the first time, or renaming later. OnBeforeEnter
 * or the static Open picks the mode and calls open, which shows the matching panel and loads the
 * name parts and the filter words from the database on first use. A random name is built from
 * those parts and drawn again while it contains a filter word. On confirm, the field must pass the
 * rename-card check, the length check and the filter check before Main.ResetName is sent, and
 * showTip turns each result into a system tip.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DB;
using LitJson;

using UniRx;
using TMPro;
using DG.Tweening;

public class ResetName : MonoBehaviour
{
    [SerializeField] private InputField initName;
    public GameObject initObj;
    public GameObject initBtn;

    [SerializeField] private InputField resetName;
    public GameObject resetObj;
    public GameObject resetBtn;

    [SerializeField] private CanvasGroup tip;

    public RectTransform rankBtn;
	public RectTransform BG;

    [SerializeField] private TextMeshProUGUI txtNum;
    [SerializeField] private TextMeshProUGUI txtTip;

    /// <summary>
    /// Rows from base_name, loaded on the first setShow; a null value is what starts that load.
    /// </summary>
    private List<Base_name> names;
	/// <summary>
	/// Parts taken from each base_name column, with "none" entries dropped; a name1 part always
	/// begins a random name.
	/// </summary>
	private List<string> name1 = new List<string>();
	private List<string> name2 = new List<string>();
	private List<string> name3 = new List<string>();
    private List<Base_name_filter> filters;

    /// <summary>
    /// True in first-naming mode. It decides which InputField is filled, checked and sent, and it
    /// exempts the request from the rename-card check.
    /// </summary>
    private bool isInit;

	private int nameCount1;
	private int nameCount2;
	private int nameCount3;

    void Start()
    {
        // From level 30 the tip text is hidden, and at the same level checkItem starts to demand a
        // rename card.
        if (DataPort.user.data.lv >= 30)
            txtTip.gameObject.SetActive(false);
    }
    private void open(bool isInit)
    {
        if (isInit)
            init();
        else
            reset();
    }
    public void OnBeforeEnter()
    {
        bool _isInit = false;
        // Only the string "init" selects first-naming mode; null, any other string or a value that
        // is not a string opens rename mode.
        var obj = UIViewPipeline.Get("ResetName");
        if (obj != null && obj.GetType() == typeof(string))
        {
            var key = obj.ToString();
            if (key == "init")
                _isInit = true;
            else
                _isInit = false;
        }

        if (DataPort.user.data.lv < 30)
            txtNum.text = "X0";
        else
            txtNum.text = "X1";

        this.open(_isInit);
    }

    void init()
    {
        setShow(true);
        // Stopping the named tween first keeps a second open from running two fades on the tip at
        // once.
        iTween.StopByName("ResetNameAction");
        Hashtable h = new Hashtable();
        h.Add("name", "ResetNameAction");
        h.Add("time", 0.3f);
        h.Add("from", 0f);
        h.Add("to", 1f);
        // The value runs from 0 to 1 over 0.3. At 0.5 the tip is half transparent and 50 units
        // below its rest position, and it ends at y 0.
        h.Add("onupdate", new Action<float>((value) =>
        {
            tip.alpha = value;
            tip.rectTransform().SetLocalPositionY(100 * (1 - value));
        }));
        // The first random name is filled in only after the tip has finished appearing.
        h.Add("oncomplete", new Action(() =>
        {
            setRankName(initName);
        }));
        iTween.ValueTo(GameObject.Find("God(Clone)").gameObject, h);
    }

    void reset()
    {
        setShow(false);
        // Rename mode shows the tip at once at y 15, and no random name is filled in.
        tip.gameObject.transform.SetLocalPositionY(15);
        tip.alpha = 1;
    }

    void setShow(bool _isInit)
    {
        isInit = _isInit;
        initObj.SetActive(isInit);
        resetObj.SetActive(!isInit);

        // Loading happens once per dialog instance. SetNames appends to the part lists, so a
        // second call would duplicate entries.
        if (this.names == null)
        {
            names = DBManager.I.DBH.SelectDB<Base_name>("base_name");
            filters = DBManager.I.DBH.SelectDB<Base_name_filter>("base_name_filter");
            SetNames();
        }
    }

    //随机取中间名
    private void SetNames()
    {
		for(int i = 0, n = names.Count; i < n; i++)
		{
			if(!names[i].name1.Equals("none"))
			{
				name1.Add(names[i].name1);
			}
			
			if(!names[i].name2.Equals("none"))
			{
				name2.Add(names[i].name2);
			}
			
			if(!names[i].name3.Equals("none"))
			{
				name3.Add(names[i].name3);
			}
		}
		
		// The cached counts are the exclusive upper bounds that GetRankName passes to Random.Next.
		nameCount1 = name1.Count;
		nameCount2 = name2.Count;
		nameCount3 = name3.Count;
    }

    private string GetRankName()
    {
        string name = string.Empty;

        // Role 1001 joins a name1 part to a name2 part, and any other role joins it to a name3
        // part. If that second list is empty, the name is the name1 part alone. Each index comes
        // from a new System.Random seeded with a fresh Guid hash, so picks made back to back do
        // not share a seed.
        if(DataPort.user.data.roleId == 1001)
        {
            //罗薇
            if (nameCount2 > 0)
                name = name1[new System.Random(System.Guid.NewGuid().GetHashCode()).Next(0, nameCount1)] + name2[new System.Random(System.Guid.NewGuid().GetHashCode()).Next(0, nameCount2)];
			else
                name = name1[new System.Random(System.Guid.NewGuid().GetHashCode()).Next(0, nameCount1)];
        }        
		else
		{
			//罗伯特
			if(nameCount3 > 0)
				name = name1[new System.Random(System.Guid.NewGuid().GetHashCode()).Next(0, nameCount1)] + name3[new System.Random(System.Guid.NewGuid().GetHashCode()).Next(0, nameCount3)];
			else
				name = name1[new System.Random(System.Guid.NewGuid().GetHashCode()).Next(0, nameCount1)];
		}

        return name;
    }

    void setRankName(InputField _txt)
    {
        var name = GetRankName();
        // Draws again until IsTextHasSensitiveKeyWord finds no filter word, so the field never
        // receives a generated name that contains one.
        while (true)
        {
            if (!IsTextHasSensitiveKeyWord(name))
                break;
            name = GetRankName();
        }
        _txt.text = name;
    }

    private bool IsTextHasSensitiveKeyWord(string name)
    {
        bool isHaveSensitiveKeyWord = false;
        int count = filters.Count;
        for (int i = 0; i < count; i++)
        {
            // This is a plain substring search: a name is rejected if any fname occurs anywhere
            // inside it, including the middle of the name.
            if (name.IndexOf(filters[i].fname) != -1)
            {
                isHaveSensitiveKeyWord = true;
                break;
            }
        }

        return isHaveSensitiveKeyWord;
    }

    private bool checkFilters(InputField _txt)
    {
        bool isChecked = true;
        var length = Func.GetLength(_txt.text);

        // Both ranges are inclusive and measured with Func.GetLength. In the non-Japanese branch a
        // length of 4 or 12 passes, while 3 or 13 fails.
        if (VersionInit.Instance.versionVo.languageType == VersionEnum.LanguageType.ja)
        {
            //判断长度(日语3~20个字符)
            if (length < 3 || length > 20)
            {
                isChecked = false;
                showTip(0);
            }
        }
        else
        {
            //判断长度(2~6个汉字或4~12个字母)
            if (length < 4 || length > 12)
            {
                isChecked = false;
                showTip(0);
            }
        }

        //判断敏感词
        bool isHaveSensitiveKeyWord = IsTextHasSensitiveKeyWord(_txt.text);
        // This check runs even after a length failure, so one bad name can show both tip 0 and tip
        // 1.
        if (isHaveSensitiveKeyWord)
        {
            isChecked = false;
            showTip(1);
        }

        return isChecked;
    }

    private bool checkItem()
    {
        bool isChecked = true;
        // Only a rename by a player at level 30 or above needs the rename card in the bag. A
        // failure shows tip 4, which also opens the buy prompt.
        if (!isInit && DataPort.user.data.lv >= 30 && DataPort.item.GetUserBag(BaseIDSet.ITEM_RENAME_CARD) == null)
        {
            isChecked = false;
            showTip(4);
        }
        return isChecked;
    }

    public void onClickRank()
    {
        if (isInit)
        {
            setRankName(initName);
        }
        else
        {
            setRankName(resetName);
        }
    }

    public void onClickCancel()
    {
        DestroyDialog();
    }
    private void DestroyDialog()
    {
        MainController.CloseUIToView("ResetName");
    }
    public void onClickSure()
    {
        // The item check runs before the text checks, so a missing card stops the request before
        // any text tip appears.
        if (checkItem())
        {
            if (checkFilters(isInit ? initName : resetName))
            {
                JsonData jd = new JsonData();
                // The server receives the mode as 1 or 0, together with the text of the field that
                // belongs to the current mode.
                jd["isInit"] = isInit ? 1 : 0;
                jd["rename"] = isInit ? initName.text : resetName.text;
                SocketController.api("Main.ResetName", jd, CBHandler, true);
            }
        }
    }

    void CBHandler(JsonData obj)
    {
        // The reply is sorted by the key it carries. An error value is parsed as a tip key, a
        // rename key means success and closes the dialog, and anything else shows tip 3.
        if (obj.Keys.Contains("ResetNameErr"))
        {
            showTip(int.Parse((string)obj["ResetNameErr"]));
            return;
        }
        else if (obj.Keys.Contains("rename"))
        {
            showTip(-1);
            DestroyDialog();
            if (isInit)
            {
            }
        }
        else
        {
            showTip(3);
        }
    }

    private void showTip(int key)
    {
        string str = string.Empty;
        // Keys 0 and 1 come from checkFilters, 4 from checkItem, and -1 and 3 from CBHandler. Key
        // 2 is reached only through the server's error value.
        switch (key)
        {
            case 0:
                str = Language.Get(38091);
                break;
            case 1:
                str = Language.Get(38094);
                break;
            case 2:
                str = Language.Get(38095);
                break;
            case 3:
                str = Language.Get(38096);
                break;
            case 4:
                str = Language.Get(38097);
                // Besides the message, key 4 fills a purchase prompt from the rename card's item
                // row and its base_shop row, priced in Spar.
                TipBuyVo tipData = new TipBuyVo();
                Base_item bItem = DataPort.item.ListBaseItem.Find(p => p.id == BaseIDSet.ITEM_RENAME_CARD);
                var baseShop = DBManager.I.DBH.SelectFirstDB<Base_shop>("base_shop", "award='i_" + BaseIDSet.ITEM_RENAME_CARD.ToString() + "'");
                tipData.baseId = bItem.id;
                tipData.name = bItem.name;
                tipData.content = bItem.info;
                tipData.currency = Currency.Spar;
                tipData.originData = bItem;
                tipData.baseId = baseShop.id;
                tipData.price = baseShop.price;
                DataPort.tip.ViewBuy(tipData);
                break;
            case -1:
                // The success message differs between first naming and renaming.
                if (isInit)
                    str = Language.Get(38098);
                else
                    str = Language.Get(38099);
                break;
        }
        // Every key, the purchase case included, ends by showing str as a system tip.
        DataPort.tip.ViewSys(str);
    }

    /// <summary>
    /// Loads the ResetName prefab from the town/ui bundle and parents the copy under canvas without
    /// keeping its world position. After loading completes, it opens the copy in the requested
    /// mode.
    /// </summary>
    public static void Open(UnityEngine.Transform canvas, bool isInit = false)
    {
        AppLoad.LoadAsset("town/ui", "ResetName", () =>
        {
            var go = LoadManager.GetBundleAsset<GameObject>("town/ui", "ResetName");
            go = GameObject.Instantiate(go);
            go.transform.SetParent(canvas, false);
            go.GetComponent<ResetName>().open(isInit);
        });
    }
}
