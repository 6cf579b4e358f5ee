/*
 * Manages a pool of chest objects on the treasure map and the sequence for opening one chest.
 * UpdateChest runs once: it creates chestNum copies of the template, keyed 1 upward under this
 * object, then applies every record in queueNotSort. After that, OnValueChanged (subscribed in
 * Awake) moves and updates the copy whose key equals the record id. ArriveChest checks its
 * conditions, then either locks straight away or first runs the ControllerSlier progress bar. A
 * successful lock leads to OpenChest, which starts a battle or sends Chest.OpenBox.
 * RandomChestPosition samples walkable points inside mer's bounds.
 */
using DB;
using LitJson;
using DORVILIO.Walk;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GulfTreasureChestContorller : MonoBehaviour
{
    public static GulfTreasureChestContorller instance = null;

    [SerializeField]
    private GulfTreasureChest gulfTreasureChest;
    [SerializeField]
    private GameObject roleTopProgress;
    [SerializeField]
    private UISliderController uisliderController;

    private GulfTreasureChest curSelectChest;
    private Base_vip baseVip;
    private float needTime = 0;
    private PersonModel personModel;

    private Dictionary<int, GulfTreasureChest> listChest = new Dictionary<int, GulfTreasureChest>();
    /// <summary>
    /// Fixed pool size. Record ids outside 1 to 60 have no object and are ignored.
    /// </summary>
    private int chestNum = 60;
    /// <summary>
    /// Before UpdateChest, HideAllChest and OnValueChanged do nothing. After it, UpdateChest itself
    /// does nothing.
    /// </summary>
    private bool isFirst = true;

    public MeshRenderer mer;

    private void Awake()
    {
        GulfTreasureChestContorller.instance = this;

        roleTopProgress.SetActive(false);
        RefreshChest();
        DataPort.chest.onValueChanged += OnValueChanged;
    }

    public void RefreshChest()
    {
    }

    public void HideAllChest()
    {
        if (isFirst)
        {
            return;
        }
        // Relies on UpdateChest having added keys 1 through chestNum.
        for (int i = 0; i < chestNum; i++)
        {
            int index = i + 1;
            listChest[index].gameObject.SetActive(false);
        }
    }

    public void UpdateChest()
    {
        if (!isFirst)
        {
            return;
        }
        int num = listChest.Count;

        List<User_chest_common> lists = DataPort.chest.queueNotSort;
        // Replaces the dictionary with a new one. Each entry is a new instance of the template,
        // parented under this object.
        listChest = new Dictionary<int, GulfTreasureChest>();

        int go = lists.Count;

        for (int i = 0; i < chestNum; i++)
        {
            int index = i + 1;
            listChest.Add(index, Instantiate(gulfTreasureChest));
            listChest[index].transform.SetParent(gameObject.transform);
        }

        // Must be cleared before the loop below, otherwise OnValueChanged would return early and
        // no record would be applied.
        isFirst = false;
        for (int i = 0; i < go; i++)
        {
            OnValueChanged(lists[i]);
        }
    }

    private void OnValueChanged(User_chest_common obj)
    {
        if (isFirst)
        {
            return;
        }
        if (listChest.ContainsKey(obj.id))
        {
            // The object is activated and moved before the record is assigned. The setter may then
            // hide it again when status is 2.
            listChest[obj.id].gameObject.SetActive(true);
            listChest[obj.id].transform.position = obj.zone;
            listChest[obj.id].UserChestCommon = obj;
        }
    }

    public void ArriveChest(GulfTreasureChest _curSelectChest, Vector3 _v3, PersonModel _personModel)
    {
        // The checks run in this order: refresh time, daily open limit, then a chest that is being
        // fought (status 1). Each failure shows a tip and returns before the selection is stored.
        if (DataPort.func.CheckRefreshTime("GulfTreasure"))
        {
            DataPort.tip.ViewSys(Language.Get("systips10"));
            return;
        }
        // With no userChest yet, no opens are counted and this check passes.
        if (DataPort.chest.userChest != null && DataPort.chest.userChest.num >= DataPort.chest.GetChestOpenMaxNum())
        {
            DataPort.tip.ViewSys(Language.Get("treasure26")); //"您已超出今日开箱上限"
            return;
        }
        if (_curSelectChest.UserChestCommon.status == 1)
        {
            DataPort.tip.ViewSys(Language.Get("treasure16"));
            return;
        }

        curSelectChest = _curSelectChest;
        personModel = _personModel;

        // Looked up once from the VIP level at the first arrival and reused after that. A later
        // VIP change is not picked up while this object exists.
        if (baseVip == null)
        {
            baseVip = DataPort.vip.SelectFirstBase(DataPort.user.data.vip);
        }
        needTime = baseVip.chestTime;

        Vector3 _newV3 = new Vector3(_v3.x + 1, _v3.y, _v3.z);
        roleTopProgress.transform.position = _v3;

        // A chestTime of 0 skips the progress bar and sends the lock request at once.
        if (needTime == 0)
        {
            lockBox();
        }
        else
        {
            // Started by name so that CancelOpenChest can stop it with the same string.
            StartCoroutine("ControllerSlier");
        }
    }

    void lockBox()
    {
        JsonData _data = new JsonData();
        _data["id"] = curSelectChest.UserChestCommon.id;
        SocketController.api("Chest.LockBox", _data, lockBoxCb);
    }

    void lockBoxCb(JsonData obj)
    {
        Debug.Log("obj[ok]:" + obj["ok"] + "," + (int.Parse(obj["ok"].ToString()) != 1));

        // The ok value is parsed from its string form. Any value other than 1 shows treasure16 and
        // stops before opening.
        if (int.Parse(obj["ok"].ToString()) != 1)
        {
            DataPort.tip.ViewSys(Language.Get("treasure16"));
            return;
        }
        OpenChest();
    }

    public void CancelOpenChest()
    {
        StopCoroutine("ControllerSlier");
        roleTopProgress.SetActive(false);
        if (personModel != null)
        {
            // Restores the model's own top progress, which ControllerSlier hid.
            personModel.SetTopProShowHide(true);
        }
    }


    IEnumerator ControllerSlier()
    {
        uisliderController.fillAmount = 0;
        // personModel is used without a null check here. ArriveChest sets it just before starting
        // this coroutine.
        personModel.SetTopProShowHide(false);
        roleTopProgress.SetActive(true);

        // The bar advances one step per frame over needTime * 30 frames. For needTime 2 that is 60
        // frames, each adding 1/60. It takes 2 seconds at 30 frames per second and 1 second at 60.
        float exeNum = needTime * 30;

        float curNum = 0;
        float fillAmount = 1 / exeNum;
        float curFillAmount = 0;

        while (curNum < exeNum)
        {
            curNum++;
            curFillAmount += fillAmount;
            uisliderController.fillAmount = curFillAmount;

            yield return null;
        }
        // Set to exactly 1 so that rounding in the float sum cannot leave the bar short.
        uisliderController.fillAmount = 1;
        roleTopProgress.SetActive(false);
        if (personModel != null)
        {
            personModel.SetTopProShowHide(true);
        }
        lockBox();

        yield return null;
    }

    void OpenChest()
    {
        // A chest with a fightid loads a battle scene carrying the chest id. This path skips the
        // refresh-time check and Chest.OpenBox.
        if (curSelectChest.UserChestCommon.fightid != 0)
        {
            FightStartBay _data = new FightStartBay();
            _data.defalutBgm = "Bgm3";
            _data.chestID = curSelectChest.UserChestCommon.id;
            _data.scene = "Scene_Fight_3";
            _data.pauseTitle = _data.name = Language.Get("treasure27");
            _data.enemyFight = _data.myFight;
            _data.fightData = DB.DBManager.I.DBH.SelectFirstDB<Base_fight>("base_fight", "id=" + curSelectChest.UserChestCommon.fightid);

            GameInfo.LoadBattleScene(_data);
            return;
        }

        // Checked again here because the progress bar and the lock round trip have taken time
        // since ArriveChest.
        if (DataPort.func.CheckRefreshTime("GulfTreasure"))
        {
            DataPort.tip.ViewSys(Language.Get("systips10"));
            return;
        }

        JsonData _data1 = new JsonData();
        _data1["id"] = curSelectChest.UserChestCommon.id;
        SocketController.api("Chest.OpenBox", _data1, OpenChestCb);
    }

    void OpenChestCb(JsonData obj)
    {
        // Awards are shown only when the reply has an addWards key. Otherwise the reply is
        // ignored.
        if ((obj as IDictionary).Contains("addWards"))
        {
            DataPort.tip.ViewAwardList(obj["addWards"].ToString());
        }
    }

    /// <summary>
    /// Takes 10 random points inside mer's bounds, inset by 1 on x and z, and casts each ray down
    /// from world height 20. Every hit on a collider named walk is stored in this object's local
    /// space as "x,y,z" with one decimal, joined by "|", such as "1.2,0.0,-3.4|5.0,0.0,2.1". The
    /// result can hold fewer or more than 10 points, or be empty.
    /// </summary>
    public string RandomChestPosition()
    {
        float x = 0;
        float z = 0;
        // Surfaces above world height 20 are never hit, because every ray starts at this height.
        float rayHeight = 20;

        int attempt = 0;
        int length = 10;
        string positions = string.Empty;

        for (attempt = 0; attempt < length; attempt++)
        {
            x = UnityEngine.Random.Range(
                mer.bounds.min.x + 1,
                mer.bounds.max.x - 1
                );

            z = UnityEngine.Random.Range(
                mer.bounds.min.z + 1,
                mer.bounds.max.z - 1
                );

            Vector3 pos = new Vector3(x, rayHeight, z);
            Ray ray = new Ray(pos, Vector3.down);
            RaycastHit[] hits = Physics.RaycastAll(ray);

            if (hits.Length > 0)
            {
                for (int i = 0, j = hits.Length; i < j; i++)
                {
                    if (hits[i].collider.name.Equals("walk"))
                    {
                        pos = gameObject.transform.InverseTransformPoint(hits[i].point);

                        if (positions == string.Empty)
                        {
                            positions = pos.x.ToString("f1") + "," + pos.y.ToString("f1") + "," + pos.z.ToString("f1");
                        }
                        else
                        {
                            positions += "|" + pos.x.ToString("f1") + "," + pos.y.ToString("f1") + "," + pos.z.ToString("f1");
                        }
                    }
                }
            }
        }
        return positions;
    }

    void OnDestroy()
    {
        DataPort.chest.onValueChanged -= OnValueChanged;
        instance = null;
    }

}
