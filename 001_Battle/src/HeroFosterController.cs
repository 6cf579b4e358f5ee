/*
 * Grow (foster) panel for one pet. It shows the current and next grow stage side by side, lists
 * the gold and materials the next stage needs, and sends the upgrade request. UpdateUI finds the
 * Base_grow row for grow + 1, builds MaterialExpend items from its comma-separated material
 * string, and fills the two models and star rows from copies of the data, one with grow raised by
 * one. OnFoster checks the level limit, gold and every material locally before calling Pet.Upgrow,
 * then rebuilds the panel and opens the success view if grow changed. A static Instance points to
 * the live panel.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using TMPro;
using LitJson;

/// <summary>
/// 培养。
/// UIController.canvasUp。
/// </summary>
public class HeroFosterController : UIViewController<User_pet>
{
    [SerializeField]
    private HeroModel[] models;

    [SerializeField]
    private StarImageV2[] stars;

    [SerializeField]
    private Transform matCon;
    [SerializeField]
    private TextMeshProUGUI txtGold;

    [SerializeField]
    private GameObject prefabMaterial;

    [SerializeField]
    private Button btnFoster;

    [SerializeField]
    private TextMeshProUGUI txtLvLimit;

    [SerializeField]
    private GameObject objFullReminder;

    private Base_grow bGrowNext;

    /// <summary>
    /// Gold needed for the next stage, parsed in UpdateUI and checked in OnFoster.
    /// </summary>
    private int cost;

    public static HeroFosterController Instance;

    /// <summary>
    /// Material items built for the next stage; OnFoster checks each one's isNumEnough.
    /// </summary>
    private List<MaterialExpend> lsMat=new List<MaterialExpend>();

    protected override void Awake()
    {
        base.Awake();
        Instance = this;
    }

    public override void UpdateUI()
    {
        // Works on a copy, so the preview's grow + 1 never alters the real pet data.
        User_pet uPet = data.Copy();
        lsMat.Clear();
        matCon.Clear();

        // No matching row means the pet is at its last grow stage, which takes the else branch and
        // shows the full reminder.
        bGrowNext = DataPort.pet.ListBaseGrow.Find(d => d.grow == data.grow + 1);
        if (bGrowNext != null)
        {
            uPet.grow += 1;
            string[] strs = bGrowNext.material.ToArray(',');
            // 资材。
            for (int i = 0; i < strs.Length; i++)
            {
                //金币
                if (strs[i].Contains("gold"))
                {
                    // For the gold entry, the text after the first colon is the amount, used both
                    // for display and as cost.
                    string str = strs[i].ToArray(':')[1];
                    txtGold.text = str.Obj2StringNumber();
                    cost = str.str2NumberInt();
                }
                else
                {
                    // 阶段
                    string s = strs[i];

                    if (s.Contains("pf"))
                    {
                        // Entries containing "pf" get "_" + pid, plus a phase suffix once the
                        // phase is above 1, inserted after their first two characters, so the item
                        // refers to this pet.
                        s = strs[i].Insert(2, "_" + data.pid + ((data.BGrow.phase > 1) ? "_" + data.BGrow.GetPhaseUI : string.Empty));
                    }

                    MaterialExpend me = Instantiate(prefabMaterial).GetComponent<MaterialExpend>();
                    me.Data = s;
                    lsMat.Add(me);
                    Transform t = me.transform;
                    t.parent = matCon;
                    t.SetLocalPositionZ(0);
                    t.localScale = Vector3.one;
                }
            }

            // lv限制。
            if (data.lv >= bGrowNext.lvLimit)
            {
                txtLvLimit.gameObject.SetActive(false);
            }
            else
            {
                txtLvLimit.gameObject.SetActive(true);
                txtLvLimit.text = Language.Get("Hero11", bGrowNext.lvLimit.ToString());
            }

            objFullReminder.SetActive(false);
            btnFoster.gameObject.SetActive(true);
            txtGold.transform.parent.gameObject.SetActive(true);

            TextMeshProUGUI txtBtnFoster = btnFoster.GetComponentInChildren<TextMeshProUGUI>();
            // The button label differs depending on whether the next stage changes phase or stays
            // within the current phase.
            if (bGrowNext.phase != data.BGrow.phase)
            {
                txtBtnFoster.text = Language.Get("Hero20");
            }
            else
            {
                txtBtnFoster.text = Language.Get("Hero21");
            }
        }
        else
        {
            txtGold.text = "0";
            cost = 0;
            btnFoster.gameObject.SetActive(false);
            txtLvLimit.gameObject.SetActive(false);
            txtGold.transform.parent.gameObject.SetActive(false);

            objFullReminder.SetActive(true);
        }

        // model。
        User_pet uPetBefore = data.Copy();
        // For the role, both copies get an empty dress list, so each preview loads without dress
        // parts.
        if (uPetBefore.IsRole())
        {
            uPetBefore.UserDresses = new List<User_dress>();
            uPet.UserDresses = new List<User_dress>();
        }
        models[0].Data = uPetBefore;
        models[1].Data = uPet;

        // star刷新
        stars[0].Grow = uPetBefore.grow;
        stars[1].Grow = uPet.grow;
    }

    //refresh red message state
    void RedMessageActivity()
    {
        User_pet select = this.Data;
        if (HeroUpgrade.instance != null)
        {
        }
    }

    // 培养。
    public void OnFoster()
    {
        // Uses bGrowNext from the last UpdateUI; the checks stop at the first failing condition
        // with its own tip.
        if (data.lv < bGrowNext.lvLimit)
        {
            DataPort.tip.ViewSys(Language.Get("Hero89"));
            return;
        }
        //jinbi
        int g = cost;
        if (g > DataPort.user.data.gold)
        {
            DataPort.tip.ViewSys(Language.Get("Fight13"));
            return;
        }

        //资材检查
        foreach (MaterialExpend item in lsMat)
        {
            if (!item.isNumEnough)
            {
                DataPort.tip.ViewSys(Language.Get("Hero90"));
                return;
            }
        }
        // Grow is captured before the request so the callback can tell whether the stage actually
        // advanced.
        int tempgrow = data.grow;
        JsonData jdPid = new JsonData();
        jdPid.SetJsonType(JsonType.Object);
        jdPid["pid"] = data.pid;
        SocketController.api("Pet.Upgrow", jdPid, (JsonData j) =>
        {
            UpdateUI();
            // 如果进阶了出现星级动画
            if (tempgrow != data.grow)
            {
                UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "HeroUpFosterSucceed", ViewState.Show, data);
            }
            if (HeroPetProperty.instance != null)
            {
                HeroPetProperty.instance.UpdateUIData();
            }
        });
    }

    protected override void OnBeforeShow()
    {
        WeakTip.NextStep("XXOOa", false);
        base.OnBeforeShow();
        // Without passed data, the pet is taken from the first pipeline key that yields one, in
        // this order.
        if (this.Data == null)
        {
            this.Data = (User_pet)UIViewPipeline.Get("HeroUpgrade");
        }
        if (this.Data == null)
        {
            this.Data = (User_pet)UIViewPipeline.Get("HeroUpgradeMainRole");
        }
        if (this.Data == null)
        {
            this.Data = (User_pet)UIViewPipeline.Get("HeroPetFoster");
        }
    }

    protected override void OnAfterShow()
    {
        base.OnAfterShow();
        foreach (HeroModel item in models)
        {
            item.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Hides the preview models; called from outside, with no matching base override.
    /// </summary>
    public void OnBeforeHideFosterController()
    {
        foreach (HeroModel item in models)
        {
            item.gameObject.SetActive(false);
        }
    }

    void OnDestroy()
    {
        // Clears the static reference so it never points to a destroyed panel.
        Instance = null;
    }

    public void OnClickClose()
    {
        UIView _view = UIViewManager.FindPanel("HeroPetFoster");
        if (_view != null)
        {
            UIViewManager.instance.SetPanelStateInst(this.view, ViewState.Hide);
        }
        _view = UIViewManager.FindPanel("HeroUpgradeFoster");
        if (_view != null)
        {
            UIViewManager.instance.SetPanelStateInst(this.view, ViewState.Hide);
        }
    }
}
