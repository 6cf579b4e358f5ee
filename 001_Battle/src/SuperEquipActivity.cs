/*
 * Shows and drives the activation view for one artifact. SetData stores the artifact, picks a
 * starting point with GetPointIndex, and wires that artifact's SuperEquipPoint so it reports
 * selections back through SelectPoint. UpdateUI loads the selected point's spec row from the
 * database, fills the text for the current version type, shows only this artifact's point and sets
 * the state of the activate button. UpdateActivity adds the award thresholds and their ticks. Init
 * has to run before SetData because the point array comes from it. A click sends the selected
 * point to the server, throttled by server time, and the reply plays an effect and refreshes the
 * red-dot messages.
 */
using GM;
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DarkTonic.MasterAudio;
using LitJson;
using M;
using DB;

public class SuperEquipActivity : MonoBehaviour
{
    [SerializeField]
    TextMeshProUGUI txtInfoOnly;
    [SerializeField]
    TextMeshProUGUI txtInfo;
    SuperEquipPoint[] superEquipPoints;
    [SerializeField]
    Image tick1;
    [SerializeField]
    Image tick2;
    [SerializeField]
    Button btnActivity;
    [SerializeField]
    TextMeshProUGUI txtActivity;
    [SerializeField]
    GameObject effSuperEquipSoulUp;
    User_artifact user_artifact;
    Base_artifact_spec baseArtifactSpec;
    /// <summary>
    /// Index into both baseSpec and user_artifact.spec, so the two arrays are expected to line up
    /// point for point.
    /// </summary>
    int curSelectPoint = 0;
    string[] baseSpec;

