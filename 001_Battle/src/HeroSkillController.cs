/*
 * Lists a pet's skills in a TableView and handles learning, upgrading, clearing equipped slots and
 * buying study points through socket requests. SetData assigns the pet; UpdateUI copies its Skills
 * into dataList before ReloadData, because every TableView delegate reads dataList. Each learn or
 * upgrade reply spawns a pooled effect at the cell, reloads the table and plays a sound. While
 * enabled in NONE mode, a one-second timer refreshes the study-point text and countdown. Layout
 * offsets, row heights and cell prefabs depend on heroSkillType.
 */
using M.Common;
using System;
using System.Collections.Generic;
using LitJson;
using M;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
///     主角技能界面
/// </summary>
public class HeroSkillController : UIViewController<User_pet> {
	[SerializeField]
	RectTransform content;
	[SerializeField]
	GameObject skillEquipedPanel;
	/// <summary>
	/// Rows backing the table, replaced from data.Skills on each refresh and after each server
	/// reply.
	/// </summary>
	[SerializeField]
	List<User_skill> dataList;
    [SerializeField]
    TableView tbView;
	[SerializeField]
	RectTransform prefabSuperCell;
	[SerializeField]
	RectTransform prefabCell;
    [SerializeField]
    RectTransform[] mulPrefabCells;
	[SerializeField]
	RectTransform prefabSkillIcon;
	[SerializeField]
    GameObject[] preEffSkill;
	/// <summary>
	/// Equipped-skill slots; the reset request reads each slot's curRes and index.
	/// </summary>
	[SerializeField]
	FollowObjTarget[] transEquipedSkill;
	[SerializeField]
	AudioClip audioSkillEquip;
	[SerializeField]
	AudioClip audioUpgradeAndStudy;
    [SerializeField]
    Text txtSkillLeastInfo;
    [SerializeField]
    GameObject skillAdd;
    [SerializeField]
    GameObject obj_SkillPoint;

    protected override void Awake()
	{
		base.Awake();
		// Delegates are wired here so they exist before the first ReloadData.
		tbView.delegateNumberOfCells = OnNumberOfCells;
		tbView.delegateSizeOfIndex = OnSizeOfIndex;
		tbView.delegateIdentifierOfIndex = OnIdentifierOfIdnex;
		tbView.delegateTransformOfIndex = OnTransformOfIndex;

        // The scroll hook is added only when the current WeakTip step is one of these two named
        // steps.
        if (WeakTip.instances&&WeakTip.instances.stepGet!=null)
        {
            if (WeakTip.instances.stepGet.name.Equals("点击技能按钮") || WeakTip.instances.stepGet.name.Equals("teachSkill"))
            {
                tbView.MoveCB += moveSkillView;
            }
        }
	}
    /// <summary>
    /// Once the moved transform reaches y = 430, unhooks itself, stops scrolling, clamps y to 430,
    /// disables the table and advances the step. OnUpgradeSkill and OnClickResetEquipedSkill
    /// re-enable the table.
    /// </summary>
    private void moveSkillView(Transform _transform)
    {
        if (_transform.localPosition.y >= 430)
        {
            tbView.MoveCB -= moveSkillView;
            tbView.StopMovement();
            var tempPos=_transform.localPosition;
            _transform.localPosition = new Vector3(tempPos.x, 430, tempPos.z);
            tbView.enabled = false;
            WeakTip.NextStep("dskillEnd");
        }
    }

    protected override void OnBeforeShow() {}

    /// <summary>
    /// When isShow is false the view is hidden and Data is left unchanged.
    /// </summary>
    public void SetData(User_pet _userPet, bool isShow) {
        gameObject.SetActive(isShow);
        if (!isShow) {
            return;
        }
		WeakTip.NextStep("clickSkillPanel");
		Data = _userPet;
    }

	protected override void OnAfterShow()
    {
    }

    /// <summary>
    /// The IsInvoking guard keeps repeated enables from stacking a second one-second timer.
    /// </summary>
    void OnEnable()
    {
        switch (VersionInit.Instance.versionVo.heroSkillType)
        {
            case VersionEnum.HeroSkillType.NONE:
            {
                if (!IsInvoking("UpdateSkillTime"))
                {
                    InvokeRepeating("UpdateSkillTime", 0f, 1f);
                }
                break;
            }
        }
    }

    /// <summary>
    /// Stops the timer while hidden; it restarts on the next enable.
    /// </summary>
    void OnDisable()
    {
        switch (VersionInit.Instance.versionVo.heroSkillType)
        {
            case VersionEnum.HeroSkillType.NONE:
            {
                if (IsInvoking("UpdateSkillTime"))
                {
                    CancelInvoke("UpdateSkillTime");
                }
                break;
            }
        }
    }

