/*
 * Shows the experience gained, an animated level bar and the award cells for a standard fight
 * result. Reset runs ViewExp, which tweens the total experience from lastExpSum to curExpSum, and
 * then ViewAwake, which fills the award slots. Close clears and drops the created cells before the
 * base close. A lastExpSum of -1 marks missing data.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class FRContentCommon : FRContent
{
    [SerializeField] private TextMeshProUGUI txtExpGet;
    [SerializeField] private TextMeshProUGUI txtLv;
    [SerializeField] private TextMeshProUGUI txtExp;
    [SerializeField] private Image imgExp;
    [SerializeField] private Transform[] awards;
    [SerializeField] private GameObject tipSkillNum;
    private FightEndCommonVo commonVo;
    private const float TIME_EXP = 1;
    private List<CommonCell> listCell;
    private int _lvTmp;

    public override void Reset(FightEndVo _vo)
    {
        base.Reset(_vo);
        commonVo = _vo as FightEndCommonVo;
        ViewExp();
        ViewAwake();
    }

    private void ViewAwake()
    {
        // Despair fights still show their awards even without experience data.
        if(commonVo.lastExpSum == -1 && !commonVo.IsDespair) {
            return;
        }

        // The skill-count tip follows commonVo.tipSkillNum only on the Low skill type. High hides
        // it, and any other type leaves it as it was.
        switch (VersionInit.Instance.versionVo.skillType) {
            case VersionEnum.SkillType.Low:
                tipSkillNum.SetActive(commonVo.tipSkillNum);
                break;
            case VersionEnum.SkillType.High:
                tipSkillNum.SetActive(false);
                break;
        }
        listCell = new List<CommonCell>();
        string[] array = commonVo.awards.ToArray(',', true);
        int index = 0, max = array.Length;
        for (; index < max; index++)
        {
            // Entries beyond the slot count are dropped, and the return also skips the hiding loop
            // below.
            if (index >= awards.Length) return;
            awards[index].gameObject.SetActive(true);
            listCell.Add(CommonCell.Create(awards[index], array[index]));
        }
        max = awards.Length;
        for (; index < max; index++)
        {
            awards[index].gameObject.SetActive(false);
        }
    }

    private void ViewExp()
    {        
        if (commonVo.lastExpSum == -1)
        {
            txtExpGet.text = string.Empty;
            txtLv.text = string.Empty;
            txtExp.text = string.Empty;
            imgExp.fillAmount = 0;
            return;
        }        
        ExpInfo info = DataPort.pet.GetExpInfo(commonVo.lastExpSum, true);
        txtExpGet.text = string.Empty + commonVo.expGet;
        txtLv.text = Language.Get(213, new string[] { info.lv.ToString() }, '#');
        txtExp.text = info.exp.ToString() + "/" + info.max;

        int last = commonVo.lastExpSum;
        // last is tweened as an int. Each update maps it back to level, exp and max, so the bar
        // refills from zero whenever the total crosses a level boundary, and the level text
        // follows.
        DOTween.To(() => last, x => last = x, commonVo.curExpSum, TIME_EXP)
            .OnUpdate(() =>
            {
                ExpInfo exp = DataPort.pet.GetExpInfo(last, true);
                float fill = 1f * exp.exp / exp.max;
                imgExp.fillAmount = fill;
                txtLv.text = Language.Get(213, new string[] { exp.lv.ToString() }, '#');
                txtExp.text = exp.exp.ToString() + "/" + exp.max;
            })
            .SetTarget(gameObject);
    }

    public override void Close()
    {
        if (listCell != null) {
            // index is decremented and then incremented again on each pass, so it stays 0 while
            // max counts down. The loop therefore runs once per cell, each time clearing and
            // removing the first one.
            for (int index = 0, max = listCell.Count; index < max; index--, max--, index++) {
                listCell[0].Clear();
                listCell.RemoveAt(0);
            }
        }
        base.Close();
    }
}
