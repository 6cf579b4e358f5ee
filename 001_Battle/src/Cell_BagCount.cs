/*
 * Fills a fixed row of bag slots from a list of pets, items, equipment and other entries, turning
 * each entry into a CommonCell. It also adds an action button for pets that can be called up and
 * for items that can be synthesized. init stores the list and calls updataUI, which clears every
 * button and then, for each index, refreshes or creates a cell. For each index it then calls
 * SetButtom to wire the button and setIsPutOn to mark worn equipment. Cells, conts slots and
 * buttons share one index, and cells are kept between refreshes for reuse.
 */
using System;
using System.Collections.Generic;
using LitJson;
using M;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Cell_BagCount : MonoBehaviour {
    /// <summary>
    /// Created cells in slot order: cells[i] sits in conts[i] and is reused on later refreshes
    /// instead of being rebuilt.
    /// </summary>
    private List<CommonCell> cells;
    private List<object> listData;
    private Action<object> callBack;
    [SerializeField] GameObject[] conts;

    [SerializeField] private Button[] buttons;

    // Use this for initialization
    void Start() {
        
    }

    /// <summary>
    /// The list can be passed again to refresh the view. Each entry needs a matching slot in conts
    /// and buttons, because both are indexed by the entry's position.
    /// </summary>
    public void init(List<object> _list, Action<object> _callBack) {
        this.callBack = _callBack;
        this.listData = _list;
        updataUI();
    }

    /// <summary>
    /// SetButtom adds a new listener every time it shows a button, so all listeners are removed and
    /// all buttons hidden first. Otherwise repeated refreshes would stack click handlers and leave
    /// buttons showing for entries that no longer qualify.
    /// </summary>
    private void ClearCallUpButton() {
        foreach (var button in buttons) {
            button.onClick.RemoveAllListeners();
            button.gameObject.SetActive(false);
        }
    }

    void updataUI() {
        ClearCallUpButton();

        if (cells == null)
            cells = new List<CommonCell>();

        for (int i = 0; i < listData.Count; i++) {
            if (cells.Count > 0 && i < cells.Count) {
                var cell = cells[i];
                CommonCellData data = null;
                // Pets are shown through a string built from the base pet id and the card count;
                // for example, id 1003 with card 5 gives "pf_1003:5".
                if (listData[i].GetType() == typeof(User_pet)){
                    var str = "pf_" + (listData[i] as User_pet).BasePet.id + ":" + (listData[i] as User_pet).card;
                    data = new CommonCellData(str);
                    data.hideNum = false;
                    cell.Data = data;
                }
                else
                {
                    data = new CommonCellData(listData[i]);
                    cell.Data = data;
                }


                SetButtom(listData[i], i);
                // An earlier, longer list may have hidden this slot in the trailing loop, so it is
                // switched back on.
                conts[i].gameObject.SetActive(true);
                setIsPutOn(i);
            }
            else {

                CommonCell cell = null;
                if (listData[i].GetType() == typeof(User_pet)) {
                    cell = CommonCell.Create(conts[i].transform.Find("cont"));
                    var str = "pf_" + (listData[i] as User_pet).BasePet.id + ":" + (listData[i] as User_pet).card;
                    cell.Data = new CommonCellData(str);
                } else {
                    cell = CommonCell.Create(conts[i].transform.Find("cont"), listData[i]);
                }
                // Click is attached once, when the cell is created, so reused cells keep it
                // without adding it again.
                cell.onPointerClick += Click;
                cells.Add(cell);

                SetButtom(listData[i], i);
                setIsPutOn(i);
            }
        }

        // Slots left over from a longer earlier list are hidden, not destroyed, so a later longer
        // list can reuse their cells.
        for (int i = listData.Count; i < cells.Count; i++) {
            conts[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Only User_pet and User_item entries can show a button; for other types the button stays
    /// hidden from ClearCallUpButton. While a button shows, the cell hides its number.
    /// </summary>
    private void SetButtom(object obj, int index) {
        if (obj.GetType() == typeof(User_pet)) {
            User_pet up = obj as User_pet;
            Base_pet bp = up.BasePet;
            CommonCellData data = cells[index].Data;
            // Clicking closes the title receiver and calls CardAnimManager.setListOld, then sends
            // "Composite.SynthesisPet" with the pid. On reply it plays the card animation for the
            // pet read back by pid, reloads the hero view if one exists and refreshes the bag
            // through Panel_Bag.
            if (DataPort.pet.IsUserPetCanCallUp(up.pid)) {
                buttons[index].gameObject.SetActive(true);
                buttons[index].transform.Find("txt").GetComponent<TextMeshProUGUI>().text = Language.Get(20);
                buttons[index].onClick.AddListener(() => {
                    JsonData jsonData = new JsonData();
                    jsonData["pid"] = up.pid;
                    DataPort.titleRecevie.Close();
                    CardAnimManager.setListOld();
                    SocketController.api("Composite.SynthesisPet", jsonData, (JsonData result) => {
                        List<User_pet> list = new List<User_pet>();
                        list.Add(DataPort.pet.GetUserPetPID(up.pid));
                        CardAnimManager.onShowHeroEff(list, null, true, () => {
                            ControllerScene.instance.setShowHideScene(true, false);
                        }, false);
                        if (HeroController.Instance != null) {
                            HeroController.Instance.ReLoadCardReturn();
                        }
                        Panel_Bag.instance.OnClickStone();
                    }, true);
                });
                cells[index].Data.hideNum = true;
            }
            else {
                buttons[index].gameObject.SetActive(false);
                cells[index].Data.hideNum = false;
            }
            cells[index].Data = data;
        }
        else if (obj.GetType() == typeof(User_item)) {
            User_item ui = obj as User_item;
            Base_item bi = DataPort.item.ListBaseItem.Find(p => { return p.id == ui.iid; });
            CommonCellData data = cells[index].Data;
            // Only type 3 items can be synthesized, and their property JSON gives the required
            // count "num". With num 30, holding 45 shows the button and holding 10 hides it. A
            // click sends "Composite.SynthesisEquip" with the item id and then lists the rewards
            // from "addWards".
            if (bi.type == 3) {
                JsonData jd = JsonMapper.ToObject(bi.property);
                int num = (int)jd["num"];
                string equipID = (string)jd["equipID"];
                int proportion = (int)jd["per"];
                Base_equip be = DataPort.equip.ListBaseEquip.Find(p => { return p.id.ToString() == equipID; });


                if (ui.num >= num) {
                    buttons[index].gameObject.SetActive(true);
                    buttons[index].transform.Find("txt").GetComponent<TextMeshProUGUI>().text = Language.Get(12060);
                    buttons[index].onClick.AddListener(() => {
                        JsonData jsonData = new JsonData();
                        jsonData["iid"] = ui.iid;
                        SocketController.api("Composite.SynthesisEquip", jsonData, (JsonData result) => {
                            DataPort.tip.ViewAwardList((string)result["addWards"], null);
                            if (HeroController.Instance != null) {
                                HeroController.Instance.UpdateUIEquipOnCurrentPosition();
                            }
                        }, true);
                    });
                    data.hideNum = true;
                }
                else{
                    data.hideNum = false;
                    buttons[index].gameObject.SetActive(false);
                }
                cells[index].Data = data;
            } else {
                data.hideNum = false;
                cells[index].Data = data;
                buttons[index].gameObject.SetActive(false);
            }

        }

    }

    /// <summary>
    /// The "putOn" marker is shown only for User_equip entries with a position above zero and
    /// hidden otherwise, so a reused slot never keeps an old marker.
    /// </summary>
    private void setIsPutOn(int i) {
        if (listData[i].GetType() == typeof(User_equip)) {
            User_equip ue = listData[i] as User_equip;
            if (ue.position > 0) {
                conts[i].transform.Find("putOn").gameObject.SetActive(true);
            } else {
                conts[i].transform.Find("putOn").gameObject.SetActive(false);
            }
        } else {
            conts[i].transform.Find("putOn").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// "pf" cells rebuild the pet string from the Base_pet in originData and the cell's num. Runes
    /// show their base rune, User_equippet goes through ViewData, and anything else passes
    /// originData as is.
    /// </summary>
    private void Click(CommonCell _cell) {
        if (_cell.Data.strType == "pf") {
            string str = "pf_" + (_cell.Data.originData as Base_pet).id + ":" + _cell.Data.num;
            DataPort.tip.ShowTipAll(str);
        }
        else if (_cell.Data.originData.GetType() == typeof(User_rune)) {
            DataPort.tip.ShowTipAll((_cell.Data.originData as User_rune).BaseRune);
        } else if (_cell.Data.originData.GetType() == typeof(User_equippet)) {
            DataPort.tip.ViewData(_cell.Data.originData);
        } else {
            DataPort.tip.ShowTipAll(_cell.Data.originData);
        }
    }


    /// <summary>
    /// Button listeners hold lambdas that capture list entries, so they are removed before the
    /// cells are cleared and both lists dropped.
    /// </summary>
    private void OnDestroy() {
        ClearCallUpButton();

        if (cells != null)
            for (int i = 0; i < cells.Count; i++) {
                cells[i].Clear();
            }
        cells = null;
        listData = null;
    }
}