    public void UpdateSkillTime()
    {
        UpdateUISkillPoint();
    }
    
    void HandlerListOpenSkills(List<User_skill> data)
	{
        dataList = data;
    }

    public override void UpdateUI()
    {
		HandlerListOpenSkills(data.Skills);

		skillEquipedPanel.SetActive(false);
		switch (VersionInit.Instance.versionVo.heroSkillType)
		{
			case VersionEnum.HeroSkillType.NONE:
				// Top offsets per mode go with the row heights 164 and 278 in OnSizeOfIndex.
				content.SetTop(7);
				break;
			case VersionEnum.HeroSkillType.ATTACK_ELEMENT_SKILL_TYPE:
				obj_SkillPoint.SetActive(false);
				content.SetTop(-50);
				break;
		}
		if (TeachStepManage.IsTeach())
        {
            // Disables follow on the first two slots during teaching; transEquipedSkill needs at
            // least two entries.
            for (int i = 0; i < 2; i++)
            {
                transEquipedSkill[i].GetComponent<FollowObjTarget>().enabled = false;
            }
        }
		UpdateUISkillPoint();
		tbView.ReloadData();
    }

    /// <summary>
    /// Sends the skill's sort to Skill.UnlockRoleSkill. The reply spawns preEffSkill[1] at the
    /// cell, returned to the pool after 3, reloads with ReloadData(-2), plays the sound and
    /// advances the step.
    /// </summary>
    private void OnLearnSkill(HeroSkillCell sc,Vector3 skillPosition)
	{
		JsonData jd = new JsonData();
		jd.SetJsonType(JsonType.Object);
        jd["sort"] = sc.Data.BSkill.sort;
        SocketController.api("Skill.UnlockRoleSkill", jd, (JsonData j) =>
		{
			GameObject effect = ObjectPoolManager.Spawn(preEffSkill[1]);
			Transform t = effect.transform;
			t.parent = transform;
			t.position = skillPosition;
			t.localScale = Vector3.one;
			ObjectDestroyInPool d = effect.AddComponent<ObjectDestroyInPool>();
			d.delayTime = 3;
			User_pet data = this.data;
			HandlerListOpenSkills(data.Skills);
			tbView.ReloadData(-2);
			SoundManager.I.PlayKeySound2D(audioUpgradeAndStudy);

		    WeakTip.NextStep("TskillEnd");
        });
    }

    /// <summary>
    /// Sends pid and skillid; the reply also refreshes the point text and HeroPetProperty when it
    /// exists.
    /// </summary>
    private void OnUpgradeSkill(HeroSkillCell sc,Vector3 position)
    {
        WeakTip.NextStep("XXOOa");

        // Re-enables the table in case moveSkillView disabled it.
        tbView.enabled = true;
		JsonData jd = new JsonData();
		jd.SetJsonType(JsonType.Object);
        jd["pid"] = sc.Data.pid;
		jd["skillid"] = sc.Data.skillid;
        SocketController.api("Skill.UpdateSkillLv", jd, (JsonData j) =>
		{
			GameObject effect = ObjectPoolManager.Spawn(preEffSkill[0]);
			Transform t = effect.transform;
			t.parent = transform;
			t.position = position;
			ObjectDestroyInPool d = effect.AddComponent<ObjectDestroyInPool>();
			d.delayTime = 3;
			HandlerListOpenSkills(data.Skills);
			tbView.ReloadData(-2);
            UpdateUISkillPoint();
            SoundManager.I.PlayKeySound2D(audioUpgradeAndStudy);
            if (HeroPetProperty.instance!=null)
            {
                HeroPetProperty.instance.UpdateUIData();
            }
        });
    }

	public void OnClickResetEquipedSkill()
	{
        WeakTip.NextStep("XXOOa");

        tbView.enabled = true;
        JsonData jd = new JsonData();
		jd.SetJsonType(JsonType.Object);
		// Builds one entry per occupied slot, keyed by the slot's index field; slots with index 0
		// and 2 give {"0":{"remove":1},"2":{"remove":1}}.
		for (int i = 0, max = transEquipedSkill.Length; i < max; ++i)
		{
			if (transEquipedSkill[i].curRes != null)
			{
				JsonData s = new JsonData();
				s.SetJsonType(JsonType.Object);
				s["remove"] = 1;
				jd[transEquipedSkill[i].index.ToString()] = s;
			}
		}
		SocketController.api("Skill.ChangeSkill", jd, (JsonData j) =>
		{
            HandlerListOpenSkills(data.Skills);
			// After the reply, each occupied slot's icon is detached through SetTarget and
			// destroyed before the table reloads.
			foreach (FollowObjTarget o in transEquipedSkill)
			{
				if (o.curRes != null)
				{
					o.curRes.SetTarget(o, true);
					Destroy(o.curRes.gameObject);
				}
			}
			tbView.ReloadData(-2);
		});
	}

