/*
 * Runs the forge compose panel, where the player picks hero fragments of one quality and sends
 * them to the server to make a fragment of the next quality. Chosen cells live in comCellsAddMat
 * in slot order, each under the matching consComCell slot with its btnsClearMat button shown.
 * Every add or remove path ends in UpdateUIMatNumAndCoin, which rebuilds slot visibility, cost,
 * counts and the target preview from the first material's quality. GameConfig tables are indexed
 * by the target quality, which is the material quality plus one, capped. OnBeforeShow resets the
 * panel, and so does each successful compose reply.
 */
using DB;
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ForgeComposeController : UIViewController
{
    [SerializeField]
    private Transform[] consComCell;
    [SerializeField]
    private Transform conTarComCell;
    [SerializeField]
    private GameObject[] btnsClearMat;
    [SerializeField]
    private Text txtMatNum;
    [SerializeField]
    private Text txtCoin;
    [SerializeField]
    private Text txtReminder;

    /// <summary>
    /// Index i sits under consComCell[i] and pairs with btnsClearMat[i]; the first entry decides
    /// the quality of the whole set.
    /// </summary>
    private List<CommonCell> comCellsAddMat = new List<CommonCell>();
    /// <summary>
    /// Preview of the composed result, remade on each refresh and null while no material is chosen.
    /// </summary>
    private CommonCell comCellTarget;

    /// <summary>
    /// Slot count shown while nothing is chosen, and the upper bound OnClickClearMat uses when
    /// resetting slots, so btnsClearMat and consComCell need at least this many entries.
    /// </summary>
    private const int HERO_STONE_LIMIT = 4;

    /// <summary>
    /// Shows the default slots and empties the selection on every open, so an earlier visit's
    /// materials never carry over.
    /// </summary>
    protected override void OnBeforeShow()
    {
        WeakTip.NextStep("ForgeCompose");
        base.OnBeforeShow();

        SetCommonCellNum(-1);
        UpdateUIClearAddMaterialCommonCell();
    }

    // 初始化清空合成
    private void UpdateUIClearAddMaterialCommonCell()
    {
        // Cells are cleared before the list is emptied; emptying the list alone would leave their
        // objects sitting in the slots.
        foreach (CommonCell item in comCellsAddMat)
        {
            item.Clear();
        }

        foreach (GameObject item in btnsClearMat)
        {
            item.SetActive(false);
        }

        foreach (Transform item in consComCell)
        {
            // Re-enables every slot button so empty slots open the picker again; placing a
            // material disables its slot's button.
            item.GetComponent<Button>().enabled = true;
        }

        //清空列表
        comCellsAddMat.Clear();

        if (comCellTarget != null)
        {
            comCellTarget.Clear();
        }

        comCellTarget = null;

        txtReminder.text = Language.Get(32001);
        txtCoin.text = 0.ToString();
        txtMatNum.text = Language.Get(32002, new string[] { "<color='#FF0000FF'>0</color>/" + HERO_STONE_LIMIT.ToString() });
    }

    /// <summary>
    /// 根据当前选择的装备品阶设置可以有几个素材
    /// </summary>
    /// <param name="quality"></param>
    private void SetCommonCellNum(int quality)
    {
        // For -1 this gives 0, but the -1 case takes HERO_STONE_LIMIT instead and never reads the
        // table.
        int targetQuality = GetTargetQualityCount(quality);

        // -1表示未选择
        int num = quality == -1 ? HERO_STONE_LIMIT : GameConfig.FORGE_COMPOSE_QUALITY_MAT_NUM[targetQuality];

        // Slots past the needed count are hidden. Example: if FORGE_COMPOSE_QUALITY_MAT_NUM[3] is
        // 3 and the materials are quality 2, slots 0 to 2 show and slot 3 hides.
        for (int i = 0; i < consComCell.Length; i++)
        {
            if (i < num)
            {
                consComCell[i].gameObject.SetActive(true);
            }
            else
            {
                consComCell[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 更新UI上的数量和金币显示
    /// </summary>
    private void UpdateUIMatNumAndCoin()
    {
        // Slot visibility follows the first material's quality, or falls back to HERO_STONE_LIMIT
        // slots when the list is empty.
        if (comCellsAddMat.Count > 0)
        {
            SetCommonCellNum((comCellsAddMat[0].Data.originData as User_pet).BasePet.quality);
        }
        else
        {
            SetCommonCellNum(-1);
        }

        // 设置数量
        int curMatNum = comCellsAddMat.Count;

        if (comCellsAddMat.Count > 0)
        {
            // 根据当前的数量获取品阶
            int quality = (comCellsAddMat[0].Data.originData as User_pet).BasePet.quality;

            // 花费
            int cost = GameConfig.FORGE_COMPOSE_COIN_COST[GetTargetQualityCount(quality)];

            txtCoin.text = Func.Obj2StringNumber(cost, -1);

            // 检测当前的材料是否满足
            int targetQuality = GetTargetQualityCount(quality);
            int limitMatNum = GameConfig.FORGE_COMPOSE_QUALITY_MAT_NUM[targetQuality];

            // A count below the requirement is wrapped in a red color tag; a met count shows
            // plain.
            string curMatNumColor = (curMatNum >= limitMatNum) ? curMatNum.ToString() : "<color='#FF0000FF'>" + curMatNum + "</color>";

            txtMatNum.text = Language.Get(32002, new string[] { ": " + curMatNumColor + "/" + limitMatNum });

            // The target is clamped by dquality here, so a target past the last quality index
            // still names the last quality.
            txtReminder.text = Language.Get(32003, new string[] { Number2String.QUALITY[dquality(targetQuality)] });

            // The old preview is cleared before a new one is made, so only one preview ever sits
            // under conTarComCell.
            if (comCellTarget != null)
            {
                comCellTarget.Clear();
            }

            comCellTarget = null;

            var t_data = new CommonCellData();
            t_data.quality = dquality(targetQuality);
            t_data.fragment = true;

            comCellTarget = CommonCell.Create(conTarComCell);
            comCellTarget.Data = t_data;
            // The preview is display only, so its component is disabled.
            comCellTarget.enabled = false;
            comCellTarget.setDefaultBg(false);
        }
        else
        {
            txtCoin.text = "0";
            txtReminder.text = Language.Get(32001);
            string curMatNumColor = "<color='#FF0000FF'>" + curMatNum + "</color>";
            txtMatNum.text = Language.Get(32002, new string[] { ": " + curMatNumColor + "/" + HERO_STONE_LIMIT });

            if (comCellTarget != null)
            {
                comCellTarget.Clear();
            }

            comCellTarget = null;
        }
    }

    /// <summary>
    /// Clamps a target quality index to FORGE_COMPOSE_QUALITY_NUM - 1 for display. Example: with
    /// FORGE_COMPOSE_QUALITY_NUM 5, input 5 returns 4 and input 3 returns 3.
    /// </summary>
    private int dquality(int q)
    {
        if (q >= GameConfig.FORGE_COMPOSE_QUALITY_NUM - 1)
        {
            q = GameConfig.FORGE_COMPOSE_QUALITY_NUM - 1;
        }
        return q;
    }

    /// <summary>
    /// Removes the material at idx, slides the rest down to close the gap, then resets every slot
    /// from the new count up to HERO_STONE_LIMIT. Example: with cells in slots 0, 1 and 2 and idx
    /// 0, the cells move to slots 0 and 1, and slots 2 and 3 lose their clear buttons and get
    /// working buttons again.
    /// </summary>
    public void OnClickClearMat(int idx)
    {
        comCellsAddMat[idx].Clear();
        comCellsAddMat.RemoveAt(idx);

        // 保持顺序
        int curMatNum = 0;
        for (int i = 0; i < comCellsAddMat.Count; i++)
        {
            comCellsAddMat[i].transform.parent = consComCell[i];
            comCellsAddMat[i].transform.localPosition = Vector3.zero;
            // Sibling index 2 puts a moved cell at the same child position that newly created
            // cells get.
            comCellsAddMat[i].transform.SetSiblingIndex(2);
            curMatNum++;
        }

        // 隐藏不需要的清除按钮
        for (; curMatNum < HERO_STONE_LIMIT; curMatNum++)
        {
            btnsClearMat[curMatNum].SetActive(false);
            consComCell[curMatNum].GetComponent<Button>().enabled = true;
        }

        UpdateUIMatNumAndCoin();
    }

    /// <summary>
    /// 获取可以合成的品阶数量
    /// </summary>
    /// <returns></returns>
    private int GetCanComQualityCount()
    {
        int num = 0;
        foreach (int item in GameConfig.FORGE_COMPOSE_QUALITY_MAT_NUM)
        {
            if (item > 0)
            {
                num++;
            }
        }

        return num;
    }

    /// <summary>
    /// Maps a material quality to the target index for the GameConfig tables: quality plus one,
    /// capped at FORGE_COMPOSE_QUALITY_NUM, one above dquality's cap. Example: quality 2 gives 3;
    /// with FORGE_COMPOSE_QUALITY_NUM 5, quality 6 gives 5; -1 gives 0.
    /// </summary>
    private int GetTargetQualityCount(int quality)
    {
        int num = 0;

        if (quality >= GameConfig.FORGE_COMPOSE_QUALITY_NUM)
        {
            num = GameConfig.FORGE_COMPOSE_QUALITY_NUM;
        }
        else
        {
            num = quality + 1;
        }

        return num;
    }

    /// <summary>
    /// Opens the material picker. With materials placed, it stops early if the set is full or that
    /// quality has no free copies, and caps the pick at the remaining count; with none placed, it
    /// offers every pet whose quality has a nonzero table count.
    /// </summary>
    public void OnClickAddMat()
    {
        int limitMatNum = HERO_STONE_LIMIT;

        List<User_pet> tList;
        int quality = 0;
        // 做一次检测，看材料是否满足最低要求
        if (comCellsAddMat.Count > 0)
        {
            quality = comCellsAddMat[0].Data.quality;

            int targetQuality = GetTargetQualityCount(quality);
            limitMatNum = GameConfig.FORGE_COMPOSE_QUALITY_MAT_NUM[targetQuality];

            // A full set returns here without opening the picker.
            if (comCellsAddMat.Count >= limitMatNum)
            {
                Language.Get(32004);
                return;
            }

            tList = DataPort.pet.GetUserPetsWithQuality(comCellsAddMat[0].Data.quality);
            int tcount = 0;
            List<User_pet> chooseList = new List<User_pet>();
            // 检测是否取光了……
            foreach (User_pet item in tList)
            {
                // Free copies are owned cards minus copies already placed in slots.
                int num = item.card - GetNumInMat(item.pid);
                if (num > 0)
                {
                    User_pet tUser_pet = item.Copy();
                    tUser_pet.card = num;
                    tcount += tUser_pet.card;
                    chooseList.Add(tUser_pet);
                }
            }

            if (tcount <= 0)
            {
                DataPort.tip.ViewSys(Language.Get(32005));
                return;
            }
        }
        else
        {
            tList = DataPort.pet.GetAllUserPet();
            tList = tList.FindAll(x => GameConfig.FORGE_COMPOSE_QUALITY_MAT_NUM[x.BasePet.quality] > 0);
        }

        // Ascending quality puts lower qualities first in the picker.
        tList.Sort((x, y) => x.BasePet.quality.CompareTo(y.BasePet.quality));

        List<CommonCellData> chooseCellList = new List<CommonCellData>();
        for (int i = 0; i < tList.Count; i++)
        {
            // 角色不可以做素材
            if (tList[i].IsRole() || tList[i].BasePet.quality == 5)
            {
                continue;
            }
            if (tList[i].card > 0)
            {
                CommonCellData data = new CommonCellData(tList[i].BasePet, tList[i].card);
                data.fragment = true;
                data.originData = tList[i];
                chooseCellList.Add(data);
            }
        }

        // Each placed cell lowers by one the shown count of the entry with the same originData,
        // matched by reference. Example: owning 4 copies with 1 placed shows 3.
        for (int i = 0; i < comCellsAddMat.Count; i++)
        {
            CommonCell tCell = comCellsAddMat[i];
            CommonCellData tItem = chooseCellList.Find(x => tCell.Data.originData == x.originData);
            if (tItem != null)
            {
                tItem.num--;
            }
        }

        int maxHeight = 120;
        bool isMinus = false;

        maxHeight = 150;
        isMinus = true;

        var ms = new TipMaterialData(Language.Get(32006), chooseCellList, null, 120, maxHeight, isMinus);
        // After the first click, the picker accepts only materials of that quality, which keeps
        // each set to one quality.
        ms.OnMaterialClickFilter = delegate (CommonCellData d)
        {
            var q = d.quality;
            return x =>
            {
                return (x.quality == q);
            };
        };
        // The picker's limit is the target's material count minus the slots already filled.
        ms.OnMaterialClickSelectedLimitNum = delegate (CommonCellData d)
        {
            int targetQuality = GetTargetQualityCount(d.quality);
            return GameConfig.FORGE_COMPOSE_QUALITY_MAT_NUM[targetQuality] - comCellsAddMat.Count;
        };

        // Picked items fill slots starting right after the last filled one; each slot gets a new
        // cell, shows its clear button and has its own button disabled.
        DataPort.tip.ViewMaterial(delegate (List<CommonCellData> ls)
        {
            int tStart = comCellsAddMat.Count;
            for (int i = 0; i < ls.Count; i++)
            {
                btnsClearMat[tStart + i].SetActive(true);
                CommonCell tCell = CommonCell.Create(consComCell[tStart + i]);
                consComCell[tStart + i].GetComponent<Button>().enabled = false;
                tCell.transform.SetSiblingIndex(2);
                tCell.Data = ls[i];
                comCellsAddMat.Add(tCell);
            }

            UpdateUIMatNumAndCoin();
        }, limitMatNum - comCellsAddMat.Count, ms);
    }

    /// <summary>
    /// Counts placed cells whose pet has this pid; every placed cell's originData must be a
    /// User_pet.
    /// </summary>
    private int GetNumInMat(int pid)
    {
        int num = 0;
        comCellsAddMat.ForEach(d =>
        {
            int tPid = (d.Data.originData as User_pet).pid;
            if (tPid == pid)
            {
                num++;
            }
        });

        return num;
    }

    private List<User_pet> GetChooseListUserPet(int qulity)
    {
        var petList = DataPort.pet.GetAllUserPet();
        petList = petList.FindAll(x => x.card > 0 && GameConfig.FORGE_COMPOSE_QUALITY_MAT_NUM[x.BasePet.quality] > 0);
        petList.Sort((x, y) => x.BasePet.quality.CompareTo(y.BasePet.quality));

        int limitMatNum = GameConfig.FORGE_COMPOSE_QUALITY_MAT_NUM[qulity + 1];
        int totalCard = 0;

        petList.ForEach(d =>
        {
            totalCard += d.card;
        });

        if (totalCard < limitMatNum - comCellsAddMat.Count)
        { }

        return null;
    }

    /// <summary>
    /// 一键添加素材
    /// </summary>
    public void OnClickOneKeyAddMat()
    {
        // Auto-fill has two modes. With materials placed, it tops up from free copies of the same
        // quality and shows a tip if they cannot reach the target count. With none placed, it
        // picks the lowest quality whose total copies meet that quality's need and fills from it.
        int limitMatNum;
        User_pet tUserPet = null;
        int count = 0;

        List<User_pet> tList = DataPort.pet.GetAllUserPet().FindAll(d => !d.IsRole() || d.BasePet.quality == 5);
        tList = tList.FindAll(x => x.card > 0 && GameConfig.FORGE_COMPOSE_QUALITY_MAT_NUM[x.BasePet.quality] > 0);
        // Ascending order lets the empty branch start at the lowest quality and lets both fill
        // loops stop at the first different quality.
        tList.Sort((x, y) => x.BasePet.quality.CompareTo(y.BasePet.quality));

        if (comCellsAddMat.Count > 0)
        {
            int quality = (comCellsAddMat[0].Data.originData as User_pet).BasePet.quality;

            //计算已经添加的素材还差多少
            List<User_pet> tList1 = new List<User_pet>();
            tList.ForEach(d =>
            {
                int tNum = d.card - GetNumInMat(d.pid);
                if (tNum > 0)
                {
                    User_pet tCopy = d.Copy();
                    tCopy.card = tNum;
                    tList1.Add(tCopy);
                }
            });

            // Here the table is indexed by quality + 1 directly, without the cap that
            // GetTargetQualityCount applies.
            limitMatNum = GameConfig.FORGE_COMPOSE_QUALITY_MAT_NUM[quality + 1];
            tList = tList1.FindAll(x => x.IsRole() == false && x.BasePet.quality == quality && x.card > 0);
            int totalCard = 0;
            tList.ForEach(d =>
            {
                totalCard += d.card;
            });

            // Example: needing 4 with 1 placed, free copies totalling 2 fall one short, so nothing
            // is added.
            if (totalCard < limitMatNum - comCellsAddMat.Count)
            {
                DataPort.tip.ViewSys(Language.Get(32007));
                return;
            }

            count = comCellsAddMat.Count;
            // count starts at the filled slot count, so new cells go into the next empty slots;
            // each copy becomes its own cell with num 1.
            for (int i = 0; i < tList.Count && count < limitMatNum; i++)
            {
                tUserPet = tList[i];
                if (tUserPet.IsRole())
                {
                    continue;
                }
                if (tUserPet.BasePet.quality == quality)
                {
                    for (int j = 0; j < tUserPet.card && count < limitMatNum; j++)
                    {
                        var data = new CommonCellData(tUserPet.BasePet, 0)
                        {
                            num = 1,
                            fragment = true,
                            originData = tUserPet,
                            hideNum = true
                        };

                        CommonCell tCell = CommonCell.Create(consComCell[count]);
                        tCell.Data = data;
                        tCell.transform.SetSiblingIndex(2);
                        consComCell[count].GetComponent<Button>().enabled = false;

                        comCellsAddMat.Add(tCell);
                        btnsClearMat[count].SetActive(true);
                        count++;
                    }
                }
                else
                {
                    break;
                }
            }
        }
        else if (tList.Count > 0)
        {
            // Resets first, which also drops any preview.
            UpdateUIClearAddMaterialCommonCell();

            count = 0;
            int startquality = tList[0].BasePet.quality;

            List<User_pet> chooseList = null;
            limitMatNum = GameConfig.FORGE_COMPOSE_QUALITY_MAT_NUM[startquality + 1];
            // 跳过第一级
            int start = startquality;
            // Scans upward from the lowest owned quality, stopping before the last two table
            // entries, and takes the first quality whose summed cards reach its need. Example: if
            // quality 1 needs 3 but has 2 cards, and quality 2 needs 3 and has 4, quality 2 is
            // used.
            for (; start < GameConfig.FORGE_COMPOSE_QUALITY_MAT_NUM.Length - 1 - 1; start++)
            {
                int sum = 0;
                int needCount = GameConfig.FORGE_COMPOSE_QUALITY_MAT_NUM[GetTargetQualityCount(start)];
                tList.ForEach(d => { if (d.BasePet.quality == start) { sum += d.card; } });

                if (sum >= needCount)
                {
                    chooseList = tList.FindAll(d => d.BasePet.quality == start);
                    break;
                }
            }

            if (chooseList == null)
            {
                DataPort.tip.ViewSys(Language.Get(32007));
                return;
            }

            tList = chooseList;
            startquality = start;
            limitMatNum = GameConfig.FORGE_COMPOSE_QUALITY_MAT_NUM[startquality + 1];

            for (int i = 0; i < tList.Count && count < limitMatNum; i++)
            {
                tUserPet = tList[i];
                if (tUserPet.IsRole())
                {
                    continue;
                }
                if (tUserPet.BasePet.quality == startquality)
                {
                    for (int j = 0; j < tUserPet.card && count < limitMatNum; j++)
                    {
                        var data = new CommonCellData(tUserPet.BasePet, 0);
                        data.num = 1;
                        data.fragment = true;
                        data.originData = tUserPet;

                        CommonCell tCell = CommonCell.Create(consComCell[count]);
                        tCell.Data = data;
                        tCell.transform.SetSiblingIndex(2);
                        consComCell[count].GetComponent<Button>().enabled = false;

                        comCellsAddMat.Add(tCell);
                        btnsClearMat[count].SetActive(true);
                        count++;
                    }
                }
                else
                {
                    break;
                }
            }
        }


        // Both branches refresh here; the early returns leave the view as it was.
        UpdateUIMatNumAndCoin();
    }

    /// <summary>
    /// Gold must be strictly greater than the cost, so gold equal to the cost fails.
    /// </summary>
    public bool IsCostEnough()
    {
        return Cost() < DataPort.user.GetUser().gold;
    }

    /// <summary>
    /// Reads the first material, so at least one must be placed.
    /// </summary>
    public int Cost()
    {
        int tQuality = (comCellsAddMat[0].Data.originData as User_pet).BasePet.quality;
        return GameConfig.FORGE_COMPOSE_COIN_COST[GetTargetQualityCount(tQuality)];
    }

    /// <summary>
    /// Checks, in order, that materials exist, that gold suffices and that the set meets the table
    /// count, then sends the ids of the first limitMatNum materials.
    /// </summary>
    public void OnClickCompose()
    {
        // 检查为空
        if (comCellsAddMat.Count == 0)
        {
            DataPort.tip.ViewSys(Language.Get(32008));
            return;
        }
        // 检查货币必须足够
        if (!IsCostEnough())
        {
            DataPort.tip.ViewSys(Language.Get(65));
            return;
        }

        // 检测当前的材料是否满足
        int quality = (comCellsAddMat[0].Data.originData as User_pet).BasePet.quality;
        int targetQuality = GetTargetQualityCount(quality);
        int limitMatNum = GameConfig.FORGE_COMPOSE_QUALITY_MAT_NUM[targetQuality];
        if (comCellsAddMat.Count < limitMatNum)
        {
            // The tip shows the needed count and the material's own quality.
            DataPort.tip.ViewSys(Language.Get(32009, new string[] { limitMatNum.ToString(), Number2String.QUALITY[quality] }));
            return;
        }

        string[] tsub = new string[comCellsAddMat.Count];
        for (int i = 0; i < limitMatNum; i++)
        {
            tsub[i] = (comCellsAddMat[i].Data.originData as User_pet).id.ToString();
        }

        JsonData jb = new JsonData();
        jb["sub"] = tsub.ToString(",");

        SocketController.api("Composite.CompositeRes", jb, delegate (JsonData j)
        {
            // On reply the slots reset before the awards show, and the refresh that follows shows
            // the empty state.
            UpdateUIClearAddMaterialCommonCell();

            DataPort.tip.ViewAwardList((string)j["addWards"]);

            UpdateUIMatNumAndCoin();
        });
    }
}
