/*
 * Drives the pet appraisal screen. UpdateUI shows the item to appraise, its material costs and the
 * check button. OnClickCheck and OnClickReCheck send an appraisal request after a click throttle
 * and a material check. The resulting pet arrives through the OnUserEquipPetNew event, which plays
 * a blocking animation; when it ends, OnAnimatorComplete shows the pet, swaps the check button for
 * confirm and spawns an effect. The event subscription made in Awake is removed in OnDestroy.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class EquipPetCheckController : UIViewController<EquipPetCheckVo>
{
    [SerializeField]
    private Button btn_check;
    [SerializeField]
    private Button btn_confirm;
    [SerializeField]
    private Button btn_recheck;
    [SerializeField]
    private GameObject obj_unknow;
    [SerializeField]
    private RectTransform rect_cost;
    [SerializeField]
    private GameObject obj_cost_pref;
    [SerializeField]
    private GameObject obj_cost;
    [SerializeField]
    private EquipPetCheckCell cell_top;
    [SerializeField]
    private EquipPetCheckInfoCell cell_info;
    [SerializeField]
    private GameObject[] fx_eff;
    [SerializeField]
    private GameObject pref_checkAni;
    [SerializeField]
    private AudioClip[] audio_fx;

    /// <summary>
    /// Pooled cost views, reused across UpdateItemChecks calls.
    /// </summary>
    List<CheckItem> listCheckItem = new List<CheckItem>();

    EquipPetCheckAnimationController checkAni;

    /// <summary>
    /// The pet from the last OnUserEquipPetNew event; OnClickReCheck sends its id.
    /// </summary>
    User_equippet uep;

    /// <summary>
    /// Server time of the last accepted click. The initial -1 lets the first click pass for any
    /// server time above 1.
    /// </summary>
    int curTime = -1;

    protected override void Awake()
    {
        base.Awake();
        DataPort.equippet.OnUserEquipPetNew += OnUserEquipPetNew;
        // The info cell stays hidden until an appraised pet is shown.
        cell_info.gameObject.SetActive(false);
    }

    void OnUserEquipPetNew(User_equippet obj)
    {
        uep = obj;

        AniPlay();
    }

    void AniPlay()
    {
        // Input is blocked for the animation and unblocked in OnAnimatorComplete. The animation
        // object is instantiated once and kept.
        DataPort.tip.ViewBlock();
        if (checkAni == null)
        {
            GameObject tempObj = Instantiate(pref_checkAni) as GameObject;
            checkAni = tempObj.GetComponent<EquipPetCheckAnimationController>();
            checkAni.transform.SetParent(this.transform, false);
        }
        // Reassigned on every play because the animation controller clears the callback after it
        // fires.
        checkAni.OnAniComplete = OnAnimatorComplete;
        checkAni.gameObject.SetActive(true);
        checkAni.Play();
    }

    void OnAnimatorComplete()
    {
        DataPort.tip.ViewUnblock();
        checkAni.gameObject.SetActive(false);
        cell_top.Data = uep;
        cell_info.Data = uep;
        // Rebuilding the cost views creates new Vos, so the owned counts are read from the bag
        // again.
        UpdateItemChecks(DataPort.BaseInit.equipPet_appraisal);
        btn_check.gameObject.SetActive(false);
        obj_unknow.gameObject.SetActive(false);
        btn_confirm.gameObject.SetActive(true);
        btn_recheck.gameObject.SetActive(false);
        cell_info.gameObject.SetActive(true);
        // fx_eff[0] is spawned on the top cell through the object pool, with a 2 second argument.
        ObjectPoolManager.Spawn(fx_eff[0], cell_top.transform, 2f);
    }

    public override void UpdateUI()
    {
        base.UpdateUI();
        UpdateItemChecks(DataPort.BaseInit.equipPet_appraisal);
        cell_top.Data = Data.bitem;
        btn_check.gameObject.SetActive(true);
        btn_confirm.gameObject.SetActive(false);
        btn_recheck.gameObject.SetActive(false);
    }

    /// <summary>
    /// Uses the same pooling as CheckItemGroup.SetData. Here each Vo gets MaxNum 999, so counts up
    /// to 999 show without a "+". These Vos are not stored and keep the default canClick.
    /// </summary>
    void UpdateItemChecks(string value)
    {
        string[] vals;
        vals = value.ToArray(',');

        int i = 0;
        for (; i < vals.Length; i++)
        {
            CheckItemVo civ = new CheckItemVo();
            civ.MaxNum = 999;
            civ.Cost = vals[i];
            CheckItem ci = null;
            if (i >= listCheckItem.Count)
            {
                GameObject tempObj = Instantiate(obj_cost_pref) as GameObject;
                ci = tempObj.GetComponent<CheckItem>();
                ci.transform.SetParent(rect_cost, false);
                listCheckItem.Add(ci);
            }
            else
            {
                ci = listCheckItem[i];
                ci.gameObject.SetActive(true);
            }
            ci.Data = civ;
        }
        for (; i < listCheckItem.Count; i++)
        {
            listCheckItem[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 检测装备潜能
    /// </summary>
    public void OnClickCheck()
    {
        int curlTime = Singleton.Instance.curServerTime;

        // A click within 2 time units of the last accepted one is ignored. For example, if the
        // last click was at 100, a click at 102 is dropped and one at 103 goes through. The stamp
        // is updated before the material check, so a rejected click also restarts the wait.
        if (curlTime - curTime <= 2)
        {
            return;
        }
        curTime = curlTime;


        if (!IsMathEnough())
        {
            DataPort.tip.ViewSys(Language.Get(10033), false);
            return;
        }


        JsonData jd = new JsonData();
        jd["iid"] = Data.bitem.id;
        // The reply only plays a sound; the screen itself changes only through the
        // OnUserEquipPetNew handler.
        SocketController.api("EquipPet.appraisal", jd, (data) =>
        {
            M.BaseINetSingleton<M.Common.SoundManager>.I.PlayKeySound2D(audio_fx[0]);
        }, true);



    }
    /// <summary>
    /// 再次鉴定
    /// </summary>
    public void OnClickReCheck()
    {
        int curlTime = Singleton.Instance.curServerTime;

        if (curlTime - curTime <= 2)
        {
            return;
        }
        curTime = curlTime;

        if (!IsMathEnough())
        {
            DataPort.tip.ViewSys(Language.Get(10033), false);
            return;
        }
        JsonData jd = new JsonData();
        // Sends the pet shown after the last appraisal, not Data.bitem.
        jd["eid"] = uep.id;
        SocketController.api("EquipPet.appraisal_reset", jd, (data) =>
        {
            M.BaseINetSingleton<M.Common.SoundManager>.I.PlayKeySound2D(audio_fx[0]);
        }, true);
    }

    /// <summary>
    /// 关闭
    /// </summary>
    public void OnClickCloseUI()
    {
        MainController.CloseUI("EquipPetCheck", false);
    }

    /// <summary>
    /// Checks the same appraisal cost string that the cost views display.
    /// </summary>
    bool IsMathEnough()
    {
        return DataPort.equippet.IsCheckMatEnough(DataPort.BaseInit.equipPet_appraisal);
    }

    void OnDestroy()
    {
        if (listCheckItem != null)
        {
            // Only the list is cleared; the cost view objects are not destroyed here, unlike the
            // animation object below.
            listCheckItem.Clear();
        }
        if (checkAni != null)
        {
            Destroy(checkAni.gameObject);
        }
        DataPort.equippet.OnUserEquipPetNew -= OnUserEquipPetNew;
    }
}