    private void UpdateUISkillPoint()
    {
        // The add button shows only when no study points remain.
        skillAdd.SetActive(DataPort.user.GetUser().skillCount == 0);
        txtSkillLeastInfo.text = FormatSkillPoint();
    }

    private string FormatSkillPoint()
    {
        int skillCount = DataPort.user.GetUser().skillCount;
        string countColor = skillCount > 0 ? "F37500FF" : "F37500FF";
        Base_vip vipBase = DataPort.vip.SelectFirstBase(DataPort.user.GetUser().vip);
        int offTime = DataPort.user.GetUser().skillCountET - Singleton.Instance.curServerTime;
        // Shows the count and then either text 13019 (count at maxHeroSkill or skillCountET 0) or
        // the remaining time; skillCountET 1000 at server time 940 gives 60, and negative values
        // clamp to 0.
        return Language.Get(13018) + "<color=#" + countColor + ">" + skillCount + "</color>" + " (" + (skillCount >= DataPort.BaseInit.maxHeroSkill || DataPort.user.GetUser().skillCountET == 0 ? Language.Get(13019) : Func.dateFormat("xx:xx", offTime >= 0 ? offTime : 0)) + ")";
    }

    public void OnClickAddSkillStudyPoint()
    {
        TipBuySkillDialogVo vo = new TipBuySkillDialogVo();
        vo.OnClickBuySkill = () =>
        {
            // The buy request is sent only when the count is 0 or less; otherwise the callback
            // does nothing.
            if (DataPort.user.GetUser().skillCount <= 0)
            {
                JsonData jd = new JsonData();
                SocketController.api("Skill.BuyNum", jd, (JsonData d) =>
               {
                   UpdateUISkillPoint();
                   if (HeroPetProperty.instance != null)
                   {
                       HeroPetProperty.instance.UpdateUIData();
                   }
               });
            }
        };
        vo.OnClickVIP = () =>
        {
            MainController.OpenUI("VIP");
        };
        UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "TipBuySkillDialog", ViewState.Show, vo);
    }

	void OnDestroy()
	{
		// Removing a handler that was never added has no effect, so this is fine when the hook was
		// skipped.
		tbView.MoveCB -= moveSkillView;
	}

	#region TableView委托实现

    private int OnNumberOfCells(TableView t)
    {
        return dataList.Count;
    }

    private static float OnSizeOfIndex(TableView t, int i)
    {
		// 164 is also the height for any mode not listed.
		int height = 164;

		switch (VersionInit.Instance.versionVo.heroSkillType)
		{
			case VersionEnum.HeroSkillType.NONE:
				height = 164;
				break;
			case VersionEnum.HeroSkillType.ATTACK_ELEMENT_SKILL_TYPE:
				height = 278;
				break;
		}
		return height;
    }

    private string OnIdentifierOfIdnex(TableView t, int i)
    {
		// Separate identifiers keep reused cells matched to their prefab: Mystery rows use
		// "SUPER".
		return dataList[i].BSkill.type == (int)SkillType.Mystery ? "SUPER" : "NORMAL";
    }

    private RectTransform OnTransformOfIndex(TableView t, int i)
    {
        // Reused cells keep the handlers set when they were first created, so handlers are wired
        // only on instantiation.
        RectTransform rtf = t.DequeueReusabelCell(i);
        HeroSkillCell uicell = null;
        if (rtf == null)
        {
			RectTransform p = null;
			if (dataList[i].BSkill.type == (int)SkillType.Mystery)
			{
				p = prefabSuperCell;
			}
			else
			{
				switch (VersionInit.Instance.versionVo.heroSkillType)
				{
					case VersionEnum.HeroSkillType.NONE:
						p = prefabCell;
						break;
					case VersionEnum.HeroSkillType.ATTACK_ELEMENT_SKILL_TYPE:
						p = mulPrefabCells[1];
						break;
				}
				
			}
            rtf = dataList[i].BSkill.type == (int)SkillType.Mystery ? Instantiate<RectTransform>(prefabSuperCell) : Instantiate<RectTransform>(p);
            uicell = rtf.GetComponent<HeroSkillCell>();
			uicell.onUpgrade = OnUpgradeSkill;
			uicell.onLearn = OnLearnSkill;
        }
        else
        {
            uicell = rtf.GetComponent<HeroSkillCell>();
        }
        // userPet is assigned before Data because the cell's refresh reads the pet's level.
        uicell.userPet = data;
        uicell.Data = dataList[i];
        return rtf;
    }
	#endregion
}