    public static SuperEquipActivity Instance;
    /// <summary>
    /// Server time of the last accepted click. It starts at 0, so the first click always passes the
    /// throttle.
    /// </summary>
    public int currTime = 0;
    [Header("zh_hant_new")]
    [SerializeField]
    TextMeshProUGUI txtInfoAct;
    [SerializeField]
    Image img_prop;
    [SerializeField]
    Sprite[] spr_prop;
    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        Instance = null;
    }

    public void Init(SuperEquipPoint[] superEquip)
    {
        this.superEquipPoints = superEquip;
    }

    public void SetData(User_artifact _user_artifact, bool isShow)
    {
        gameObject.SetActive(isShow);
        if (!isShow)
        {
            return;
        }

        user_artifact = _user_artifact;

        // Holds the spec ids of the artifact's points in order; UpdateUI looks up the database row
        // by the id at curSelectPoint.
        baseSpec = user_artifact.BaseArtifact.spec.ToArray(',');
        curSelectPoint = GetPointIndex();

        // aid is used as a 1-based index into the point array, so aid 1 maps to element 0.
        superEquipPoints[user_artifact.aid - 1].callBack = SelectPoint;
        superEquipPoints[user_artifact.aid - 1].SetData(user_artifact, curSelectPoint);

        UpdateActivity();
    }

    void UpdateActivity()
    {
        UpdateUI();

        // Reads ListAward entries 0 to 3, so the artifact needs at least four award values.
        txtInfo.text = Language.Get(10005, new string[] { user_artifact.BaseArtifact.ListAward[0].ToString(), user_artifact.BaseArtifact.ListAward[1].ToString(), user_artifact.BaseArtifact.ListAward[2].ToString(), user_artifact.BaseArtifact.ListAward[3].ToString() });

        int activityNum = DataPort.artifact.GetActivityNum(user_artifact.aid);

        // The first tick compares against entry 0 and the second against entry 2. Entries 1 and 3
        // appear only in the text.
        tick1.gameObject.SetActive(activityNum >= user_artifact.BaseArtifact.ListAward[0]);
        tick2.gameObject.SetActive(activityNum >= user_artifact.BaseArtifact.ListAward[2]);
    }

    void UpdateUI()
    {
        baseArtifactSpec = DBManager.I.DBH.SelectFirstDB<Base_artifact_spec>("base_artifact_spec", "id = " + baseSpec[curSelectPoint]);

        Property p = new Property();

        int curSpec = DataPort.artifact.GetArtifactSpecNum(baseArtifactSpec.tipType);

        //开启条件类型
        if (baseArtifactSpec.open.Contains("#"))
        {
            curSpec = curSpec > int.Parse(baseArtifactSpec.param.ToString()) ? int.Parse(baseArtifactSpec.param.ToString()) : curSpec;
        }

        switch (VersionInit.Instance.versionVo.superEquipType)
        {
            case VersionEnum.SuperEquipType.zh_hant_old:
                // An empty or null spec_role means the pet properties are shown instead, with a
                // different text id.
                if (baseArtifactSpec.spec_role != null && !baseArtifactSpec.spec_role.Equals(string.Empty))
                {
                    p.InitValueFromJson(baseArtifactSpec.spec_role);
                    txtInfoOnly.text = Language.Get(10006, new string[] { p.ToStringArray("+", false).ToString(string.Empty), baseArtifactSpec.open.Replace("#", curSpec + "/" + baseArtifactSpec.param) });
                }
                else
                {
                    p.InitValueFromJson(baseArtifactSpec.spec_pet);
                    txtInfoOnly.text = Language.Get(10007, new string[] { p.ToStringArray("+", false).ToString(string.Empty), baseArtifactSpec.open.Replace("#", curSpec + "/" + baseArtifactSpec.param) });
                }
                break;
            case VersionEnum.SuperEquipType.zh_hant_new:
                p.InitValueFromJson(baseArtifactSpec.property);
                // career 0 uses the text without a career name; any other value looks the name up
                // through num2str.
                if (baseArtifactSpec.career == 0)
                {
                    txtInfoOnly.text = Language.Get(10060, new string[] { p.ToStringArray("+", false).ToString(string.Empty) });
                }
                else
	            {
                    txtInfoOnly.text = Language.Get(10061, new string[] { DataPort.num2str.GetData(ENumber2String.CAREER, baseArtifactSpec.career), p.ToStringArray("+", false).ToString(string.Empty) });
                }
                txtInfoAct.text = Language.Get(10056, new string[] { baseArtifactSpec.open.Replace("#", curSpec + "/" + baseArtifactSpec.param) });
                SetPropImage(p);
                break;
        }

        // Shows only this artifact's point object and hides the points of every other artifact.
        for (int i = 0, j = superEquipPoints.Length; i < j; i++)
        {
            if (i == user_artifact.aid - 1)
            {
                superEquipPoints[i].gameObject.SetActive(true);
            }
            else
            {
                superEquipPoints[i].gameObject.SetActive(false);
            }
        }

        // A spec value of 1 below level 2 is the only case that leaves the button enabled, and it
        // matches the state OnClickActivity requires before it sends a request.
        if (int.Parse(user_artifact.spec[curSelectPoint]) == 0 && user_artifact.lv < 2)
        {
            Func.SetGrey(btnActivity.gameObject,true);
            txtActivity.text = Language.Get(10004);
        }
        else if (int.Parse(user_artifact.spec[curSelectPoint]) == 1 && user_artifact.lv < 2)
        {
            Func.SetGrey(btnActivity.gameObject, false);
            txtActivity.text = Language.Get(10002);
        }
        else
        {
            Func.SetGrey(btnActivity.gameObject,true);
            txtActivity.text = Language.Get(10008);
        }
        UpdateRedMessage();
    }

    /// <summary>
    /// Checks in this order: hp, then attack, then pDef, then everything else. A property with both
    /// hp and attack gets sprite 0, so spr_prop needs four sprites.
    /// </summary>
    void SetPropImage(Property p)
    {
        int index = 0;
        if (p.hp > 0f)
        {
            index = 0;
        }
        else if (p.attack > 0f)
        {
            index = 1;
        }
        else if (p.pDef > 0f)
        {
            index = 2;
        }
        else
        {
            index = 3;
        }
        img_prop.sprite = spr_prop[index];
        img_prop.SetNativeSize();
    }

    void UpdateRedMessage()
    {
        if (user_artifact != null)
        {
            bool isRed = DataPort.artifact.IsCheckCurArtifactActivity(user_artifact.aid);
            // Passes slot 1 with the result for this artifact, then refreshes the
            // "artifact/active" message and its parent "artifact".
            SuperEquipController.instance.UpdateRedActive(1, isRed);
            DataPort.redMessage.UpdateMessageByName("artifact/active");
            DataPort.redMessage.UpdateMessageByName("artifact");
        }
    }

    /// <summary>
    /// Prefers the first point in state 1, then the first in state 0, and otherwise returns 0.
    /// Example: spec {"2","0","1"} joins to "2,0,1", which contains "1", so the loop stops at index
    /// 2.
    /// </summary>
    int GetPointIndex()
    {
        int index = 0;
        string str = string.Join(",", user_artifact.spec);
        int curState = -1;
        if (str.Contains("1"))
        {
            curState = 1;
        }
        else if (str.Contains("0"))
        {
            curState = 0;
        }
        for (int i = 0, j = user_artifact.spec.Length; i < j; i++)
        {
            if (curState != -1)
            {
                if (int.Parse(user_artifact.spec[i]) == curState)
                {
                    index = i;
                    break;
                }
            }
        }
        return index;
    }

    /// <summary>
    /// Ignored while the view is hidden, so a point click does not rebuild an inactive panel.
    /// </summary>
    void SelectPoint(int obj)
    {
        if (gameObject.activeSelf == true)
        {
            curSelectPoint = obj;
            UpdateUI();
        }
    }

    public void OnClickActivity()
    {
        // Drops a click that comes less than one server-time unit after the last accepted one.
        // Example: last 100, now 100 → ignored; now 101 → accepted.
        if (Singleton.Instance.curServerTime - currTime < 1)
        {
            return;
        }
        currTime = Singleton.Instance.curServerTime;
        if (int.Parse(user_artifact.spec[curSelectPoint]) == 1)
        {
            JsonData jsonData = new JsonData();
            jsonData["aid"] = user_artifact.aid;
            // Sends the selected point index, not its spec id.
            jsonData["num"] = curSelectPoint;
            // Read before the request so the effect attaches to the point that was clicked, even
            // if the selection changes before the reply arrives.
            Transform parentTra = superEquipPoints[user_artifact.aid - 1].PointObj().transform;
            SocketController.api("Artifact.add_artifact_spec", jsonData, delegate (JsonData data)
            {
                if (!SuperEquipController.instance.isUpdatePetFight)
                {
                    SuperEquipController.instance.isUpdatePetFight = true;
                }
                WeakTip.onClickBtnNext(this, "SuperEquipActivBtn");
                GameObject eff = ObjectPoolManager.Spawn(effSuperEquipSoulUp);
                eff.layer = 12;
                eff.transform.parent = parentTra;
                eff.transform.localPosition = new Vector3(-3.9f, 10f, 0f);
                eff.transform.localScale = new Vector3(40, 40, 40);
                // The spawned effect is given a 1.5-second delay on its pooled-destroy component.
                eff.AddComponent<ObjectDestroyInPool>().delayTime = 1.5f;
                MasterAudio.PlaySound("HeroExpUp");
                // Refreshes several artifact red-dot entries and then the parent "artifact", the
                // same child-before-parent order UpdateRedMessage uses.
                DataPort.redMessage.UpdateMessageByName("artifact/wish");
                DataPort.redMessage.UpdateMessageByName("artifact/upgrade");
                DataPort.redMessage.UpdateMessageByName("artifact/input");
                DataPort.redMessage.UpdateMessageByName("artifact/active");
                DataPort.redMessage.UpdateMessageByName("artifact");
            }, true);
        }

    }
}
