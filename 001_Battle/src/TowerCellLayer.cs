/*
 * Draws one floor of a tower list: its number, an optional friend's head, effects marking the
 * current floor, and a boss marker on every fifth floor. TowerCellLayerVO carries the floor and
 * friend data, either parsed from server JSON or copied onto another floor number. setData stores
 * the vo and two effect prefabs, then updataUI compares the vo's floor with
 * DataPort.tower.getCurrLayer() to decide which effects exist. Effect instances are kept and
 * reused across refreshes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LitJson;

public class TowerCellLayerVO
{
    public string name;
    public int layerFriend;
    public int roleId;
    public int layer;
    public TowerCellLayerVO(JsonData jsonData)
    {
        // Missing keys leave defaults; no "name" leaves name null, which later hides the friend
        // head. The JSON "layer" is the friend's floor, and it also becomes this floor's number.
        IDictionary dict = jsonData;
        if (dict.Contains("name")) { name = dict["name"].ToString(); }
        if (dict.Contains("roleId")) { roleId = int.Parse(dict["roleId"].ToString()); }
        if (dict.Contains("layer")) { layerFriend = int.Parse(dict["layer"].ToString()); }

        layer = layerFriend;
    }
    public TowerCellLayerVO(TowerCellLayerVO _vo, int _layer)
    {
        // Copies friend data from another vo onto a different floor number. With a null vo, the
        // floor has no friend.
        if (_vo != null)
        {
            name = _vo.name;
            roleId = _vo.roleId;
            layerFriend = _vo.layerFriend;
        }
        layer = _layer;
    }
}

public class TowerCellLayer : MonoBehaviour
{
    [SerializeField]
    private GameObject gray;
    [SerializeField]
    private GameObject bossEff;
    [SerializeField]
    private GameObject boss;
    [SerializeField]
    private GameObject headFriendCont;
    [SerializeField]
    private Transform headCellParent;
    [SerializeField]
    private Text txtFriendName;
    [SerializeField]
    private Text txtLayer;
    [SerializeField]
    private Transform fxCurrCont;
    [SerializeField]
    private GameObject lightObj;
    [SerializeField]
    private GameObject flagObj;

    GameObject fxRes;
    GameObject fxFireRes;
    GameObject fxCurr;
    GameObject fxFireCurr;
    TowerCellLayerVO vo;

    CommonCell cellComm;

    private void Awake()
    {
        // Every optional part starts hidden, so a floor with no data shows only its base look.
        lightObj.gameObject.SetActive(false);
        flagObj.gameObject.SetActive(false);
        boss.gameObject.SetActive(false);
        bossEff.gameObject.SetActive(false);
        headFriendCont.gameObject.SetActive(false);
    }

    public void setData(TowerCellLayerVO _vo, GameObject _fxRes, GameObject _fxFireRes)
    {
        vo = _vo;
        fxRes = _fxRes;
        fxFireRes = _fxFireRes;
        updataUI();
    }

    private void updataUI()
    {
        headFriendCont.gameObject.SetActive(false);
        // The friend head needs a non-empty name and a base_pet entry whose id equals roleId.
        // Otherwise the container stays hidden by the line above.
        if (vo.name != null && vo.name.Equals(string.Empty) == false)
        {
            string str = vo.name;
            txtFriendName.text = str;
            //小伙伴展示形象     VO中的roleid是角色表中的ID没有品质结构（根据当前表结构不能换，21173协议不能定），所以每次去base_pet中找
            Base_pet bp = DataPort.pet.ListBase.Find((_p) => {
                return _p.id == vo.roleId;
            });
            if (bp != null)
            {
                // The previous head cell is cleared before a new one is created on refresh.
                if (cellComm != null)
                {
                    cellComm.onPointerClick = null;
                    cellComm.Clear();
                }
                cellComm = CommonCell.Create(headCellParent, new CommonCellData(bp));
                cellComm.setStar(false);
                cellComm.onPointerClick = onClick;
                headFriendCont.gameObject.SetActive(true);
            }
        }
        txtLayer.text = vo.layer.ToString();

        var rule = DataPort.tower.getCurrLayer();
        // Floors above the current one get the light and the fire effect, the current floor keeps
        // fire, and floors below lose it. With current floor 7, floor 8 is lit with fire, floor 7
        // has fire, and floor 6 has none.
        if (rule.layer < vo.layer)
        {
            lightObj.gameObject.SetActive(true);
            if (fxFireCurr == null)
            {
                // SetParent with false keeps the prefab's local position, rotation and scale under
                // fxCurrCont.
                fxFireCurr = GameObject.Instantiate(fxFireRes);
                fxFireCurr.transform.SetParent(fxCurrCont, false);
            }
        }
        else
        {
            lightObj.gameObject.SetActive(false);
            if (rule.layer == vo.layer && fxFireCurr == null)
            {
                fxFireCurr = GameObject.Instantiate(fxFireRes);
                fxFireCurr.transform.SetParent(fxCurrCont, false);
            }
            else if (fxFireCurr != null && rule.layer != vo.layer)
            {
                GameObject.Destroy(fxFireCurr.gameObject);
                fxFireCurr = null;
            }
        }

        // Only the current floor holds the fxCurr effect. Its light is switched off here even if
        // an earlier step turned it on.
        if(rule.layer == vo.layer)
        {
            lightObj.gameObject.SetActive(false);
            if (fxCurr == null)
            {
                fxCurr = GameObject.Instantiate(fxRes);
                fxCurr.transform.SetParent(fxCurrCont, false);
            }
        }
        else if (fxCurr != null)
        {
            GameObject.Destroy(fxCurr.gameObject);
            fxCurr = null;
        }


        // Multiples of 5 other than 0 are boss floors. Floor 10 shows the boss and its effect and
        // hides the light, even when it is above the current floor.
        if (vo.layer != 0 && vo.layer % 5 == 0)
        {
            lightObj.gameObject.SetActive(false);
            boss.gameObject.SetActive(true);
            bossEff.gameObject.SetActive(true);
        }
        else
        {
            boss.gameObject.SetActive(false);
            bossEff.gameObject.SetActive(false);
        }
    }

    private void onClick(CommonCell obj)
    {
    }


    /// <summary>
    /// Detaches the click handler and clears the head cell. Destroy is not a Unity message name, so
    /// this runs only when called directly.
    /// </summary>
    void Destroy()
    {
        if (cellComm != null)
        {
            cellComm.onPointerClick = null;
            cellComm.Clear();
        }
    }
}
