/*
 * Shows a ladder opponent's info panel from the "ladderPlayerInfo" pipeline entry. onEnterState
 * reads the stored LadderPlayerInfoVo and calls the overridden SetData, which fills the name,
 * level and data text and shows one item per pet, hiding the unused items. OnDestroy releases the
 * vo.
 */
using System.Collections.Generic;
using Rank;

public class LadderPlayerInfoController : RankingInfo
{
    private LadderPlayerInfoVo _vo;

    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }

    /// <summary>
    /// Expects the pipeline entry to hold a LadderPlayerInfoVo.
    /// </summary>
    public void onEnterState()
    {
        _vo = UIViewPipeline.Get("ladderPlayerInfo", false) as LadderPlayerInfoVo;
        this.SetData(_vo.rvo, _vo.pets);
    }

    public override void onClickClose()
    {
        base.onClickClose();
        MainController.CloseUI("ladderPlayerInfo", false);
    }

    public override void SetData(RankingVo data, List<User_pet> pets)
    {
        txtName.text = data.name;
        txtLv.text = "Lv." + data.lv.ToString();
        txtData.text = Language.Get(25027, new string[] { data.data });

        // i carries over between the loops: items 0 to pets.Count-1 show pets with their portrait
        // cells disabled, and the remaining items are hidden.
        int i = 0;
        int length = pets.Count;
        for (; i < length; i++)
        {
            listItems[i].gameObject.SetActive(true);
            listItems[i].Data = pets[i];
            listItems[i].commonCell.enabled = false;
        }

        length = listItems.Count;
        for (; i < length; i++)
        {
            listItems[i].gameObject.SetActive(false);
        }
    }



    /// <summary>
    /// Clears the vo's references before dropping it.
    /// </summary>
    private void OnDestroy()
    {
        if (_vo != null)
        {
            _vo.remove();
        }
        _vo = null;
    }
}
